/*
 * Holds the program's shared configuration as static members: connection settings for three
 * databases, relative paths of server-side PHP scripts, upload folder paths, table names and size
 * limits. Most members are const strings built by joining a folder prefix to a file name, so each
 * full value is fixed at compile time. A few are mutable statics that hold run-time state, such as
 * the user identifier and the moderation flag. The class performs no work of its own and only
 * supplies values read through its name.
 */
using UnityEngine;


public class InfoGeneral
{
	/// <summary>
	/// Reads Unity's Application.persistentDataPath once, when the class's static fields are
	/// initialized, and keeps it as a plain string from then on.
	/// </summary>
	public static string repertoireLauncher = Application.persistentDataPath;

    /// <summary>
    /// Mutable global state shared by every reader of the class; it holds 0 until some code assigns
    /// it.
    /// </summary>
    public static int ID_USER = 0;

    /// <summary>
    /// Static, so every reader sees the same flag; it stays false until assigned at run time.
    /// </summary>
    public static bool enModeration = false;

    /// <summary>
    /// Host, user, password and database name form one connection set; the Inscription and Devis
    /// groups below repeat the same four fields, so a further database would need all four.
    /// </summary>
    public static string nomServerDb = "dbmain.example";
    /// <summary>
    /// The script paths below have no leading slash, so appending one to this base, which ends in
    /// '/', gives exactly one separator.
    /// </summary>
    public static string adresseServer = "https://app.example/launcher/";

    /// <summary>
    /// Base of the OpenAI API addresses (chat, completions, assistants, embeddings), ending with '/'.
    /// </summary>
    public static string adresseOpenAI = "https://api.openai.com/";

    public static string nomUserBdd = "dbmain";
    public static string mdpBdd = "<DB_PASSWORD>";
    public static string nomBdd = "dbmain";

    public static string nomServerDbInscription = "dbinscription.example";

    public static string nomUserBddInscription = "dbinscription";
    public static string mdpBddInscription = "<DB_PASSWORD_INSCRIPTION>";
    public static string nomBddInscription = "dbinscription";

    public static string nomServerDbDevis = "dbdevis.example";

    public static string nomUserBddDevis = "dbdevis";
    public static string mdpBddDevis = "<DB_PASSWORD_DEVIS>";
    public static string nomBddDevis = "dbdevis";

    /// <summary>
    /// A const, unlike the server addresses above, so its value is compiled into the code that
    /// reads it and a change needs that code rebuilt.
    /// </summary>
    public const string urlApplicationPelradex = "https://app.example/webjeu/";

    public const string nomTableDemandeInscription = "demande_inscription";
    /// <summary>
    /// Has the same value as nomTableDevis further down; both name one table, so a rename must
    /// update both constants.
    /// </summary>
    public const string nomTableDemandeDevis = "demande_devis";

    public static string urlImageModuleLocal = "";
    public const string baseFichierLocal = "file:///";

    public const int nbMinCharAdresse = 7;

    /// <summary>
    /// The video limit and tailleLimitExceptionnelSon are twice the image and sound limits.
    /// </summary>
    public const int tailleLimitImage = 10000000;
    public const int tailleLimitSon = 10000000;
    public const int tailleLimitVideo = 20000000;
    public const int tailleLimitExceptionnelSon = 20000000;

    // Nom des différents répertoire
    public const string nomRepertoireAssetBundle = "assetBundle3/";

    /// <summary>
    /// Has the same value as nomRepertoireAssetBundle, but the two are separate constants, so
    /// changing one leaves the other as it is.
    /// </summary>
    public const string localisationAssetBundle = "assetBundle3/";
    public const string localisationScriptFormulaire = "scriptFormulaire/";
    public const string localisationScriptCommun = "scriptCommun/";

