/*
 * Drives an image picker panel: it shows the current image, lets the user pick a local file,
 * remove it or choose from an image library, and hands the final path and sprite back on
 * validation. Three strings track the choice: cheminImageBase is the path at init,
 * nouveauCheminImage the requested one and actuelCheminImage the loaded one. Update reloads
 * whenever the last two differ, so the file-browser callback only needs to set nouveauCheminImage.
 * One of the two init overloads runs before validation, and which one decides whether
 * validerLeChoix reports to a callback or to a RechercherImagePC. Library picks arrive through the
 * static BibliothequeImage.idImageChoisi, which Update consumes and resets to -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class VisualisationImage : MonoBehaviour
{
    private byte[] tempbytes;
    public GameObject ensembleVisu;
    public GameObject ensembleCommande;
    public Image imageAfficher;
    public Sprite pictoImage;
    public Text affichageLien;
    public Text affichageTailleFichier;
    /// <summary>
    /// Size in bytes of the displayed image, 0 when there is none or it is unknown.
    /// </summary>
    public int tailleImage = 0;
    public Color couleurSelectionne;
    public Color couleurPasSelectionne;
    public BibliothequeImage bibliothequeImage;
    public GameObject boutonAccesBibliothequeImage;
    public GameObject boutonRechercheAutomatique;
    public PCA_CreationQuestion scriptCreationQuestion;
    public DialogueModaleLauncher dialog;
    public RechercherImagePC rechercheImage = null;
    private ChargementImage scriptChargementImage = null;
    private PopupChargement popupChargement = null;
    /// <summary>
    /// Set by the path-based init; when present it takes priority over rechercheImage in
    /// validerLeChoix.
    /// </summary>
    private System.Action<bool,string,Sprite> actionApresClicValider;


    /// <summary>
    /// Extensions offered to the file browser, listed in both letter cases.
    /// </summary>
    private string[] formatImage = new string[] { "jpg", "png", "jpeg", "JPG", "PNG", "JPEG" };

    /// <summary>
    /// Compared with nouveauCheminImage at validation to tell whether the image changed.
    /// </summary>
    private string cheminImageBase = "";
    private string nouveauCheminImage = "";
    private string actuelCheminImage = "";


    void Start()
    {

        // The library and automatic-search buttons are shown only to users who pass
        // AccesAppli.membreEquipePelradex.
        if (boutonAccesBibliothequeImage!=null)
        {
            if (AccesAppli.membreEquipePelradex())
            {
                boutonAccesBibliothequeImage.SetActive(true);
            }
            else
            {
                boutonAccesBibliothequeImage.SetActive(false);
            }
        }

        if (boutonRechercheAutomatique != null)
        {
            if (AccesAppli.membreEquipePelradex())
            {
                boutonRechercheAutomatique.SetActive(true);
            }
            else
            {
                boutonRechercheAutomatique.SetActive(false);
            }
        }

        if (bibliothequeImage != null)
            bibliothequeImage.ensembleVisibe.SetActive(false);

        affichageTailleFichier.text = "";
        ensembleVisu.SetActive(false);

        // The loader is added once and reused by every LoadImage call.
        if (scriptChargementImage == null) { scriptChargementImage = gameObject.AddComponent<ChargementImage>(); }

        // The loading popup is optional; every use checks it for null.
        GameObject ensemblePopup = GameObject.Find("PopupChargement");
        if (ensemblePopup != null)
        {
            popupChargement = ensemblePopup.GetComponent<PopupChargement>();
        }


    }
    
    void Update()
    {
        // Polls for a library choice. A non -1 id is copied into rechercheImage and reset to -1 so
        // it is handled once, then the library panels are hidden and the choice is validated at
        // once.
        if (rechercheImage != null && BibliothequeImage.idImageChoisi != -1 && bibliothequeImage != null)
        {
            rechercheImage.idDonneeImage = BibliothequeImage.idImageChoisi;
            BibliothequeImage.idImageChoisi = -1;
            bibliothequeImage.editeurImage.ensembleEditionImage.SetActive(false);
            bibliothequeImage.ensembleVisibe.SetActive(false);
            validerLeChoix();
        }



        // Picks up paths set by the file-browser callback; afterwards both fields are equal, so
        // each change triggers at most one load attempt.
        if (nouveauCheminImage != actuelCheminImage)
        {
            chargementImageLocalPcmac();
            actuelCheminImage = nouveauCheminImage;
        }
    }


    /// <summary>
    /// Path-based setup. It clears rechercheImage so validation goes to inActionApresClicValider,
    /// and sets all three paths equal so Update does not reload on the next frame.
    /// </summary>
    public void init(string inNomImage, string inRepertoireServeur, System.Action<bool, string, Sprite> inActionApresClicValider)
    {
        actionApresClicValider = inActionApresClicValider;


        rechercheImage = null;

        cheminImageBase = inNomImage;
        nouveauCheminImage = cheminImageBase;
        actuelCheminImage = cheminImageBase;

        // An empty name shows the placeholder icon and "..." without loading anything.
        if (cheminImageBase == "")
        {
            imageAfficher.sprite = pictoImage;
            affichageLien.text = "...";
            affichageTailleFichier.text = "";
        }
        else
        {
            // on différencie pour changement page
            StartCoroutine(LoadImage(inNomImage , inRepertoireServeur));
        }

        ensembleVisu.SetActive(true);

    }

    /// <summary>
    /// Setup from a RechercherImagePC. It labels the source as a library image when idDonneeImage
    /// is set, and takes the size either from inTailleImage or from the local file.
    /// </summary>
    public void init(RechercherImagePC inRechercheImage,int inTailleImage)
    {

        affichageTailleFichier.text = "";
        tailleImage = 0;
        rechercheImage = inRechercheImage;
        cheminImageBase = rechercheImage.obtenirUrlImage();



        nouveauCheminImage = cheminImageBase;
        actuelCheminImage = cheminImageBase;

        if (inRechercheImage.idDonneeImage != -1)
        {
            DonneeImage donneeImage = DonneeImage.recupDonneeImagePrecharge(inRechercheImage.idDonneeImage);

            if (donneeImage != null)
                affichageLien.text = "Bibliotheque image : " + donneeImage.legende;
            else
                affichageLien.text = "Impossible de récuperer la donnée image dans la bibliothèque image";

        }
        else
        {

            affichageLien.text = cheminImageBase;
        }

        if (cheminImageBase == "")
        {
            imageAfficher.sprite = pictoImage;
        }
        else
        {
            // Reuses the sprite already shown by the RechercherImagePC, so nothing is downloaded.
            imageAfficher.sprite = rechercheImage.imageSelectionnee.sprite;
        }

        // With no size supplied, the local file's length is used; a file of 1000 bytes or less
        // shows no size and records 0. Example: 254300 bytes shows "254 ko" through integer
        // division.
        if (inTailleImage == 0)
        {
            if (System.IO.File.Exists(cheminImageBase))
            {
                System.IO.FileInfo FI = new System.IO.FileInfo(cheminImageBase);
                if (FI.Length > 1000)
                {
                    affichageTailleFichier.text = (FI.Length / 1000).ToString() + " ko";
                    tailleImage = (int)FI.Length;
                }
                else
                {
                    affichageTailleFichier.text = "";
                    tailleImage = 0;
                }
            }
        }
        else
        {
            // A supplied size is shown in whole kilobytes, e.g. 4999 gives "4 ko".
            affichageTailleFichier.text = (inTailleImage / 1000).ToString() + " ko";
            tailleImage = inTailleImage;
        }

        ensembleVisu.SetActive(true);

    }


    public void clicRechercher()
    {
        // Platform codes 3 and 4 get a message instead of the file browser.
        if (PlateformeUtilise.actuelle==4 || PlateformeUtilise.actuelle == 3)
        {
            affichageLien.text = "Cette fonctionnalité permet d'ajouter une image. Elle est disponible sur ordinateur uniquement.";
        }
        else
        {
            // The callback only sets nouveauCheminImage; loading happens in the next Update.
            FileBrowser.OpenFilePanel("Open file Title", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), formatImage,
                    null, (bool canceled, string filePath) =>
                    {
                        if (canceled)
                        {
                            FonctionDebug.Log("[Open File] Canceled");
                            return;
                        }

                        // on charge
                        nouveauCheminImage = filePath;
                        FonctionDebug.Log("[Open File] Selected file: " + filePath);
                    }
                );
        }
    }





    private void nettoyageMemoire()
    {
        if (affichageLien.text != "")
        {
            DestroyImmediate(imageAfficher.sprite, true);
            imageAfficher.sprite = null;
        }
    }


    /// <summary>
    /// Also unlinks the library image; rechercheImage is dereferenced without a check, so the
    /// RechercherImagePC init must have run.
    /// </summary>
    public void clicRetirer()
    {
        nouveauCheminImage = "";
        rechercheImage.idDonneeImage = -1;
        affichagePasImage();

    }

    public void clicAnnulerChangementImage()
    {
        ensembleVisu.SetActive(false);
    }


    public void validerLeChoix()
    {
        if (actionApresClicValider != null)
        {
            // True when the requested path differs from the one given at init, including a removal
            // to "".
            bool aChangeImage = (cheminImageBase != nouveauCheminImage);
            actionApresClicValider(aChangeImage, nouveauCheminImage, imageAfficher.sprite);
        }
        else if (rechercheImage!=null)
        {
            rechercheImage.changementLienImage(nouveauCheminImage, imageAfficher.sprite);
        }

        ensembleVisu.SetActive(false);
    }






    /// <summary>
    /// Opens the popup, shows the URL and waits one frame, then delegates to ChargementImage, which
    /// fills imageAfficher. The byte count it reports is then shown in kilobytes.
    /// </summary>
    public IEnumerator LoadImage(string url, string inRepertoireServeur = "upload/Image/Question/")
    {

        if (popupChargement!=null)
        {
            popupChargement.Open();
        }

        affichageLien.text = url;

        yield return null;

        yield return StartCoroutine(scriptChargementImage.chargementImageFlexible("", inRepertoireServeur, url, imageAfficher,affichageTailleFichier));
        tailleImage = scriptChargementImage.tailleTelecharge;
        affichageTailleFichier.text = (tailleImage / 1000).ToString() + " ko";

        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }


    }

    private IEnumerator tempsDeRespiration(float inTemps)
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
            yield return new WaitForSeconds(inTemps);
            popupChargement.ClosePanel();
        }

    }



    /// <summary>
    /// Sets both paths to the gallery path so Update does not reload it; the sprite comes straight
    /// from the gallery plugin and the size is left blank.
    /// </summary>
    public void ImageLoaded()
    {
        string path = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.GetPath();
        nouveauCheminImage = path;
        actuelCheminImage = nouveauCheminImage;

        affichageTailleFichier.text = "";
        imageAfficher.sprite = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance.GetSprite();
    }


    /// <summary>
    /// Rejects files of 10,000,000 bytes or more and paths containing '#', with a dialog. Either
    /// way nouveauCheminImage is reverted to the loaded path, so the rejected choice is dropped. An
    /// empty path shows the placeholder instead.
    /// </summary>
    private void chargementImageLocalPcmac()
    {
        if (nouveauCheminImage != actuelCheminImage)
        {
            if (nouveauCheminImage != "")
            {
                System.IO.FileInfo FI = new System.IO.FileInfo(nouveauCheminImage);
                if (FI.Length < 10000000)
                {
                    if (nouveauCheminImage.Contains("#"))
                    {
                        dialog.Open("Le caractère '#' n'est pas supportés. Veuillez vérifier le nom de l'image et des dossiers.", () => { });
                        nouveauCheminImage = actuelCheminImage;
                        return;
                    }


                    // Marked as loaded before the coroutine starts, so Update does not start it
                    // again.
                    actuelCheminImage = nouveauCheminImage;
                    StartCoroutine(LoadImage(nouveauCheminImage));
                }
                else
                {
                    // The 10000 ko in the message matches the 10,000,000-byte check above.
                    dialog.Open("L'image est trop volumineuse: Limit " + 10000.ToString() + " ko", () => { });
                    nouveauCheminImage = actuelCheminImage;
                }
            }
            else
            {
                affichagePasImage();
            }
        }
    }

    private IEnumerator chargementImageLocalAndroid()
    {
        yield return 0;
        if (nouveauCheminImage != "")
        {
            System.IO.FileInfo FI = new System.IO.FileInfo(nouveauCheminImage);
            if (FI.Length < 10000000)
            {
                if (nouveauCheminImage.Contains("#"))
                {
                    dialog.Open("Le caractère '#' n'est pas supportés. Veuillez vérifier le nom de l'image et des dossiers.", () => { });
                    nouveauCheminImage = actuelCheminImage;
                }
                else
                {
                    actuelCheminImage = nouveauCheminImage;

                    affichageLien.text = nouveauCheminImage;
                    yield return 0;
                    StartCoroutine(LoadImage(nouveauCheminImage));
                    yield break;
                }
            }
            else
            {
                dialog.Open("L'image est trop volumineuse: Limit " + 10000.ToString() + " ko", () => { });
                nouveauCheminImage = actuelCheminImage;
            }
        }
        else
        {
            affichagePasImage();
        }
        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// Resets the display and the size; nouveauCheminImage is left as is, so callers set it
    /// themselves.
    /// </summary>
    private void affichagePasImage()
    {
        imageAfficher.sprite = pictoImage;
        actuelCheminImage = "";
        affichageLien.text = "";
        affichageTailleFichier.text = "";
        tailleImage = 0;
    }



    /// <summary>
    /// Only for users passing the member check and when a library is linked. idImageChoisi is reset
    /// so Update waits for a fresh pick. recupModifChampPrincipaux runs before the search, which
    /// receives the text of the first astuce entry of InfoPCA.questionEnCreation.
    /// </summary>
    public void clicRechercheAutomatique()
    {
        if (AccesAppli.membreEquipePelradex())
        {
            if (bibliothequeImage != null)
            {
                BibliothequeImage.idImageChoisi = -1;
                if (scriptCreationQuestion != null)
                {
                    scriptCreationQuestion.recupModifChampPrincipaux();
                }
                bibliothequeImage.lancerRechercheAutomatique(InfoPCA.questionEnCreation.astuce[0].texte);
            }
            else
            {
                dialog.Open("Cette fonctionnalité n'est pas encore disponible dans cette scene.", () => { });
            }
        }
        else
        {
            dialog.Open("Cette fonctionnalité est en cours de développement. Elle n'est actuellement pas disponible.", () => { });
        }
    }





    /// <summary>
    /// Opens the image library on the currently linked image id and resets idImageChoisi so Update
    /// reacts only to the new pick; rechercheImage must be set.
    /// </summary>
    public void clicBaseDeDonneeDePelradex()
    {

        if (AccesAppli.membreEquipePelradex())
        {
            if (bibliothequeImage != null)
            {
                BibliothequeImage.idImageChoisi = -1;
                FonctionDebug.Log("Chargement de l'image : " + rechercheImage.idDonneeImage.ToString());
                bibliothequeImage.init(rechercheImage.idDonneeImage);
            }
            else
            {
                dialog.Open("Cette fonctionnalité n'est pas encore disponible dans cette scene.", () => { });
            }
        }
        else
        {
            dialog.Open("Cette fonctionnalité est en cours de développement. Elle n'est actuellement pas disponible.", () => { });
        }
    }
}
