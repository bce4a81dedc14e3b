using UnityEngine;

public class InfoEU : MonoBehaviour
{
    // instance de l'espace utilisateur en cours
    public static EspaceUtilisateurHorsLigne espaceUtilisateur;

    // Gestion fichier helpTexte et fichier clés QR Code "espaceUtilisateur.txt"
    public const string repertoireGeneral = "/repertoireGeneral";
    /// <summary>
    /// Every path begins with '/', so append it to a base folder by plain concatenation.
    /// Path.Combine would treat it as rooted and drop the base.
    /// </summary>
    public const string fichierEspaceUtilisateur = repertoireGeneral + "/espaceUtilisateur.txt";
    public const string fichierHistoriqueUtilisation = repertoireGeneral + "/historiqueUtilisation.txt";

    // Gestion base fichier typeUsage, formulaire, module, regle, versionGraphique
    public const string repertoireTypeUsage = repertoireGeneral + "/ensembleTypeUsage";
    // Gestion base repertoire.txt, envoi formulaire, module, regle du jeu
    // Gestion des images compléments
    public const string repertoireFormulaire = repertoireGeneral + "/ensembleFormulaire";
    public const string repertoireModule = repertoireGeneral + "/ensembleModule";
    public const string repertoireRegleJeu = repertoireGeneral + "/ensembleRegleDuJeu";

    public const string repertoireVersionGraphique = repertoireGeneral + "/ensembleVersionGraphique";
    public const string repertoireLocalDocumentAnimationPDF = repertoireGeneral + "/ensemblePDF";

    /// <summary>
    /// Animation and jukebox folders are separate roots, not under repertoireGeneral.
    /// </summary>
    public const string repertoireAnimation = "/repertoireAnimation";
    public const string repertoireLocalPJanimation = repertoireAnimation + "/ensemblePJanimation";

    public const string repertoireJukeBox = "/repertoireJukeBox";
    public const string repertoireLocalPJjukebox = repertoireJukeBox + "/ensemblePJjukebox";
}