    // Script
    public const string scriptAjouterTableBDDphp = localisationScriptCommun + "ajoutTableBDD.php";
    /// <summary>
    /// Each script path resolves at compile time, for example to scriptCommun/ajoutCaseBDD.php, so
    /// moving the common scripts only needs localisationScriptCommun changed.
    /// </summary>
    public const string scriptAjouterCaseBDDphp = localisationScriptCommun + "ajoutCaseBDD.php";
    public const string scriptAjouterCaseBDDretourObjetPhp = localisationScriptCommun + "ajoutCaseBDDretourObjet.php";
    public const string scriptAjouterModifierCaseBDDgeneric = localisationScriptCommun + "ajoutModifierCaseBDDgeneric.php";

    public const string scriptModifierCaseBDDphp = localisationScriptCommun + "modifierCaseBDD.php";
    public const string scriptModifierCaseBDDUTF8php = localisationScriptCommun + "modifierCaseBDDutf8.php";

    public const string scriptLireTableBDDphp = localisationScriptCommun + "lectureTableBDD.php";
    public const string scriptLireTableBDDutf8php = localisationScriptCommun + "lectureTableBDDutf8.php";

    public const string scriptLireListBDDphp = localisationScriptCommun + "obtenirListObjetBDD.php";
    public const string scriptLireListVsVersionBDDphp = localisationScriptCommun + "obtenirListObjetVsVersionBDD.php";
    public const string scriptLireListVsNiveauUtilisateurBDDphp = localisationScriptCommun + "obtenirListObjetVsNiveauUtilisateurBDD.php";
    /// <summary>
    /// This path and the next one do not use localisationScriptCommun and start from a
    /// CreationPost/ folder instead.
    /// </summary>
    public const string scriptCreationPostBDDphp = "CreationPost/scriptFunctionCreationPost.php";
    public const string scriptAjoutImageBibliWordpressphp = "CreationPost/scriptAjoutImageBibliMediaWordpress.php";
    public const string scriptLireListBDDutf8php = localisationScriptCommun + "obtenirListObjetBDDutf8.php";

    public const string scriptUploadFileServer = localisationScriptCommun + "UploadFileToServer.php";
    public const string scriptMoveFileServer = localisationScriptCommun + "MoveFileServeur.php";
    public const string scriptSupprimerElement = localisationScriptCommun + "scriptSupprimerElementBDD.php";
    public const string scriptModifierNomElement = localisationScriptCommun + "scriptModifierNomElementBDD.php";

    public const string scriptLireUtilisationEtablissement = localisationScriptCommun + "obtenirUtilisationAnimationEtablissementBDD.php";
    public const string scriptAjoutUtilisationDansListUtilisationEtablissement = localisationScriptCommun + "ajoutUtilisationBDDnew.php";
    public const string scriptAjoutUtilisationDansListUtilisationResident = localisationScriptCommun + "ajoutUtilisationBDDflexible.php";

    public const string scriptEnregistrementNbEcouteTitreJukebox = localisationScriptCommun + "enregistrementNbLectureTitreJukebox.php";

    // Script utilisation
    public const string localisationScriptUtilisationAnimation = "scriptUtilisationAnimation/";
    /// <summary>
    /// These resolve under scriptUtilisationAnimation/, while scriptObtenirListIdDansTable and the
    /// two constants after it return to the common folder.
    /// </summary>
    public const string scriptAjoutUtilisationBDD = localisationScriptUtilisationAnimation + "ajoutUtilisationBDD.php";
    public const string scriptArchiveUtilisationBDD = localisationScriptUtilisationAnimation + "archivageUtilisationBDD.php";

    public const string scriptLectureUtilisationEtablissementBDD = localisationScriptUtilisationAnimation + "obtenirListUtilisationVsIdEtablissementBDD.php";

    public const string scriptModifArchiveBDD = localisationScriptUtilisationAnimation + "AjoutModifListAnciennesUtilisations.php";

    public const string scriptObtenirListIdDansTable = localisationScriptCommun + "lectureListIDTableBDDAvecFiltreDoublon.php";

