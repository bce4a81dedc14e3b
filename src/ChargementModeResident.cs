/*
 * Runs the resident mode's game loop through static state. lancerNouvelleUtilisation opens a usage
 * record for the chosen mode, tags it with idUtilisateur -2, points listQuestionUtilisable at that
 * mode's cached list and loads the mode's scene. For quiz and blind test,
 * chargementQuestionSuivante picks a random question whose ID no recorded resident-mode usage has
 * played yet, and restarts the usage once it has run past the time limit. The mode constants are
 * also indexes into the game-name and scene-name arrays, so both arrays must keep one entry per
 * mode in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChargementModeResident : MonoBehaviour {

    /// <summary>
    /// Points at one of the three per-mode lists below, or is null in Le bon mot mode;
    /// chargementQuestionSuivante and the jukebox scene draw from it.
    /// </summary>
    public static List<QuestionEnLigne> listQuestionUtilisable = new List<QuestionEnLigne>();


    public static List<QuestionEnLigne> listQuestionQuizz = new List<QuestionEnLigne>();
    public static List<QuestionEnLigne> listQuestionBlindTest = new List<QuestionEnLigne>();
    public static List<QuestionEnLigne> listTitreJukebox = new List<QuestionEnLigne>();


    public static int modeActuel = 0;
    public const int MODE_AUCUN = 0;
    public const int MODE_QUIZZ = 1;
    public const int MODE_BLIND_TEST = 2;
    public const int MODE_LE_BON_MOT = 3;
    public const int MODE_JUKEBOX = 4;

    public const int NB_MINUTE_MAX_UTILISATION = 120;//2 heures
    /// <summary>
    /// Indexed by modeActuel: entry 0 matches MODE_AUCUN and entry 4 matches MODE_JUKEBOX, so
    /// lancerNouvelleUtilisation throws IndexOutOfRangeException for any mode outside 0 to 4.
    /// </summary>
    private static string[] tableauNomJeu =
    {
        "AUCUN",
        "Quizz",
        "Blind test",
        "Le bon mot",
        "Jukebox"
    };
    private static string[] tableauNomScene =
    {
        "MR_AccueilJeu",
        "QuestionQCMModeResident",
        "QuestionBAMModeResident",
        "QuestionLeBonMotModeResident",
        "MR_JukeBoxResident"
    };


    /// <summary>
    /// Holds every usage whose idUtilisateur is -2; the home screen rebuilds it from history and
    /// each new launch appends to it, and its played contents decide which questions count as
    /// already played.
    /// </summary>
    public static List<UtilisationAnimation> listUtilisationModeResident = new List<UtilisationAnimation>();




     // Use this for initialization
    void Start ()
    {

	}

    // Update is called once per frame
    void Update () {
		
	}

    public static void lancerNouvelleUtilisation(int inMode)
    {
        modeActuel = inMode;

        // The lines below write into ChargementEnJeu.utilisationAnimation, which the home screen
        // sets to null, so this call has to come first.
        UtilisationAnimation.initUtilisationActuelle();

        ChargementEnJeu.utilisationAnimation.idUtilisateur = -2;
        ChargementEnJeu.utilisationAnimation.nomAnimation = tableauNomJeu[modeActuel];
        ChargementEnJeu.utilisationAnimation.typeAnimation = tableauNomJeu[modeActuel];
        // Added before the mode branches run, so the new usage's own played contents count when
        // the next question is picked.
        ChargementModeResident.listUtilisationModeResident.Add(ChargementEnJeu.utilisationAnimation);

        if (modeActuel == MODE_QUIZZ)
        {
            listQuestionUtilisable = listQuestionQuizz;
            ChargementEnJeu.utilisationAnimation.idAnimation = -10;
            // The type usage ids 1 and 9 match the ids the home screen used to load the quiz and
            // blind-test questions.
            TypeUsage.typeUsageActuel = TypeUsage.recupTypeUsageAvecId(1, TypeUsage.listPrecharge);
            chargementQuestionSuivante();
        }

        if (modeActuel == MODE_BLIND_TEST)
        {
            ChargementEnJeu.utilisationAnimation.idAnimation = -11;
            listQuestionUtilisable = listQuestionBlindTest;
            TypeUsage.typeUsageActuel = TypeUsage.recupTypeUsageAvecId(9, TypeUsage.listPrecharge);
            chargementQuestionSuivante();
        }

        if (modeActuel == MODE_LE_BON_MOT)
        {
            ChargementEnJeu.utilisationAnimation.idAnimation = -12;
            ChargementModeResident.listQuestionUtilisable = null;
            InfoBonMot.changerLeMotAtrouver();

            SceneControllerLauncher.loadByName(tableauNomScene[MODE_LE_BON_MOT]);
        }

        // Jukebox picks no question here; its scene chooses three titles from
        // listQuestionUtilisable itself.
        if (modeActuel == MODE_JUKEBOX)
        {
            ChargementEnJeu.utilisationAnimation.idAnimation = -13;
            ChargementModeResident.listQuestionUtilisable = listTitreJukebox;
            SceneControllerLauncher.loadByName(tableauNomScene[modeActuel]);
        }




    }

    public static bool siDepassementTempsMaxUtilisation()
    {
        // Compares the usage's start and end times: with 121 minutes between them this returns
        // true, and with exactly 120 it returns false.
        if(ChargementEnJeu.utilisationAnimation != null && HeureFiltre.nbMinutesEntreHeures(ChargementEnJeu.utilisationAnimation.heureDebutAnimation,
            ChargementEnJeu.utilisationAnimation.heureFinAnimation) > NB_MINUTE_MAX_UTILISATION)
        {

            return true;
        }
        return false;

    }

    /// <summary>
    /// Example: two usages that played IDs [5, 7] and [7, 9] give [5, 7, 9], with duplicates
    /// dropped and first-seen order kept.
    /// </summary>
    public static List<int> recupIdQuestionDejaJouee()
    {
        List<int> listIdQuestionDejaJouee = new List<int>();
        for(int i = 0; i < ChargementModeResident.listUtilisationModeResident.Count; i++)
        {
            if (ChargementModeResident.listUtilisationModeResident[i] != null)
            {
                List<int> listIdQuestionUtilisationEncours =
                    ChargementModeResident.listUtilisationModeResident[i].recupListContenusReellementJouee();

                for (int j = 0; j < listIdQuestionUtilisationEncours.Count; j++)
                {
                    if (!listIdQuestionDejaJouee.Contains(listIdQuestionUtilisationEncours[j]))
                    {
                        listIdQuestionDejaJouee.Add(listIdQuestionUtilisationEncours[j]);
                    }
                }
            }

        }
        return listIdQuestionDejaJouee;

    }
    
    public static void chargementQuestionSuivante()
    {
        ReponseDonnee.resetTempData();
        if (siDepassementTempsMaxUtilisation())
        {
            // For quiz and blind test, opening a new usage calls back into this method, so the
            // question is picked under the fresh usage.
            lancerNouvelleUtilisation(modeActuel);
            return;
        }

        List<int> listIdQuestionDejaJouee = recupIdQuestionDejaJouee();
        List<int> listIdQuestionNonJouee = new List<int>();
        

        // Example: IDs 3, 4 and 5 with 3 and 4 already played leave only [5] to choose from.
        for (int i = 0; i < listQuestionUtilisable.Count; i++)
        {
            
            if (listQuestionUtilisable[i] != null && !listIdQuestionDejaJouee.Contains(listQuestionUtilisable[i].ID))
            {
                listIdQuestionNonJouee.Add(listQuestionUtilisable[i].ID);
            }
        }
        // When nothing is left unplayed, the pick falls back to any entry of the full list, so
        // questions repeat rather than run out.
        if (listIdQuestionNonJouee.Count == 0)
        {
            // Random.Range with int arguments excludes its upper bound, so the index stays inside
            // the list.
            QuestionEnLigne.questionActuel = listQuestionUtilisable[UnityEngine.Random.Range(0, listQuestionUtilisable.Count)];
        }
        else
        {
            QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionDansListVsID
                (listIdQuestionNonJouee[UnityEngine.Random.Range(0, listIdQuestionNonJouee.Count)]
                , listQuestionUtilisable);

        }
        SceneControllerLauncher.loadByName(tableauNomScene[modeActuel]);
    }

    

}
