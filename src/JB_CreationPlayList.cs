/*
 * Runs a Unity screen for building a jukebox playlist. On Awake it starts a coroutine that fills
 * the static sound, image and video libraries when they are empty, sets the usage-type filters
 * from the current sequence, then loads the candidate songs and lists them under letter or year
 * separators. A load is tried up to three times before a retry-or-close dialog appears. Adding
 * songs, one at a time or every visible row, puts their IDs into the sequence being edited in
 * InfoPCA and into JB_AffichageJukeBoxEnCreation.toutesLesMusiques, which the listing reads to
 * hide songs already added. Other handlers check per-sequence song counts before finalising, leave
 * the screen, and download and play a preview through MusicPlayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;

public class JB_CreationPlayList : MonoBehaviour
{
    /// <summary>
    /// Row objects in the filtered list. reinitQuestionFiltree destroys and clears them on every
    /// redraw.
    /// </summary>
    public List<GameObject> listAfficheurQuestion = new List<GameObject>();
    /// <summary>
    /// Separator widgets (a letter or a year) in the filtered list. Each keeps the count of songs
    /// grouped under it.
    /// </summary>
    public List<JB_AfficheurLettreFiltre> listAfficheurLettre = new List<JB_AfficheurLettreFiltre>();

    public GameObject supportQuestionsFiltrees;
    public GameObject afficheurQuestion;
    public GameObject afficheurLettre;
    RectTransform rectTrQuestionsFiltrees;
    public ThemeManager themeManager;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public JB_AffichageJukeBoxEnCreation affichageJukeBoxCreation;
    public GameObject blockerChargementEnCours;
    public GameObject boutonCreerUnContenuJukeBox;
    public MusicPlayer musicPlayer;
    /// <summary>
    /// Cache of every candidate song. tentativeLectureQuestion queries the database only while this
    /// list is empty, so later filter changes reuse it.
    /// </summary>
    public List<QuestionEnLigne> listToutQuestionJukeBox = new List<QuestionEnLigne>();
    /// <summary>
    /// Songs that pass the current theme filter. This list is rebuilt from the cache, then sorted
    /// before display.
    /// </summary>
    public List<QuestionEnLigne> listQuestionAafficher = new List<QuestionEnLigne>();
    /// <summary>
    /// Label of the separator the user has expanded, or empty when none is expanded. It only
    /// changes what is drawn when more than nbMaxTitreAffiche songs are listed.
    /// </summary>
    public string lettreEnCoursAffichage = "";
    public JB_SelectionArtisteTitreAnnee selectionArtisteTitreAnnee;
    public Ti_CreationTicketClient creationTicketSAV;
    public Text nomBoutonCreationContenu;
    LectureListBDD lectureListQuestionAafficherBdd;
    LectureBDD lectureBDD;
    /// <summary>
    /// Set by tentativeLectureQuestion and read by the retry loop in
    /// chargementEtAffichageQuestions.
    /// </summary>
    bool erreurChargementBDD = false;
    int nbTentativeLectureBDD;
    /// <summary>
    /// True when more than nbMaxTitreAffiche songs are listed. In that case only the songs under
    /// the expanded separator get rows, while every separator still shows its count.
    /// </summary>
    bool tropDeTitreAafficher = false;
    const int nbMaxThemeSuggere = 5;
    const int nbMaxTitreAffiche = 200;
    int nbQuestionSelect;

    RechercherSonPC telechargerSon;
    public GameObject popupChargementSon;
    public Text nomSonEnChargement;

    /// <summary>
    /// Both database readers are added as components before init starts, because init and
    /// tentativeLectureQuestion use them. Users who are not team members see the create button
    /// relabelled for suggestions.
    /// </summary>
    void Awake()
    {
        ModeApplication.setNavigation(2);
        lectureBDD = gameObject.AddComponent<LectureBDD>();
        if (!AccesAppli.membreEquipePelradex())
        {
            nomBoutonCreationContenu.text = "Suggestion de titres";
        }

        popupChargementSon.SetActive(false);
        musicPlayer.gameObject.SetActive(false);

        rectTrQuestionsFiltrees = supportQuestionsFiltrees.GetComponent<RectTransform>();
        lectureListQuestionAafficherBdd = gameObject.AddComponent<LectureListBDD>();
        boutonCreerUnContenuJukeBox.SetActive(true);
        blockerChargementEnCours.SetActive(false);
        // Started last, so every reference the coroutine uses is already set.
        StartCoroutine(init());
    }

    private void Start()
    {
        // Clears any ticket left over in the support ticket form when the screen opens.
        creationTicketSAV.annulerTicket();
    }

    void Update()
    {

    }

    IEnumerator init()
    {
        // Each library is downloaded only while its static list is empty, so coming back to this
        // screen skips the download. If the JSON cannot be parsed, the list is emptied so the next
        // visit tries again.
        if (DonneeSon.listPreCharge.Count == 0)
        {
            popupChargement.Open("Chargement bibliothèque son...");
            DonneeSon.listPreCharge.Clear();
            // Waits one frame so the popup text is drawn before the request starts.
            yield return null;
            yield return StartCoroutine(lectureBDD.lancerLecture("bibliotheque_son", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeSon>("DonneeSon", lectureBDD.recupTableauJson(), DonneeSon.listPreCharge, dialog, popupChargement))
            {
                DonneeSon.listPreCharge.Clear();
            }
        }
        popupChargement.Open();

        if (DonneeImage.listPreCharge.Count == 0)
        {
            popupChargement.Open("Chargement bibliothèque image...");
            DonneeImage.listPreCharge.Clear();
            yield return null;
            yield return StartCoroutine(lectureBDD.lancerLecture("bibliotheque_image", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeImage>("DonneeImage", lectureBDD.recupTableauJson(), DonneeImage.listPreCharge, dialog, popupChargement))
            {
                DonneeImage.listPreCharge.Clear();
            }
        }
        popupChargement.Open();

        if (DonneeVideo.listPreCharge.Count == 0)
        {
            popupChargement.Open("Chargement bibliothèque vidéo...");
            DonneeVideo.listPreCharge.Clear();
            yield return null;
            yield return StartCoroutine(lectureBDD.lancerLecture("bibliotheque_video", false, ""));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DonneeVideo>("DonneeVideo", lectureBDD.recupTableauJson(), DonneeVideo.listPreCharge, dialog, popupChargement))
            {
                DonneeVideo.listPreCharge.Clear();
            }
        }

        // The order matters. The sequence's usage types must exist before initFiltre sizes
        // afficherTypeUsage from them. The themes are filtered and adapted before
        // updateQuestionAffichee loads and draws the songs.
        InfoPCA.definitTypeUsageVsSequence();
        initFiltre();
        FiltrerTheme.filtrerThemeVsSequence();
        ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListThemeSequence);
        updateQuestionAffichee();
    }

    /// <summary>
    /// Refreshes the artist/title/year buttons, computes the questions that all chosen themes
    /// share, then reloads and redraws the list.
    /// </summary>
    public void updateQuestionAffichee()
    {
        selectionArtisteTitreAnnee.updateBouton();
        FiltrerTheme.calculQuestionEnCommunTheme();
        StartCoroutine(chargementEtAffichageQuestions());
    }

    /// <summary>
    /// Called when the user switches sequence. It drops the themes chosen so far and resizes the
    /// usage-type flags for the new sequence.
    /// </summary>
    public void adapterVsNouvelleSequence()
    {
        themeManager.destroyThemesUtilises();
        initFiltre();
    }

    /// <summary>
    /// Keeps afficherTypeUsage at one flag per usage type. With two or more types, the flags are
    /// rebuilt as all true only when the counts differ, so the user's choices survive if the size
    /// is unchanged. For example, 3 types and 2 flags become 3 true flags. With zero or one type,
    /// it is reset to a single true flag.
    /// </summary>
    void initFiltre()
    {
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


    /// <summary>
    /// Removes every row and separator from the scroll content and empties both tracking lists, so
    /// a redraw starts from nothing.
    /// </summary>
    void reinitQuestionFiltree()
    {
        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            Destroy(listAfficheurQuestion[i]);
        }
        listAfficheurQuestion.Clear();

        foreach (JB_AfficheurLettreFiltre label in listAfficheurLettre)
        {
            Destroy(label.gameObject);
        }
        listAfficheurLettre.Clear();
    }

    /// <summary>
    /// A UI blocker stays up during the load. The loop runs at most three times and stops early on
    /// success; the second pass shows "(2ième tentative)" in the popup.
    /// </summary>
    IEnumerator chargementEtAffichageQuestions()
    {
        FonctionDebug.Log("chargement et affichage des musiques");
        blockerChargementEnCours.SetActive(true);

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
                popupChargement.Open("Chargement des questions (" + nbTentativeLectureBDD + "ième tentative)");
            }
            FonctionDebug.Log("Chargement des questions (" + nbTentativeLectureBDD + "ième tentative)");
            yield return StartCoroutine(tentativeLectureQuestion());
        } while (erreurChargementBDD == true && nbTentativeLectureBDD < 3);


        // After the third failure, the dialog either restarts this whole routine, which resets the
        // attempt counter, or closes the app. The blocker stays active on this branch.
        if (erreurChargementBDD == true)
        {
            FonctionDebug.Log("chargement des questions NOK");
            dialog.Open(
                "Impossible de charger les questions",
                () => { StartCoroutine(chargementEtAffichageQuestions()); },
                "Réessayer",
                () => { dialog.fermetureAppli(); },
                "Fermer Pelradex"
                );
        }
        else
        {
            yield return null;
            FonctionDebug.Log("chargement des questions OK");
            // The expanded separator is cleared, so the new list starts with every group
            // collapsed.
            lettreEnCoursAffichage = "";
            afficherToutesLesQuestions(true);
            blockerChargementEnCours.SetActive(false);
        }
    }

    /// <summary>
    /// On the first call it builds an ID list from the first usage type's lienQuestion. It then
    /// adds private questions and grouping questions whose first usage type equals 19, skipping IDs
    /// already present and null groupings. It loads those IDs into the cache and then derives
    /// listQuestionAafficher from the cache.
    /// </summary>
    public IEnumerator tentativeLectureQuestion()
    {
        if (listToutQuestionJukeBox.Count == 0)
        {//jamais charger
            // With no usage type, or none linked to the first one, nothing is queried: the cache
            // stays empty and no error is flagged.
            if (InfoPCA.listTypeUsageSequenceEnCours.Count > 0 
                && InfoPCA.listTypeUsageSequenceEnCours[0].lienQuestion.Count > 0)
            {
                List<int> localListQuestionAffichee = new List<int>();
                //on recuper la bibliotheque de base
                for (int i = 0; i < InfoPCA.listTypeUsageSequenceEnCours[0].lienQuestion.Count; i++)
                {
                    localListQuestionAffichee.Add(InfoPCA.listTypeUsageSequenceEnCours[0].lienQuestion[i]);
                }

                //on rajoute les questions privées
                for (int i = 0; i < InfoPCA.listQuestionPrivee.Count; i++)
                {
                    if (!localListQuestionAffichee.Contains(InfoPCA.listQuestionPrivee[i].ID)
                        && (InfoPCA.listQuestionPrivee[i].listTypeUsage[0] == 19))
                    {
                        localListQuestionAffichee.Add(InfoPCA.listQuestionPrivee[i].ID);
                    }
                }

                //on rajoute les question des groupements
                for (int i = 0; i < InfoPCA.listQuestionGroupement.Count; i++)
                {
                    if (InfoPCA.listQuestionGroupement[i] != null
                        && !localListQuestionAffichee.Contains(InfoPCA.listQuestionGroupement[i].ID)
                        && InfoPCA.listQuestionGroupement[i].listTypeUsage.Count > 0
                        && (InfoPCA.listQuestionGroupement[i].listTypeUsage[0] == 19))
                    {
                        localListQuestionAffichee.Add(InfoPCA.listQuestionGroupement[i].ID);
                    }
                }

                if (localListQuestionAffichee.Count > 0)
                {
                    // In moderation mode, every question is read through a fresh LectureBDD and
                    // the needed ones are picked by ID. This path does not set
                    // erreurChargementBDD.
                    if (InfoGeneral.enModeration)
                    {
                        LectureBDD l = this.gameObject.AddComponent<LectureBDD>();
                        yield return StartCoroutine(l.lectureToutesQuestionsBDDpourModeration(dialog));
                        listToutQuestionJukeBox = QuestionEnLigne.recupListQuestionsApartirDeListId(localListQuestionAffichee);
                    }
                    else
                    {
                        yield return StartCoroutine(lectureListQuestionAafficherBdd.lancerLecture("questions", FonctionGeneral.convertirListIntEnListString(localListQuestionAffichee), false, ""));
                        // Because of short-circuiting, the JSON is not parsed when the reader
                        // already reports an error. Either failure sets the flag that triggers
                        // another attempt.
                        if (lectureListQuestionAafficherBdd.flagErreur
                            || (!FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Question", lectureListQuestionAafficherBdd.recupTableauJson(), listToutQuestionJukeBox, dialog, popupChargement)))
                        {
                            erreurChargementBDD = true;
                            FonctionDebug.Log("ERREUR de chargement de question");
                        }
                        else
                        {
                            FonctionDebug.Log("CHARGEMENT de " + localListQuestionAffichee.Count + " questions ok");
                        }
                    }
                }
            }
        }
        listQuestionAafficher.Clear();
        // When the theme filter produced IDs, each one is looked up in the cache; IDs that are
        // missing or not positive are dropped. Without IDs, the whole cache is shown only when no
        // theme is chosen, so chosen themes with no shared question give an empty list.
        if (FiltrerTheme.listPointerQuestionAafficher.Count > 0)
        {
            for (int i = 0; i < FiltrerTheme.listPointerQuestionAafficher.Count; i++)
            {
                QuestionEnLigne laMusique = QuestionEnLigne.recupQuestionDansListVsID(FiltrerTheme.listPointerQuestionAafficher[i], listToutQuestionJukeBox);
                if (laMusique != null && laMusique.ID > 0)
                {
                    listQuestionAafficher.Add(laMusique);
                }
            }
        }
        else
        {
            if (ThemeManager.themesUtilises.Count == 0)
            {
                for (int i = 0; i < listToutQuestionJukeBox.Count; i++)
                {
                    if (listToutQuestionJukeBox[i] != null && listToutQuestionJukeBox[i].ID > 0)
                    {
                        listQuestionAafficher.Add(listToutQuestionJukeBox[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the song of every existing row. Songs hidden under a collapsed separator have no row
    /// and are not added. It then refreshes the playlist panel, clears the listing and resets every
    /// theme filter.
    /// </summary>
    public void ajoutSelectionDeQuestion()
    {
        if (listAfficheurQuestion.Count > 0)
        {
            for (int i = 0; i < listAfficheurQuestion.Count; i++)
            {
                QuestionEnLigne q = listAfficheurQuestion[i].GetComponent<JB_AfficheurMusiqueFiltre>().musiqueJukeBox;

                ajouterQuestionDansAnimation(q);
            }
            affichageJukeBoxCreation.afficherTouteQuestions();

            reinitQuestionFiltree();

            //on efface les thèmes filtrés (les anciennes opérations)
            ThemeManager.ResetListes();
            themeManager.destroyThemesUtilises();
            FiltrerTheme.filtrerThemeVsThemeUtilise();
        }
    }

    /// <summary>
    /// The song ID is added only if it is not already in the sequence being edited.
    /// toutesLesMusiques gets the song only when its ID is missing, so that list holds each song
    /// once across sequences.
    /// </summary>
    void ajouterQuestionDansAnimation(QuestionEnLigne inQuestion)
    {
        if (!InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Contains(inQuestion.ID))
        {
            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Add(inQuestion.ID);
            if (QuestionEnLigne.recupQuestionDansListVsID(inQuestion.ID, JB_AffichageJukeBoxEnCreation.toutesLesMusiques) == null)
            {
                JB_AffichageJukeBoxEnCreation.toutesLesMusiques.Add(inQuestion);
            }
        }
    }

    /// <summary>
    /// Adds one song, removes its row, refreshes the playlist panel and decrements the first
    /// separator that matches. In year mode (years button disabled) the match is on the year text;
    /// in title mode it is on the normalised first character of the title.
    /// </summary>
    public void clicAjouterQuestionDansAnimation(QuestionEnLigne inQuestion)
    {
        ajouterQuestionDansAnimation(inQuestion);

        for (int i = 0; i < listAfficheurQuestion.Count; i++)
        {
            if (listAfficheurQuestion[i].GetComponent<JB_AfficheurMusiqueFiltre>().musiqueJukeBox.ID == inQuestion.ID)
            {
                // on supprime l'affichage quand on appui sur après l'avoir imprimer
                Destroy(listAfficheurQuestion[i].gameObject);
                listAfficheurQuestion.RemoveAt(i);
            }
        }
        affichageJukeBoxCreation.afficherTouteQuestions();

        string questionMajusculeSansAccent = fonctionGeneral.majusculeSansAccents(inQuestion.question[0].texte[0].ToString());
        for (int i = 0; i < listAfficheurLettre.Count; i++)
        {
            // on réduit le compteur d'une lettre
            if ((!selectionArtisteTitreAnnee.boutonAnnees.interactable && listAfficheurLettre[i].afficheurLettre.text == inQuestion.date.annee.ToString()) ||
                  (selectionArtisteTitreAnnee.boutonAnnees.interactable && listAfficheurLettre[i].afficheurLettre.text == questionMajusculeSansAccent))
            {
                listAfficheurLettre[i].decNbMusique();
                break;
            }
        }
    }

    /// <summary>
    /// Moves to the finalisation scene only when every sequence passes the count check. Otherwise
    /// it shows the first error found.
    /// </summary>
    public void clicFinaliserAnimation()
    {
        string erreurSequence = verificationNbQuestionSequence();
        if (erreurSequence == "")
        {
            nettoyageMemoire();
            SceneControllerLauncher.loadByName("JB_Finalisation");
        }
        else
        {
            dialog.Open(erreurSequence, () => { });
        }
    }

    /// <summary>
    /// Destroys the current preview clip asset (the destroy-assets flag is true), not only the
    /// reference to it.
    /// </summary>
    void nettoyageMemoire()
    {
        if (musicPlayer.audioSource.clip != null)
        {
            DestroyImmediate(musicPlayer.audioSource.clip, true);
        }
    }

    /// <summary>
    /// Checks the sequences in order and returns only the first violation. A count above
    /// s.ratioMinuteQuestion means too many, and a count below s.proportionTempsJeu means too few;
    /// both limits are inclusive. For example, with ratioMinuteQuestion at 20, a sequence of 21
    /// songs gives "(max 20)". The sequence name is added only when there are several sequences,
    /// and an empty result means everything passes.
    /// </summary>
    string verificationNbQuestionSequence()
    {
        string errreur = "";
        string nomSequence = "";
        for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++)
        {
            Sequence s = InfoPCA.recupSequenceFormulaire(i);
            if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count > s.ratioMinuteQuestion)
            {
                if (InfoPCA.animationEnCoursDeCreation.listSequences.Count > 1)
                {
                    nomSequence = "dans la sequence " + InfoPCA.animationEnCoursDeCreation.listSequences[i].nom;
                }
                return "Vous avez trop de contenus " + nomSequence + " (max " + s.ratioMinuteQuestion + ")";
            }

            if (InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count < s.proportionTempsJeu)
            {
                if (InfoPCA.animationEnCoursDeCreation.listSequences.Count > 1)
                {
                    nomSequence = "dans la sequence " + InfoPCA.animationEnCoursDeCreation.listSequences[i].nom;
                }
                return "Vous n'avez pas assez de contenus " + nomSequence + " (min " + s.proportionTempsJeu + ")";
            }
        }

        return errreur;
    }

    /// <summary>
    /// Asks for confirmation. "Quitter" starts gestionRetour, and "Rester" does nothing.
    /// </summary>
    public void clicRetour()
    {
        dialog.Open("Êtes-vous sûr de vouloir quitter la création de votre playlist ?",
                    () => { StartCoroutine(gestionRetour()); },
                    "Quitter",
                    () => { },
                    "Rester"
                    );
    }

    /// <summary>
    /// Shows the popup, waits one frame so it is drawn, then frees the clip. In moderation with a
    /// problem being edited it loads OM_StatAnimHL; in moderation otherwise, AccueilAdmin; outside
    /// moderation, JB_Catalogue.
    /// </summary>
    IEnumerator gestionRetour()
    {
        popupChargement.Open();
        yield return 0;
        nettoyageMemoire();
        if (InfoGeneral.enModeration)
        {
            if (OM_AfficheurProblemeHorsLigne.problemeEnEdition != null)
            {
                SceneControllerLauncher.loadByName("OM_StatAnimHL");
            }
            else
            {
                SceneControllerLauncher.loadByName("AccueilAdmin");
            }
        }
        else
        {
            SceneControllerLauncher.loadByName("JB_Catalogue");
        }
    }

    /// <summary>
    /// Same membership test as in Awake. Team members go to the question-creation scene with a
    /// blank question, and everyone else gets a pre-filled suggestion ticket.
    /// </summary>
    public void clicCreerNouvelleQuestion()
    {
        if (AccesAppli.membreEquipePelradex())
        {
            StartCoroutine(lancementCreationNouvelleQuestion());
        }
        else
        {
            suggestionTitreTicket();
        }
    }

    IEnumerator lancementCreationNouvelleQuestion()
    {
        popupChargement.Open();
        yield return 0;
        nettoyageMemoire();
        InfoPCA.questionEnCreation = new QuestionEnLigne();
        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
    }

    /// <summary>
    /// Fills a ticket with fixed contact and type IDs and a subject, then opens the support form
    /// with it.
    /// </summary>
    void suggestionTitreTicket()
    {
        Ticket t = new Ticket();
        t.idContactPelradex = 56;
        t.idTypeTicket = 8;
        t.sujet = "Suggestion de titres jukebox";
        creationTicketSAV.init(t, 1);
    }

    /// <summary>
    /// Exactly 200 songs still counts as not overflowing. The years button being disabled means
    /// year mode is active, so that mode is drawn; otherwise the titles are drawn alphabetically.
    /// </summary>
    public void afficherToutesLesQuestions(bool inTrierQuestion = true)
    {
        reinitQuestionFiltree();

        if (listQuestionAafficher.Count > nbMaxTitreAffiche)
        {
            tropDeTitreAafficher = true;
        }
        else
        {
            tropDeTitreAafficher = false;
        }

        if (!selectionArtisteTitreAnnee.boutonAnnees.interactable) //affichage par année
        {
            afficherTouteQuestionsOrdreDate(inTrierQuestion);
        }
        else //Affichage par titre
        {
            afficherTouteQuestionsOrdreAlphabetique(inTrierQuestion);
        }
    }

    /// <summary>
    /// Walks the sorted list from its last element. A separator is created whenever a first letter
    /// is greater than the previous one handled; otherwise the last separator's count grows. The
    /// pointer starts at '0', so a first song whose letter is not above '0' opens no separator.
    /// Songs already in the playlist are skipped and do not move the pointer.
    /// </summary>
    public void afficherTouteQuestionsOrdreAlphabetique(bool inTrierQuestion = true)
    {
        if (inTrierQuestion)
        {
            listQuestionAafficher = QuestionEnLigne.classerListOrdreAlphabet(listQuestionAafficher);
        }
        char _pointerLettreAfficher = '0';
        char premiereLettreQuestionMaj;
        for (int i = listQuestionAafficher.Count - 1; i >= 0; i--)
        {
            premiereLettreQuestionMaj = fonctionGeneral.majusculeSansAccents(listQuestionAafficher[i].question[0].texte[0].ToString())[0];

            if (QuestionEnLigne.recupQuestionDansListVsID(listQuestionAafficher[i].ID, JB_AffichageJukeBoxEnCreation.toutesLesMusiques) == null) //on raffiche que les musiques qui ne son pas deja dans l'animation
            {

                if (premiereLettreQuestionMaj > _pointerLettreAfficher)
                {
                    afficherLettreSeparation(premiereLettreQuestionMaj.ToString());
                }
                else
                {
                    if (listAfficheurLettre.Count > 0)
                    {
                        listAfficheurLettre[listAfficheurLettre.Count - 1].incNbMusique();
                    }
                }

                // A row is drawn when the list is not overflowing, or when its letter is the
                // expanded one.
                if (!tropDeTitreAafficher || lettreEnCoursAffichage == premiereLettreQuestionMaj.ToString())
                {
                    afficherQuestionDansQfiltrees(listQuestionAafficher[i], true);
                }
                _pointerLettreAfficher = premiereLettreQuestionMaj;
            }
        }

        // Scrolls the content back to the top after the redraw.
        Vector3 posLoc = rectTrQuestionsFiltrees.localPosition;
        posLoc.y = 0f;
        rectTrQuestionsFiltrees.localPosition = posLoc;
    }

    /// <summary>
    /// The pointer starts at the sentinel -9000. A "&lt; 1900" separator is made only when the
    /// first song shown is older than 1900; later old songs just raise the last separator's count.
    /// For example, years 1850, 1870, 1965 give "&lt; 1900" counting 1870, then a "1965" separator.
    /// </summary>
    public void afficherTouteQuestionsOrdreDate(bool inTrierQuestion = true)
    {
        if (inTrierQuestion)
        {
            listQuestionAafficher = QuestionEnLigne.classerListOrdreDate(listQuestionAafficher);
        }
        int _pointerAnneeAfficher = -9000;
        int anneeQuestion;
        for (int i = 0; i < listQuestionAafficher.Count; i++)
        {
            anneeQuestion = listQuestionAafficher[i].date.annee;

            if (QuestionEnLigne.recupQuestionDansListVsID(listQuestionAafficher[i].ID, JB_AffichageJukeBoxEnCreation.toutesLesMusiques) == null)
            {//on raffiche que les musiques qui ne son pas deja dans l'animation

                if (_pointerAnneeAfficher == -9000 && anneeQuestion < 1900)
                {
                    afficherLettreSeparation("< 1900");
                }
                else
                {
                    if (anneeQuestion != _pointerAnneeAfficher && anneeQuestion >= 1900)
                    {
                        afficherLettreSeparation(anneeQuestion.ToString());
                    }
                    else
                    {
                        if (listAfficheurLettre.Count > 0)
                        {
                            listAfficheurLettre[listAfficheurLettre.Count - 1].incNbMusique();
                        }
                    }
                }

                // Pre-1900 songs are shown when "< 1900" is the expanded label, because no single
                // year text matches that label.
                if (!tropDeTitreAafficher || lettreEnCoursAffichage == anneeQuestion.ToString() || (lettreEnCoursAffichage == "< 1900" && anneeQuestion < 1900))
                {
                    afficherQuestionDansQfiltrees(listQuestionAafficher[i], true);
                }
                _pointerAnneeAfficher = anneeQuestion;
            }
        }

        Vector3 posLoc = rectTrQuestionsFiltrees.localPosition;
        posLoc.y = 0f;
        rectTrQuestionsFiltrees.localPosition = posLoc;
    }

    /// <summary>
    /// Clones the row template under the scroll content. An index other than -1 places the row at
    /// that position. The row is registered for later cleanup and gets this component for its click
    /// callbacks.
    /// </summary>
    public void afficherQuestionDansQfiltrees(QuestionEnLigne inQuestion, bool inSelectionne, int inIndexSiblings = -1)
    {
        GameObject go = Instantiate(afficheurQuestion, supportQuestionsFiltrees.transform);
        go.SetActive(true);
        if (inIndexSiblings != -1)
        {
            go.transform.SetSiblingIndex(inIndexSiblings);
        }
        listAfficheurQuestion.Add(go);
        go.GetComponent<JB_AfficheurMusiqueFiltre>().majQuestion(inQuestion, this);
    }

    /// <summary>
    /// The separator gets its label, the overflow flag and the expanded label, so it can show
    /// whether it is the one opened.
    /// </summary>
    public void afficherLettreSeparation(string inLetter)
    {
        GameObject go = Instantiate(afficheurLettre, supportQuestionsFiltrees.transform);
        go.SetActive(true);
        listAfficheurLettre.Add(go.transform.GetComponent<JB_AfficheurLettreFiltre>());
        listAfficheurLettre[listAfficheurLettre.Count - 1].init(inLetter, tropDeTitreAafficher, lettreEnCoursAffichage, this);
    }

    /// <summary>
    /// Clicking the expanded label collapses it. Clicking another label expands it only if a
    /// separator with that text exists. After the redraw, a separator at index above 3 scrolls the
    /// content to y = (i - 1) * 50, so index 6 gives 250. Lower indices keep the top position set
    /// by the redraw.
    /// </summary>
    public void clicLettre(string inLettre)
    {
        if (inLettre == lettreEnCoursAffichage)
        {//on deselectionne la lettre
            lettreEnCoursAffichage = "";
            afficherToutesLesQuestions(false);
            for (int i = 0; i < listAfficheurLettre.Count; i++)
            {
                if (listAfficheurLettre[i].afficheurLettre.text == inLettre)
                {
                    if (i > 3)
                    {
                        supportQuestionsFiltrees.transform.localPosition = new Vector3(0, (i - 1) * 50, 0);
                    }
                    break;
                }
            }
        }
        else
        {//on selectionne la lettre
            for (int i = 0; i < listAfficheurLettre.Count; i++)
            {
                if (listAfficheurLettre[i].afficheurLettre.text == inLettre)
                {
                    lettreEnCoursAffichage = inLettre;
                    afficherToutesLesQuestions(false);
                    if (i > 3)
                    {
                        supportQuestionsFiltrees.transform.localPosition = new Vector3(0, (i - 1) * 50, 0);
                    }
                    break;
                }
            }
        }
    }

    #region ecoute de question
    /// <summary>
    /// StopAllCoroutines on this component also ends any other coroutine it is running, not only an
    /// earlier sound download, before the new download starts.
    /// </summary>
    public void stopChargementNouveauSon(QuestionEnLigne inMusiqueEnLigne)
    {
        musicPlayer.StopAllCoroutines(); //il faut arreter le lecteur
        musicPlayer.StopMusicAudioClip();
        StopAllCoroutines(); //il faut arreter le test de chargement de l'audioclip
        FonctionDebug.Log("chargement du son question : " + inMusiqueEnLigne.question[0].texte);
        StartCoroutine(telechargerSonEtPlay(inMusiqueEnLigne));
    }

    public void stopChargementNouveauSon(DonneeSon inDonneeSon)
    {
        musicPlayer.StopAllCoroutines(); //il faut arreter le lecteur
        musicPlayer.StopMusicAudioClip();
        StopAllCoroutines(); //il faut arreter le test de chargement de l'audioclip
        FonctionDebug.Log("chargement donnee son : " + inDonneeSon.nom);
        StartCoroutine(telechargerSonEtPlay(inDonneeSon));
    }

    /// <summary>
    /// Songs are fetched from the Question sound folder using question[0].cheminSon. The clip name
    /// is the title wrapped in ". " and " .".
    /// </summary>
    public IEnumerator telechargerSonEtPlay(QuestionEnLigne inMusiqueEnLigne)
    {
        musicPlayer.gameObject.SetActive(true);
        popupChargementSon.SetActive(true);
        nomSonEnChargement.text = "Chargement de '" + inMusiqueEnLigne.question[0].texte + "'";
        yield return 0;
        yield return StartCoroutine(chargementDuSon(
            InfoGeneral.adresseServer + "upload/Sons/Question/",
            inMusiqueEnLigne.question[0].cheminSon,
            ". " + inMusiqueEnLigne.question[0].texte + " ."
        ));
    }

    /// <summary>
    /// Library sounds are fetched from the BibliothequeSon folder using their server file name.
    /// </summary>
    public IEnumerator telechargerSonEtPlay(DonneeSon inDonneeSon)
    {
        musicPlayer.gameObject.SetActive(true);
        popupChargementSon.SetActive(true);
        nomSonEnChargement.text = "Chargement de '" + inDonneeSon.nom + "'";
        yield return 0;

        yield return StartCoroutine(chargementDuSon(
            InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon/",
            inDonneeSon.nomServeur,
            inDonneeSon.nom
        ));
    }

    /// <summary>
    /// The audio type comes from the extension. Only ".mp3" or ".MP3" gives MPEG, so "x.Mp3" or any
    /// other name is decoded as OGG Vorbis.
    /// </summary>
    IEnumerator chargementDuSon(string inRepertoireSon, string inNomSonServeur, string inNomSon)
    {
        AudioType audioType = AudioType.OGGVORBIS;
        if (inNomSonServeur.EndsWith(".mp3") || inNomSonServeur.EndsWith(".MP3"))
        {
            audioType = AudioType.MPEG;
        }

        // The using block disposes of the request after the clip has been taken from it.
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(inRepertoireSon + inNomSonServeur, audioType))
        {

            yield return www.SendWebRequest();

            // On an HTTP or network error, the message is logged, a dialog is shown and the player
            // and loading popup are hidden.
            if (www.isHttpError || www.isNetworkError)
            {
                FonctionDebug.Log(www.error);
                dialog.Open("Problème de chargement du son...",
                        () => { });
                musicPlayer.gameObject.SetActive(false);
                popupChargementSon.SetActive(false);
            }
            else
            {
                // Clears the old clips, wraps the downloaded clip as a built-in MusicClip and
                // appends it. It unloads unused assets and forces a collection to release the
                // previous clip's memory, then moves to the next clip and plays it, yielding a
                // frame between steps.
                musicPlayer.gameObject.SetActive(true);
                yield return 0;
                musicPlayer.nettoyageClip();
                yield return 0;
                MusicPlayer.MusicClip mc = new MusicPlayer.MusicClip();
                mc.audioClip = DownloadHandlerAudioClip.GetContent(www);
                mc.name = inNomSon;
                mc.type = MusicPlayer.MusicClip.Type.BUILT_IN;
                mc.audioType = AudioType.UNKNOWN;
                mc.showContents = true;
                musicPlayer.musicClips.Add(mc);
                yield return 0;
                Resources.UnloadUnusedAssets();
                yield return 0;
                GC.Collect();
                yield return 0;
                musicPlayer.NextMusicClip();
                yield return 0;
                musicPlayer.PlayAudioClip();
                yield return 0;
                popupChargementSon.SetActive(false);
            }
        }
    }
    #endregion ecoute de question
}
