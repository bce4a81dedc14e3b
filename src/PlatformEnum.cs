/// <summary>
/// Autres noms des plateformes de PlateformeUtilise, comparés à PlateformeUtilise.actuelle.
/// </summary>
public class PlatformEnum
{
    public const int ANDROID = PlateformeUtilise.plateformAndroid;
}

public class eType
{
    public const int iOS = PlateformeUtilise.plateformIOS;
}

// Borne Java sous Windows
public class pla
{
    public const int BiscuitJava = PlateformeUtilise.plateformWindowsJAVA;
}

// Appareils tactiles, sans survol à la souris
public enum EnumPlateforme
{
    telephone = PlateformeUtilise.plateformAndroid,
    tablette = PlateformeUtilise.plateformIOS
}
