/*
 * Shows the questions picked for the sequence being edited in the animation under creation, and
 * checks how many there are. Awake builds the animation's sequences from the chosen form
 * sequences. Start sets up the sequence chooser and calls changementSequence, which stores the
 * selected sequence in InfoPCA, sets nbTotalQuestion and starts the init coroutine. init clears
 * the static toutesLesQuestions cache, loads the sequence's questions from the database with up to
 * three attempts, then afficherTouteQuestions builds one displayer per question. State is shared
 * through static InfoPCA fields and the static question cache.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PCA_AffichageAnimationEnCreation : MonoBehaviour
{
    /// <summary>
    /// Displayer objects, one per shown question; destroyed and cleared before each rebuild in init
    /// and afficherTouteQuestions.
    /// </summary>
    List<GameObject> listAfficheurQuestion = new List<GameObject>();
    /// <summary>
    /// Static cache of loaded questions; afficherTouteQuestions resolves IDs here, and an ID
    /// missing from it is skipped without a displayer.
    /// </summary>
    public static List<QuestionEnLigne> toutesLesQuestions = new List<QuestionEnLigne>();

    /// <summary>
    /// Assigned by reference in init, so it is the edited sequence's own listQuestions, not a copy.
    /// </summary>
    List<int> listIdQuestionSequence = new List<int>();
    List<int> listIdQuestionAcharger = new List<int>();

    public GameObject afficheurQuestion;
    public GameObject supportQuestionsSelectionnees;
    /// <summary>
    /// Cached in Awake; its local y is set to a large value to scroll the list.
    /// </summary>
    RectTransform rectTrQuestionSelectionnees;

    public Text affichageNbQuestionAnimation;
    public Text explicationNbQuestion;
    public GameObject iconeAttentionTropDeQuestion;
    public Color couleurNbQuestionNormal;
    public Color couleurNbQuestionProbleme;
    /// <summary>
    /// Set by changementSequence to the larger of the sequence's tempsHestime and its current
    /// question count.
    /// </summary>
    public static int nbTotalQuestion = 30;
    public InputField affichageTitreAnimation;
    public GameObject blockerChargementEnCours;
    public DialogueModaleLauncher dialog;
    public PCA_CreationAnimation scriptCreationAnimation;
    public ChoixDefilementSequence choixSequence;
    public PopupChargement popupChargement;
    public PopUpExplication popExplicationDroite;
    public PopUpExplication popExplicationGauche;
    public GameObject tutoCreaAnimation;
    public MenuGeneral menuGeneral;

    LectureListBDD lireQuestionNonChargee;
    /// <summary>
    /// True once init has loaded without error; from then on changementSequence also refreshes the
    /// usage type and themes.
    /// </summary>
    bool initDone = false;
    bool erreurChargementBDD = false;
    /// <summary>
    /// Counts attempts in init's retry loop, which stops after the third.
    /// </summary>
    int nbTentativeLectureBDD = 0;
    bool tutoRunning = false;

    void Awake()
    {
        blockerChargementEnCours.SetActive(false);
        // One reader added in Awake and reused by every non-moderation load attempt.
        lireQuestionNonChargee = gameObject.AddComponent<LectureListBDD>();
        rectTrQuestionSelectionnees = supportQuestionsSelectionnees.GetComponent<RectTransform>();
        // The template stays hidden; afficherQuestion clones it and activates each clone.
        afficheurQuestion.SetActive(false);

        // On first entry, one SequenceAutomate is made per chosen form sequence; otherwise each
        // sequence with an empty listSceneAzapper gets the first form sequence's list by
        // reference.
        if (InfoPCA.animationEnCoursDeCreation.listSequences.Count == 0)
        {
            for (int i = 0; i < InfoPCA.listSequenceFormChoisi.Count; ++i)
            {
                InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate(InfoPCA.listSequenceFormChoisi[i]));
            }   
        }
        else
        {
            for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; ++i)
            {
                if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listSceneAzapper.Count==0)
                {
                    InfoPCA.animationEnCoursDeCreation.listSequences[i].listSceneAzapper = InfoPCA.listSequenceFormChoisi[0].listSceneAzapper;
                }
            }
        }
    }
    void Start()
    {
        choixSequence.init(this, InfoPCA.animationEnCoursDeCreation.listSequences, InfoPCA.pointerSequenceEnEdition);
        // With a single chosen form sequence whose nbReedition is zero, the chooser is hidden.
        if (InfoPCA.listSequenceFormChoisi.Count == 1 && InfoPCA.listSequenceFormChoisi[0].nbReedition == 0)
        {
            choixSequence.gameObject.SetActive(false);
        }

        // Runs changementSequence, which starts init, so the questions load on entry.
        changementSequence();
        affichageTitreAnimation.text = InfoPCA.animationEnCoursDeCreation.nom;
        afficheNbQuestionAnimation();
    }

    System.Collections.IEnumerator init()
    {
        // The blocker covers the screen during loading and is removed again at the end, whether
        // loading succeeds or fails.
        blockerChargementEnCours.SetActive(true);
        erreurChargementBDD = false;
        toutesLesQuestions.Clear();

        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            Destroy(listAfficheurQuestion[i]);
        }
        listAfficheurQuestion.Clear();

        //***PARTIE 1***/
        //récupération questions dans animation
        listIdQuestionAcharger.Clear();
        // Because toutesLesQuestions was just cleared, this pass normally queues every ID of the
        // sequence for loading.
        listIdQuestionSequence = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
        for (int i = 0; i < listIdQuestionSequence.Count; ++i)
        {
            if (QuestionEnLigne.recupQuestionDansListVsID(listIdQuestionSequence[i], toutesLesQuestions) == null)
            {
                listIdQuestionAcharger.Add(listIdQuestionSequence[i]);
            }
        }

        //***PARTIE 2***/
        //lecture BDD
        if (listIdQuestionAcharger.Count > 0)
        {
            // Example: if the first attempt fails, the popup for the second reads "(2ième
            // tentative)"; if the third attempt also fails, the loop ends with erreurChargementBDD
            // still true.
            nbTentativeLectureBDD = 0;
            do
            {
                nbTentativeLectureBDD++;
                erreurChargementBDD = false;
                if (nbTentativeLectureBDD < 2)
                {
                    popupChargement.Open("Chargement des questions...");
                }
                else
                {
                    popupChargement.Open("Chargement des questions (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
                }
                // Waits for the attempt to finish before erreurChargementBDD is tested by the loop
                // condition.
                yield return StartCoroutine(tentativeChargementQuestion());
            } while (erreurChargementBDD && nbTentativeLectureBDD < 3);
        }

        //***PARTIE 3***/
        //création affichage
        if (!erreurChargementBDD)
        {
            //pop up expli
            if (listIdQuestionSequence.Count == 0 && !InfoPCA.premierQuestionInseree && !AccesAppli.membreEquipePelradex() && !InfoGeneral.enModeration)
            {
                popExplicationDroite.popUp.SetActive(true);
            }
            else if (InfoPCA.premierAccesCreationAnimation)
            {
                popExplicationDroite.lancerExplication();
            }

            FonctionDebug.Log("pop up explication. premierAccesCreationAnimation = " + InfoPCA.premierAccesCreationAnimation.ToString());
            if (InfoPCA.premierAccesCreationAnimation)
            {
                FonctionDebug.Log("lance explication gauche");
                popExplicationGauche.lancerExplication();
            }

            //init
            afficherTouteQuestions();
            supportQuestionsSelectionnees.transform.parent.gameObject.SetActive(false);
            supportQuestionsSelectionnees.transform.parent.gameObject.SetActive(true);

            // Set only on success, which enables the theme refresh in changementSequence.
            initDone = true;
        }
        else
        {
            // Shown when every attempt has failed; "Réessayer" reruns the whole init, "Fermer
            // Pelradex" closes the application.
            dialog.Open("Impossible de charger les questions",
                () =>
                {
                    StartCoroutine(init());
                },
                "Réessayer",
                () =>
                {
                    dialog.fermetureAppli();
                }, "Fermer Pelradex");
        }

        blockerChargementEnCours.SetActive(false);

        FonctionDebug.Log("scroll a 0");
        // Runs after both success and failure: waits one frame, moves the list to y 1000 and
        // closes the loading popup.
        yield return null;
        Vector3 placementScreen = rectTrQuestionSelectionnees.localPosition;
        placementScreen.y = 1000;
        rectTrQuestionSelectionnees.localPosition = placementScreen;
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// In moderation, every question is read for moderation and toutesLesQuestions is replaced by
    /// those matching the requested IDs; this branch never sets the error flag. Otherwise the
    /// "questions" table is read for the IDs as strings, and the JSON is parsed into a new list. A
    /// failed parse sets erreurChargementBDD so that init retries, and a successful one appends the
    /// parsed questions to the cache.
    /// </summary>
    System.Collections.IEnumerator tentativeChargementQuestion()
    {
        if (InfoGeneral.enModeration)
        {
            LectureBDD lectureMOD = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lectureMOD.lectureToutesQuestionsBDDpourModeration(dialog));
            toutesLesQuestions = QuestionEnLigne.recupListQuestionsApartirDeListId(listIdQuestionAcharger, null);
        }
        else
        {
            List<QuestionEnLigne> nouvelleQuestion = new List<QuestionEnLigne>();
            yield return lireQuestionNonChargee.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(listIdQuestionAcharger),
                false, "");
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList("Question", lireQuestionNonChargee.recupTableauJson(), nouvelleQuestion, dialog, popupChargement))
            {
                erreurChargementBDD = true;

            }
            else
            {
                for (int i = 0; i < nouvelleQuestion.Count; ++i)
                {
                    toutesLesQuestions.Add(nouvelleQuestion[i]);
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Linear search over the displayers by question ID; returns null when no displayer matches.
    /// </summary>
    public PCA_AfficheurQuestionSelectionnee recupAfficheurQuestion(int inIdQuestion)
    {
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            PCA_AfficheurQuestionSelectionnee afficheurCherche = listAfficheurQuestion[i].GetComponent<PCA_AfficheurQuestionSelectionnee>();
            if (afficheurCherche!= null && afficheurCherche.question.ID == inIdQuestion)
            {
                return afficheurCherche;
            }
        }
        return null;
    }
    /// <summary>
    /// Skips destroyed entries, which Unity compares equal to null, and displayers that have no
    /// question; order follows listAfficheurQuestion.
    /// </summary>
    public List<QuestionEnLigne> recupListQuestionAffichees()
    {
        List<QuestionEnLigne> questionTrouvees = new List<QuestionEnLigne>();
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            if (listAfficheurQuestion[i]!=null)
            {
                PCA_AfficheurQuestionSelectionnee afficheurCherche = listAfficheurQuestion[i].GetComponent<PCA_AfficheurQuestionSelectionnee>();
                if (afficheurCherche!=null && afficheurCherche.question!=null)
                {
                    questionTrouvees.Add(afficheurCherche.question);
                }
            }          
        }
        return questionTrouvees;
    }

    /// <summary>
    /// Copies the title field into the animation's name.
    /// </summary>
    public void updateNomAnimation()
    {
        InfoPCA.animationEnCoursDeCreation.nom = affichageTitreAnimation.text;
    }

    /// <summary>
    /// Rebuilds the displayers in sequence order. IDs not found in toutesLesQuestions get no
    /// displayer, but they still count in listIdQuestions.Count for the popup checks below.
    /// </summary>
    public void afficherTouteQuestions()
    {
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            Destroy(listAfficheurQuestion[i]);
        }
        listAfficheurQuestion.Clear();
        List<int> listIdQuestions = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;

        for (int i = 0; i < listIdQuestions.Count; i++)
        {
            QuestionEnLigne questionUtilisee = QuestionEnLigne.recupQuestionDansListVsID(listIdQuestions[i], PCA_AffichageAnimationEnCreation.toutesLesQuestions);
            if (questionUtilisee != null)
            {
                afficherQuestion(questionUtilisee);
            }
        }
        afficheNbQuestionAnimation();

        //Afficher pop up tuto première question si première question
        if (InfoPCA.premierAccesCreationAnimation && listIdQuestions.Count > 0)
        {
            FonctionDebug.Log("lance explication gauche");
            popExplicationDroite.lancerExplication();
            InfoPCA.premierQuestionInseree = true;
        }
        else if (!InfoPCA.premierQuestionInseree && listIdQuestions.Count > 0)
        {
            FonctionDebug.Log("lance explication gauche");
            popExplicationDroite.tempsAvantAnimation = 0.1f;
            popExplicationDroite.lancerExplication();
            InfoPCA.premierQuestionInseree = true;
        }

        // Cleared on every call, so the first-access popups tested in init fire only on the first
        // load.
        InfoPCA.premierAccesCreationAnimation = false;

        FonctionDebug.Log("scroll a 0");
        Vector3 placementScreen = rectTrQuestionSelectionnees.localPosition;
        // The list is pushed to y 10000 here, while init later sets it to 1000.
        placementScreen.y = 10000;
        rectTrQuestionSelectionnees.localPosition = placementScreen;
    }
    /// <summary>
    /// Returns the index of the first sequence holding fewer questions than its tempsHestime, or -1
    /// if none does. Example: counts 5 and 3 with tempsHestime 5 and 4 give 1.
    /// </summary>
    int retournePointerSequenceNonComplete()
    {
        for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
        {
            if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count < InfoPCA.animationEnCoursDeCreation.listSequences[i].tempsHestime)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// The valid range is inclusive, from proportionTempsJeu to ratioMinuteQuestion of
    /// sequenceUtilisee. Example with bounds 10 and 30: 8 shows red with "min 10" and no icon, 31
    /// shows red with "max 30" and the icon, and 10 to 30 shows the normal colour.
    /// </summary>
    public void afficheNbQuestionAnimation()
    {
        int nbQuestions = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;
        if (nbQuestions >= InfoPCA.sequenceUtilisee.proportionTempsJeu && nbQuestions <= InfoPCA.sequenceUtilisee.ratioMinuteQuestion)
        {
            affichageNbQuestionAnimation.color = couleurNbQuestionNormal;
            affichageNbQuestionAnimation.text = nbQuestions.ToString();
            explicationNbQuestion.text = "Nombre de contenus dans votre jeu";
            iconeAttentionTropDeQuestion.SetActive(false);
        }
        else
        {
            affichageNbQuestionAnimation.color = couleurNbQuestionProbleme;
            affichageNbQuestionAnimation.text = nbQuestions.ToString();
            if (nbQuestions > InfoPCA.sequenceUtilisee.ratioMinuteQuestion)
            {
                explicationNbQuestion.text = "Vous avez trop de contenus pour générer votre jeu. (max " + InfoPCA.sequenceUtilisee.ratioMinuteQuestion.ToString() + ")";
                iconeAttentionTropDeQuestion.SetActive(true);
            }
            else
            {
                explicationNbQuestion.text = "Vous n'avez pas assez de contenus pour générer votre jeu. (min " + InfoPCA.sequenceUtilisee.proportionTempsJeu.ToString() + ")";
                iconeAttentionTropDeQuestion.SetActive(false);
            }
        }
    }

    public void afficherQuestion(QuestionEnLigne inQuestion)
    {
        // Clones the hidden template under the container, gives it the question together with the
        // creation script and this screen, and registers it for later lookups and destruction.
        GameObject instanceAfficheurQuestion = Instantiate(afficheurQuestion, supportQuestionsSelectionnees.transform);
        instanceAfficheurQuestion.SetActive(true);
        instanceAfficheurQuestion.GetComponent<PCA_AfficheurQuestionSelectionnee>().majQuestion(inQuestion, scriptCreationAnimation, this);
        listAfficheurQuestion.Add(instanceAfficheurQuestion);
    }

    public void retirerQuestion(QuestionEnLigne inQuestion)
    {
        // List.Remove drops only the first occurrence of the ID. Only the data and the counter are
        // updated here; the displayer list is not touched.
        InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove(inQuestion.ID);
        toutesLesQuestions.Remove(inQuestion);
        afficheNbQuestionAnimation();
    }
    public void changementSequence()
    {
        // Order matters: the pointer is read from the chooser before sequenceUtilisee and
        // nbTotalQuestion are derived from it.
        ThemeManager.ResetListes();
        InfoPCA.pointerSequenceEnEdition = choixSequence.recupChoix();
        InfoPCA.sequenceUtilisee = InfoPCA.recupSequenceFormulaire(InfoPCA.pointerSequenceEnEdition);
        if (initDone)
        {
            InfoPCA.definitTypeUsageVsSequence();
            FiltrerTheme.filtrerThemeVsSequence();
            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListThemeSequence);
        }


        // Example: with tempsHestime 20, 25 questions give nbTotalQuestion 25 and 12 questions
        // give 20.
        if (InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].tempsHestime >=
            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count)
        {
            nbTotalQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].tempsHestime;
        }
        else
        {
            nbTotalQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;
        }

        // StartCoroutine runs init up to its first yield before adapterVsNouvelleSequence is
        // called. When nothing needs loading, the displayers are therefore already rebuilt by that
        // point.
        StartCoroutine(init());
        scriptCreationAnimation.adapterVsNouvelleSequence();
    }

    public void clicTutoriel()
    {
        tutoCreaAnimation.SetActive(true);
    }

    /// <summary>
    /// Searches every sequence of the animation, not just the edited one; returns false when no
    /// animation is being created.
    /// </summary>
    public static bool idQuestionDansAnimation(int inIdQuestion)
    {
        if (InfoPCA.animationEnCoursDeCreation != null)
        {
            for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
            {
                for (int j = 0; j < InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count; j++)
                {
                    if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions[j] == inIdQuestion)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
