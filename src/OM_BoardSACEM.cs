/*
 * Computes usage statistics for animations and questions and writes them into UI Text fields while
 * a loading popup is shown. Start launches a single coroutine that does the work in order. It
 * collects preloaded animation IDs with idFormulaire 29, then loads archived and recent usage
 * histories from the database. It folds the recent uses into the archived per-establishment lists
 * and moves the uses of the collected animations out. Finally it reads type usages and all
 * questions to count linked titles and questions with sound. Later figures depend on counters
 * built earlier in the same coroutine, so the steps must stay in this order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OpenAI;

public class OM_BoardSACEM : MonoBehaviour
{
    //onglet testing

    public Text afficherNbTitreJukeBox;
    public Text afficherNbEcoutePlaylistJukeBox;
    public Text afficherNbEcouteTitreJukeBox;
    public Text afficherTempsEcouteJukeBox;

    //onglet a repertorier

    public Text afficherNBquestionAvecExtrait;
    public Text afficherProportionQuestionMusical;
    public Text afficherNBEcouteExtrait;

    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// IDs of every preloaded animation whose idFormulaire is 29, filled at the start of the
    /// coroutine and used later to pick which usage entries are moved to listUtilisationJukeBox.
    /// </summary>
    private List<int> listIdAnimationJukeBox = new List<int>();

    /// <summary>
    /// Per-establishment recent usage lists loaded from list_utilisations_recentes; each entry's
    /// list50derniereUtilisation is converted into the archived structure below.
    /// </summary>
    private List<ListDerniereUtilisation> listHistoriqueRecentEtablissement = new List<ListDerniereUtilisation>();

    /// <summary>
    /// Per-establishment archived usages; after the coroutine runs it also holds the converted
    /// recent uses, minus the entries moved to listUtilisationJukeBox.
    /// </summary>
    private List<ListAncienneUtilisation> listHistoriqueAncienEtablissement = new List<ListAncienneUtilisation>();

    /// <summary>
    /// Receives every usage whose idAnimation is in listIdAnimationJukeBox, whatever its duration.
    /// </summary>
    private List<AncienneUtilisation> listUtilisationJukeBox = new List<AncienneUtilisation>();

    private Dictionary<int, int> dicIdTitreNbEcoute = new Dictionary<int, int>();
    /// <summary>
    /// Counts animations with idFormulaire 29 that are public, moderated and active all at once.
    /// </summary>
    private int nbAnimationCatalogueJukeBox;

    private List<QuestionEnLigne> toutesQuestionsBDD = new List<QuestionEnLigne>();

    // Start is called before the first frame update
    void Start()
    {
        // Starts the whole computation once; Update does nothing, so the displayed figures are not
        // recomputed afterwards.
        StartCoroutine(afficherToutLesTitresAvecLeNombreDecoute());

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs across several frames: each database read is awaited with yield return StartCoroutine
    /// so its result is in place before the next step reads it, and the popup text changes between
    /// phases.
    /// </summary>
    private IEnumerator afficherToutLesTitresAvecLeNombreDecoute()
    {
        this.popupChargement.Open();


        //recupération de toute les animations qui concerne le jukebox
        for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
        {
            // Null entries are skipped; every animation with idFormulaire 29 is collected,
            // whatever its public, moderated or active state.
            if (AnimationAutomate.listPreCharge[i] != null && AnimationAutomate.listPreCharge[i].idFormulaire == 29)
            {
                this.listIdAnimationJukeBox.Add(AnimationAutomate.listPreCharge[i].ID);
                if (AnimationAutomate.listPreCharge[i].animPublic == true && AnimationAutomate.listPreCharge[i].estModeree == true && AnimationAutomate.listPreCharge[i].actif == true)
                {
                    this.nbAnimationCatalogueJukeBox++;
                }
            }
        }

        yield return 0;

        // This reader is used only for the recent history read further down; each AddComponent
        // call adds another component to the same GameObject.
        LectureBDD lireEnsembleUtilisation = this.gameObject.AddComponent<LectureBDD>();

        // The archived history is loaded only while the list is empty, which holds on the first
        // run because nothing fills it before this point.
        if (this.listHistoriqueAncienEtablissement.Count == 0)
        {
            LectureGrosseTableBDD t_lectureGrosseUtilisationAncienne = this.gameObject.AddComponent<LectureGrosseTableBDD>();

            yield return this.StartCoroutine(t_lectureGrosseUtilisationAncienne.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes_new_legere", listHistoriqueAncienEtablissement, 200, "utilisations archivées", popupChargement));


            // An empty result is only logged; the computation goes on with whatever recent data is
            // loaded.
            if (this.listHistoriqueAncienEtablissement.Count == 0)
            {
                FonctionDebug.Log("erreur chargement des historiques anciens");
            }

        }

        //calcul de contenue joué par animation
        float nbContenusJoueMoyenParAnimation = 0;
        // nbUtilisationAncienne counts the recent uses converted below and nbContenusJouee sums
        // their distinct played contents; both stay 0 when the recent branch is skipped.
        int nbUtilisationAncienne = 0;
        int nbContenusJouee = 0;
        if (this.listHistoriqueRecentEtablissement.Count == 0)
        {
            this.popupChargement.Open();
            yield return null;

            yield return this.StartCoroutine(lireEnsembleUtilisation.lancerLecture("list_utilisations_recentes", false, ""));


            if (FonctionGeneral.tentativeEnregistrementJSONDansList<ListDerniereUtilisation>("Historique recent", lireEnsembleUtilisation.recupTableauJson(), this.listHistoriqueRecentEtablissement, dialog, popupChargement) == false)
            {
                FonctionDebug.Log("erreur chargement des historiques recents");
            }
            List<int> listContenuJoue = new List<int>();
            for (int i = 0; i < this.listHistoriqueRecentEtablissement.Count; i++)
            {
                // Finds the archived entry with the same idEtablissement, or creates and appends
                // one, so recent uses join the same per-establishment list and are counted by the
                // loop further down.
                ListAncienneUtilisation tempListAncienneUtilisation = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(this.listHistoriqueRecentEtablissement[i].idEtablissement, this.listHistoriqueAncienEtablissement);

                if (tempListAncienneUtilisation == null)
                {
                    tempListAncienneUtilisation = new ListAncienneUtilisation();
                    tempListAncienneUtilisation.idEtablissement = this.listHistoriqueRecentEtablissement[i].idEtablissement;
                    this.listHistoriqueAncienEtablissement.Add(tempListAncienneUtilisation);
                }

                for (int j = 0; j < this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation.Count; j++)
                {
                    AncienneUtilisation newUtilisation = new AncienneUtilisation();
                    newUtilisation.idAnimation = this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].idAnimation;
                    newUtilisation.idUtilisateur = this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].idUtilisateur;
                    newUtilisation.dateAnimation = DateFiltre.copierDate(this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].dateAnimation);
                    
                    HeureFiltre startHour = this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].heureDebutAnimation;
                    HeureFiltre endHour = this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].heureFinAnimation;
                    // Duration in minutes from the hour and minute fields only; for example 14:50
                    // to 15:20 gives (15-14)*60 + 20 - 50 = 30.
                    int nbMinutes = (endHour.heure - startHour.heure) * 60 + endHour.minute - startHour.minute;
                    // A negative result, such as 23:30 to 00:10 giving (0-23)*60 + 10 - 30 =
                    // -1400, is replaced by a fixed 31, which lies inside the 1 to 239 window used
                    // later and so is counted as listening time.
                    if (nbMinutes < 0)
                    {
                        newUtilisation.nbMinuteAnimation = 31;
                    }
                    else
                    {
                        newUtilisation.nbMinuteAnimation = nbMinutes;
                    }

                    tempListAncienneUtilisation.listAncienneUtilisationAnimation.Add(newUtilisation);

                    nbUtilisationAncienne++;
                    // listContenuJoue is reused for each usage and cleared here, so duplicates are
                    // removed within one use only; contents [5, 5, 7] count as 2.
                    listContenuJoue.Clear();
                    for (int k = 0; k < this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].listContenuJoue.Count; k++)
                    {
                        if (listContenuJoue.Contains(this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].listContenuJoue[k]) == false)
                        {
                            listContenuJoue.Add(this.listHistoriqueRecentEtablissement[i].list50derniereUtilisation[j].listContenuJoue[k]);
                        }
                    }

                    nbContenusJouee += listContenuJoue.Count;
                }

            }

        }

        // Average distinct contents per recent use; 2 distinct in one use and 1 in another give 3
        // / 2 = 1.5.
        nbContenusJoueMoyenParAnimation = (float)nbContenusJouee / (float)nbUtilisationAncienne;
        this.popupChargement.Open("recuperation des utilisations de jukebox unique");

        int tempsCumuleEcoute = 0;
        int nbEcouteJukeBoxUnique = 0;
        int nbUtilisationAnimation = 0;
        // Walks every archived and merged recent use; uses of collected animations are moved out,
        // and all others are counted in nbUtilisationAnimation.
        for (int j = 0; j < this.listHistoriqueAncienEtablissement.Count; j++)
        {
            for (int i = 0; i < this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation.Count; i++)
            {


                if (this.listIdAnimationJukeBox.Contains(this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation[i].idAnimation) == true)
                {
                    if (this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation[i] != null)
                    {
                        // Only durations strictly between 0 and 240 minutes add to the listening
                        // total and the unique listen count; other durations are still moved
                        // below.
                        if (this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation[i].nbMinuteAnimation > 0 && this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation[i].nbMinuteAnimation < 240)
                        {
                            tempsCumuleEcoute += this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation[i].nbMinuteAnimation;
                            nbEcouteJukeBoxUnique++;

                        }

                    }

                    // After the entry is moved out of the list, stepping i back by one keeps the
                    // next entry, which shifts into index i, from being skipped.
                    this.listUtilisationJukeBox.Add(this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation[i]);
                    this.listHistoriqueAncienEtablissement[j].listAncienneUtilisationAnimation.RemoveAt(i);
                    i--;

                }
                else
                {
                    nbUtilisationAnimation++;
                }
            }
        }
        this.afficherNbEcoutePlaylistJukeBox.text = nbEcouteJukeBoxUnique.ToString();

        // tempsCumuleEcoute is the sum of nbMinuteAnimation values, so it is shown in minutes.
        this.afficherTempsEcouteJukeBox.text = tempsCumuleEcoute.ToString();
        this.popupChargement.Open("On calcul le nombre d'ecoute par titre ");

        LectureBDD lectureTypeUsage = this.gameObject.AddComponent<LectureBDD>();
        yield return 0;

        yield return this.StartCoroutine(lectureTypeUsage.lancerLecture("type_usage", false, ""));


        // Loads type usages into the static TypeUsage.listPrecharge; only success is logged and
        // the coroutine continues either way.
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<TypeUsage>("Type usage", lectureTypeUsage.recupTableauJson(), TypeUsage.listPrecharge, dialog, popupChargement))
        {
            FonctionDebug.Log("lecture type usage ok");
        }

        // The type usage with ID 19 supplies lienQuestion, the question IDs counted as titles
        // below.
        TypeUsage typeUsageJukeBox = TypeUsage.recupTypeUsageAvecId(19, TypeUsage.listPrecharge);

        LectureBDD lectureListQuestionAafficherBdd = this.gameObject.AddComponent<LectureBDD>();
        yield return null;
        // Fills the static QuestionEnLigne.listToutesLesQuestionsBDD that the following loop
        // reads.
        yield return this.StartCoroutine(lectureListQuestionAafficherBdd.lectureToutesQuestionsBDDpourModeration(null));

        int nbQuestionAvecExtrait = 0;
        int nbTitreTotalJukeBox = 0;
        int nbTempsTitreTotalJukeBox = 0;
        int nbQuestionTotal = 0;
        int nbQuestionMusicaleAvecContenue = 0;

        // Each question is either a linked title, adding its temps to the total, or counted in
        // nbQuestionTotal, so titles never enter the question proportion.
        for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            if (typeUsageJukeBox.lienQuestion.Contains(QuestionEnLigne.listToutesLesQuestionsBDD[i].ID) == true)
            {
                FonctionDebug.Log("Temps chanson " + QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].texte + " : " + QuestionEnLigne.listToutesLesQuestionsBDD[i].temps.ToString());
                nbTempsTitreTotalJukeBox += QuestionEnLigne.listToutesLesQuestionsBDD[i].temps;
                nbTitreTotalJukeBox++;
            }
            else
            {
                // Because && binds tighter than ||, a question counts as having sound when its
                // first question entry or its first astuce entry has a non-empty cheminSon or an
                // idDonneeSon other than -1.
                if(QuestionEnLigne.listToutesLesQuestionsBDD[i].question != null && QuestionEnLigne.listToutesLesQuestionsBDD[i].question.Count > 0 && (QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].cheminSon != "" || QuestionEnLigne.listToutesLesQuestionsBDD[i].question[0].idDonneeSon != -1)
                    || QuestionEnLigne.listToutesLesQuestionsBDD[i].astuce != null && QuestionEnLigne.listToutesLesQuestionsBDD[i].astuce.Count > 0 && (QuestionEnLigne.listToutesLesQuestionsBDD[i].astuce[0].cheminSon != "" || QuestionEnLigne.listToutesLesQuestionsBDD[i].astuce[0].idDonneeSon != -1))
                {
                    nbQuestionMusicaleAvecContenue++;
                }
                nbQuestionTotal++;
            }
           
        }

        // Mean title length is the summed temps divided by the title count and then by 60; three
        // titles with temps 180, 240 and 300 give 720 / 3 / 60 = 4.
        float tempmoyenChanson = (float)nbTempsTitreTotalJukeBox / (float)nbTitreTotalJukeBox / 60f;
        FonctionDebug.Log("Temps moyen d'une chanson : " + tempmoyenChanson.ToString());

        afficherNbTitreJukeBox.text = nbTitreTotalJukeBox.ToString();
        // Estimated title plays are the listening minutes divided by the mean length, truncated;
        // 1000 minutes with a mean of 4 give 250.
        afficherNbEcouteTitreJukeBox.text = ((int)((float)tempsCumuleEcoute / tempmoyenChanson)).ToString();

        this.afficherNBquestionAvecExtrait.text = nbQuestionMusicaleAvecContenue.ToString();
        // Integer arithmetic truncates the percentage: 37 sound questions out of 150 give 3700 /
        // 150 = 24%.
        this.afficherProportionQuestionMusical.text = (nbQuestionMusicaleAvecContenue * 100 / nbQuestionTotal).ToString() + "%";

        // Estimated extract plays are the remaining uses times the average distinct contents times
        // the sound-question ratio, in float; 200 uses, 1.5 contents and 37/150 give 200 * 1.5 *
        // 37 / 150 = 74.
        this.afficherNBEcouteExtrait.text = ((int)((float)nbUtilisationAnimation * nbContenusJoueMoyenParAnimation * nbQuestionMusicaleAvecContenue / nbQuestionTotal)).ToString();
        // on calcul le nombre d'extrait par animation jukebox

        this.popupChargement.ClosePanel();


    }

    public void clicQuitter()
    {
        // Leaves the board by loading the AccueilAdmin scene.
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }
}
