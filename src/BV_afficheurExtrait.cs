/*
 * Edits the single video extract shown in the video editor: its video path or server file name,
 * displayed size, identification number and preview image. A file picked through the file browser
 * only sets nouveauCheminVideo; Update compares it with actuelCheminVideo each frame and applies
 * the change through changerVideo, which checks size and characters, plays the clip and raises
 * SceneKaraoke.modificationEffectuee. init has to run before the click handlers, since it supplies
 * the dialog and the editor reference. BV_editeurVideo reads the result back through
 * extraitCorrectementEdite and recupExtraitVideo, and uploads any local paths itself.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class BV_afficheurExtrait : MonoBehaviour
{
    // Script
    public DiffuseurVideo diffuseurVideo;
    public RechercherImagePC rechercheImage;
    [SerializeField] private BV_editeurVideo scriptEditeurVideo;

    // textBox pour l'affichage
    public Text textLien;
    public Text affichageTailleFichier;
    public InputField entreeNumeroIdentification;

    // Les dialogues box
    private DialogueModaleLauncher dialog;
    /// <summary>
    /// Pending path, set by the file browser; actuelCheminVideo is the path already applied. Update
    /// acts whenever the two differ.
    /// </summary>
    private string nouveauCheminVideo = "";
    private string actuelCheminVideo = "";


    /// <summary>
    /// Extensions offered by the desktop file browser.
    /// </summary>
    private string[] formatVideo = { "mp4", "MP4" };

    // CONST STRING
    private const string textePasDeVideo = "Pas de vidéo";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (nouveauCheminVideo != actuelCheminVideo)
        {
            if (nouveauCheminVideo != "")
            {
                FileInfo tempFileInfo = new FileInfo(nouveauCheminVideo);
                // Files under 20,000,000 bytes load directly; a 25,000,000-byte file opens the
                // warning instead.
                if (tempFileInfo.Length < 20000000)
                {
                    changerVideo(nouveauCheminVideo);
                }
                else
                {
                    // Copied before nouveauCheminVideo is reset below, so that FORCER still loads
                    // the file the user picked.
                    string tempNouveauCheminVideo = nouveauCheminVideo;
                    dialog.Open("La vidéo est trop volumineuse (Limit " + 20 + " Mo). Les clients avec une mauvaise connexion internet ne pourront ni jouer ni télécharger le jeu...", () => { }, "Ok",
                        () =>
                        {
                            changerVideo(tempNouveauCheminVideo);
                        }, "FORCER (déconseillé)");

                    // Reverting makes the two paths equal again, so the warning is not reopened on
                    // the next frame.
                    nouveauCheminVideo = actuelCheminVideo;
                }

            }
            else
            {
                // An empty pending path clears the link and the size without loading anything.
                actuelCheminVideo = nouveauCheminVideo;
                textLien.text = nouveauCheminVideo;
                affichageTailleFichier.text = "";
            }
        }
    }

    /// <summary>
    /// Changer video prend en compte le changemnt de la video
    /// </summary>
    /// <param name="inNouveauCheminVideo"></param>
    private void changerVideo(string inNouveauCheminVideo)
    {
        // A path containing '#' is refused, and the pending path is reverted so Update stops
        // retrying it.
        if (inNouveauCheminVideo.Contains("#"))
        {
            dialog.Open("Le caractère '#' n'est pas supporté. Veuillez vérifier le nom de video et des dossiers.", () => { });
            nouveauCheminVideo = actuelCheminVideo;
            return;
        }

        // On macOS, paths that contain spaces are refused.
        if (PlateformeUtilise.actuelle == PlateformeUtilise.MACOS && inNouveauCheminVideo.Contains(" "))
        {
            dialog.Open("Mac ne supporte pas les caratères espace dans les noms de fichier ou dossier. Evitez aussi les caractère spéciaux et accents.", () => { });
            return;
        }

        SetVideoClip(inNouveauCheminVideo);

        // Both paths are aligned so Update treats the change as done; the modification flag then
        // makes the library ask for confirmation before leaving.
        actuelCheminVideo = inNouveauCheminVideo;
        nouveauCheminVideo = inNouveauCheminVideo;
        textLien.text = nouveauCheminVideo;

        SceneKaraoke.modificationEffectuee = true;
    }

    /// <summary>
    /// clic pour rechercher une video sur le device
    /// </summary>
    public void clicRechercherSurDevice()
    {
        // Picking a file works only on desktop; mobile platforms just get a message.
        if (PlateformeUtilise.actuelle == PlateformeUtilise.IOS || PlateformeUtilise.actuelle == PlateformeUtilise.ANDROID)
        {
            dialog.Open("Cette fonctionnalité permet d'ajouter une vidéo. Elle est disponible sur ordinateur uniquement.", () => { });
        }
        else
        {
            FileBrowser.OpenFilePanel("Open file Title", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatVideo, null, (canceled, filePath) =>
            {
                if (canceled)
                {
                    FonctionDebug.Log("[Open File] Canceled");

                }
                else
                {
                    // Only the path is stored here; Update applies it on a later frame.
                    nouveauCheminVideo = filePath;

                    FonctionDebug.Log("[Open File] Selected file: " + filePath);
                }


            });
        }

    }



    /// <summary>
    /// initialisation du script avec la donnée de l'editeur video
    /// </summary>
    /// <param name="inExtraitVideo"></param>
    public void init(ExtraitVideo inExtraitVideo, DialogueModaleLauncher inDialog, BV_editeurVideo inScriptEditeurVideo)
    {
        FonctionDebug.Log("Affichage extrait !!!");

        dialog = inDialog;
        scriptEditeurVideo = inScriptEditeurVideo;

        //affichage bdd
        textLien.text = inExtraitVideo.lienServeurVideo;
        affichageTailleFichier.text = inExtraitVideo.tailleVideo;
        entreeNumeroIdentification.text = inExtraitVideo.numeroIdentification;

        // The previous preview is removed before either branch loads the new one.
        rechercheImage.clicRetirerImage();


        // -1 means the preview does not come from the image library, so the stored preview link is
        // shown from the ImagePreview folder instead.
        if (inExtraitVideo.idBibliImage != -1)
        {
            StartCoroutine(rechercheImage.affichageImageBiblioteque(inExtraitVideo.idBibliImage));
        }
        else
        {
            rechercheImage.initialisation("upload/Video/ImagePreview/", inExtraitVideo.lienServeurApercu); ;
        }

       

        // Setting both paths to the stored link keeps Update from treating the server file name as
        // a newly picked local file.
        nouveauCheminVideo = inExtraitVideo.lienServeurVideo;
        actuelCheminVideo = inExtraitVideo.lienServeurVideo;
        if (inExtraitVideo.lienServeurVideo != "")
        {
            textLien.text = inExtraitVideo.lienServeurVideo;

        }
        else
        {
            textLien.text = textePasDeVideo;
        }

        


       
    }

    public void clicSurLireLaVideo()
    {
        // A path that exists on disk is a local file not yet uploaded and plays from disk. Any
        // other text except the placeholder is treated as a server file name: for example, 'a.mp4'
        // plays from adresseServer + 'upload/Video/BibliothequeVideo/a.mp4'.
        if (File.Exists(textLien.text))
        {
            diffuseurVideo.lancerVideo(textLien.text);
        }
        else
        {
            if (textLien.text != textePasDeVideo)
            {
                diffuseurVideo.lancerVideo(InfoGeneral.adresseServer + "upload/Video/BibliothequeVideo/" + textLien.text);
            }      
        }
    }

    public void clicSurSelectionner()
    {
        FonctionDebug.Log("Num data bloc : " + BV_BibliothequeVideo.numDataBlocSurTotal);
        // Selecting an extract works only when the library was opened for a question data block.
        if (BV_BibliothequeVideo.numDataBlocSurTotal != -1)
        {
            scriptEditeurVideo.utilisationDeLextraitDansEditionQuestion();
        }
    }

    /// <summary>
    /// return string "" si edition correct String erreur sinon
    /// </summary>
    /// <returns></returns>
    public string extraitCorrectementEdite()
    {
        // Returns the first problem found, checking the link before the identification number; an
        // empty string means the extract is usable.
        if (textLien.text == "" || textLien.text == textePasDeVideo)
        {
            return "Pas de vidéo sur l'extrait !";
        }

        if (entreeNumeroIdentification.text == "")
        {
            return "Pas de numéro d'identification !";
        }

        return "";
    }

    /// <summary>
    /// recuperation de l'extrait video edité comme un objet 
    /// </summary>
    /// <returns></returns>
    public ExtraitVideo recupExtraitVideo()
    {
        // textLien may still hold a local path here; BV_editeurVideo uploads that file and
        // replaces the path with the server name when it saves.
        return new ExtraitVideo
        {
            lienServeurVideo = textLien.text,
            tailleVideo = affichageTailleFichier.text,
            numeroIdentification = entreeNumeroIdentification.text,
            lienServeurApercu = rechercheImage.obtenirUrlImage(),
            idBibliImage = rechercheImage.idDonneeImage

        };
    }

    /// <summary>
    /// clic pour supprimer l'extrait
    /// </summary>
    public void clicSupprimerExtrait()
    {
        dialog.Open("Etes vous sûr de vouloir supprimer cette extrait ?",
       () =>
       {
           // Destroys the whole extract display object.
           Destroy(gameObject);

       }, "Supprimer", () => { }, "Annuler");
    }



    /// <summary>
    /// methode pour changer la video 
    /// </summary>
    /// <param name="inUrlLocal"></param>
    public void SetVideoClip(string inUrlLocal)
    {
        // VIDEO PLAYER
        diffuseurVideo.lancerVideo(inUrlLocal);

        // SET TAILLE
        FileInfo fileInfo = new FileInfo(inUrlLocal);
        // Integer division by 1,000,000 truncates, so 15,700,000 bytes shows as '15 Mo'.
        affichageTailleFichier.text = (fileInfo.Length / 1000000).ToString() + " Mo";
    }

    /// <summary>
    /// reset des informations video chargée
    /// </summary>
    private void resetVideoCharge()
    {
        // Returns the display to the no-video state with both paths empty, so Update sees no
        // pending change.
        textLien.text = textePasDeVideo;
        nouveauCheminVideo = "";
        actuelCheminVideo = "";
        affichageTailleFichier.text = "";
    }

    /// <summary>
    /// clic telechargement de la  video dans un dossier de l'ordi
    /// </summary>
    public void clicTelechargementVideoSurPC()
    {
        if (textLien.text != "" && textLien.text != textePasDeVideo)
        {
            // A FileDownloader component is added on each download.
            FileDownloader tempFileDl = gameObject.AddComponent<FileDownloader>();
            string tempUrlFichier = InfoGeneral.adresseServer + "upload/Video/BibliothequeVideo/" + textLien.text;

            // The extension is taken from the server name without its dot, so 'clip.mp4' gives
            // 'mp4'; the suggested file name is 'video' followed by the identification number.
            string extensionAudio = Path.GetExtension(textLien.text).Replace(".", "");
            tempFileDl.downloadFileSavePathChooseByUser(tempUrlFichier, "video" + entreeNumeroIdentification.text, new string[] { extensionAudio });
        }
        else
        {
            dialog.Open("Il n'y a pas de video à télécharger.", () => { });
        }
    }
}
