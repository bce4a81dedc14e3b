/*
 * Tracks the current navigation mode as one static integer. setNavigation also clears the
 * return-scene names in ChargementEnJeu, and isNavigation compares against the stored value. The
 * alias constants share the values of the NAV_ constants, so isNavigation(JEUTEST) and
 * isNavigation(DEFI) give the same answer.
 */
using UnityEngine;

public class ModeApplication
{
    /// <summary>
    /// Defaults to 0, which is NAV_AUCUN, until setNavigation is first called.
    /// </summary>
    static int navigationActuel;
    public const int NAV_AUCUN = 0;
    public const int NAV_PARTIE_ANIMATION = 1;
    public const int NAV_PARTIE_JUKEBOX = 2;
    public const int NAV_PARTIE_DEFI = 3;
    public const int NAV_PARTIE_REMUE_MENINGE = 4;
    public const int NAV_PARTIE_GAZETTE = 5;
    public const int NAV_PARTIE_MODE_RESIDENT = 6;

    // Autres noms des mêmes modes de navigation
    public const int WIVI = NAV_PARTIE_ANIMATION;
    public const int MODE_Ecole = NAV_PARTIE_ANIMATION;
    public const int JUKEBOX = NAV_PARTIE_JUKEBOX;
    public const int MODE_JukeBox = NAV_PARTIE_JUKEBOX;
    public const int DEFI = NAV_PARTIE_DEFI;
    public const int JEUTEST = NAV_PARTIE_DEFI; // défi : score toujours actif
    public const int ADMISSIBLE = NAV_PARTIE_REMUE_MENINGE; // remue-méninges : sans score ni équipe
    public const int residentJeu = NAV_PARTIE_MODE_RESIDENT;
    // Borne jukebox : mode qu'aucun écran ne choisit encore
    public enum ModeAppli { BorneJukeBox = 7 }

    public static void setNavigation(int inNavigation)
    {
        // Both return scenes are cleared on every call, even when the mode does not change.
        ChargementEnJeu.nomSceneRetourApresAnimation = "";
        ChargementEnJeu.nomSceneRetourApresQuestion = "";



        navigationActuel = inNavigation;
    }
    public static bool isNavigation(int inNavigation)
    {
        return (navigationActuel == inNavigation);
    }

    public static int recupNavigationActuel()
    {
        return navigationActuel;
    }
}
