/*
 * Sound library panel holding the static DonneeSon.listPreCharge cache of the bibliotheque_son
 * table and a list of jukebox titles. It filters the sounds into a grid of BS_afficheurSon rows
 * and opens BS_editeurSon on the chosen sound. Static fields carry the calling context:
 * numDataBlocSurTotal and musiqueAttenteAnimation decide where an excerpt click or the quit button
 * leads. chargementInit loads the sound cache and the jukebox usage list when they are empty, then
 * can open the editor on a given sound and one of its excerpts. Actions that leave the current
 * sound go through verificationSiDoitEnregistrerAvant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class BibliothequeSon : MonoBehaviour
{
    public GameObject ensembleVisibe;

    public InputField inputRechercheSon;
    public GameObject afficheurSon;
    public GameObject supportAfficheurSon;
    public RectTransform rectTransformScrollSupportSon;
    public GridLayoutGroup gridLayoutGroupSupportSon;
    public Toggle choixVoirSansKaraoke;
    public Toggle choixVoirSansDLP;
    public Toggle choixVoirSansJukeBox;
    public Toggle choixVoirDesactive;

    public BS_editeurSon editeurSon;

    public const string nomTableBDD = "bibliotheque_son";
    public static int idSonChoisi = -1;
    public static int idExtraitChoisi = -1;
    public static bool creationPisteJukeBox = false;
    /// <summary>
    /// -1 means no question block is waiting for an excerpt; any other value sends an excerpt click
    /// to utilisationDeLextraitDansEditionQuestion.
    /// </summary>
    public static int numDataBlocSurTotal = -1;
    public static bool musiqueAttenteAnimation = false;


    private List<GameObject> listAfficheurSon = new List<GameObject>();

    public DialogueModaleLauncher dialog;
    /// <summary>
    /// IDs of sounds linked from an active, public, moderated jukebox title. Used by the jukebox
    /// filter, and an empty list makes chargementInit reload it.
    /// </summary>
    public static List<int> listIdDonneeSonDejaDansJukeBox = new List<int>();
    public static List<QuestionEnLigne> listTitreDansJukebox = new List<QuestionEnLigne>();

    public PopupChargement popupChargement;

    void Awake()
    {
        afficheurSon.SetActive(false);
        ensembleVisibe.SetActive(false);

        // Starts loading early when the cache is empty; chargementInit checks the count again
        // before using it.
        if (DonneeSon.listPreCharge.Count == 0)
        {
            StartCoroutine(rechargementBibliothequeSon());
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(int inIdDonneeSon = -1, int inPointerExtrait = 0)
    {
        FonctionDebug.Log("init bibli SON avec " + inIdDonneeSon + " / " + inPointerExtrait);
        StopAllCoroutines();
        ensembleVisibe.SetActive(true);

        // Cells are sized before any row exists, passing 10 as the element count argument.
        gridLayoutGroupSupportSon.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSupportSon, gridLayoutGroupSupportSon, 10, false);
        StartCoroutine(chargementInit(inIdDonneeSon, inPointerExtrait));
    }


    IEnumerator rechargementBibliothequeSon()
    {
        // The cache is emptied before the read starts, so it stays empty until the JSON is stored.
        DonneeSon.listPreCharge.Clear();

        LectureBDD scriptLecture = this.gameObject.AddComponent<LectureBDD>();
        yield return null; // permet d'être certain que la suppression est effective
        yield return StartCoroutine(scriptLecture.lancerLecture(nomTableBDD, false, ""));

        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeSon>("DonneeSon", scriptLecture.recupTableauJson(), DonneeSon.listPreCharge, dialog, popupChargement))
        {
            DonneeSon.listPreCharge.Clear();
            // "Réessayer" runs chargementInit, which reloads because the cache is now empty;
            // "Annuler" hides the panel.
            dialog.Open("Impossible de charger la liste des sons existants...", () => { StartCoroutine(chargementInit()); }, "Réessayer", () => { ensembleVisibe.SetActive(false); }, "Annuler");
        }
    }


    private IEnumerator chargementDesIdDonneeSonDejaUtiliseDAnsJukeBox()
    {
        FonctionDebug.Log("debut chargementquestion  jukebox");
        popupChargement.Open("Chargement des contenus jukebox...");
        listIdDonneeSonDejaDansJukeBox.Clear();
        LectureBDD scriptLecture = this.gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(scriptLecture.lectureToutesQuestionsBDDpourModeration(dialog));

        popupChargement.Open("Tri des contenus jukebox...");
        List<int> listTemporaireIdJukebox = new List<int>();
        for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            // A question counts as a jukebox title when it is non-null, its first usage type is
            // 19, and it is active, public and moderated. The Count check guards the [0] access.
            if ((QuestionEnLigne.listToutesLesQuestionsBDD[i] != null)
                && (QuestionEnLigne.listToutesLesQuestionsBDD[i].listTypeUsage.Count > 0)
                && (QuestionEnLigne.listToutesLesQuestionsBDD[i].listTypeUsage[0] == 19)
                && (QuestionEnLigne.listToutesLesQuestionsBDD[i].est_active)
                && (QuestionEnLigne.listToutesLesQuestionsBDD[i].est_publique)
                && (QuestionEnLigne.listToutesLesQuestionsBDD[i].a_ete_moderee))
            {
                listTemporaireIdJukebox.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i].ID);
                listTitreDansJukebox.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i]);    

                // Only the first question entry's idDonneeSon is considered, and -1 means no sound
                // is linked.
                if (QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].idDonneeSon != -1)
                {
                    if (!listIdDonneeSonDejaDansJukeBox.Contains(QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].idDonneeSon))
                    {
                        listIdDonneeSonDejaDansJukeBox.Add(QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].idDonneeSon);
                    }
                    else
                    {
                        // A second title linking the same sound raises a warning. It names the
                        // sound by name and artist, or by its raw ID when the sound is not in the
                        // cache. Example: two titles pointing to sound 42, which is absent from
                        // the cache, give a warning about "42".
                        DonneeSon donneDoublon = DonneeSon.recupDonneeSonPrecharge(QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].idDonneeSon);
                        string nomDonneDoublon = "";
                        if (donneDoublon != null)
                        {
                            nomDonneDoublon = donneDoublon.nom + " (" + donneDoublon.artiste + ")";
                        }
                        else
                        {
                            nomDonneDoublon = QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].idDonneeSon.ToString();
                        }
                        dialog.Open("Attention ! La donnee son " + nomDonneDoublon + " est utilisée dans plusieurs piste jukebox differentes !", () => { });
                    }
                }
            }
        }

        FonctionDebug.Log("Nb donnée son utilisées dans jukebox : " + listIdDonneeSonDejaDansJukeBox.Count + " / " + listTemporaireIdJukebox.Count);
        popupChargement.ClosePanel();
    }


    IEnumerator chargementInit(int inIdDonneeSon = -1, int inPointerExtrait = 0)
    {
        popupChargement.Open();

        if (DonneeSon.listPreCharge.Count == 0)
        {
            popupChargement.Open("Chargement son bibliothèque...");
            yield return StartCoroutine(rechargementBibliothequeSon());
        }
        
        // If no jukebox title links a sound, this list stays empty and is loaded again on the next
        // init.
        if (listIdDonneeSonDejaDansJukeBox.Count == 0)
        {
            popupChargement.Open("Chargement des titres jukebox...");
            yield return StartCoroutine(chargementDesIdDonneeSonDejaUtiliseDAnsJukeBox());
        }

        if (DonneeSon.listPreCharge.Count > 0 && inIdDonneeSon != -1)
        {
            DonneeSon donneeSon = DonneeSon.recupDonneeSonPrecharge(inIdDonneeSon);
            yield return StartCoroutine(editeurSon.init(donneeSon, this));
            marquerTousLesSonsNonSelectionnees();
            
            // The one-frame wait lets BS_afficheurExtrait.Start on new rows run first. Start locks
            // the fields and clears enEdition, which would undo the clicSurLeBoutonEditer call
            // below.
            yield return null;

            // inPointerExtrait picks the excerpt row to open in edit mode; an index past the end
            // opens none.
            if (inPointerExtrait < editeurSon.listAfficheurExtrait.Count)
            {
                editeurSon.listAfficheurExtrait[inPointerExtrait].clicSurLeBoutonEditer();
            }
        }
        else
        {
            editeurSon.ensembleEditionSon.SetActive(false);
        }

        popupChargement.ClosePanel();
    }



    void nettoyageDesSonsAffiches()
    {
        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            Destroy(listAfficheurSon[i]);
        }
        listAfficheurSon.Clear();
    }


    public void marquerTousLesSonsNonSelectionnees()
    {
        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            listAfficheurSon[i].GetComponent<BS_afficheurSon>().flagNonSelectionne.SetActive(true);
        }
    }




    public void clicChangementEntreeSon()
    {
        nettoyageDesSonsAffiches();

        string texteCompareRecherche = fonctionGeneral.majusculeSansAccents(inputRechercheSon.text);
        // Walks the cache from its last entry backwards and stops after 200 shown rows; j indexes
        // the cache and i counts rows. Empty search text matches every entry, because Contains("")
        // is true.
        for (int i = 0, j = (DonneeSon.listPreCharge.Count - 1); (j >= 0) && (i < 200); j--)
        {
            if (fonctionGeneral.majusculeSansAccents(DonneeSon.listPreCharge[j].nom).Contains(texteCompareRecherche) || fonctionGeneral.majusculeSansAccents(DonneeSon.listPreCharge[j].artiste).Contains(texteCompareRecherche))
            {
                // When the first toggle is on, it keeps only sounds that are neither flagged
                // pasDeKaraoke nor karaoke.
                if (!choixVoirSansKaraoke.isOn || (!DonneeSon.listPreCharge[j].pasDeKaraoke && !DonneeSon.listPreCharge[j].isKaraoke()))
                {
                    // When the second toggle is on, it keeps sounds flagged neither pasDeKaraoke
                    // nor pasDeDLP that are either not karaoke or give no
                    // recupNiveauDevinezLesParoles result.
                    if (!choixVoirSansDLP.isOn || (!DonneeSon.listPreCharge[j].pasDeKaraoke && !DonneeSon.listPreCharge[j].pasDeDLP && (!DonneeSon.listPreCharge[j].isKaraoke() || (DonneeSon.listPreCharge[j].paroleKaraoke.recupNiveauDevinezLesParoles() == null))))
                    {
                        // When the third toggle is on, it drops sounds flagged pasDansJukeBox or
                        // already linked from a jukebox title.
                        if (!choixVoirSansJukeBox.isOn || (!DonneeSon.listPreCharge[j].pasDansJukeBox && !listIdDonneeSonDejaDansJukeBox.Contains(DonneeSon.listPreCharge[j].ID)))
                        {
                            // The deactivated toggle picks exactly one group: deactivated sounds
                            // when on, active ones when off.
                            if ((choixVoirDesactive.isOn && DonneeSon.listPreCharge[j].desactive) || (!choixVoirDesactive.isOn && !DonneeSon.listPreCharge[j].desactive))
                            {
                                GameObject affichageSon = Instantiate(afficheurSon, supportAfficheurSon.transform);
                                affichageSon.SetActive(true);
                                listAfficheurSon.Add(affichageSon);
                                affichageSon.GetComponent<BS_afficheurSon>().init(DonneeSon.listPreCharge[j], this, dialog);
                                i++;
                            }
                        }
                    }
                }
            }
        }
    }
    
    
    public void clicSurAjouterUnNouveauSon()
    {
        // The unsaved-change check runs first; the editor is then opened on a new sound, with no
        // row left selected.
        verificationSiDoitEnregistrerAvant(editerUnNouveauSon, dialog);
    }


    private void editerUnNouveauSon()
    {
        marquerTousLesSonsNonSelectionnees();
        editeurSon.creationNouveauSon(this);
    }


    public void clicQuitterBibliotheque()
    {
        verificationSiDoitEnregistrerAvant(fermerLaBibliothequeSon, dialog);
    }


    private void fermerLaBibliothequeSon()
    {
        // Order of checks: waiting-music mode, then a question being created, then the moderation
        // scene, and otherwise the panel is just hidden. The first two cases reset the shared
        // selection statics before loading the calling scene, with idExtraitChoisi set to 0 rather
        // than -1.
        if (musiqueAttenteAnimation)
        {
            idSonChoisi = -1;
            idExtraitChoisi = 0;
            numDataBlocSurTotal = -1;
            musiqueAttenteAnimation = false;
            SceneControllerLauncher.loadByName("PCA_Finalisation");
        }
        else if (InfoPCA.questionEnCreation != null)
        {
            idSonChoisi = -1;
            idExtraitChoisi = 0;
            numDataBlocSurTotal = -1;

            SceneControllerLauncher.loadByName("PCA_CreationQuestion");
        }
        else if (InfoGeneral.enModeration && SceneControllerLauncher.isSceneOpen("OM_BibliothequeSons"))
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else
        {
            ensembleVisibe.SetActive(false);
        }
    }

    public static void verificationSiDoitEnregistrerAvant(System.Action inMethod, DialogueModaleLauncher inDialog)
    {
        if (SceneKaraoke.modificationEffectuee)
        {
            // Confirming clears modificationEffectuee before running the action, so the action
            // starts with the flag down; cancelling does nothing.
            inDialog.Open("Attention ! Une modification a été effectuée, celle-ci ne sera pas enregistrée. Êtes-vous certain de vouloir continuer ? ", () => { SceneKaraoke.modificationEffectuee = false;  inMethod.Invoke(); }, "Continuer", () => { }, "Annuler");
        }
        else
        {
            inMethod.Invoke();
        }
    }


}
