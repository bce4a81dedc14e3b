using System;
using System.Collections.Generic;

/// <summary>
/// Formulaire de jeu (table formulaire_jeu) : le modèle d'une animation, avec ses valeurs par défaut
/// (nom, temps, difficulté), ses séquences de questions et ses règles d'accès. Enregistré en JSON
/// (JsonUtility) en base et dans repertoireGeneral/ensembleFormulaire pour le hors ligne.
/// </summary>
[Serializable]
public class FormulaireJeu
{
    public int ID = -1;
    public string nomModule = "";
    public string description = "";

    public string nomJeuDefaut = "";
    public bool nomEditable = true;
    public int tempsDefaut = 0;
    public bool choixTemps = true;
    public int difficulteDefaut = 0;
    public bool choixDifficulte = true;
    public DateFiltre dateDefaut = new DateFiltre();
    public bool offrirChoixDate = true;

    public List<int> listSequence = new List<int>();
    public string nomRegleJeu = "";
    public string sceneAppliALancerOverride = ""; // scène lancée à la place de celle du type d'usage
    public int idNouvelleVersionGraphique = -1;
    public bool avecScore = true;

    public int version = 0;
    public bool actif = true;
    public bool formulairePublic = true;
    public bool pourEhpad = true;
    public bool pourResidenceService = true;
    public int niveauUtilisateur = 0;
    public int niveauExperience = 0;

    public static List<FormulaireJeu> listPreCharge = new List<FormulaireJeu>();

    public FormulaireJeu()
    {
        ID = -1;
        nomModule = "";
        description = "";
        nomJeuDefaut = "";
        nomEditable = true;
        tempsDefaut = 0;
        choixTemps = true;
        difficulteDefaut = 0;
        choixDifficulte = true;
        dateDefaut = new DateFiltre();
        offrirChoixDate = true;
        listSequence = new List<int>();
        nomRegleJeu = "";
        sceneAppliALancerOverride = "";
        idNouvelleVersionGraphique = -1;
        avecScore = true;
        version = 0;
        actif = true;
        formulairePublic = true;
        pourEhpad = true;
        pourResidenceService = true;
        niveauUtilisateur = 0;
        niveauExperience = 0;
    }

    public string afficherNomFormulaire()
    {
        return nomModule;
    }

    public static void ajoutNewFormulaire(FormulaireJeu inFormulaire)
    {
        if (recupFormulairePrecharge(inFormulaire.ID) == null)  // pas deja present, alors on l'ajoute
        {
            listPreCharge.Add(inFormulaire);
        }
    }

    public static FormulaireJeu recupFormulairePrecharge(int inIdFormulaire)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i] != null && listPreCharge[i].ID == inIdFormulaire)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Formulaire de l'animation en cours de jeu, null si aucune animation n'est lancée ou si son
    /// formulaire n'est pas préchargé.
    /// </summary>
    public static FormulaireJeu recupFormulaireActuel()
    {
        if (AnimationAutomate.animationActuellementUtilisee == null)
        {
            return null;
        }
        return recupFormulairePrecharge(AnimationAutomate.animationActuellementUtilisee.idFormulaire);
    }

    /// <summary>
    /// Vrai pour le jukebox, "Devinez les paroles" et les formulaires des modules musicaux (boîte à
    /// musique, devinez les paroles).
    /// </summary>
    public static bool estAnimationMusicaleVsIdFormulaire(int inIdFormulaire)
    {
        if (inIdFormulaire == 29 || inIdFormulaire == 35) // jukebox, "Devinez les paroles" au jukebox
        {
            return true;
        }
        ModuleJeu module = ModuleJeu.recupModulePrechargeVsIdFormulaire(inIdFormulaire);
        return module != null && (module.ID == ModuleJeu.idModuleBoiteAmusique || module.ID == ModuleJeu.idModuleDevinezLesParoles);
    }
}
