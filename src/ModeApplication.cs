using UnityEngine;

public class ModeApplication
{
    static int navigationActuel;
    public const int NAV_AUCUN = 0;
    public const int NAV_PARTIE_ANIMATION = 1;
    public const int NAV_PARTIE_JUKEBOX = 2;
    public const int NAV_PARTIE_DEFI = 3;
    public const int NAV_PARTIE_REMUE_MENINGE = 4;
    public const int NAV_PARTIE_GAZETTE = 5;
    public const int NAV_PARTIE_MODE_RESIDENT = 6;

    public static void setNavigation(int inNavigation)
    {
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
