/*
 * Shows the picture attached to one gazette article and lets the user change it. An article view
 * calls afficherImage with a stored image name; the image is loaded from the establishment's
 * storage directory into the Image, and an empty name shows the add-image logo instead. A click
 * opens the shared image viewer, which reports the choice back through majImageAffiche. A local
 * file is uploaded first, then displayed, and the article is told to recompute its allowed text
 * length. recupNomImage returns the name currently shown, which is empty when there is none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_AfficheurImageArticle : MonoBehaviour
{
    public Image image;
    public Sprite logoAjouterImage;

    public EGE_VisualisationImageArticleGazette visuImage;

    public PopupChargement popupChargement;

    public DialogueModaleLauncher dialog;

    private ChargementImage scriptChargementImage;

    /// <summary>
    /// Name of the stored image on screen; an empty string means the add-image logo is showing.
    /// </summary>
    private string nomImageAffichee = "";

    private UploadImageToServer uploadImageToServer;

    private EGE_AfficheurArticle scriptAfficheurArticle;

    public bool demiArticle;

    private void Awake()
    {
        // Added once here and reused for every upload; after each upload it is read for the name
        // the server assigned.
        uploadImageToServer = gameObject.AddComponent<UploadImageToServer>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator afficherImage(string inNomImage, EGE_AfficheurArticle inEGE_AfficheurArticle)
    {

        scriptAfficheurArticle = inEGE_AfficheurArticle;

        if (inNomImage != "")
        {
            // The loader component is added on first use and reused on later calls.
            if(scriptChargementImage == null)
            {
                scriptChargementImage = gameObject.AddComponent<ChargementImage>();
            }

            // Gives the newly added component a frame before its loading coroutine starts.
            yield return null;

            yield return StartCoroutine(scriptChargementImage.chargementImageEnLigne(GazetteEtablissement.recupRepertoireEnregistrementEtablissement(), inNomImage, null, null));

            image.sprite = scriptChargementImage.spriteRecuperee;

            nomImageAffichee = inNomImage;
        }
        else
        {
            resetChoixImage();
        }
    }

    public void clicImage()
    {
        // When the article's check returns true, a dialog quoting the article's character limit is
        // shown and the viewer is not opened.
        if (scriptAfficheurArticle.texteAssezPetitPourAjouterImage())
        {
            dialog.Open("Vous ne pouvez pas mettre d'image car l'article est trop long (maximum " + scriptAfficheurArticle.limitTexteAvecImage + " caractères)", () => { }, "Ok");
            return;
        }

        if (demiArticle)
        {
            // Index 0 and a layout tip are passed; the tip depends on whether the article fills
            // half a page or a full page.
            visuImage.init(this, 0, "Pour la mise en page d'un article en demi page, nous vous conseillons de mettre une image au format portrait.");
        }
        else
        {
            visuImage.init(this, 0, "Pour la mise en page d'un article en pleine page, nous vous conseillons de mettre une image au format paysage ou plusieurs images au format portrait.");
        }
           
    }

    public string recupNomImage()
    {
        return nomImageAffichee;     
    }

    private void resetChoixImage()
    {
        image.sprite = logoAjouterImage;
        nomImageAffichee = "";
    }

    /// <summary>
    /// An empty name clears the picture straight away; otherwise the upload-and-display coroutine
    /// runs, and it also ends by asking the article to recompute its text size.
    /// </summary>
    public void majImageAffiche(string inNomImage)
    {
        if(inNomImage == "")
        {
            resetChoixImage();
            scriptAfficheurArticle.majTailleTextePossibleVsImage();
        }
        else
        {
            StartCoroutine(uploadImageEtSave(inNomImage));
        }
    }

    IEnumerator uploadImageEtSave(string inCheminImageDevice)
    {
        // The loading popup stays open until the image is shown and the article has been updated.
        popupChargement.Open("Enregistrement image...");

        yield return null;

        //Si ce n'est pas un lien, alors on viens de sélectionner une image dijà chargée
        if (System.IO.File.Exists(inCheminImageDevice))
        {
            // A path that exists on the device is uploaded to the establishment directory, and the
            // server's name for it is kept instead of the local path.
            yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("", inCheminImageDevice, GazetteEtablissement.recupRepertoireEnregistrementEtablissement(), true, 200000));
            nomImageAffichee = uploadImageToServer.obtenirNomImageServeur();
        }
        else
        {
            // Any other value is taken as the name of an image already on the server.
            nomImageAffichee = inCheminImageDevice;
        }

        // Reloads by name from the server, so the sprite shown is the stored copy.
        yield return StartCoroutine(afficherImage(nomImageAffichee, scriptAfficheurArticle));

        scriptAfficheurArticle.majTailleTextePossibleVsImage();

        popupChargement.ClosePanel();

        yield break;
    }
}
