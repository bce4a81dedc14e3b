/*
 * Lets the user pick, preview, remove and then confirm the image of a gazette article, loading the
 * picked file and sending the confirmed path back to the article display. Three paths drive it:
 * cheminImageBase is the article's image when the panel opened, nouveauCheminImage is a pending
 * choice, and actuelCheminImage is the one shown and the one validerLeChoix sends. The desktop
 * file-browser callback only sets the pending path, and Update notices the difference and runs the
 * checks and the load; the Android gallery callback, ImageLoaded, starts its own checking
 * coroutine. Cancelling only hides the panel, since nothing reaches the article before validation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using FB = SimpleFileBrowser.FileBrowser; // Renaming to FB for ease in coding, FileBrowser normally will conflict with some other class object reference
using System;
using SimpleFileBrowser;

public class EGE_VisualisationImageArticleGazette : MonoBehaviour {
    byte[] tempbytes;

    public GameObject ensembleVisu;
    public GameObject ensembleCommande;
    public Image imageAfficher;
    public Sprite pictoImage;
    public Text messageAtitreIndicatif;
    public Text affichageLien;
    public EGE_ChoixImageEtablissement scriptChoixImageEtablissement;

    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
   
    EGE_AfficheurImageArticle scriptAfficheurImageArticle;
    ChargementImage scriptChargementImage;
    /// <summary>
    /// Extension filter passed to the file panel, listed in both letter cases.
    /// </summary>
    string[] formatImage = new string[] { "jpg", "png", "jpeg", "JPG", "PNG", "JPEG" };

    string cheminImageBase = "";
    string nouveauCheminImage = "";//On travail sur une chaine temporaire selon les plateforme, le temps de finir le chargement.
    string actuelCheminImage = "";

    // Use this for initialization
    void Start () {
        ensembleVisu.SetActive(false);
    }
    
    // Update is called once per frame
    void Update () {

        // A pending path that differs from the shown one is checked and loaded once; both are then
        // made equal so the same choice is not processed again.
        if(nouveauCheminImage!= actuelCheminImage)
        {
            chargementImageLocalPcmac();
            actuelCheminImage = nouveauCheminImage;
        }
	}

    /// <summary>
    /// Resets all three paths to the article's current image, so Update sees no pending change when
    /// the panel opens.
    /// </summary>
    public void init(EGE_AfficheurImageArticle inAfficheurImageArticle,int inTailleImage ,string inMessageAafficher)
    {
        scriptAfficheurImageArticle = inAfficheurImageArticle;
        cheminImageBase = inAfficheurImageArticle.recupNomImage();//Car le changement n'est pas pris en compte tant que l'on valide pas.
        nouveauCheminImage = cheminImageBase;
        actuelCheminImage = cheminImageBase;
        messageAtitreIndicatif.text = inMessageAafficher;
        affichageLien.text = cheminImageBase;
        if (cheminImageBase == "")
        {
            // An empty path shows the placeholder picto; otherwise the article's current sprite is
            // reused without reloading.
            imageAfficher.sprite = pictoImage;
        }
        else
        {
            imageAfficher.sprite = inAfficheurImageArticle.image.sprite;
        }

        // When inTailleImage is 0 the size is read from the local file and shown only above 1000
        // bytes; sizes use integer division, so 2500 bytes shows as "(2 ko)".
        if (inTailleImage == 0)//Si la taille n'est pas dans la baze on la récupère maintenant si possible
        {
            if (System.IO.File.Exists(cheminImageBase))
            {
                System.IO.FileInfo fileInfoImage = new System.IO.FileInfo(cheminImageBase);
                if (fileInfoImage.Length > 1000)
                {
                    affichageLien.text += "("+(fileInfoImage.Length / 1000).ToString()+" ko)";
                }
            }
        }
        else
        {
            affichageLien.text += "(" + (inTailleImage / 1000).ToString() + " ko)";
        }
        ensembleVisu.SetActive(true);
    }

    //A utiliser uniquement dans les scène de sélection de contenu du jour
    public void majAvecLiensDirect(string inLienImage, string inRepertoire)
    {
        // Both paths are set equal before loading so Update does not start a second load of the
        // same link.
        nouveauCheminImage = inLienImage;
        actuelCheminImage = inLienImage;
        StartCoroutine(LoadImage(actuelCheminImage));
    }

    //Sur mobiles le texte correspond au lien http de l'image;
    //Sur PCM le texte correspond au path complet du fichier.
    public void clicRechercher()
    {
        // Platform codes 3 and 4 get an explanatory text in place of the link instead of the file
        // browser.
        if(PlateformeUtilise.actuelle== 4|| PlateformeUtilise.actuelle == 3)
        {
            affichageLien.text = "Cette fonctionnalité permet d'ajouter une image. Elle est disponible sur ordinateur uniquement.";
            return;
        }
        // The panel opens on the desktop folder filtered by formatImage; the callback only stores
        // the chosen path, and loading happens in the next Update.
        FB.OpenFilePanel("Open file Title", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatImage, null, (bool canceled, string filePath) =>
            {
                if (canceled)
                {
                    FonctionDebug.Log("[Open File] Canceled");
                    return;
                }
                nouveauCheminImage = filePath;
                FonctionDebug.Log("[Open File] Selected file: " + filePath);
            }
        );
    }

    void nettoyageMemoire()
    {
        // An empty link text goes with the pictoImage placeholder (init and affichagePasImage set
        // them together), so this check keeps that shared sprite from being destroyed;
        // DestroyImmediate with true also allows destroying assets.
        if (affichageLien.text != "")
        {
            DestroyImmediate(imageAfficher.sprite, true);
            imageAfficher.sprite = null;//phase de test non suffisante
        }
    }

    public void clicRetirer()
    {
        // The empty pending path matches the empty shown path set by affichagePasImage, so Update
        // sees no change.
        nouveauCheminImage = "";
        affichagePasImage();
    }

    public void clicAnnulerChangementImage()
    {
        if(PlateformeUtilise.actuelle== 3)
            nettoyageMemoire();
        ensembleVisu.SetActive(false);
    }

    public void validerLeChoix()
    {
        // Sends the shown path, which is empty after clicRetirer; sprite cleanup runs only on
        // platform code 3, as in clicAnnulerChangementImage.
        scriptAfficheurImageArticle.majImageAffiche(actuelCheminImage);
        if (PlateformeUtilise.actuelle == 3)
            nettoyageMemoire();
        ensembleVisu.SetActive(false);
    }

    /// <summary>
    /// Opens the loading popup, waits one frame, then loads through a ChargementImage component
    /// added on first use, with the establishment's save folder as the directory, and shows the
    /// sprite it returns.
    /// </summary>
    public IEnumerator LoadImage(string url)
    {
        if (popupChargement != null)
        {
            popupChargement.Open();
        }

        yield return null;
        if (scriptChargementImage == null)
        {
            scriptChargementImage = this.gameObject.AddComponent<ChargementImage>();
        }
        yield return StartCoroutine(scriptChargementImage.chargementImageFlexible("", GazetteEtablissement.recupRepertoireEnregistrementEtablissement(),url, imageAfficher));
        imageAfficher.sprite = scriptChargementImage.spriteRecuperee;
        if (popupChargement != null)
        {
            popupChargement.ClosePanel();
        }
    }

    /// <summary>
    /// The selected gallery path is compared with the shown one and, when it differs, checked and
    /// loaded by chargementImageLocalAndroid; the popup opened here is closed by LoadImage on
    /// success or at the end of that coroutine otherwise.
    /// </summary>
    public void ImageLoaded()
    {
        var gallery = LukeWaffel.AndroidGallery.Singleton<LukeWaffel.AndroidGallery.AndroidGallery>.Instance;
        string androidNouveauCheminImage = gallery.GetPath();
        nouveauCheminImage = androidNouveauCheminImage;
        if (nouveauCheminImage != actuelCheminImage)
        {
            if (popupChargement != null)
            {
                popupChargement.Open();
            }
            StartCoroutine(chargementImageLocalAndroid());

        }

            
      

    }

    void chargementImageLocalPcmac()
    {
        if (nouveauCheminImage != actuelCheminImage)
        {


            if (nouveauCheminImage != "")//Lamodification de texte issue du changement de prefab image,texte sera à "" avec le prefab bluredmask
            {

                // Files of 10,000,000 bytes or more are refused and the pending path reverted; the
                // message reads "Limit 10000 ko".
                FileInfo fileInfoImage = new FileInfo(nouveauCheminImage);
                if (fileInfoImage.Length < 10000000)
                {
                    // Paths containing '#' are refused the same way.
                    if (nouveauCheminImage.Contains("#"))
                    {
                        dialog.Open("Le caractère '#' n'est pas supportés. Veuillez vérifier le nom de l'image et des dossiers.", ()=>{ });
                        nouveauCheminImage = actuelCheminImage;
                    }
                    else
                    {
                        // The load starts before actuelCheminImage is updated; the link text then
                        // shows the new full path.
                        StartCoroutine(LoadImage(nouveauCheminImage));
                        actuelCheminImage = nouveauCheminImage;

                        affichageLien.text = nouveauCheminImage;
                    }

                }
                else
                {
                    dialog.Open("L'image est trop volumineuse: Limit " + 10000000 / 1000 + " ko", ()=>{ });
                   
                    nouveauCheminImage = actuelCheminImage;
                }

            }
            else
            {
                // An empty pending path shows the placeholder and clears the shown path.
                affichagePasImage();
            }
        }
    }
    IEnumerator chargementImageLocalAndroid()
    {
        // Applies the same empty, size and '#' checks as chargementImageLocalPcmac, after waiting
        // one frame.
        yield return null;
        if (nouveauCheminImage != "")//Lamodification de texte issue du changement de prefab image,texte sera à "" avec le prefab bluredmask
        {
            FileInfo fileInfoImage = new FileInfo(nouveauCheminImage);
            if (fileInfoImage.Length < 10000000)
            {
                if (nouveauCheminImage.Contains("#"))
                {
                    dialog.Open("Le caractère '#' n'est pas supportés. Veuillez vérifier le nom de l'image et des dossiers.", ()=>{ });
                    nouveauCheminImage = actuelCheminImage;
                }
                else
                {
                    actuelCheminImage = nouveauCheminImage;
                    affichageLien.text = nouveauCheminImage;
                    yield return null;
                    StartCoroutine(LoadImage(nouveauCheminImage));
                    // The accepted path exits here and leaves closing the popup to LoadImage; only
                    // the refused and empty cases fall through to close it below.
                    yield break;
                }

            }
            else
            {
                dialog.Open("L'image est trop volumineuse: Limit " + 10000000 / 1000 + " ko", ()=>{ });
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
    /// Resets the sprite, shown path and link text together; the empty link text is what
    /// nettoyageMemoire relies on.
    /// </summary>
    void affichagePasImage()
    {
        imageAfficher.sprite = pictoImage;
        actuelCheminImage = "";
        affichageLien.text = "";
    }


}
