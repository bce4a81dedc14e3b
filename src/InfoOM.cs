/*
 * Shared static state for a moderation tool. It holds the relative paths of server-side PHP
 * scripts, all built from one folder prefix, and static fields that screens and scenes use to hand
 * each other the item being moderated or edited. Because every field is static, values survive
 * scene loads and are the same for every instance of the component. A screen that reads a field,
 * such as OM_ModificationPelradexFamilleEtablissement.init reading etablissementEnModeration, sees
 * whatever the previous screen last stored there. Nothing resets these values on its own, so stale
 * data stays until someone overwrites or clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InfoOM : MonoBehaviour
{
    /// <summary>
    /// Relative prefix shared by every script path below. For example, scriptModererTheme resolves
    /// to "scriptOutilModeration/modererThemeBDD.php". The paths are const concatenations, so
    /// changing this prefix moves all of them at once.
    /// </summary>
    public const string localisationScriptOutilModeration = "scriptOutilModeration/";
    public const string scriptSupprimerFichierServeur = localisationScriptOutilModeration + "DeleteFileFromServer.php";
    public const string scriptObtenirQuestionFiltree = localisationScriptOutilModeration + "obtenirQuestionsFiltreesBDD.php";
    public const string scriptObtenirQuestionGroupement = localisationScriptOutilModeration + "obtenirQuestionsGroupementBDD.php";
    public const string scriptObtenirQuestionUtilisateur = localisationScriptOutilModeration + "obtenirQuestionsUtilisateurBDD.php";
    public const string scriptObtenirAnimationFiltree = localisationScriptOutilModeration + "obtenirAnimationsFiltreesGroupementBDD.php";
    public const string scriptAjoutModifTicket = localisationScriptOutilModeration + "ajoutModifTicketBDD.php";
    public const string scriptLireTicket = localisationScriptOutilModeration + "lireTicketBDD.php";
    public const string scriptLireCommentaireVsListIdUser = localisationScriptOutilModeration + "lireCommentaireVsListIdUserBDD.php";
    public const string scriptLireTicketVsListIdEtablissement = localisationScriptOutilModeration + "lireTicketVsListIdEtablissementBDD.php";
    public const string scriptModifObjetUnity = localisationScriptOutilModeration + "ajoutModifObjetBDD.php";
    public const string scriptAjouterRetirerThemeEnfant = localisationScriptOutilModeration + "ajouterRetirerThemeEnfantBDD.php";
    public const string scriptModererTheme = localisationScriptOutilModeration + "modererThemeBDD.php";
    public const string scriptRetirerUtilisateurTicketPasLu = localisationScriptOutilModeration + "retirerUtilisateurTicketPasLuBDD.php";
    public const string scriptResetMdpUtilisateurBDDphp = localisationScriptOutilModeration + "resetMdpUtilisateurBDD.php";


    /// <summary>
    /// Created once per run and never cleared here, so their contents build up across scenes until
    /// a caller clears them.
    /// </summary>
    static public List<AnimationAutomate> listAnimationAmoderer = new List<AnimationAutomate>();
    static public List<ThemeEnLigne> themeQuestionAvantModeration = new List<ThemeEnLigne>();

    //Utilisateur (recup dans DBB utilisateur
    static public bool moderationQuestion = false;
    /// <summary>
    /// Per-domain moderation rights, all false until set from the user record.
    /// </summary>
    static public bool moderationAnimation = false;
    static public bool moderationEtablissement = false;
    static public bool moderationGroupement = false;
    static public bool moderationTheme = false;
    static public List<string> ListModerateur = new List<string>();//recup dans DBB utilisateur

    static public List<string> ListUser = new List<string>();
    static public List<int> ListIDUser = new List<int>();

    //Nb demandes moderation
    static public int NbQuestionAModerer = 0;
    /// <summary>
    /// Pending-item counters start at zero and are only as current as the last code that set them.
    /// </summary>
    static public int NbAnimationAModerer = 0;
    static public int NbThemeAModerer = 0;

    static public Utilisateur moderateurActuel = new Utilisateur();

    static public List<TypeUsage> listTypeUsage = new List<TypeUsage>();
    static public TypeAnimation typeAnimationEnEdition = new TypeAnimation();
    static public Pathologie pathologieEnEdition = new Pathologie();
    static public CodePromo CodePromoEnEdition = new CodePromo();

    static public List<int> listTypeAnimationSelectionne = new List<int>();
    static public List<int> listPathologieSelectionne = new List<int>();

    /// <summary>
    /// Unlike most edit targets, these two start as null, so any reader must check for null before
    /// dereferencing.
    /// </summary>
    static public TypeUsage typeUsageEnEdition = null;
    static public ModuleJeu moduleEnEdition = null;

    static public OutilPelradex outilEnEdition = new OutilPelradex();

    /// <summary>
    /// Starts as an empty Etablissement. The family-mode panel reads it in init and changes its
    /// fields in place, so anyone holding this object sees those edits.
    /// </summary>
    static public Etablissement etablissementEnModeration = new Etablissement();
    static public Groupement groupementEnModeration = new Groupement();
    /// <summary>
    /// Null means no establishment is pending deletion.
    /// </summary>
    static public Etablissement etablissementAsupprimer = null;
    static public List<Utilisateur> etablissementUtilisateurAdeplacer = new List<Utilisateur>();

    /// <summary>
    /// Neither theme field has an initialiser, so both are null until assigned.
    /// </summary>
    static public ThemeEnLigne themeAvantModeration;
    static public ThemeEnLigne themeEnModeration;

    public const string nomTableTicket = "tickets";



}
