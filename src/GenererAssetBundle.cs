using UnityEngine;
[ExecuteInEditMode]
public class GenererAssetBundle : MonoBehaviour
{
    // Extensions des différentes plateformes dans lesquelles seront crées les Asset Bundles
    public const string extensionWindows = "windows";
    public const string extensionMac = "mac";
    public const string extensionAndroid = "android";
    public const string extensionIos = "ios";
    public const string extensionWebGl = "webgl";

    // Chemin du dossier dans lequel tous les Asset Bundles seront crées
    public const string dossierAllBuild = "C:/Pelradex/Jeux/AssetBundle";

    /// <summary>
    /// Returns true when the folder has no subfolders, even if it holds files; a missing folder
    /// makes Directory.GetDirectories throw rather than return true.
    /// </summary>
    public static bool dossierVide(string inPathDossier)
    {
        string[] sous_dossiers = System.IO.Directory.GetDirectories(inPathDossier);
        if (sous_dossiers.Length == 0)
        {
            return true;
        }
        return false;
    }
}
