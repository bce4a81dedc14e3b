/*
 * Shows one image with its caption in a full-screen panel that is hidden until it is needed.
 * afficher opens the panel straight away with a given sprite and caption. afficherImagePuzzle
 * shows the caption first with an empty image, then loads the block's image in a coroutine. The
 * rounded mask is resized only once a sprite is actually present. clicFermer hides the panel
 * again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vue plein ecran d'une image avec sa legende ; fermee par clicFermer.
/// </summary>
public class AffichagePleinEcran : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Image image;
    public Text legende;
    public GA_AffichageImageAvecBoutArrondi affichageImageBoutArrondi;

    void Awake()
    {
        // The panel starts hidden, and only afficher makes it visible.
        ensembleVisible.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void afficher(Sprite inSprite, string inLegende)
    {
        ensembleVisible.SetActive(true);
        image.sprite = inSprite;
        legende.text = inLegende;
        // The mask is only resized to a real sprite; afficherImagePuzzle passes null here and
        // resizes the mask after its load.
        if (affichageImageBoutArrondi != null && inSprite != null)
        {
            affichageImageBoutArrondi.scaleMaskToSprite();
        }
    }

    /// <summary>
    /// Affiche en grand l'image du bloc (l'image entiere du puzzle), chargee pour l'occasion.
    /// </summary>
    public void afficherImagePuzzle(DataBlock inDataBlock)
    {
        ReponseDonnee.memoCliqueImage();
        string localLegende = "";
        // An id of -1 means the block has no library image, so the caption stays empty.
        if (inDataBlock.idDonneeImage != -1)
        {
            DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(inDataBlock.idDonneeImage);
            if (donneeImage != null)
            {
                localLegende = donneeImage.legende;
            }
        }
        // Passing null clears any previous image while the new one loads.
        afficher(null, localLegende);
        StartCoroutine(chargementImage(inDataBlock));
    }

    private IEnumerator chargementImage(DataBlock inDataBlock)
    {
        // The loader is a temporary component, added for this load and destroyed right after it.
        ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
        yield return StartCoroutine(scriptChargementImage.chargementImageQuestion(inDataBlock, image));
        Destroy(scriptChargementImage);
        // The load can leave the sprite null, and then the mask is left as it is.
        if (affichageImageBoutArrondi != null && image.sprite != null)
        {
            affichageImageBoutArrondi.scaleMaskToSprite();
        }
    }

    public void clicFermer()
    {
        ensembleVisible.SetActive(false);
    }
}
