// Stands in for the native file-dialog asset FileBrowser (open and save panels that call back with
// (canceled, path)), also reached through the alias SimpleFileBrowser.FileBrowser in
// EGE_VisualisationImageArticleGazette, and for the type of the fields fileBrowserScript
// (GracesGames.SimpleFileBrowser.Scripts.FileBrowser, of which nothing is called). There is no
// desktop dialog here: a panel answers at once with the path in FileBrowser.cheminChoisi, which the
// player or a test sets (initially the environment variable FILEBROWSER_CHEMIN); null or empty
// means the user cancels.
using System;
using System.IO;

public static class FileBrowser
{
    public static string cheminChoisi = Environment.GetEnvironmentVariable("FILEBROWSER_CHEMIN");

    public static void OpenFilePanel(string title, string startingDirectory, string[] extensions, string buttonName, Action<bool, string> onDone)
    {
        Repondre(cheminChoisi, onDone);
    }

    /// <summary>
    /// A chosen folder stands for pressing Save in it: the file is defaultName with the first
    /// extension, in that folder.
    /// </summary>
    public static void SaveFilePanel(string title, string message, string startingDirectory, string defaultName, string[] extensions, string buttonName, Action<bool, string> onDone)
    {
        string chemin = cheminChoisi;
        if (!string.IsNullOrEmpty(chemin) && Directory.Exists(chemin))
        {
            string nom = defaultName;
            if (extensions != null && extensions.Length > 0 && !string.IsNullOrEmpty(extensions[0]))
            {
                nom += "." + extensions[0];
            }
            chemin = Path.Combine(chemin, nom);
        }
        Repondre(chemin, onDone);
    }

    private static void Repondre(string chemin, Action<bool, string> onDone)
    {
        if (onDone == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(chemin))
        {
            onDone(true, "");
        }
        else
        {
            onDone(false, chemin);
        }
    }
}

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public static void OpenFilePanel(string title, string startingDirectory, string[] extensions, string buttonName, Action<bool, string> onDone)
        {
            global::FileBrowser.OpenFilePanel(title, startingDirectory, extensions, buttonName, onDone);
        }
    }
}

namespace GracesGames.SimpleFileBrowser.Scripts
{
    public class FileBrowser : UnityEngine.MonoBehaviour
    {
    }
}
