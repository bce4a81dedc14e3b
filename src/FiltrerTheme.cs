/*
 * Loads every theme from the database once per session, then works out which themes and questions
 * a sequence can use. Awake starts the load coroutine, which retries up to three times and then
 * offers a retry dialog. tentativeLectureThemes fills ListToutThemeBDD and simplifies the names.
 * filtrerThemeVsSequence builds ListThemeSequence from themes that have compatible questions,
 * gathered through child themes too. calculQuestionEnCommunTheme fills
 * listPointerQuestionAafficher with the questions shared by the chosen themes, and only after that
 * call does filtrerThemeVsThemeUtilise restrict usable themes to that shared set.
 * ThemeManager.filtreThemeOK is false while the lists are rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FiltrerTheme : MonoBehaviour
{
    /// <summary>
    /// Created in Awake and reused by every attempt in tentativeLectureThemes.
    /// </summary>
    private LectureBDD lireToutTheme;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Set only by a failed attempt, reset before each one, and read by the retry loop and the
    /// final check.
    /// </summary>
    private bool erreurChargementBDD = false;
    private int nbTentativeLectureBDD = 0;


    /// <summary>
    /// The lists are static, so every instance shares them and a loaded list survives later Awake
    /// calls.
    /// </summary>
    public static List<ThemeEnLigne> ListToutThemeBDD = new List<ThemeEnLigne>();
    public static List<ThemeEnLigne> ListThemeSequence = new List<ThemeEnLigne>();
    public static List<ThemeEnLigne> listThemeSpecifiqueDLP = new List<ThemeEnLigne>();

    /// <summary>
    /// Working lists for obtenirListQuestionTotalTheme, cleared at the start of each call, so they
    /// only hold the result of the last call.
    /// </summary>
    public static List<int> listThemeParcourus = new List<int>();
    public static List<int> listPointerQuestionThemeTotal = new List<int>();

    /// <summary>
    /// Questions shared by all chosen themes; when empty, nbQuestionDansThemeVsThemeUtilise counts
    /// a theme's own questions instead.
    /// </summary>
    public static List<int> listPointerQuestionAafficher = new List<int>();
    // Main au démarrage du jeu
    //*******************************************************************
    void Awake()
    {
        // The reader is added even when no load starts, so a later retry from the dialog still has
        // one.
        lireToutTheme = gameObject.AddComponent<LectureBDD>();
        // Loads only in an online session and only if the shared list is still empty, so a second
        // instance does not reload it.
        if (!InfoMC.sessionHorsLigne && ListToutThemeBDD.Count == 0)
        {
            // Stays false until an attempt parses the themes successfully.
            ThemeManager.filtreThemeOK = false;
            StartCoroutine(lireToutLesThemes());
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


    //Charger la liste des themes depuis la base de donnée, la stocker dans ListToutThemeBDD, le JSONToutTheme
    // ******************************************************************
    public IEnumerator lireToutLesThemes()
    {
        popupChargement.Open();
        // Waits one frame so the popup is drawn before the first request.
        yield return 0;

        nbTentativeLectureBDD = 0;
        // At most three attempts. The first shows the plain message and later ones show the
        // attempt number. If the first two fail and the third succeeds, the loop ends with the
        // flag false and no dialog opens.
        do
        {
            nbTentativeLectureBDD++;
            // Must be reset here because a successful attempt never clears it.
            erreurChargementBDD = false;
            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Chargement des thèmes...");
            }
            else
            {
                popupChargement.Open("Chargement des thèmes (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
            }

            yield return StartCoroutine(tentativeLectureThemes());
        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        // Reached only after all three attempts have failed.
        if (erreurChargementBDD)
        {
            // "Réessayer" restarts this whole coroutine, and "Fermer Pelradex" closes the application.
            dialog.Open("Impossible de charger les thèmes",
            delegate { StartCoroutine(lireToutLesThemes()); return; }, "Réessayer", delegate { dialog.fermetureAppli(); return; }, "Fermer Pelradex");
        }
    }

    // On essaye LireToutThème plusieurs fois
    public IEnumerator tentativeLectureThemes()
    {
        // Waits until the database read for the "themes" table has finished before its JSON is
        // read.
        yield return lireToutTheme.lancerLecture("themes", false, "");

        // The returned boolean alone decides success; on failure only the error flag is set, so
        // the loop retries.
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<ThemeEnLigne>("Thème", lireToutTheme.recupTableauJson(), ListToutThemeBDD, dialog, popupChargement))
        {
            // Outside moderation the stored name is replaced by its simplified form used for
            // matching.
            if (!InfoGeneral.enModeration)
            {//on enleve les caractère spéciaux des nom theme
                for (int i = 0; i < ListToutThemeBDD.Count; i++)
                {
                    ListToutThemeBDD[i].nom = recuperationVersionEpureeTheme(ListToutThemeBDD[i].nom);
                }
            }
            ThemeManager.filtreThemeOK = true;
        }
        else
        {
            erreurChargementBDD = true;
        }
    }
    //*******************************************************************
    // Questions liées aux thèmes des séquences
    //*******************************************************************

    //Filtrer ListToutTheme vs Thèmes cochés pour les séquences
    //*******************************************************************
    public static void filtrerThemeVsSequence()
    {
        // Other code can read the flag to see that ListThemeSequence is being rebuilt.
        ThemeManager.filtreThemeOK = false;

        ListThemeSequence.Clear();

        for (int i = 0; i < ListToutThemeBDD.Count; i++)
        {
            // Entries that are null or have ID -1 are skipped.
            if (ListToutThemeBDD[i] != null && ListToutThemeBDD[i].ID != -1)
            {
                List<int> listIDQuestionDansTheme = questionsCompatibleDansTheme(ListToutThemeBDD[i]);
                if (listIDQuestionDansTheme.Count > 0)
                {
                    // The appended entry then has its lienQuestion replaced by the compatible IDs,
                    // which include questions from child themes.
                    ListThemeSequence.Add(FonctionGeneral.Clone(ListToutThemeBDD[i]));
                    ThemeEnLigne theme = ListThemeSequence[ListThemeSequence.Count - 1];
                    theme.lienQuestion.Clear();
                    for (int k = 0; k < listIDQuestionDansTheme.Count; k++)
                    {
                        theme.lienQuestion.Add(listIDQuestionDansTheme[k]);
                    }
                }
            }

        }

        // While a DLP is being edited, each DLP question also becomes its own pseudo-theme linked
        // only to that question.
        if (InfoPCA.editionDLPenCours())
        {
            for (int i = 0; i < QuestionEnLigne.listeToutesLesQuestionsDLP.Count; i++)
            {
                ThemeEnLigne theme = new ThemeEnLigne();
                theme.nomAvecMajEtAccent = QuestionEnLigne.listeToutesLesQuestionsDLP[i].question[0].texte + " / " + QuestionEnLigne.listeToutesLesQuestionsDLP[i].recupArtisteTitre();
                // The display name keeps case and accents; nom gets the simplified form used for
                // matching.
                theme.nom = recuperationVersionEpureeTheme(theme.nomAvecMajEtAccent);
                theme.lienQuestion.Add(QuestionEnLigne.listeToutesLesQuestionsDLP[i].ID);
                ListThemeSequence.Add(theme);
            }
        }
        FonctionDebug.Log("nb theme total : " + ListToutThemeBDD.Count.ToString() + "\nnb theme liee a sequence : " + ListThemeSequence.Count.ToString());

        ThemeManager.filtreThemeOK = true;
    }

    //Filtrer ListThemeSequence vs Thèmes déjà utilisés
    //*******************************************************************
    public static void filtrerThemeVsThemeUtilise()
    {
        // Rebuilt from scratch on each call.
        ThemeManager.listThemeUtilisable.Clear();

        for (int i = 0; i < ListThemeSequence.Count; i++)
        {
            // A theme is kept only if it has not been chosen yet and still has at least one
            // countable question.
            if (!ThemeManager.themesUtilises.Contains(ListThemeSequence[i])
                && nbQuestionDansThemeVsThemeUtilise(ListThemeSequence[i]) != 0)
            {
                ThemeManager.listThemeUtilisable.Add(ListThemeSequence[i]);
            }
        }
    }
    /// <summary>
    /// Counts distinct questions of the theme that are not already in the animation. When a shared
    /// set exists, only questions in that set count. Example: the theme links 4, 7, 7, 9, the set
    /// is empty and 9 is in the animation, so the result is 2. With no shared set, the result is 0
    /// whenever question moderation is on.
    /// </summary>
    public static int nbQuestionDansThemeVsThemeUtilise(ThemeEnLigne inTheme)
    {
        int totalQ = 0;

        List<int> listIdQuestionAgarder = new List<int>();

        if (listPointerQuestionAafficher.Count > 0)
        {
            for (int i = 0; i < listPointerQuestionAafficher.Count; i++)
            {
                if (inTheme.lienQuestion.Contains(listPointerQuestionAafficher[i])
                    && !PCA_AffichageAnimationEnCreation.idQuestionDansAnimation(listPointerQuestionAafficher[i])
                    && !listIdQuestionAgarder.Contains(listPointerQuestionAafficher[i]))
                {
                    totalQ += 1;
                    listIdQuestionAgarder.Add(listPointerQuestionAafficher[i]);
                }

            }
        }
        else
        {
            for (int lq = 0; lq < inTheme.lienQuestion.Count; lq++)
            {
                if (!InfoOM.moderationQuestion
                    && !PCA_AffichageAnimationEnCreation.idQuestionDansAnimation(inTheme.lienQuestion[lq])
                    && !listIdQuestionAgarder.Contains(inTheme.lienQuestion[lq]))
                {
                    totalQ += 1;
                    listIdQuestionAgarder.Add(inTheme.lienQuestion[lq]);
                }
            }
        }

        return totalQ;
    }

    /// <summary>
    /// Intersects the chosen themes, starting from the first one. Example: themes {1,2,3}, {2,3}
    /// and {3} give {3}. Each question of the first theme not in the animation is added, then
    /// removed if it fails the visibility test or is missing from any other chosen theme. With one
    /// chosen theme the inner loop does nothing.
    /// </summary>
    public static void calculQuestionEnCommunTheme()
    {
        listPointerQuestionAafficher.Clear();

        int idQ = 0;
        if (ThemeManager.themesUtilises.Count > 0)
        {
            for (int lq = 0; lq < ThemeManager.themesUtilises[0].lienQuestion.Count; lq++)
            {
                idQ = ThemeManager.themesUtilises[0].lienQuestion[lq];
                if (!PCA_AffichageAnimationEnCreation.idQuestionDansAnimation(idQ))
                {
                    listPointerQuestionAafficher.Add(idQ);
                    // A question is visible under moderation, as a private or grouping question
                    // whose usage type matches the sequence, or as a Pelradex question linked to a
                    // current usage type.
                    if (InfoOM.moderationQuestion
                    || (InfoPCA.afficherQuestionPrivee && InfoPCA.listIDQuestionsPrivees.Contains(idQ) && questionPriveeBonTypeUsage(idQ))
                        || ((InfoPCA.afficherQuestionGroupement && QuestionEnLigne.recupQuestionDansListVsID(idQ, InfoPCA.listQuestionGroupement) != null)
                        && questionPriveeBonTypeUsage(idQ))
                        || (InfoPCA.afficherQuestionPelradex && questionDansTypeUsage(idQ)))
                    {
                        for (int k = 1; k < ThemeManager.themesUtilises.Count; k++)
                        {
                            if (!ThemeManager.themesUtilises[k].lienQuestion.Contains(idQ))
                            {
                                listPointerQuestionAafficher.Remove(idQ);
                            }
                        }
                    }
                    else
                    {
                        listPointerQuestionAafficher.Remove(idQ);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks the question up in the private list, then in the grouping list when a grouping is
    /// active. It returns true as soon as one of its usage type IDs equals the ID of a usage type
    /// of the current sequence, and false if the question is not found.
    /// </summary>
    public static bool questionPriveeBonTypeUsage(int inIdQuestion)
    {
        string message = "";

        QuestionEnLigne question = QuestionEnLigne.recupQuestionDansListVsID(inIdQuestion, InfoPCA.listQuestionPrivee);
        if (question == null && Groupement.groupementActuel != null && InfoPCA.listQuestionGroupement.Count > 0)
        { question = QuestionEnLigne.recupQuestionDansListVsID(inIdQuestion, InfoPCA.listQuestionGroupement); }

        if (question != null)
        {
            message = "Type d'usage dans question : ";
            for (int u = 0; u < question.listTypeUsage.Count; u++)
            {
                message += question.listTypeUsage[u].ToString() + ", ";
                for (int u2 = 0; u2 < InfoPCA.listTypeUsageSequenceEnCours.Count; u2++)
                {
                    if (InfoPCA.listTypeUsageSequenceEnCours[u2].ID == question.listTypeUsage[u])
                    {

                        return true;
                    }
                }
            }
        }

        return false;
    }

    // Renvoie une list d'id des questions compatibles d'un theme donnée
    private static List<int> questionsCompatibleDansTheme(ThemeEnLigne inTheme)
    {
        // Only IDs that pass the tests below are returned, in the order they were gathered.
        List<int> result = new List<int>();
        // Includes questions reached through all descendant themes, not only the direct links.
        List<int> listIdQuestionATester = obtenirListQuestionTotalTheme(inTheme);

        // Moderation accepts every question. Otherwise Pelradex questions are checked by usage type,
        // and private or grouping questions only outside moderation mode.
        for (int i = 0; i < listIdQuestionATester.Count; i++)
        {
            if (InfoOM.moderationQuestion)
            {
                result.Add(listIdQuestionATester[i]);
            }
            else
            if (InfoPCA.afficherQuestionPelradex && questionDansTypeUsage(listIdQuestionATester[i]))
            {
                result.Add(listIdQuestionATester[i]);
            }
            else if (!InfoGeneral.enModeration && ((InfoPCA.afficherQuestionPrivee && Utilisateur.utilisateurActuel != null && InfoPCA.listIDQuestionsPrivees.Contains(listIdQuestionATester[i]) && questionPriveeBonTypeUsage(listIdQuestionATester[i])) || (InfoPCA.afficherQuestionGroupement
                && QuestionEnLigne.recupQuestionDansListVsID(listIdQuestionATester[i], InfoPCA.listQuestionGroupement) != null
                && questionPriveeBonTypeUsage(listIdQuestionATester[i]))))
            {
                result.Add(listIdQuestionATester[i]);
            }
        }

        return result;
    }

    /// <summary>
    /// While a DLP is being edited, membership in the DLP ID list decides. Otherwise the question
    /// must be linked to one of the current sequence's usage types.
    /// </summary>
    static bool questionDansTypeUsage(int inQ)
    {
        if (InfoPCA.editionDLPenCours())
        {
            if (QuestionEnLigne.listeIdToutesLesQuestionsDLP.Contains(inQ))
            { return true; }
        }
        else
        {
            for (int t = 0; t < InfoPCA.listTypeUsageSequenceEnCours.Count; t++)
            {
                if (InfoPCA.listTypeUsageSequenceEnCours[t].lienQuestion.Contains(inQ))
                { return true; }
            }
        }
        return false;
    }

    // chop l'indice d'un identifiant unique pour un theme dans une liste
    public static int indexIdThemeDansListTheme(List<ThemeEnLigne> inListTheme, int inIdTheme)
    {
        // Linear search that returns the first matching index, or -1 if none matches.
        for (int i = 0; i < inListTheme.Count; i++)
        {
            if (inListTheme[i].ID == inIdTheme)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Depth-first walk over child themes. The root's own links are copied as they are, and child
    /// questions are added only if not already present. Example: A links q1, its child B links q1
    /// and q2, and B lists A as a child. A is already visited, so the result is q1, q2.
    /// </summary>
    public static List<int> obtenirListQuestionTotalTheme(ThemeEnLigne inTheme)
    {
        listPointerQuestionThemeTotal.Clear();
        listThemeParcourus.Clear();
        // Marking the root visited stops a cycle from leading back to it.
        listThemeParcourus.Add(inTheme.ID);

        for (int i = 0; i < inTheme.lienQuestion.Count; i++)
        { listPointerQuestionThemeTotal.Add(inTheme.lienQuestion[i]); }

        for (int i = 0; i < inTheme.lienThemesEnfants.Count; i++)
        {
            ajoutQuestionThemeEnfant(inTheme.lienThemesEnfants[i]);
        }

        // A fresh copy is returned because the static list is cleared by the next call.
        List<int> result = new List<int>();
        for (int i = 0; i < listPointerQuestionThemeTotal.Count; i++)
        {
            result.Add(listPointerQuestionThemeTotal[i]);
        }
        return result;
    }

    /// <summary>
    /// Child IDs missing from ListToutThemeBDD are still marked visited but add nothing.
    /// </summary>
    private static void ajoutQuestionThemeEnfant(int inIdThemeEnfant)
    {
        if (!listThemeParcourus.Contains(inIdThemeEnfant))
        {
            listThemeParcourus.Add(inIdThemeEnfant);
            ThemeEnLigne enfant = ThemeEnLigne.recupThemeAvecId(inIdThemeEnfant, ListToutThemeBDD);
            if (enfant != null)
            {
                for (int i = 0; i < enfant.lienQuestion.Count; i++)
                {
                    if (!listPointerQuestionThemeTotal.Contains(enfant.lienQuestion[i]))
                    {
                        listPointerQuestionThemeTotal.Add(enfant.lienQuestion[i]);
                    }
                }

                for (int i = 0; i < enfant.lienThemesEnfants.Count; i++)
                {
                    ajoutQuestionThemeEnfant(enfant.lienThemesEnfants[i]);
                }
            }
        }
    }

    //*******************************************************************
    // FIN - Questions liées aux thèmes des séquences
    //*******************************************************************

    public static string recuperationVersionEpureeTheme(string inNomTheme)
    {
        // Lowercases and strips accents, then turns commas, apostrophes, dots, plus and minus
        // signs into spaces, so "rock-n'roll" becomes "rock n roll".
        return FonctionGeneral.minusculeSansAccents(inNomTheme).Replace(",", " ").Replace("'", " ").Replace(".", " ").Replace("+", " ").Replace("-", " ");
    }

}
