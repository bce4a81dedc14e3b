/*
 * Shows a text with an optional image: either a library image chosen by id, or a file fetched from
 * a server directory. init writes the same text to both text fields and picks the layout from
 * whether an id or a link was given. It then starts the image load as a coroutine. When the load
 * ends, the layout is picked again from whether a sprite was actually obtained. A failed load
 * therefore falls back to the text-only layout.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Un texte et son image facultative : l'image de la bibliotheque (inIdImage) ou un fichier du
/// repertoire serveur donne ; sans image, le texte prend toute la place.
/// </summary>
public class AfficheurTexteEtImage : MonoBehaviour
{
    public Text texteAvecImage;
    public Text texteSansImage;
    public Image image;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(string inTexte, string inLienImage, string inRepertoireServeur, int inIdImage)
    {
        texteAvecImage.text = inTexte;
        texteSansImage.text = inTexte;
        image.sprite = null;
        // Stopping earlier loads keeps an image from a previous init from arriving after this one.
        StopAllCoroutines();

        // For example, an id of -1 with a null or empty link means no image, and no load is
        // started.
        bool avecImage = inIdImage != -1 || (inLienImage != null && inLienImage != "");
        afficherAvecImage(avecImage);
        if (avecImage)
        {
            StartCoroutine(chargementImage(inLienImage, inRepertoireServeur, inIdImage));
        }
    }

    private IEnumerator chargementImage(string inLienImage, string inRepertoireServeur, int inIdImage)
    {
        ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
        // A valid id wins, and the link is used only when the id is -1.
        if (inIdImage != -1)
        {
            DataBlock blocImage = new DataBlock();
            blocImage.idDonneeImage = inIdImage;
            yield return StartCoroutine(scriptChargementImage.chargementImageQuestion(blocImage, image));
        }
        else
        {
            yield return StartCoroutine(scriptChargementImage.chargementImageEnLigne(inRepertoireServeur, inLienImage, null, null));
            image.sprite = scriptChargementImage.spriteRecuperee;
        }
        Destroy(scriptChargementImage);
        // The layout is checked again here, so a failed load switches back to the text-only field.
        afficherAvecImage(image.sprite != null);
    }

    private void afficherAvecImage(bool inAvecImage)
    {
        texteAvecImage.gameObject.SetActive(inAvecImage);
        texteSansImage.gameObject.SetActive(!inAvecImage);
        image.gameObject.SetActive(inAvecImage);
    }
}
