/// <summary>
/// Informations statiques sur les répertoires et fichiers utilisés par RemueMenignes
/// </summary>
public class InfoRM {
    public static bool remueMeningeEnCours = false;
    public const string nomTableBddRemueMeninge = "remue_meninge";
    /// <summary>
    /// Paths start with a slash so they can be appended to a base directory; all of them sit under
    /// this folder.
    /// </summary>
    public const string repertoireRemueMeninge = "/repertoireRemueMenigne";
    public const string repertoireUtilisationRemueMeninge = "/repertoireRemueMenigne/utilisations";
    public const string fichierRemueMeningeHorsLigne = "/repertoireRemueMenigne/remueMeningeHorsLigne.txt";
    public const string repertoireLocalPJ = "/repertoireRemueMenigne/ensemblePJ";
}
