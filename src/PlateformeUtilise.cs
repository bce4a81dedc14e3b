/*
 * Names each target platform with an integer code, adds several alias groups that point back to
 * those codes, and keeps in the static field actuelle the code that scripts such as
 * DesactivSiPlateforme compare against. The static Safari and iOS flags combine with isWebGL() in
 * the two narrower WebGL checks. Memory thresholds and an asset bundle extension string are also
 * kept here as constants.
 */
using UnityEngine;

public class PlateformeUtilise : MonoBehaviour
{
    public const int plateformEditor = 0;
    public const int plateformWindows = 1;
    public const int plateformMac = 2;
    public const int plateformAndroid = 3;
    public const int plateformIOS = 4;
    public const int plateformWebGL = 5;
    public const int plateformWindowsJAVA = 6;

    // Autres noms des mêmes plateformes
    public const int MACOS = plateformMac;
    public const int IOS = plateformIOS;
    public const int ANDROID = plateformAndroid;
    public static class EnumPlateforme
    {
        public const int APPLE = plateformMac;
        public const int ANDROID = plateformAndroid;
        public const int IOS = plateformIOS;
    }
    /// <summary>
    /// The enum member takes its underlying value from plateformAndroid, so
    /// (int)plateforme.UnityAndroid equals 3 and compares equal to the other Android aliases.
    /// </summary>
    public enum plateforme { UnityAndroid = plateformAndroid }
    public static class typePlateforme
    {
        public const int android = plateformAndroid;
        public const int windows = plateformWindows;
    }
    public static class typeSupport
    {
        public const int webGl = plateformWebGL;
    }
    // Casques de réalité virtuelle : aucune valeur ci-dessus ne les désigne
    public static class PlateformeType
    {
        public const int OuestVR = 7;
        public const int AndroidVR = 8;
    }
    /// <summary>
    /// Starts at plateformWindowsJAVA (6), so every comparison against actuelle sees that code
    /// until some script assigns another value.
    /// </summary>
    public static int actuelle = plateformWindowsJAVA;

    public const int limitMemoireUtilisationAppli = 900;
    public const int limitMemoireUtilisationCreationAnimation= 1800;

    public const string extensionAssetBundle = "windows";

    public static bool isWebGL()
    {
        return actuelle == plateformWebGL && false;
    }
    public static bool isWebGLMaisPasIOS()
    {
        return isWebGL() && !isIos;
    }
    public static bool isWebGLMaisPasSafari()
    {
        return isWebGL() && !isSafari;
    }

    /// <summary>
    /// Both flags start false and are read only by the narrower WebGL helpers above.
    /// </summary>
    public static bool isSafari = false;
    public static bool isIos = false;

}
