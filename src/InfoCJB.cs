/// <summary>
/// Holds jukebox identifiers and a pending playlist id, -1 initially.
/// </summary>
public class InfoCJB {
    public const int idFomulaireJukeBox = 29;
    public const int idTypeUsageJukeBox = 19;
    public static int playlistEnAttenteDeTelechargement = -1;
}
