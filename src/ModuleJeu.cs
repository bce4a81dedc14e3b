/*
 * Describes a game module loaded from the server, with the form IDs that belong to it, and keeps a
 * static cache of modules. ajoutNewModule fills the cache, skipping IDs already present and
 * modules above level 1000 that the current user's level does not reach. The lookups scan the
 * cache linearly and return the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ModuleJeu
{
    public int ID = -1;
    public string nom = "";
    public string description = "";
    public string lienIcone = "";
    public string descriptionPourSiteInternet = "";
    public List<int> listFormulaire = new List<int>();
    public bool isPublic = true; // pour les utilisateurs
    public bool actif = true; // visible pour l'utilisateur ou pas
    public bool pourEhpad = true;
    public bool pourResidenceService = true;
    public bool pourDefi = true;

    public int version = 0;

    public int niveauUtilisateur = 0;
    public int niveauExperience = 0;



    public static List<ModuleJeu> listPreCharge = new List<ModuleJeu>();

    // Identifiants (ID) des modules dans la table des modules du serveur
    public enum idModuleIndex
    {
        /// <summary>
        /// Later members count up from 1, so loto is 2 and miniJeuQuiSuisJe is 13.
        /// </summary>
        quizz = 1,
        loto,
        miniJeuAtelierChant,
        blindTest,
        miniJeuBingo,
        miniJeuFrisePourEhpad,
        miniJeuParoleEnVrac,
        conference,
        miniJeuAvantApres,
        miniJeuIntrus,
        miniJeuIndice,
        miniJeuRoulettre,
        miniJeuQuiSuisJe
    }


    /// <summary>
    /// Fields not set here, such as descriptionPourSiteInternet and the pourEhpad,
    /// pourResidenceService and pourDefi flags, keep their initializer values.
    /// </summary>
    public ModuleJeu()
    {
        ID = -1;
        nom = "";
        description = "";
        lienIcone = "";
        listFormulaire = new List<int>();
        isPublic = true;
        actif = true;
        version = 0;
        niveauUtilisateur = 0;
        niveauExperience = 0;
    }

    public static void ajoutNewModule(ModuleJeu inModule)
    {
        if (recupModulePrecharge(inModule.ID) == null)  // pas deja present, alors on l'Ajoute
        {
            // Short-circuit evaluation means InfoEU.espaceUtilisateur is read only when the module
            // level is above 1000; a level 1500 module, for example, is added only if the user's
            // level is at least 1500.
            if (inModule.niveauUtilisateur <= 1000 || InfoEU.espaceUtilisateur.niveauUtilisateur >= inModule.niveauUtilisateur) // qu'il doit avoir un niveau, soit parent soit pour l'utilisateur du groupement actuel (en mode groupement)
            {
                listPreCharge.Add(inModule);
            }
        }

    }

    public static ModuleJeu recupModulePrecharge(int inIdModule)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdModule)
            {

                return listPreCharge[i];
            }
        }
        return null;
    }

    /// <summary>
    /// When a form ID appears in several modules, the first one cached is returned.
    /// </summary>
    public static ModuleJeu recupModulePrechargeVsIdFormulaire(int inIdFormulaire)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].listFormulaire.Contains(inIdFormulaire))
            {
                return listPreCharge[i];
            }
        }
        return null;
    }

    /// <summary>
    /// True as soon as one animation's idFormulaire is in this module's form list; an empty list
    /// gives false.
    /// </summary>
    public bool animationDansModule(List<AnimationAutomate> inListAnimationAutomate) {
        for (int a = 0; a < inListAnimationAutomate.Count; a++) {
            if (listFormulaire.Contains(inListAnimationAutomate[a].idFormulaire)) {
                return true;
            }
        }
        return false;
    }



    //***************************************
    //    Valeur ligne en BDD
    //***************************************
    public const int idModuleLoto = 15;
    public const int idModuleQuiz = 16;
    public const int idModuleWimap = 17;
    public const int idModuleBoiteAmusique = 18;
    public const int idModuleMeloMots = 19;
    public const int idModuleConference = 20;
    public const int idModuleMotsCroises = 21;
    public const int idModuleAvantApres = 22;
    public const int idModuleLintrus = 27;
    public const int idModuleLesIndices = 28;
    public const int idModuleDevinezLesParoles = 29;
    public const int idModuleRoulettre = 30;
    public const int idModuleMultiJeux = 32;

}
