/*
 * Asks for a save path in a file dialog and passes it to a stored action. The dialog callback only
 * records the path; Update calls the action on a later frame and clears the path, so each choice
 * runs the action once.
 */
using System;
using UnityEngine;

public class ChoixCheminFichier : MonoBehaviour
{
    private Action<string> memoAction;
    private string memoLienChoisi = "";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // An empty path means nothing is pending; a cancelled dialog leaves it empty.
        if (memoLienChoisi != "")
        {
            memoAction(memoLienChoisi);
            memoLienChoisi = "";
        }
    }

    public void choixCheminTelechargement(string inNomParDefaut, string[] inExtensionFichier, Action<string> inActionAvecChemin)
    {
        memoAction = inActionAvecChemin;
        // A new request drops any path not yet handed to the previous action.
        memoLienChoisi = "";

        FileBrowser.SaveFilePanel("chemin_fichier", "chemin_fichier", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), inNomParDefaut, inExtensionFichier, null, (bool canceled, string filePath) =>
        {
            if (canceled)
            {
                FonctionDebug.Log("[Open File] Canceled");
            }
            else
            {
                memoLienChoisi = filePath;
                FonctionDebug.Log("[Open File] Selected file: " + filePath);
            }
        });
    }
}
