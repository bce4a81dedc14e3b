/*
 * Drives a sound picker panel. After init it plays the question's current sound and lets the user
 * pick a local mp3, remove it, or switch to the sound library scene; on validation it passes the
 * chosen path to the RechercherSonPC. nouveauCheminSon holds the requested path and
 * actuelCheminSon the loaded one, and Update loads whenever they differ, except while initEnCours
 * is set during the init coroutine. Library sounds play through DiffuseurSonAppli, local files
 * through RecupSon into localAudioSource. The static idSonChoisi and idExtraitChoisi carry the
 * current choice into the library scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System;
using System.Linq;

public class VisualisationSon : MonoBehaviour
{

    public GameObject ensembleVisu;
    public GameObject ensembleCommande;
    public Image imageAfficher;
    public int tailleImage = 0;

    public AudioSource localAudioSource;
    public DiffuseurSonAppli diffuseurSon;
    /// <summary>
    /// Added in Start if missing; SetAudioClip uses it to load local files.
    /// </summary>
    private RecupSon recupson;

    public Text textLien;
    public Text affichageTailleFichier;



    private string[] formatSon = new string[] { "mp3", "MP3" };


    public GracesGames.SimpleFileBrowser.Scripts.FileBrowser fileBrowserScript ;

    public BibliothequeSon bibliothequeSon;
    public GameObject boutonAccesBibliothequeSon;
    public PCA_CreationQuestion scriptCreationQuestion;
    public DialogueModaleLauncher Dialog;

    private string cheminSonBase = "";
    private string nouveauCheminSon = "";
    private string actuelCheminSon = "";
    /// <summary>
    /// True while init runs, so Update does not act on half-set paths.
    /// </summary>
    private bool initEnCours = false;
    /// <summary>
    /// Set by init; most handlers dereference it, so init must run first.
    /// </summary>
    private RechercherSonPC rechercheSon;
    

    

    void Start()
    {
        // The library button is shown only to users who pass AccesAppli.membreEquipePelradex.
        if (AccesAppli.membreEquipePelradex())
        {
            boutonAccesBibliothequeSon.SetActive(true);
        }
        else
        {
            boutonAccesBibliothequeSon.SetActive(false);
        }

        bibliothequeSon.ensembleVisibe.SetActive(false);
        ensembleVisu.SetActive(false);
        affichageTailleFichier.text = "";
        if (recupson == null)
        {
            recupson = gameObject.AddComponent<RecupSon>();
        }

    }


    void Update()
    {
        if (!initEnCours)
        {
            // A new local path must be under 10,000,000 bytes and contain no '#'; otherwise a
            // dialog opens and the request is reverted to the loaded path.
            if (nouveauCheminSon != actuelCheminSon)
            {
                if (nouveauCheminSon != "")
                {
                    System.IO.FileInfo FI = new System.IO.FileInfo(nouveauCheminSon);
                    if (FI.Length < 10000000)
                    {
                        if (nouveauCheminSon.Contains("#"))
                        {
                            Dialog.Open("Le caractère '#' n'est pas supporté. Veuillez vérifier le nom du son et des dossiers.", () => { });
                            nouveauCheminSon = actuelCheminSon;
                        }
                        else
                        {
                            imageAfficher.sprite = rechercheSon.pictoSonSelectionne;
                            StartCoroutine(SetAudioClip(nouveauCheminSon));
                            actuelCheminSon = nouveauCheminSon;
                            textLien.text = nouveauCheminSon;
                        }
                    }
                    else
                    {

                        Dialog.Open("Le son est trop volumineux: Limit " + 10000.ToString() + " ko", () => { });
                        nouveauCheminSon = actuelCheminSon;
                    }

                }
                else
                {
                    // An empty path means removal: playback stops and the panel shows the
                    // unselected state.
                    imageAfficher.sprite = rechercheSon.pictoSonNonSelectionne;
                    localAudioSource.Stop();

                    actuelCheminSon = nouveauCheminSon;
                    textLien.text = nouveauCheminSon;
                    affichageTailleFichier.text = "";

                }
            }
        }
    }



    // --------------------------------------------------------------------------------------------
    // FONCTION INIT
    // --------------------------------------------------------------------------------------------


    public IEnumerator init(RechercherSonPC inRechercheSon)
    {
        // Blocks Update until the end of the coroutine. The sound comes either from the library
        // record for idDonneeSon or from the path given by obtenirUrlSon.
        initEnCours = true;

        ensembleVisu.SetActive(true);
        rechercheSon = inRechercheSon;
        cheminSonBase = inRechercheSon.obtenirUrlSon();
        nouveauCheminSon = cheminSonBase;

        DonneeSon donneeSon = null;

        // Any cache miss, including an id of -1, falls through to a database read whose failure
        // leaves donneeSon null.
        if (inRechercheSon.idDonneeSon != -1)
        {
            donneeSon = DonneeSon.recupDonneeSonPrecharge(inRechercheSon.idDonneeSon);
        }
        if (donneeSon==null)
        {
            LectureListBDD lectureDonneeSon = gameObject.AddComponent<LectureListBDD>();
            yield return StartCoroutine(lectureDonneeSon.lancerLecture("bibliotheque_son", inRechercheSon.idDonneeSon.ToString()));
            try
            {
                donneeSon = JsonUtility.FromJson<DonneeSon>((lectureDonneeSon.recupTableauJson())[0]);
                FonctionDebug.Log("Chargement son ok : " + donneeSon.nom);
                // Cached so the next init for the same id skips the request.
                DonneeSon.listPreCharge.Add(donneeSon);
            }
            catch
            {
                donneeSon = null;
            }
        }


        if (donneeSon != null)
        {

            textLien.text = "Bibliotheque son : " + donneeSon.nom;

            ExtraitSon extrait = null;
            // pointeurExtraitSon selects an excerpt; an index past the end of the list leaves the
            // label without an excerpt name.
            if (inRechercheSon.pointeurExtraitSon < donneeSon.listExtraitSon.Count && donneeSon.listExtraitSon[inRechercheSon.pointeurExtraitSon] != null)
            {
                extrait = donneeSon.listExtraitSon[inRechercheSon.pointeurExtraitSon];
                textLien.text += " (" + extrait.nom + ")";
            }
            // on précise de chargmeent
            affichageTailleFichier.text = "...";
            imageAfficher.sprite = rechercheSon.pictoSonSelectionne;

            // Library sounds play through DiffuseurSonAppli, not localAudioSource.
            diffuseurSon.lancerSon(donneeSon, inRechercheSon.pointeurExtraitSon, true, true);
        }
        else if (cheminSonBase != "")
        {
            actuelCheminSon = cheminSonBase;
            textLien.text = cheminSonBase;
            imageAfficher.sprite = rechercheSon.pictoSonSelectionne;

            // A path that exists on disk is loaded locally; otherwise it is treated as a file name
            // on the server under upload/Sons/Question/.
            if (File.Exists(cheminSonBase))
            {
                StartCoroutine(SetAudioClip(cheminSonBase));
            }
            else
            {
                diffuseurSon.lancerSon(cheminSonBase, InfoGeneral.adresseServer + "upload/Sons/Question/", true, true);
            }

        }
        else
        {
            affichagePasDeSon();
        }


        initEnCours = false;
    }


    /// <summary>
    /// Clears the clip as well as stopping it, so recupNbSecondeMusique then returns 0.
    /// </summary>
    private void affichagePasDeSon()
    {
        imageAfficher.sprite = rechercheSon.pictoSonNonSelectionne;
        localAudioSource.clip = null;
        localAudioSource.Stop();
        affichageTailleFichier.text = "";
    }

    // --------------------------------------------------------------------------------------------
    // FONCTION RECUP
    // --------------------------------------------------------------------------------------------


    public void clicRechercher()
    {

        // Platform codes 3 and 4 get a message instead of the file browser.
        if (PlateformeUtilise.actuelle==3 || PlateformeUtilise.actuelle == 4)
        {
            Dialog.Open("Cette fonctionnalité permet d'ajouter un son. Elle est disponible sur ordinateur uniquement.", () => { });
        }
        else
        {
            // on demande l'ouverture d'un FileBrowser
                FileBrowser.OpenFilePanel("Open file Title", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), formatSon,
                null, (bool canceled, string filePath) =>
                {
                    if (canceled)
                    {
                        FonctionDebug.Log("[Open File] Canceled");
                        return;
                    }

                    // on charge
                    nouveauCheminSon = filePath;
                    FonctionDebug.Log("[Open File] Selected file: " + filePath);
                });

        }

    }



    /// <summary>
    /// Only records the path; Update loads it on a later frame.
    /// </summary>
    private void recupSonTablette(string path)
    {
        FonctionDebug.Log("lecture son tablette : " + path);
        nouveauCheminSon = path;
    }







    // valider ou annuler
    public void clicAnnuler()
    {
        localAudioSource.Stop();

        // Memory cleanup is skipped in moderation mode.
        if (!InfoGeneral.enModeration)
        {
            nettoyageMemoire();
        }
        ensembleVisu.SetActive(false);
    }

    public void clicRetirerSon()
    {
        localAudioSource.Stop();
        nouveauCheminSon = "";
        // Also unlinks the library sound; with nouveauCheminSon at "", Update resets
        // actuelCheminSon on the next frame.
        rechercheSon.idDonneeSon = -1;
        textLien.text = "";
        affichageTailleFichier.text = "";
        imageAfficher.sprite = rechercheSon.pictoSonNonSelectionne;
    }

    public void clicValiderLeChoix()
    {
        localAudioSource.Stop();
        // Passes only the path; the library id and excerpt stay as they are on the
        // RechercherSonPC.
        rechercheSon.changementLienSon(nouveauCheminSon);
        if (!InfoGeneral.enModeration)
        {
            nettoyageMemoire();
        }
        ensembleVisu.SetActive(false);
    }




    // AUDIO LOAD

    private IEnumerator SetAudioClip(string url)
    {
        // Waits for RecupSon to load the file; a null returnAudio counts as failure and resets the
        // display.
        yield return StartCoroutine(recupson.surDevice(url));
        if (recupson.returnAudio != null)
        {
            localAudioSource.clip = recupson.returnAudio;
            localAudioSource.Play();
            FonctionDebug.Log("play");
            System.IO.FileInfo FI = new System.IO.FileInfo(url);
            // Size in whole kilobytes by integer division, e.g. 2345678 bytes shows "2345 ko".
            affichageTailleFichier.text = (FI.Length / 1000).ToString() + " ko";
        }
        else
        {
            affichagePasDeSon();
        }
    }




    private void resetSonCharge()
    {
        textLien.text = "";
        nouveauCheminSon = "";
        actuelCheminSon = "";
        affichageTailleFichier.text = "";
        imageAfficher.sprite = rechercheSon.pictoSonNonSelectionne;
        localAudioSource.clip = null;
        localAudioSource.Stop();
        Dialog.Open("Problème avec le chargement du son...", () => { });
    }

    /// <summary>
    /// Length in whole seconds: samples per channel divided by the sample rate. For example,
    /// 1323000 samples at 44100 Hz gives 30; with no clip the result is 0.
    /// </summary>
    public int recupNbSecondeMusique()
    {
        if (localAudioSource.clip != null && localAudioSource.clip.frequency != 0)
        {
            return localAudioSource.clip.samples / localAudioSource.clip.frequency;
        }
        return 0;
    }


    /// <summary>
    /// Destroys the clip, asks RecupSon to release its data, resets
    /// BibliothequeSon.numDataBlocSurTotal to -1, then unloads unused assets and forces a garbage
    /// collection.
    /// </summary>
    public void nettoyageMemoire()
    {
        if (localAudioSource.clip != null)
        {
            DestroyImmediate(localAudioSource.clip, true);
            localAudioSource.clip = null;
        }
        recupson.nettoyageMemoire();

        BibliothequeSon.numDataBlocSurTotal = -1;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }




    /// <summary>
    /// Copies the current sound id and excerpt into the statics below and calls
    /// recupModifChampPrincipaux before loading the library scene by name.
    /// </summary>
    public void clicBaseDeDonneeDePelradex()
    {

        if (AccesAppli.membreEquipePelradex())
        {
            if (bibliothequeSon != null)
            {
                idSonChoisi = rechercheSon.idDonneeSon;
                idExtraitChoisi = rechercheSon.pointeurExtraitSon;
                FonctionDebug.Log("Chargement du son : " + idSonChoisi.ToString() + " / Extrait : " + idExtraitChoisi.ToString());
                scriptCreationQuestion.recupModifChampPrincipaux();
                SceneControllerLauncher.loadByName("OM_BibliothequeSons");

            }
            else
            {
                Dialog.Open("Cette fonctionnalité n'est pas encore disponible dans cette scene.", () => { });
            }
        }
        else
        {
            Dialog.Open("Cette fonctionnalité est en cours de développement. Elle n'est actuellement pas disponible.", () => { });
        }
    }

    /// <summary>
    /// -1 means no sound chosen.
    /// </summary>
    public static int idSonChoisi = -1;
    /// <summary>
    /// Excerpt index, defaulting to the first.
    /// </summary>
    public static int idExtraitChoisi = 0;

}