    public const string scriptLectureListBddAvecFiltreDoublon = localisationScriptCommun + "obtenirListObjetBDDAvecFiltreDoublon.php";

    public const string scriptAjoutModifierCaseGenericSansAutoIncId = localisationScriptCommun + "ajoutModifierCaseGenericSansAIid.php";

    // repertoires
    public const string repertoireUpload = "upload/";
    /// <summary>
    /// Folders nest by concatenation, so repertoireImageVgraphique becomes
    /// upload/Image/Vgraphique/; each ends in '/' so a file name can be appended directly.
    /// </summary>
    public const string repertoireImage = repertoireUpload + "Image/";
    public const string repertoireImageVgraphique = repertoireImage + "Vgraphique/";
    public const string repertoireImageSequence = repertoireImage + "Sequence/";
    public const string repertoireImageTheme = repertoireImage + "Theme/";
    public const string repertoireImageQuestion = repertoireImage + "Question/";
    public const string repertoireImageFormulaire = repertoireImage + "Formulaire/";
    public const string repertoireImageNotifications = repertoireImage + "Notifications/";
    public const string repertoireImageGazette = repertoireImage + "Gazette/";
    public const string repertoireSons = repertoireUpload + "Sons/";
    public const string repertoireSonsQuestion = repertoireSons + "Question/";
    public const string repertoireSonsQuestionMPEG = repertoireSons + "QuestionMPEG/";
    public const string repertoireVideo = repertoireUpload + "Video/";
    /// <summary>
    /// Built from repertoireUpload rather than repertoireImage, so it equals
    /// upload/Image/Groupement/ today but would not follow a change to repertoireImage.
    /// </summary>
    public const string repertoireImageGroupement = repertoireUpload + "Image/Groupement/";

    // Tables
    public const string tableQuestion = "questions";
    public const string tableTheme = "themes";
    public const string tableTypeUsage = "type_usage";
    public const string tableTypeAnimation = "type_animation";
    public const string tablePathologie = "pathologie";
    public const string tableCodePromo = "code_promo";

    public const string nomTableFormulaire = "formulaire_jeu";
    public const string nomTableModule = "module_jeu";
    public const string nomTableSequence = "sequences";
    public const string nomTableOutils = "outils";
    public const string nomTableDevis = "demande_devis";
    public const string nomTableDefiPelradex = "defi_pelradex";
    public const string nomTableCGSPelradex = "cgs_pelradex";
    public const string nomTableCommunicationPelradex = "element_communication";
    public const string nomTableListUtilisationRecente = "list_utilisations_recentes";
    /// <summary>
    /// The two past-use table names differ only by the _new_legere suffix, and the archive constant
    /// holds the plain name; swapping them reads the other table without any error.
    /// </summary>
    public const string nomTableListAncienneUtilisation = "list_utilisations_anciennes_new_legere";
    public const string nomTableListAncienneUtilisationArchive = "list_utilisations_anciennes";
    public const string nomTableNombreEcouteTitreJukebox = "nb_ecoute_jukebox";

    public const string tableAnimationSimplifieChatGPT = "animation_simplifie_chat_gpt";

    public const string nomTableUtilisationAnimation = "utilisations";
    public const string nomTableArchive = "archive-utilisation-";

    public const string nomTableVgraphique = "nouvelle_version_graphique";

    public const string nomTableExtensionGraphique = "extension_graphique";

    public const string nomTableGazette = "gazette";
    public const string nomTableUtilisationGazette = "utilisation_gazette";

    public const string nomTableUtilisationCommPelradex = "utilisation_comm_pelradex";

    // Jukebox
    public const string nomTableStructureJukebox = "structure_jukebox";

    // Autres
    public const string separateurObjetBDD = "&ù&é&è&";
    public const string numeroDePelradex = "01.02.03.04.06";
}
