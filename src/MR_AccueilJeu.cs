/*
 * Drives the resident-mode home screen. Awake clears the state of any earlier game, and Start
 * sizes the module grid and rebuilds the list of resident-mode usages from the latest history.
 * Each module button opens a loading popup and starts a coroutine. For quiz, blind test and
 * jukebox, that coroutine fills the matching static list only while it is still empty, keeps only
 * entries that pass a compatibility filter, then hands over to
 * ChargementModeResident.lancerNouvelleUtilisation. Loading goes through
 * chargementQuestionVsTypeUsage, which first makes sure the type-usage table is loaded, then reads
 * and parses the questions linked to one type usage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.Events;


public class MR_AccueilJeu : MonoBehaviour {

    /// <summary>
    /// Added to this GameObject the first time chargementQuestionVsTypeUsage needs it, then reused
    /// for later loads.
    /// </summary>
    LectureListBDD lectureListQuestion;
    LectureBDD lectureTableBDD;

    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

	// Use this for initialization
	void Awake () {
        // Resets shared state left by an earlier game: no current usage, no mode, an empty
        // animation folder, a cleared score memo and cleared Le bon mot data.
        ModeApplication.setNavigation(6);
        ChargementEnJeu.utilisationAnimation = null;
        lectureTableBDD = this.gameObject.AddComponent<LectureBDD>();
        ChargementModeResident.modeActuel = ChargementModeResident.MODE_AUCUN;
        AnimationAutomate.nomDossierAnimationEnCours = "";
        Score.resetMemoReponse();
        InfoBonMot.resetDonnee();

    }
	
	void Start () {

        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(
            rectTransformScroll, gridLayoutGroup, 4, true);
        StartCoroutine(init());
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
    private IEnumerator init()
    {

        popupChargement.Open();

        // Rebuilt from scratch on each visit, so entries are not duplicated when the player comes
        // back to this screen.
        ChargementModeResident.listUtilisationModeResident.Clear();

        for (int i = 0; i < HistoriqueUtilisation.dernierHistorique.listUtilisations.Count; i++)
        {
            // -2 is the idUtilisateur that lancerNouvelleUtilisation stamps on resident-mode
            // usages, so only those usages feed the already-played check.
            if (HistoriqueUtilisation.dernierHistorique.listUtilisations[i].idUtilisateur ==
                -2)
            {
                ChargementModeResident.listUtilisationModeResident.Add
                    (HistoriqueUtilisation.dernierHistorique.listUtilisations[i]);
            }

        }

        popupChargement.ClosePanel();

        yield break;
    }
    public void clicModuleJukebox()
    {

        popupChargement.Open("Chargement du jukebox...");
        StartCoroutine(chargementJukebox());
    }
    private IEnumerator chargementJukebox()
    {
        popupChargement.Open("Chargement des titres...");
        // Waits one frame so the popup can draw before loading starts.
        yield return null; 
        // The static list survives scene changes, so titles are fetched and filtered only on the
        // first jukebox launch.
        if (ChargementModeResident.listTitreJukebox.Count == 0)
        {
            List<QuestionEnLigne> localListQuestionNonFiltre = new List<QuestionEnLigne>();
            // 19 selects the type usage whose linked questions are loaded; the results come back
            // through the list argument because a coroutine cannot return a value.
            yield return StartCoroutine(chargementQuestionVsTypeUsage(19, localListQuestionNonFiltre));
            if (localListQuestionNonFiltre.Count == 0)
            {
                FonctionDebug.Log("0 titre recupere");
                // When nothing came back, the loader has already shown its error dialog and closed
                // the popup.
                yield break;
            }
            for (int i = 0; i < localListQuestionNonFiltre.Count; i++)
            {
                if (titreJukeboxCompatibleAvecModeResident(localListQuestionNonFiltre[i]))
                {
                    ChargementModeResident.listTitreJukebox.Add(localListQuestionNonFiltre[i]);
                }
            }
        }
        
        if(ChargementModeResident.listTitreJukebox.Count > 0)
        {
            ChargementModeResident.lancerNouvelleUtilisation(ChargementModeResident.MODE_JUKEBOX);
        }
        else
        {
            // Reached when titles were fetched but none passed the filter.
            dialog.Open("Problème de chargement des titres du jukebox...", ()=> {});
        }
        
    }

    /// <summary>
    /// Keeps a title only if its first question element exists and has a sound and its first answer
    /// exists; the answer's content is not checked.
    /// </summary>
    private bool titreJukeboxCompatibleAvecModeResident(QuestionEnLigne inQuestion)
    {
        if(inQuestion == null)
        {
            return false;
        }
        if (inQuestion.question == null || inQuestion.question.Count == 0 ||
            inQuestion.question[0] == null || inQuestion.question[0].sonDispo() == false)
        {
            return false;
        }
        if (inQuestion.reponses == null || inQuestion.reponses.Count == 0 || inQuestion.reponses[0] == null)
        {
            return false;
        }
        return true;
    }

    public void clicModuleLeBonMot()
    {
        popupChargement.Open("Chargement du bon mot...");
        StartCoroutine(chargementLeBonMot());
    }

    private IEnumerator chargementLeBonMot()
    {
        popupChargement.Open("Chargement des mots...");
        yield return null;

        // Le bon mot has no cached list: its words are read from a file on every click, and the
        // mode starts once reading ends.
        LectureAnimationHorsLigneSpecialBonMot localLectureDossierTest = new LectureAnimationHorsLigneSpecialBonMot(); //spec bon mot
        yield return StartCoroutine(localLectureDossierTest.remplirListQuestionAvecFichier());
        
        ChargementModeResident.lancerNouvelleUtilisation(ChargementModeResident.MODE_LE_BON_MOT);
    }

    public void clicModuleBlindTest()
    {
        popupChargement.Open("Chargement du blind test...");
        StartCoroutine(chargementBlindTest());
    }

    private IEnumerator chargementBlindTest()
    {
        yield return null;
        if (ChargementModeResident.listQuestionBlindTest.Count == 0)
        {
            List<QuestionEnLigne> localListQuestionQCMNonFiltre = new List<QuestionEnLigne>();
            yield return StartCoroutine(chargementQuestionVsTypeUsage(9, localListQuestionQCMNonFiltre));
            if (localListQuestionQCMNonFiltre.Count == 0)
            {
                FonctionDebug.Log("0 question Blind Test recupere");
                yield break;
            }
            for (int i = 0; i < localListQuestionQCMNonFiltre.Count; i++)
            {
                if (questionQCMOuBlindTestCompatibleAvecModeResident(localListQuestionQCMNonFiltre[i]))
                {
                    ChargementModeResident.listQuestionBlindTest.Add(localListQuestionQCMNonFiltre[i]);
                }
            }
        }
        

        // Launches only when at least one question passed the filter.
        if (ChargementModeResident.listQuestionBlindTest.Count != 0)
        {
            ChargementModeResident.lancerNouvelleUtilisation(ChargementModeResident.MODE_BLIND_TEST);
        }

    }

    public void clicModuleQuizz()
    {
        popupChargement.Open("Chargement du quizz...");
        StartCoroutine(chargementQuizz());
    }

    private IEnumerator chargementQuizz()
    {
        yield return null;
        if (ChargementModeResident.listQuestionQuizz.Count == 0)
        {
            List<QuestionEnLigne> localListQuestionQCMNonFiltre = new List<QuestionEnLigne>();
            yield return StartCoroutine(chargementQuestionVsTypeUsage(1, localListQuestionQCMNonFiltre));
            if (localListQuestionQCMNonFiltre.Count == 0)
            {
                FonctionDebug.Log("0 question QCM recupere");
                yield break;
                
            }
            for (int i = 0; i < localListQuestionQCMNonFiltre.Count; i++)
            {
                if (questionQCMOuBlindTestCompatibleAvecModeResident(localListQuestionQCMNonFiltre[i]))
                {
                    ChargementModeResident.listQuestionQuizz.Add(localListQuestionQCMNonFiltre[i]);
                }
            }

        }

        if (ChargementModeResident.listQuestionQuizz.Count != 0)
        {

            ChargementModeResident.lancerNouvelleUtilisation(ChargementModeResident.MODE_QUIZZ);

        }

    }
    /// <summary>
    /// Accepts a text-only multiple-choice question: exactly one question element, at least two
    /// answers, exactly one hint, and no answer with an image, a sound or a video (idDonneeVideo
    /// other than -1). Example: four plain-text answers and one hint pass, but the same question
    /// with one picture answer fails.
    /// </summary>
    private bool questionQCMOuBlindTestCompatibleAvecModeResident(QuestionEnLigne inQuestion)
    {
        if(inQuestion == null)
        {
            return false;
        }
        if(inQuestion.question == null || inQuestion.question.Count != 1)
        {
            return false;
        }
        if(inQuestion.reponses == null || inQuestion.reponses.Count <= 1)
        {
            return false;
        }

        if(inQuestion.astuce == null || inQuestion.astuce.Count != 1)
        {
            return false;
        }

        for (int i = 0; i < inQuestion.reponses.Count; i++)
        {
            if(inQuestion.reponses[i].imageDispo() || inQuestion.reponses[i].sonDispo() ||
                inQuestion.reponses[i].idDonneeVideo != -1)
            {
                return false;
            }
        }
        return true;
    }

    private IEnumerator chargementQuestionVsTypeUsage(int inIdTypeUsage, List<QuestionEnLigne> inListQuestion)
    {
        yield return null;
        // Makes sure InfoPCA.listTypeUsage is filled, because the type usage lookup below reads
        // from it.
        yield return StartCoroutine(chargementDataEssentiel());
        popupChargement.Open("Chargement des contenus...");
        TypeUsage localTypeUsage = TypeUsage.recupTypeUsageAvecId(inIdTypeUsage, InfoPCA.listTypeUsage);
        if (localTypeUsage != null)
        {

            if (lectureListQuestion == null)
            {
                lectureListQuestion = this.gameObject.AddComponent<LectureListBDD>();
            }
            yield return null;
            // Reads the questions table restricted to the ids listed in lienQuestion, which are
            // converted to strings for the query.
            yield return StartCoroutine(lectureListQuestion.lancerLecture("questions", 
                FonctionGeneral.convertirListIntEnListString( localTypeUsage.lienQuestion), false, ""));

                try
                {
                    // Parsed rows are appended to the caller's list, so anything it already held
                    // is kept.
                    List<QuestionEnLigne> tempListQuestion = FonctionGeneral.recupListObjetApartirJson<QuestionEnLigne>
                    (lectureListQuestion.recupTableauJson());
                    for (int i = 0; i < tempListQuestion.Count; i++)
                    {
                        inListQuestion.Add(tempListQuestion[i]);
                    }
                }
                catch (Exception e)
                {
                    FonctionDebug.Log(e.ToString());
                    // A parse failure empties the caller's list, so the callers see zero questions
                    // and stop, and the error dialog below is shown.
                    inListQuestion.Clear();
                }
                if (inListQuestion.Count ==0)
                {
                    dialog.Open("Impossible de recuperer les questions...", () => { });
                    
                }
                else
                {
                    FonctionDebug.Log("Recup de " + inListQuestion.Count + " questions");
                }
        }
        else
        {
            dialog.Open("Impossible de recuperer le type de question...", () => { });
        }
        // Closed on every path, whether loading succeeded or failed.
        popupChargement.ClosePanel();
    }

    private IEnumerator chargementDataEssentiel()
    {
        // The type usage table is fetched only once; later calls skip straight through while the
        // list holds entries.
        if (InfoPCA.listTypeUsage.Count == 0)
        {
            popupChargement.Open("Chargement type usage...");
            yield return StartCoroutine(lectureTableBDD.lancerLecture("type_usage", false, ""));
                // The boolean result only decides whether the success line is logged; the dialog
                // and popup are handed over along with the JSON.
                if(FonctionGeneral.tentativeEnregistrementJSONDansList<TypeUsage>(
                    "Type usage", lectureTableBDD.recupTableauJson(), InfoPCA.listTypeUsage, dialog, popupChargement))
            {
                FonctionDebug.Log("Chargement type usage ok");
            }
        }

    }


}
