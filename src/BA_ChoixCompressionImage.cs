/*
 * Lets the user pick a local image file and uploads it twice to temporary server folders: once
 * compressed at the level chosen in the dropdown, once unchanged. It then shows both versions with
 * their sizes and, on validation, moves both into the library folders before handing the server
 * name back to BA_editeurImage. resetInit must be called before anything else, since it supplies
 * the dialog, loading popup and editor that the other steps use. The file browser callback only
 * writes nouveauCheminImage; Update polls that field against actuelCheminImage and starts the
 * preview, so the chosen path reaches the UI on a later frame. The upload, move and image-loading
 * components are added to this GameObject on first use and reused afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.Events;

public class BA_ChoixCompressionImage : MonoBehaviour
{
    public GameObject ensembleVisible;
    public GameObject ensembleChoixImagePC;
    public Text textCheminImagePC;
    public Image affichageImagePC;
    public Text textTailleImagePC;

    public Text textNomImage;

    public Image affichageImageAvantCompression;
    public Text textTailleImageAvantCompression;

    public Image affichageImageApresCompression;
    public Text textTailleImageApresCompression;

    public Dropdown choixCompression;

    private DialogueModaleLauncher dialog;
    private PopupChargement popupChargement;

    private BA_editeurImage scriptEditeurImage;

    private ChargementImage scriptChargementImage;

    private MoveFileServer scriptMoveFileServer;

    private UploadFileToServer uploadFileToServeur;
    private UploadImageToServer uploadImageToServer;



    /// <summary>
    /// cheminImageBase holds the server name received in resetInit and is what every reset
    /// restores. nouveauCheminImage is the requested path, written by the file browser callback or
    /// after the upload, and actuelCheminImage is the one already handled. Update reacts whenever
    /// the two differ.
    /// </summary>
    private string cheminImageBase = "";
    private string nouveauCheminImage = "";
    private string actuelCheminImage = ""; // Variable stockage chemin du image a afficher

    /// <summary>
    /// Size limit in kilobytes (bytes divided by 1000) that BA_editeurImage checks against the
    /// compressed library image before saving an active record.
    /// </summary>
    public const int LIMIT_TAILLE_IMAGE_BIBLI = 400;

    /// <summary>
    /// Passed to the file browser as its extension filter, with lower and upper case listed
    /// separately.
    /// </summary>
    private string[] formatImage = new string[] { "jpg", "png","jpeg", "JPG", "PNG", "JPEG"};

    private string nomImageServeur = "";

    /// <summary>
    /// Sentinel written into nouveauCheminImage when the file browser is cancelled; Update turns it
    /// into a reset on its next frame.
    /// </summary>
    private const string flagCancel = "Cancel";

    /// <summary>
    /// Records that the uncompressed image already reached its library folder, so a retried move
    /// only repeats the compressed one.
    /// </summary>
    private bool deplacementImageNonCompresseeOK = false;
    private void Awake()
    {

        // Stays hidden until resetInit with an empty name or a search click shows it.
        ensembleVisible.SetActive(false);

    }

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // Checked before the path comparison. resetAncienneImage puts the base name back into
        // nouveauCheminImage, so this branch runs for one frame only.
        if (nouveauCheminImage == flagCancel)
        {
            resetAncienneImage();
            return;
        }
        else
        if (nouveauCheminImage != actuelCheminImage)
        {
            // A non-empty new value here is a local file path just returned by the file browser.
            if(nouveauCheminImage != "")
            {
                ensembleVisible.SetActive(true);
                popupChargement.Open("Chargement image ordinateur...");
                // On rejection the previous path is restored, so the two fields match again and
                // Update stops reacting to this file.
                if (nouveauCheminImage.Contains("#"))
                {
                    dialog.Open("Le caractère '#' n'est pas supporté. Veuillez vérifier le nom du image et des dossiers.", delegate { });
                    nouveauCheminImage = actuelCheminImage;
                    return;
                }
                else if (PlateformeUtilise.actuelle == 2 && nouveauCheminImage.Contains(" "))
                {
                    dialog.Open("Mac ne supporte pas les caratères espace dans les noms de fichier ou dossier. Evitez aussi les caractère spéciaux et accents.",delegate { });
                    nouveauCheminImage = actuelCheminImage;
                    return;
                }

                popupChargement.Open("Chargement image PC");

                ensembleChoixImagePC.SetActive(true);
                // actuelCheminImage is updated right after starting the preview, so the following
                // frames see no difference and do not restart the load.
                StartCoroutine(affichageImage(nouveauCheminImage, affichageImagePC, textTailleImagePC));
                actuelCheminImage = nouveauCheminImage;
                textCheminImagePC.text = nouveauCheminImage;
                
            }
            else
            {
                // An empty request restores both fields to the base name and hides the panel.
                actuelCheminImage = cheminImageBase;
                nouveauCheminImage = cheminImageBase;
                ensembleVisible.SetActive(false);
                popupChargement.ClosePanel();

            }
        }
    }

    /// <summary>
    /// Must run before the other members: it stores the dialog, popup and editor taken from
    /// BA_editeurImage. It also sets all three path fields to the current server name, so Update
    /// sees nothing to load.
    /// </summary>
    public void resetInit(string inNomImage, BA_editeurImage inBA_editeurImage)
    {
        FonctionDebug.Log("Init compression image : " + inNomImage);
        cheminImageBase = inNomImage;
        nouveauCheminImage = inNomImage;
        actuelCheminImage = inNomImage;

        nomImageServeur = inNomImage;

        dialog = inBA_editeurImage.dialog;
        popupChargement = inBA_editeurImage.popupChargement;
        scriptEditeurImage = inBA_editeurImage;

        // With no image yet, dropdown index 5 is preselected as the compression level and the file
        // browser opens at once.
        if(inNomImage == "")
        {
            choixCompression.value = 5;
            afficherVueEnsemble();
            clicRechercherSurDevice();
        }
    }

    private void afficherVueEnsemble()
    {
        FonctionDebug.Log("Affichage ensemble compression image");
        ensembleVisible.SetActive(true);
    }

    public void clicRechercherSurDevice()
    {

        // Clears the previews and both path fields, so an earlier choice does not linger and any
        // path picked next differs from actuelCheminImage.
        ensembleVisible.SetActive(true);
        ensembleChoixImagePC.SetActive(true);

        affichageImagePC.sprite = null;
        affichageImageApresCompression.sprite  = null;
        affichageImageAvantCompression.sprite  = null;

        textCheminImagePC.text = "";
        textNomImage.text = "";
        actuelCheminImage = "";
        nouveauCheminImage = "";
        // When PlateformeUtilise.actuelle is 4, only the dialog appears and the file browser is
        // never opened.
        if(PlateformeUtilise.actuelle == 4)
        {
            dialog.Open("Cette fonctionnalité permet d'ajouter une image. Elle est disponible sur ordinateur uniquement.", delegate { });
            return;
        }

        // The callback only stores its result in nouveauCheminImage; Update performs the checks
        // and the preview.
        FileBrowser.OpenFilePanel("Open file Title",
                                   Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop),
                                   formatImage,
                                   null,
                                   (bool canceled, string filePath) =>
                                   {
                                       if (canceled)
                                       {
                                           FonctionDebug.Log("[Open File] Canceled");
                                           nouveauCheminImage = flagCancel;
                                           return;
                                       }
                                       nouveauCheminImage = filePath;
                                       

                                       FonctionDebug.Log("[Open File] Selected file: " + filePath);
                                   });
    }

    public void clicValiderChoixImagePC()
    {
        // The upload starts only for a path that exists on disk, and the choice panel is hidden
        // first.
        if (textCheminImagePC.text != ""
            && File.Exists(textCheminImagePC.text))
        {
            ensembleChoixImagePC.SetActive(false);
             StartCoroutine(uploadLesImagesServeurTemp(textCheminImagePC.text));
            
        }
    }

    /// <summary>
    /// Uploads a compressed copy and then an uncompressed copy under one server name, reads both
    /// sizes back from the server and shows both images. A failure at any step goes through
    /// resetAncienneImage.
    /// </summary>
    private IEnumerator uploadLesImagesServeurTemp(string inCheminImagePC)
    {
        popupChargement.Open("Chargement des images PC sur serveur...");
        // Waiting one frame lets the popup render before the upload work starts.
        yield return null;
        // Cleared so that a failed upload leaves an empty name, which the check below detects.
        nomImageServeur = "";

        if (uploadImageToServer == null)
        {
            uploadImageToServer = this.gameObject.AddComponent<UploadImageToServer>();
        }


        popupChargement.Open("Chargement de image AVEC compression sur serveur...");
        // The compressed upload goes first with an empty name, and the server-side name is read
        // back afterwards. The compression settings come from the dropdown index into
        // TextureScale.ensembleCompression.
        yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal("", inCheminImagePC,
                "upload/Image/TempBibliothequeImage/AvecCompression/",
                true,
                TextureScale.ensembleCompression[choixCompression.value]));

       

        nomImageServeur = uploadImageToServer.obtenirNomImageServeur();

        textNomImage.text = nomImageServeur;

        // An empty name after the upload means it failed.
        if (nomImageServeur == "")
        {
            FonctionDebug.Log("Upload image avec compression bug...");
            resetAncienneImage();
            yield break;
        }

       


        if (uploadFileToServeur == null)
        {
            uploadFileToServeur = this.gameObject.AddComponent<UploadFileToServer>();
        }
        popupChargement.Open("Chargement de image SANS compression sur serveur...");
        // The uncompressed upload reuses nomImageServeur, so both copies share one name; the later
        // move step and the download in BA_editeurImage rely on this.
        yield return StartCoroutine(uploadFileToServeur.UploadFileToServerFromLocal(nomImageServeur, inCheminImagePC,
                "upload/Image/TempBibliothequeImage/SansCompression/",
                false,
                ""));


        long tailleImageAvantCompression = 0; ;
        long tailleImageApresCompression = 0; ;

        popupChargement.Open("Recuperation tailles images serveur...");
   
        string urlImageAvantCompression = InfoGeneral.adresseServer + "upload/Image/TempBibliothequeImage/SansCompression/" + nomImageServeur;
        // The compressed file's name carries OptimisationImage.extensionImagePetite, so its URL is
        // built through recupNomImageAvecExtension rather than from the raw name.
        string urlImageApresCompression = OptimisationImage.recupNomImageAvecExtension(InfoGeneral.adresseServer + "upload/Image/TempBibliothequeImage/AvecCompression/" + nomImageServeur, OptimisationImage.extensionImagePetite);

        try
        {

            tailleImageAvantCompression = FonctionServeur.getNbByteURL(urlImageAvantCompression);
            tailleImageApresCompression = FonctionServeur.getNbByteURL(urlImageApresCompression);

            if (tailleImageAvantCompression > 0 && tailleImageApresCompression > 0)
            {
                // Sizes are shown as bytes integer-divided by 1000, e.g. 254321 bytes displays
                // "254"; anything under 1000 bytes displays "0".
                textTailleImageAvantCompression.text = (tailleImageAvantCompression / 1000).ToString();
                textTailleImageApresCompression.text = (tailleImageApresCompression / 1000).ToString();
            }
            else
            {
                resetAncienneImage();
                FonctionDebug.Log("ERREUR: retrouve pas image " + urlImageAvantCompression);
                FonctionDebug.Log("ERREUR: retrouve pas image " + urlImageApresCompression);
            }

            // Both fields are set to the server name so Update finds them equal and does not treat
            // the server name as a new local path.
            nouveauCheminImage = nomImageServeur;
            actuelCheminImage = nomImageServeur;
        }
        catch (Exception)
        {
            FonctionDebug.Log("ERREUR: upload du image " + inCheminImagePC);
            dialog.Open("ERREUR upload image...", delegate { });
            resetAncienneImage();
            yield break;

        }

        // The previews load only when a name exists and both sizes are non-zero.
        if (nomImageServeur != "" 
            && tailleImageAvantCompression != 0 
            && tailleImageApresCompression != 0)
        {


            popupChargement.Open("affichage image SANS compression sur serveur...");
            // affichageImage closes the popup when it finishes, which is why the popup is reopened
            // before the second preview.
            yield return StartCoroutine(affichageImage(urlImageAvantCompression, affichageImageAvantCompression, textTailleImageAvantCompression));

           

            popupChargement.Open("affichage image AVEC compression sur serveur...");
            yield return StartCoroutine(affichageImage(urlImageApresCompression, affichageImageApresCompression, textTailleImageApresCompression));

        }
        else
        {
            resetAncienneImage();
        }

        popupChargement.ClosePanel();

    }


    /// <summary>
    /// Re-uploads the chosen local file at the current dropdown level under the existing server
    /// name, replacing the compressed temporary copy, then refreshes its size and preview. It uses
    /// uploadImageToServer as created by uploadLesImagesServeurTemp.
    /// </summary>
    private IEnumerator majImageAvecCompression()
    {
        popupChargement.Open("Chargement de image AVEC compression sur serveur...");
        yield return null;

        string urlImageApresCompression = OptimisationImage.recupNomImageAvecExtension(InfoGeneral.adresseServer + "upload/Image/TempBibliothequeImage/AvecCompression/" + nomImageServeur, OptimisationImage.extensionImagePetite);
        long tailleEspererImageApresCompression = FonctionServeur.getNbByteURL(urlImageApresCompression);


        // A random query parameter from 0 to 9999 is appended; the same URL is used for the size
        // check and for the display below.
        urlImageApresCompression = urlImageApresCompression + "?t=" + UnityEngine.Random.Range(0, 10000);

        long tailleImageApresCompression = 0; ;
        yield return StartCoroutine(uploadImageToServer.UploadImageToServerFromLocal(nomImageServeur, textCheminImagePC.text,
                "upload/Image/TempBibliothequeImage/AvecCompression/",
                true,
                TextureScale.ensembleCompression[choixCompression.value]));

        try
        {
            tailleImageApresCompression = FonctionServeur.getNbByteURL(urlImageApresCompression);
            if (tailleImageApresCompression > 0)
            {
                textTailleImageApresCompression.text = (tailleImageApresCompression / 1000).ToString();
            }
            else
            {
                FonctionDebug.Log("ERREUR: retrouve pas image " + urlImageApresCompression);
            }
        }
        catch (Exception)
        {
            FonctionDebug.Log("ERREUR: upload du image " + textCheminImagePC.text);
            dialog.Open("ERREUR upload image...", delegate { });
            resetAncienneImage();
            yield break;

        }
        
        if (nomImageServeur != "" 
            && tailleImageApresCompression != 0 )
        {
            popupChargement.Open("affichage image AVEC compression sur serveur...");
            yield return null;
              // No size text is passed here because the size was already written above.
              yield return StartCoroutine(affichageImage(urlImageApresCompression, affichageImageApresCompression));

        }
        popupChargement.ClosePanel();
    }


    /// <summary>
    /// Restores both path fields to the base name and hides the panel. Because Update compares
    /// these fields, this also ends a pending cancel.
    /// </summary>
    private void resetAncienneImage()
    {
        popupChargement.ClosePanel();
        nouveauCheminImage = cheminImageBase;
        actuelCheminImage = cheminImageBase;
        ensembleVisible.SetActive(false);
    }
    /// <summary>
    /// Loads a local path or a server URL into the given Image, plus the optional size text,
    /// through ChargementImage, then closes the loading popup.
    /// </summary>
    private IEnumerator affichageImage(string url, Image inImage, Text inTextTailleImage = null)
    {
        yield return null;
        if (scriptChargementImage == null)
        {
            scriptChargementImage = this.gameObject.AddComponent<ChargementImage>();
        }


        yield return StartCoroutine(scriptChargementImage.chargementImageFlexibleUrl(url,inImage,inTextTailleImage));


        popupChargement.ClosePanel();


    }


    public void clicActualise()
    {
        // Reloads the compressed preview from the server without uploading again.
        StartCoroutine(affichageImage(OptimisationImage.recupNomImageAvecExtension(InfoGeneral.adresseServer + "upload/Image/TempBibliothequeImage/AvecCompression/" + nomImageServeur, OptimisationImage.extensionImagePetite), affichageImageApresCompression,textTailleImageApresCompression));
    }


    public void clicValiderChoixCompression()
    {
        // Resetting the flag makes a new validation move both files again.
        deplacementImageNonCompresseeOK = false;
        StartCoroutine(deplacemementImageDansRepaertoireBibliothequeImage());
       
    }


    /// <summary>
    /// Moves the uncompressed file and then the compressed one from the temporary folders into the
    /// library folders. When a move fails, the dialog offers a retry, which restarts this
    /// coroutine, or a cancel, which hides the panel.
    /// </summary>
    private IEnumerator deplacemementImageDansRepaertoireBibliothequeImage()
    {
        popupChargement.Open("déplacement des images...");
        yield return null;

        if (scriptMoveFileServer == null)
        {
            scriptMoveFileServer = this.gameObject.AddComponent<MoveFileServer>();

        }

        if (deplacementImageNonCompresseeOK == false)
        {
            popupChargement.Open("déplacement image de base non compressée...");
            yield return null;
            yield return StartCoroutine(scriptMoveFileServer.bougerFichier(nomImageServeur,
                "upload/Image/TempBibliothequeImage/SansCompression/",
                "upload/Image/BibliothequeImageNonCompresse/"));

            if (scriptMoveFileServer.enregistrementOK() == false)
            {
                dialog.Open("Problème enregistrement image de base non compresse...", () => { StartCoroutine(deplacemementImageDansRepaertoireBibliothequeImage()); }, "Réessayer", () => { ensembleVisible.SetActive(false); }, "Annuler");
                popupChargement.ClosePanel();
                yield break;
            }

            deplacementImageNonCompresseeOK = true;
        }

        popupChargement.Open("déplacement image compressée...");
        yield return null;
        // The compressed file is moved under its name with the small-image extension added.
        yield return StartCoroutine(scriptMoveFileServer.bougerFichier(OptimisationImage.recupNomImageAvecExtension (nomImageServeur, OptimisationImage.extensionImagePetite),
            "upload/Image/TempBibliothequeImage/AvecCompression/",
            "upload/Image/BibliothequeImage/"));

        if (scriptMoveFileServer.enregistrementOK() == false)
        {
            dialog.Open("Problème enregistrement image compresse...", () => { StartCoroutine(deplacemementImageDansRepaertoireBibliothequeImage()); }, "Réessayer", () => { ensembleVisible.SetActive(false); }, "Annuler");
            popupChargement.ClosePanel();
            yield break;
        }

        ensembleVisible.SetActive(false);
        popupChargement.ClosePanel();
        // The editor receives the bare server name and builds its library URL from it.
        scriptEditeurImage.updateImageBibli(nomImageServeur);
        
    }

    public void clicModifierCompression()
    {
        StartCoroutine(majImageAvecCompression());
    }
}
