/// <summary>
/// Autres noms des modes de navigation de ModeApplication (NAV_*), d'après l'écran d'accueil de
/// chaque partie : ANIMATION (Ca_Catalogue), JEUX_BORDS (JB_ : jukebox), DANSE
/// (DW_EspaceAnimation : défis), ROATEUR_MODELE (RM_Accueil : remue-méninges).
/// </summary>
public class Navigation
{
    public const int ANIMATION = ModeApplication.NAV_PARTIE_ANIMATION;
    public const int JEUX_BORDS = ModeApplication.NAV_PARTIE_JUKEBOX;
    public const int DANSE = ModeApplication.NAV_PARTIE_DEFI;
    public const int ROATEUR_MODELE = ModeApplication.NAV_PARTIE_REMUE_MENINGE;
}

// Création d'animation dans l'espace personnel : partie animation
public class navigation
{
    public const int espacePerso = ModeApplication.NAV_PARTIE_ANIMATION;
}

public enum EnumNavigation
{
    pca = ModeApplication.NAV_PARTIE_ANIMATION,
    jukebox = ModeApplication.NAV_PARTIE_JUKEBOX,
    rm = ModeApplication.NAV_PARTIE_REMUE_MENINGE,
    gazette = ModeApplication.NAV_PARTIE_GAZETTE
}
