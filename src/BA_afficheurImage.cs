/*
 * One image entry in the library list: init stores the image data and the library and shows the
 * caption, and a click opens the library's image editor on this image and then updates the
 * selection flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class BA_afficheurImage : MonoBehaviour
{
    public Text affichageLegendeImage;
    public GameObject flagNonSelectionne;

    private DonneeImage localDonneeImage;
    private BibliothequeImage scriptBibliothequeImage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(DonneeImage inDonneeImage, BibliothequeImage inBibliothequeImage)
    {
        scriptBibliothequeImage = inBibliothequeImage;

        localDonneeImage = inDonneeImage;

        affichageLegendeImage.text = localDonneeImage.legende;

        flagNonSelectionne.SetActive(false);
    }

    public void clicSurLeImage()
    {
        // The editor coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(scriptBibliothequeImage.editeurImage.init(localDonneeImage, scriptBibliothequeImage));
        scriptBibliothequeImage.marquerTousLesImagesNonSelectionnees();
        // Hidden after the library-wide call, so this entry ends without the flag whatever that
        // call set.
        flagNonSelectionne.SetActive(false);
    }
}
