/*
 * Holds the shared static state of the game-creation screens: table names and server script paths
 * as constants, plus the animation being built, the chosen form, sequences, type usages and
 * question lists. Other components read and overwrite these fields directly, so the values stay in
 * place across scenes until something replaces them. The static helpers work from that state. One
 * filters type usages for the current sequence, two tell whether a given edit mode or
 * question-creation return is active, and one maps an animation sequence back to its form
 * sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoPCA : MonoBehaviour
{
    public const string nomTableSequence = "sequences";
    public const string nomTableFormulaire = "formulaire_jeu";
    public const string nomTableAnimationAutomate = "anim_automate";
    public const string nomTableAnimationCultureGenerale = "anim_culture_generale";
    public const string repertoireImageFormulaire = "upload/Image/Formulaire/";
    public const string repertoireImageAnimationAuto = "upload/Image/AnimationAuto/";
    public const string localisationScriptAutomate = "scriptAutomate/";
    public const string scriptAjoutAnimationGroupement = "scriptAutomate/ajoutAnimationAutomateGroupementBDD.php";
    public const int minOccurUtiliserTheme = 5;
    public const string localisationScriptEditeurContenu = "scriptEditeurContenu/";
    public const string scriptAjouterQuestionGroupementBDD = "scriptEditeurContenu/envoieQuestionGroupementBDD.php";
    public const string scriptAjouterThemeBDD = "scriptEditeurContenu/envoieThemeBDD.php";
    public const string scriptAjouterRetirerQuestionDansTheme = "scriptEditeurContenu/ajouterRetirerQuestionDansThemeBDD.php";
    public const string scriptAjouterRetirerQuestionDansUtilisateur = "scriptEditeurContenu/ajouterRetirerQuestionDansUtilisateurBDD.php";
    public const string scriptAjouterRetirerAnimDansTypeAnim = "scriptEditeurContenu/ajouterRetirerAnimDansTypeAnimBDD.php";

    /// <summary>
    /// definitTypeUsageVsSequence needs this to be non-null before it runs, while editionDLPenCours
    /// tests it for null first.
    /// </summary>
    public static Sequence sequenceUtilisee;
    public static List<AnimationAutomate> listAnimationEnCreation;
    public static int pointerSequenceEnEdition;
    public static FormulaireJeu formulaireChoisi;
    public static TypeUsage typeUsageSelectionne;
    public static int minQuestionAnimation;
    public static List<List<QuestionEnLigne>> listQuestionChoisi;
    public static ThemeEnLigne[] tableauThemeSequence;

    public static int nbMaxProjetAnimation = 6;
    /// <summary>
    /// PCA_AfficheurJeu and PCA_AfficheurJeuPermanent replace this reference outright, so anything
    /// still holding the old reference keeps the previous animation.
    /// </summary>
    public static AnimationAutomate animationEnCoursDeCreation = new AnimationAutomate();
    public static bool premierAccesCreationAnimation = true;
    public static bool premierQuestionInseree = false;
    public static bool afficherQuestionPrivee = true;
    public static bool afficherQuestionPelradex = true;
    public static bool afficherQuestionGroupement = true;
    public static List<bool> afficherTypeUsage = new List<bool>();
    public static bool enregistrementProjet = false;
    public static int pointerFormulaireEnCoursUtilisation = -1;
    public static List<Sequence> listSequenceFormChoisi = new List<Sequence>();
    public static int sequenceChoisi = 0;
    /// <summary>
    /// This is a marker description for a duplicated sequence, and recupSequenceFormulaire skips
    /// sequences carrying it when counting.
    /// </summary>
    public static string descriptionSequenceDupliquee = "230588SequenceDupliqueeDansCreationJeu230588";
    public static List<TypeUsage> listTypeUsage = new List<TypeUsage>();
    public static List<TypeUsage> listTypeUsageSequenceEnCours = new List<TypeUsage>();
    public static List<TypeUsage> listTypeUsageUtilise = new List<TypeUsage>();
    public static QuestionEnLigne questionEnCreation = new QuestionEnLigne();
    public static QuestionEnLigne questionBase = new QuestionEnLigne();
    public static List<QuestionEnLigne> listQuestionPrivee = new List<QuestionEnLigne>();
    public static List<int> listIDQuestionsPrivees = new List<int>();
    public static bool presenceDeContenusNonModere = false;
    public static List<QuestionEnLigne> listQuestionGroupement = new List<QuestionEnLigne>();
    public static bool editionInGameEnCours = false;

    /// <summary>
    /// Rebuilds listTypeUsageSequenceEnCours from scratch, keeping each entry of listTypeUsage
    /// whose ID appears in sequenceUtilisee.typesUsages, in listTypeUsage order. IDs with no
    /// matching entry are simply dropped.
    /// </summary>
    public static void definitTypeUsageVsSequence()
    {
        listTypeUsageSequenceEnCours.Clear();
        FonctionDebug.Log("SELECTION TYPE USAGE POUR SEQUENCE");
        for (int i = 0; i < listTypeUsage.Count; i++)
        {
            if (sequenceUtilisee.typesUsages.Contains(listTypeUsage[i].ID))
            {
                listTypeUsageSequenceEnCours.Add(listTypeUsage[i]);
                FonctionDebug.Log("AJOUT type usage : " + listTypeUsage[i].nom);
            }
        }
    }

    /// <summary>
    /// Returns true only in navigation mode 1 with a current sequence whose first type-usage ID is
    /// 19. The Count test keeps the index from throwing on an empty list.
    /// </summary>
    public static bool editionDLPenCours()
    {
        return ModeApplication.isNavigation(1) && sequenceUtilisee != null && sequenceUtilisee.typesUsages.Count > 0 && sequenceUtilisee.typesUsages[0] == 19;
    }

    /// <summary>
    /// Maps an animation sequence index to an index in listSequenceFormChoisi by counting the
    /// non-duplicate sequences before it. Example: with descriptions [normal, duplicate, normal],
    /// inPointer 2 gives 1 and inPointer 3 gives 2; if only two form sequences exist, 2 is out of
    /// range and the last one (index 1) is returned.
    /// </summary>
    public static Sequence recupSequenceFormulaire(int inPointer)
    {
        int pointerSequenceFormulaire = 0;
        // The loop also stops at the end of listSequences, so an inPointer past the end counts
        // every non-duplicate sequence.
        for (int i = 0; i < inPointer && i < animationEnCoursDeCreation.listSequences.Count; i++)
        {
            if (animationEnCoursDeCreation.listSequences[i].description != descriptionSequenceDupliquee)
            {
                pointerSequenceFormulaire++;
            }
        }

        if (pointerSequenceFormulaire < listSequenceFormChoisi.Count)
        {
            return listSequenceFormChoisi[pointerSequenceFormulaire];
        }
        return listSequenceFormChoisi[listSequenceFormChoisi.Count - 1];
    }

    /// <summary>
    /// Uses the return scene name as the marker that question editing was launched from the
    /// question-creation scene.
    /// </summary>
    public static bool creationQuestionEnCours()
    {
        return ChargementEnJeu.nomSceneRetourApresQuestion == "PCA_CreationQuestion";
    }
}
