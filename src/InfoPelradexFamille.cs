/*
 * Central settings read by the rest of the program, as constants and static fields: server
 * addresses, database connection values, storage folders, server script paths and database table
 * names. Most values are compile-time constants; the addresses and script paths are static fields,
 * so other code can reassign them while the program runs.
 */
using UnityEngine;

public class InfoPelradexFamille
{
    public const string urlServeurPelradexFamille = "https://contenus-portail.example/";
    // Même serveur, avec son schéma ; modifiable pour viser un autre serveur
    public static string adressePelradexFamille = urlServeurPelradexFamille;
    // Serveur de l'espace parents, modifiable de même
    public static string adresseEspaceParents = "https://espace-parents.example/";
    /// <summary>
    /// Query-string fragment ending in "=", so a value can be appended straight after it.
    /// </summary>
    public const string extensionUrlEtablissement = "?e=";
    public const string nomServerDb = "db-contenus.example";
    public const string nomUserBdd = "YOUR_DB_USER";
    public const string mdpBdd = "YOUR_DB_PASSWORD";
    public const string nomBdd = "base_contenus";

    // Fichier
    public const string nomRepertoireFichierPieceJointe = "launcher/";
    /// <summary>
    /// These media folders are relative paths that start one level up with "../", whereas the
    /// attachment folder above has no such prefix.
    /// </summary>
    public const string nomRepertoireImageQuestion = "../launcher/ImageQuestion/";
    public const string nomRepertoireImageBiliotheque = "../launcher/ImageBibliotheque/";
    public const string nomRepertoireSonQuestion = "../launcher/SonsQuestion/";
    public const string nomRepertoireSonBiliotheque = "../launcher/SonsBibliotheque/";
    public const string nomRepertoireVideoBiliotheque = "../launcher/VideosBibliotheque/";

    /// <summary>
    /// The four script paths below are built from this value once, in textual order, when the
    /// class's static fields are initialized. Assigning it afterwards does not change those paths.
    /// </summary>
    public static string nomRepertoireScriptPHP = "scriptPhp/";

    // URL SCRIPT
    public static string scriptTransfertFichierBDD = nomRepertoireScriptPHP + "transfertFichierServeur.php";
    public static string scriptEnregistrementObjetUnityBDD = nomRepertoireScriptPHP + "enregistrementObjetUnityBDD.php";
    public static string scriptLectureTableBDD = nomRepertoireScriptPHP + "lectureTableBDD.php";
    public static string scriptSupprimerElementBDD = nomRepertoireScriptPHP + "scriptSupprimerElementBDD.php";

    // Nom des tables dans la bdd
    public const string nomTableBibliothequeImage = "bibliotheque_image";
    /// <summary>
    /// Table names must match the database exactly; they are plain strings with no check here.
    /// </summary>
    public const string nomTableBibliothequeSon = "bibliotheque_son";
    public const string nomTableBibliothequeVideo = "bibliotheque_video";
    public const string nomTableBibliothequeQuestionQCM = "questions_qcm";

    public const string nomTableEtablissement = "etablissement";
}
