/*
 * Collects shared names for the catalogue server scripts, each built by prefixing the
 * scriptCatalogue/ folder, plus one static flag that any code can read without an instance.
 */
using UnityEngine;

public class InfoCA : MonoBehaviour
{
    // localisation les scripts catalogue sur le serveur automate
    public const string localisationScriptCatalogue = "scriptCatalogue/";
    /// <summary>
    /// Concatenating const strings yields compile-time constants, so changing
    /// localisationScriptCatalogue moves every script path at once.
    /// </summary>
    public const string scriptObtenirAnimationCatalogue = localisationScriptCatalogue + "obtenirAnimationCatalogueGroupementBDD.php";
    public const string scriptObtenirAnimationHistorique = localisationScriptCatalogue + "obtenirAnimationHistoriqueBDD.php";
    public const string scriptIncNbTelechargement = localisationScriptCatalogue + "incNbTelechAnimationAutomateBDD.php";
   
    //Espace utilisateur
    public const string scriptObtenirAnimationUser = localisationScriptCatalogue + "obtenirListAnimationUser.php";


    // ajout modif commentaire et note côté client
    public const string scriptModifAjoutCommentaireNote = localisationScriptCatalogue + "ajoutmodifCommentaireNote.php";
    public const string scriptLireCommentaireNoteVsId = localisationScriptCatalogue + "lireCommentaireNoteVsId.php";
    public const string scriptModifNoteAnimation = localisationScriptCatalogue + "modifNoteAnimation.php";
    /// <summary>
    /// A bare table name, not a script path, so it takes no folder prefix.
    /// </summary>
    public const string nomTableNoteCommentaire = "note_commentaire";

    /// <summary>
    /// Static, so one value is shared process-wide; it starts false until something sets it.
    /// </summary>
    public static bool dansHistorique;

}
