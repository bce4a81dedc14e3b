/*
 * Drives the animation-building screen: it loads candidate questions, shows them as filtered
 * entries and lets the user add them to the sequence being edited. It also suggests themes and
 * checks sequence sizes before moving on to finalisation. Awake resets shared static state,
 * creates the list reader and starts init; for DLP editing, init first fills the static
 * jukebox-title and DLP question lists, then filters themes for the sequence.
 * updateQuestionAffichee and the search component both pass ID lists to
 * chargementEtAffichageQuestions, which tries the read up to three times and creates one entry per
 * question in the static listAfficheurQuestion. Adding questions writes their IDs into
 * InfoPCA.animationEnCoursDeCreation and the static
 * PCA_AffichageAnimationEnCreation.toutesLesQuestions list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_CreationAnimation : MonoBehaviour
{
    /// <summary>
    /// This list is static, and its length is what afficheNbQuestionsSelectionnees shows;
    /// reinitQuestionFiltree destroys the entries and empties it.
    /// </summary>
    public static List<GameObject> listAfficheurQuestion = new List<GameObject>();
    public Text                   affichageIdAnimation;
    public GameObject             afficheurQuestionFiltree;
    public GameObject             supportQuestionsFiltrees;
    private RectTransform         rectTrQuestionsFiltrees;
    public Text                   afficheurNombreQuestionSelectionnees;
    public Text                   textBoutonCreationContenu;
    public Text                   textEffetRechercheTheme;
    public GameObject             supportThemesSuggeres;
    public ThemeManager           themeManager;
    public DialogueModaleLauncher dialog;
    public PopupChargement        popupChargement;
    public Toggle                 afficherQuestionPrivee;
    public GameObject             cacheRechercheTheme;
    public PCA_AffichageAnimationEnCreation affichageAnimation;
    public GameObject             blockerChargementEnCours;
    public GameObject             boutonSauvegarderProjet;
    public MenuGeneral            menu;
    /// <summary>
    /// Created once in Awake and reused for every load attempt in tentativeLectureQuestion.
    /// </summary>
    private LectureListBDD              lectureListQuestionAafficherBdd;
    /// <summary>
    /// Filled by tentativeLectureQuestion and then displayed; the moderation path replaces the
    /// list, while the other path has the JSON helper fill it.
    /// </summary>
    private List<QuestionEnLigne>       listQuestionAafficher = new List<QuestionEnLigne>();
    /// <summary>
    /// Set by tentativeLectureQuestion and read by the retry loop in
    /// chargementEtAffichageQuestions.
    /// </summary>
    private bool                        erreurChargementBDD;
    private int                         nbTentativeLectureBDD;
    /// <summary>
    /// Upper limit on the number of suggested theme buttons created by each pass of
    /// calculEtAffichageThemeSuggere.
    /// </summary>
    private const       int             nbMaxThemeSuggere = 5;
    private             int             nbQuestionSelect;

    private void Awake()
    {
        // Resets static state from earlier scenes before init runs: the selected usage type, sound
        // library counters, game data and the question in creation.
        ModeApplication.setNavigation(navigation.espacePerso);
        afficheurQuestionFiltree.SetActive(false);
        PCA_CreationQuestion.localTypeUsageSelectionne              = -1;
        BibliothequeSon.numDataBlocSurTotal                         = -1;
        BibliothequeSon.musiqueAttenteAnimation                     = false;
        ChargementEnJeu.resetDesDonneesJeux();
        AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = false;

        // Saving the project is hidden in moderation and group-admin modes.
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            boutonSauvegarderProjet.SetActive(false);
        }
        InfoPCA.questionEnCreation = null;
        // Cached so that afficherTouteQuestions can reset the scroll position.
        this.rectTrQuestionsFiltrees = this.supportQuestionsFiltrees.GetComponent<RectTransform>();
        this.blockerChargementEnCours.SetActive(false);

        // The reader must exist before any load starts, so it is added before init.
        this.lectureListQuestionAafficherBdd = this.gameObject.AddComponent<LectureListBDD>();

        StartCoroutine(init());

        affichageIdAnimation.text = "";
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private IEnumerator init()
    {
        // The usage types for the current sequence must be set before modifierBoutonVsTypeUsage
        // reads the first of them.
        InfoPCA.definitTypeUsageVsSequence();
        this.modifierBoutonVsTypeUsage();
        //on télécharge les questions pas téléchargées avant
        if (InfoPCA.editionDLPenCours())
        {
            // Downloads only when the static jukebox-title list is empty, so later visits reuse
            // what was already loaded.
            if (QuestionEnLigne.listeTousLesTitresJukebox.Count == 0)
            {
                // Uses the sequence's first usage type; its lienQuestion IDs are the questions to
                // load.
                TypeUsage localTypeUsageDLP = TypeUsage.recupTypeUsageAvecId(
                    InfoPCA.sequenceUtilisee.typesUsages[0],
                    InfoPCA.listTypeUsage);
                popupChargement.Open(
                    "Chargement des " + localTypeUsageDLP.lienQuestion.Count.ToString() + " questions.");
                // Yields one frame so the popup is drawn before loading begins.
                yield return null;

                // Moderators read every question once and then pick the needed IDs from that set;
                // other users request only those IDs.
                if (InfoGeneral.enModeration)
                {
                    LectureBDD lecture = gameObject.AddComponent<LectureBDD>();
                    yield return this.StartCoroutine(
                        lecture.lectureToutesQuestionsBDDpourModeration(this.dialog)
                    );
                    QuestionEnLigne.listeTousLesTitresJukebox = QuestionEnLigne.recupListQuestionsApartirDeListId(
                        localTypeUsageDLP.lienQuestion, null);
                }
                else
                {
                    LectureListBDD lectureListQuestion = gameObject.AddComponent<LectureListBDD>();
                    yield return lectureListQuestion.lancerLecture(
                        "questions",
                        FonctionGeneral.convertirListIntEnListString(localTypeUsageDLP.lienQuestion),
                        false);
                    // Fails on a reader error or when the JSON can't be stored in the list; the
                    // dialog offers to rerun the whole of init or to leave for the project space.
                    if (lectureListQuestion.flagErreur
                    || !FonctionGeneral.tentativeEnregistrementJSONDansList(
                        "Question",
                        lectureListQuestion.recupTableauJson(),
                        QuestionEnLigne.listeTousLesTitresJukebox,
                        this.dialog,
                        this.popupChargement
                    )
                    )
                    {
                        this.dialog.Open("Erreur dans le chargement de question...",
                            () => StartCoroutine(this.init()), "Réessayer",
                            () => SceneControllerLauncher.loadByName("PCA_EspaceProjet"), "Quitter");
                        yield break;
                    }
                }
            }

            // Builds the DLP question list from the jukebox titles after their sound data is
            // fetched, and only when that list is still empty.
            if (QuestionEnLigne.listeToutesLesQuestionsDLP.Count == 0)
            {
                RecupDonneeBibliotheque recupDonneeBibliotheque = gameObject.AddComponent<RecupDonneeBibliotheque>();
                yield return this.StartCoroutine(
                    recupDonneeBibliotheque.recupListDonneeSonAvecQuestions(QuestionEnLigne.listeTousLesTitresJukebox));
                QuestionEnLigne.recupListQuestionDLPaPartirTitreJukebox();
            }
        }

        // Runs on every path, including after DLP loading: themes are filtered for the sequence
        // and then narrowed to the usable ones.
        FiltrerTheme.filtrerThemeVsSequence();
        ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListThemeSequence);
        // The animation ID is shown only to moderators and team members.
        if (InfoGeneral.enModeration || AccesAppli.membreEquipePelradex())
        {
            affichageIdAnimation.text = "(" + InfoPCA.animationEnCoursDeCreation.ID + ")";
        }
    }

    /// <summary>
    /// Recalcule toutes les questions à afficher.
    /// On clear la liste et on refait tout!
    /// </summary>
    public void updateQuestionAffichee()
    {
        // Existing entries are destroyed first, so the list is rebuilt from scratch.
        this.reinitQuestionFiltree();

        // on update la liste question à afficher
        FiltrerTheme.calculQuestionEnCommunTheme();

        // Suggested theme buttons are cleared too; they are rebuilt only once questions finish
        // loading.
        foreach (Transform child in this.supportThemesSuggeres.transform)
        {
            Destroy(child.gameObject);
        }

        // When the private toggle is on and private questions exist, the theme result is replaced
        // by private questions of a matching usage type that aren't already in the edited
        // sequence, and theme search is covered.
        if (this.afficherQuestionPrivee.isOn && InfoPCA.listQuestionPrivee.Count > 0)
        {
            FiltrerTheme.listPointerQuestionAafficher.Clear();
            for (int i = 0; i < InfoPCA.listQuestionPrivee.Count; i++)
            {
                if (FiltrerTheme.questionPriveeBonTypeUsage(InfoPCA.listQuestionPrivee[i].ID)
                 && !InfoPCA.animationEnCoursDeCreation.listSequences[
                                              InfoPCA.pointerSequenceEnEdition].listQuestions.Contains(
                                              InfoPCA.listQuestionPrivee[i].ID))
                {
                    FiltrerTheme.listPointerQuestionAafficher.Add(InfoPCA.listQuestionPrivee[i].ID);
                }
            }
            this.cacheRechercheTheme.SetActive(true);
        }
        else
        {
            this.cacheRechercheTheme.SetActive(false);
        }

        // Nothing is loaded when the list is empty, which leaves the filtered area blank.
        if (FiltrerTheme.listPointerQuestionAafficher.Count > 0)
            StartCoroutine(this.chargementEtAffichageQuestions(
                               FiltrerTheme.listPointerQuestionAafficher
                           ));
    }

    public void adapterVsNouvelleSequence()
    {
        // Runs when the edited sequence changes: used themes are cleared, the shown questions
        // refreshed, and the labels redone for the new usage types.
        this.themeManager.destroyThemesUtilises();
        this.themeManager.mettreAjourQuestionsAffichees();
        this.modifierBoutonVsTypeUsage();
    }

    private void initFiltre()
    {
        // Keeps one visibility flag per usage type. With several types, the flags are reset to all
        // true only when their count no longer matches; with zero or one type, a single true flag
        // is kept.
        if (InfoPCA.listTypeUsageSequenceEnCours.Count > 1)
        {
            if (InfoPCA.listTypeUsageSequenceEnCours.Count != InfoPCA.afficherTypeUsage.Count)
            {
                InfoPCA.afficherTypeUsage.Clear();
                for (int i = 0; i < InfoPCA.listTypeUsageSequenceEnCours.Count; i++)
                {
                    InfoPCA.afficherTypeUsage.Add(true);
                }
            }
        }
        else
        {
            InfoPCA.afficherTypeUsage.Clear();
            InfoPCA.afficherTypeUsage.Add(true);
        }
    }

    private void modifierBoutonVsTypeUsage()
    {
        //empêche de créer ce type de contenu sur les appli
        if (InfoPCA.listTypeUsageSequenceEnCours[0].ID == 19 && !InfoGeneral.enModeration)
        {
            // For usage type ID 19 outside moderation, the create button's parent is hidden and
            // the search label uses fixed text.
            this.textBoutonCreationContenu.transform.parent.gameObject.SetActive(false);
            this.textEffetRechercheTheme.text
                = "Trouvez les contenus devinez les paroles existants pour votre animation";
        }
        else
        {
            this.textBoutonCreationContenu.transform.parent.gameObject.SetActive(true);
            // The labels list every usage type name: the loop adds the names between the first and
            // the last, and the last is joined with " ou ". For example, types A, B and C give
            // "Créez votre A, B ou C".
            this.textBoutonCreationContenu.text
                = "Créez votre " + InfoPCA.listTypeUsageSequenceEnCours[0].nom;
            this.textEffetRechercheTheme.text = "Trouvez des " + InfoPCA.listTypeUsageSequenceEnCours[0].nom;

            if (InfoPCA.listTypeUsageSequenceEnCours.Count > 1)
            {
                for (int i = 1; i < InfoPCA.listTypeUsageSequenceEnCours.Count - 1; i++)
                {
                    this.textBoutonCreationContenu.text += ", " + InfoPCA.listTypeUsageSequenceEnCours[i].nom;
                    this.textEffetRechercheTheme.text += ", " + InfoPCA.listTypeUsageSequenceEnCours[i].nom;
                }

                this.textBoutonCreationContenu.text
                    += " ou " + InfoPCA.listTypeUsageSequenceEnCours[InfoPCA.listTypeUsageSequenceEnCours.Count - 1].nom;
                this.textEffetRechercheTheme.text
                    += " ou " + InfoPCA.listTypeUsageSequenceEnCours[InfoPCA.listTypeUsageSequenceEnCours.Count - 1].nom;
            }

            this.textEffetRechercheTheme.text += " existants pour votre animation";
        }

        // Runs after relabelling so the flag list matches the current usage types.
        this.initFiltre();
    }

    private void reinitQuestionFiltree()
    {
        // Destroys every entry GameObject, then empties the static list so no destroyed references
        // remain.
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            Destroy(listAfficheurQuestion[i]);
        }

        listAfficheurQuestion.Clear();
    }

    public IEnumerator chargementEtAffichageQuestions(List<int> inListPointerQuestionAafficher)
    {
        // The blocker stays up until a load succeeds; after the last failed attempt it stays
        // active behind the dialog.
        this.blockerChargementEnCours.SetActive(true);
        this.reinitQuestionFiltree();

        // Allows up to three attempts, and the loop stops after a success or after the third try.
        // For example, failures on attempts 1 and 2 show the "3ième tentative" popup before
        // attempt 3.
        nbTentativeLectureBDD = 0;
        do
        {
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;
            if(nbTentativeLectureBDD < 2){
                this.popupChargement.Open("Chargement des questions...");
            } else {
                this.popupChargement.Open("Chargement des questions (" + nbTentativeLectureBDD + "ième tentative)");
            }
            yield return StartCoroutine(this.tentativeLectureQuestion(inListPointerQuestionAafficher));
        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        // After three failures, the dialog either restarts the whole routine, which gives three
        // fresh attempts, or closes the application.
        if (erreurChargementBDD)
        {
            this.dialog.Open(
                "Impossible de charger les questions",
                () => StartCoroutine(this.chargementEtAffichageQuestions(inListPointerQuestionAafficher)),
                "Réessayer",
                () => this.dialog.fermetureAppli(),
                "Fermer Pelradex"
            );
        }
        else
        {
            FonctionDebug.Log("chargement des questions OK");
            // Displays what the last successful attempt stored in listQuestionAafficher.
            this.afficherTouteQuestions(this.listQuestionAafficher);
            this.blockerChargementEnCours.SetActive(false);
        }
    }

    public IEnumerator tentativeLectureQuestion(List<int> inListPointerQuestionAafficher)
    {
        // In moderation, questions come from the full in-memory set, which is read only when
        // empty; this path never sets erreurChargementBDD.
        if (InfoGeneral.enModeration)
        {
            if (QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0)
            {
                LectureBDD lecture = gameObject.AddComponent<LectureBDD>();
                yield return this.StartCoroutine(
                    lecture.lectureToutesQuestionsBDDpourModeration(this.dialog)
                );
            }

            this.listQuestionAafficher = QuestionEnLigne.recupListQuestionsApartirDeListId(
                inListPointerQuestionAafficher, null);
        }
        else
        {
            // Reuses the reader created in Awake; the JSON helper fills listQuestionAafficher.
            yield return this.lectureListQuestionAafficherBdd.lancerLecture(
                "questions",
                FonctionGeneral.convertirListIntEnListString(inListPointerQuestionAafficher),
                false);
            if (this.lectureListQuestionAafficherBdd.flagErreur
             || !FonctionGeneral.tentativeEnregistrementJSONDansList(
                     "Question",
                     this.lectureListQuestionAafficherBdd.recupTableauJson(),
                     this.listQuestionAafficher,
                     this.dialog,
                     this.popupChargement
                 )
            )
            {
                erreurChargementBDD = true;
                FonctionDebug.Log("ERREUR de chargement de question");
            }
        }
    }

    public void ajoutSelectionDeQuestion()
    {
        // Adds every displayed filtered question to the edited sequence, then resets themes and
        // rebuilds the filtered list and suggestions; does nothing when there are no entries.
        if (listAfficheurQuestion.Count > 0)
        {
            for (int i = 0; i < listAfficheurQuestion.Count; i++)
            {
                QuestionEnLigne localQuestion = listAfficheurQuestion[
                    i].GetComponent<PCA_AfficheurQuestionFiltree>().question;
                this.ajouterQuestionDansAnimation(localQuestion);
            }

            // The animation view is refreshed first; entries and theme state are then reset before
            // the filtered list and the suggestions are rebuilt.
            this.affichageAnimation.afficherTouteQuestions();
            this.reinitQuestionFiltree();
            ThemeManager.ResetListes();
            themeManager.destroyThemesUtilises();
            this.updateQuestionAffichee();
            FiltrerTheme.filtrerThemeVsThemeUtilise();
            this.calculEtAffichageThemeSuggere();
        }
    }

    private void ajouterQuestionDansAnimation(QuestionEnLigne inQuestion)
    {
        // Duplicate IDs are ignored; the question object joins the shared toutesLesQuestions list
        // only if no entry there has its ID.
        if (!InfoPCA.animationEnCoursDeCreation.listSequences[
                          InfoPCA.pointerSequenceEnEdition].listQuestions.Contains(inQuestion.ID))
        {
            InfoPCA.animationEnCoursDeCreation.listSequences[
                         InfoPCA.pointerSequenceEnEdition].listQuestions.Add(inQuestion.ID);

            // on complete la liste des toutesLesQuestions (AffichageAnimationEnCreation.cs) des segment
            if (QuestionEnLigne.recupQuestionDansListVsID(
                    inQuestion.ID,
                    PCA_AffichageAnimationEnCreation.toutesLesQuestions) == null)
            {
                PCA_AffichageAnimationEnCreation.toutesLesQuestions.Add(inQuestion);
            }
        }
    }

    public void afficheNbQuestionsSelectionnees()
    {
        this.afficheurNombreQuestionSelectionnees.text = listAfficheurQuestion.Count.ToString();
    }

    public void clicAjouterQuestionDansAnimation(QuestionEnLigne inQuestion)
    {
        // Adds one question, then removes its entry from the filtered list, refreshes the
        // animation view and updates the count.
        this.ajouterQuestionDansAnimation(inQuestion);
        
        //on retire la question des filtrées
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            if (listAfficheurQuestion[i].GetComponent<PCA_AfficheurQuestionFiltree>().question.ID == inQuestion.ID)
            {
                Destroy(listAfficheurQuestion[i].gameObject);
                listAfficheurQuestion.RemoveAt(i);
            }
        }

        this.affichageAnimation.afficherTouteQuestions();

        this.afficheNbQuestionsSelectionnees();

        // on retire le filtre du thème s'il en plus de question
        if (listAfficheurQuestion.Count == 0
         && themeManager.listBoutonRetirerTheme.Count == 1
         && themeManager.listBoutonRetirerTheme[0] != null)
        {
            // When the last filtered entry is gone and exactly one theme filter is active, that
            // filter is removed through its own button handler.
            themeManager.listBoutonRetirerTheme[0].clicRetirerTheme();
        }
    }

    public void clicFinaliserAnimation()
    {
        // The message is computed first; in moderation, the flag is then set if any collected
        // question is not publicly moderated.
        string nbQuestionVerif = this.verificationNbQuestionSequence();
        InfoPCA.presenceDeContenusNonModere = false;
        if(InfoGeneral.enModeration){
            
            for (int i = 0; i < PCA_AffichageAnimationEnCreation.toutesLesQuestions.Count; i++)
            {
                if(!PCA_AffichageAnimationEnCreation.toutesLesQuestions[i].estModererPublic()){
                    InfoPCA.presenceDeContenusNonModere = true;
                }
            }
        }
        // An empty message means every sequence passed, so the finalisation scene loads; otherwise
        // the message is shown in a dialog whose action does nothing.
        if (nbQuestionVerif == "")
        {
            //on vérifie le nb de question minimum pour chaque sequence
            SceneControllerLauncher.loadByName("PCA_Finalisation");
        }
        else
        {
            this.dialog.Open(nbQuestionVerif, () =>
            {
            });
        }
    }

    private string verificationNbQuestionSequence()
    {
        // Checks the sequences in order and returns the first problem found: more questions than
        // ratioMinuteQuestion, fewer than proportionTempsJeu, or a -1 ID still present. For
        // example, a maximum of 10 with 12 questions returns the "trop de contenus" text ending
        // "(max 10)". The sequence name is added only when there are several sequences, and an
        // empty string is returned when all pass.
        string reponse = "";
        string str_nomSequence = "";
        for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
        {
            Sequence localSequence = InfoPCA.recupSequenceFormulaire(i);
            if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count > localSequence.ratioMinuteQuestion)
            {
                if (InfoPCA.animationEnCoursDeCreation.listSequences.Count > 1)
                {
                    str_nomSequence = "dans la sequence " + InfoPCA.animationEnCoursDeCreation.listSequences[i].nom;
                }
                return "Vous avez trop de contenus " + str_nomSequence + " (max " +
                       localSequence.ratioMinuteQuestion.ToString() + ")";
            }
            else if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count <
                     localSequence.proportionTempsJeu)
            {
                if (InfoPCA.animationEnCoursDeCreation.listSequences.Count > 1)
                {
                    str_nomSequence = "dans la sequence " + InfoPCA.animationEnCoursDeCreation.listSequences[i].nom;
                }
                return "Vous n'avez pas assez de contenus " + str_nomSequence + " (min " +
                       localSequence.proportionTempsJeu.ToString() + ")";
            }
            else
            {
                // List.Remove drops only the first -1; the loop then returns a message containing
                // the animation ID if another -1 remains.
                InfoPCA.animationEnCoursDeCreation.listSequences[
                             i].listQuestions.Remove(-1); //on vire les chiffres fauxs
                for (int j = 0; j < InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count; j++)
                {
                    if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions[j] == -1)
                    {
                        return "Une question est égale à -1. Il faut prévenir Martin (" +
                               InfoPCA.animationEnCoursDeCreation.ID + ")";
                    }
                }
            }
        }

        return reponse;
    }

    public void clicRetour()
    {
        // Moderators and group admins go back to the problem stats scene if a problem is being
        // edited, and to the animation choice scene otherwise.
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            //si on vient de l'admin problème, on retourne à l'admin problème
            if (OM_AfficheurProblemeHorsLigne.problemeEnEdition != null)
            {
                SceneControllerLauncher.loadByName("OM_StatAnimHL");
                return;
            }
            else
            {
                SceneControllerLauncher.loadByName("OM_ChoixAnimation");
                return;
            }
        }
        this.menu.verifELancerScene("PCA_EspaceProjet", false);
    }

    public void clicEnregistrer()
    {
        // Saving runs as a coroutine on the menu with this scene's name; Annuler does nothing.
        this.dialog.Open(
            "Voulez-vous enregistrer votre projet d'animation ?",
            () => StartCoroutine(menu.saveProjetAnimation("PCA_CreationAnimation")),
            "Enregistrer",
            () =>
            {
            },
            "Annuler"
        );
    }

    public void clicAfficherMesQuestion()
    {
        this.updateQuestionAffichee();
    }
    public void clicCreerNouvelleQuestion()
    {
        StartCoroutine(goCreerNouvelleQuestion());
    }
    /// <summary>
    /// Yields a frame so the popup is drawn before a blank question is set as the one in creation
    /// and the question editor loads.
    /// </summary>
    private IEnumerator goCreerNouvelleQuestion(){
        popupChargement.Open();
        yield return null;
        InfoPCA.questionEnCreation = new QuestionEnLigne();
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }
    private void afficherTouteQuestions(List<QuestionEnLigne> inListQuestion)
    {
        for (int i = 0; i < inListQuestion.Count; i++)
        {
            // Questions already in the animation get no entry.
            if (!InfoPCA.animationEnCoursDeCreation.estCeQueQuestionPresente(inListQuestion[i].ID))
            {
                this.afficherQuestionDansQfiltrees(inListQuestion[i], true);
            }
        }

        this.afficheNbQuestionsSelectionnees();

        //on remet le scroll au tout début
        Vector3 localPosition = this.rectTrQuestionsFiltrees.localPosition;
        localPosition.y                          = 0;
        this.rectTrQuestionsFiltrees.localPosition = localPosition;
        this.calculEtAffichageThemeSuggere();
        // Closes the popup opened by chargementEtAffichageQuestions.
        this.popupChargement.ClosePanel();
    }

    public void afficherQuestionDansQfiltrees(QuestionEnLigne inQuestion, bool inSelectionne)
    {
        // An entry is created when there is no current establishment, in moderation, or when the
        // question is active and flagged for the establishment's type, EHPAD or service residence;
        // for any other type nothing is shown.
        if (Etablissement.etablissementActuel == null
         || (
                InfoGeneral.enModeration || (inQuestion.est_active && ((Etablissement.etablissementActuel
                                                                .typeEtablissement == TypeEtablissement.EHPAD
                                                         && inQuestion.pourEhpad)
                                                        || (Etablissement.etablissementActuel.typeEtablissement
                                                         == TypeEtablissement.RESIDENCE_SERVICE
                                                         && inQuestion.pourResidenceService))))
           )
        {
            GameObject localAfficheurQuestionFiltree = Instantiate(this.afficheurQuestionFiltree, this.supportQuestionsFiltrees.transform);
            localAfficheurQuestionFiltree.SetActive(true);
            // Each entry is tracked in the static list so that adding, counting and removal can
            // find it.
            listAfficheurQuestion.Add(localAfficheurQuestionFiltree);
            localAfficheurQuestionFiltree.GetComponent<PCA_AfficheurQuestionFiltree>().majQuestion(inQuestion, this);
        }
    }

    public void calculEtAffichageThemeSuggere()
    {
        //on update ici
        foreach (Transform child in this.supportThemesSuggeres.transform)
        {
            Destroy(child.gameObject);
        }

        //on vient de la sequence donc il affiche des thème de la sequence en en sélectionnant un ou deux
        if (ThemeManager.themesUtilises.Count == 0 && InfoPCA.sequenceUtilisee.listThemes.Count > 0)
        {
            // With no theme chosen yet, up to five of the sequence's own themes are suggested,
            // skipping any that aren't usable; with 7 sequence themes, only the first five are
            // checked.
            for (int i = 0; i < InfoPCA.sequenceUtilisee.listThemes.Count && i < nbMaxThemeSuggere; i++)
            {
                ThemeEnLigne localTheme
                    = ThemeEnLigne.recupThemeAvecId(
                        InfoPCA.sequenceUtilisee.listThemes[i], ThemeManager.listThemeUtilisable);
                if (localTheme != null)
                {
                    Instantiate(
                        (GameObject) Resources.Load("BoutonThemeSuggere", typeof(GameObject)),
                        this.supportThemesSuggeres.transform).GetComponent<BoutonTheme>()
                        .majTheme(
                            ThemeManager.listThemeUtilisable.IndexOf(localTheme),
                            localTheme,
                            this.themeManager);
                }
            }
        }
        else if (ThemeManager.themesUtilises.Count == 0 || listAfficheurQuestion.Count != 0)
        {
            // Otherwise, when no theme is chosen or entries remain, up to five themes are
            // suggested in descending order of question count, skipping indexes out of range and
            // themes with no matching questions.
            FonctionDebug.Log("Nombre de theme a afficher: " + ThemeManager.listThemeUtilisable.Count.ToString());
            for (int i = 0; i < nbMaxThemeSuggere && i < ThemeManager.pointerThemeOrdreDecroissantQuestion.Count; i++)
            {
                if (ThemeManager.pointerThemeOrdreDecroissantQuestion[i] < ThemeManager.listThemeUtilisable.Count
                 && FiltrerTheme.nbQuestionDansThemeVsThemeUtilise(ThemeManager.listThemeUtilisable[
                                 ThemeManager.pointerThemeOrdreDecroissantQuestion[i]]) > 0)
                {
                    Instantiate(
                        (GameObject) Resources.Load("BoutonThemeSuggere", typeof(GameObject)),
                        this.supportThemesSuggeres.transform).GetComponent<BoutonTheme>()
                        .majTheme(
                            ThemeManager.pointerThemeOrdreDecroissantQuestion[i],
                            ThemeManager.listThemeUtilisable[ThemeManager.pointerThemeOrdreDecroissantQuestion[i]],
                            this.themeManager);
                }
            }
        }
    }
}
