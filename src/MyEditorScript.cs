using UnityEngine;
using System;
using System.IO;


#if UNITY_EDITOR
using UnityEditor.Build;
using UnityEditor.Build.Reporting;
using UnityEditor.SceneManagement;
#endif

/*!@class MyEditorScript MyEditorScript.cs "Scripts/Editor/MyEditorScript.cs"
	@brief Script MyEditorScript
	@details Attacher sur un GameObject vide.
*/
[ExecuteInEditMode]
public class MyEditorScript : MonoBehaviour 
{

#region Variable locale

bool waitClic;
const string dossierAllBuild = "C:/Pelradex/JeuxPelradex/ExeJeux" ;//!< Constant attribut which represents the path where put the builds
#endregion




/*!@fn static void buildGame()
		* @brief Fonction which build the current unity project
		* @details 
	*/
void OnEnable()
{
    buildGame();
}

    public static void buildGame()
    {
        string nomDossierOutput = System.IO.Path.GetFullPath(System.IO.Directory.GetCurrentDirectory()).Replace(System.IO.Path.GetDirectoryName(System.IO.Directory.GetCurrentDirectory()), "");

        if (System.IO.Directory.Exists(dossierAllBuild+"/"+nomDossierOutput))
        {
            dossierVide(dossierAllBuild + "/" + nomDossierOutput);
        }
    }




/*!@fn static bool dossierVide(string inPathDossier)
	* @brief Fonction which help
	* @param inPathDossier <string> : param helping
	* @details 
*/
    public static bool dossierVide(string inPathDossier)
    {

        if (System.IO.Directory.GetDirectories(inPathDossier).Length == 0)
        {
            //qu'il n'y a pas de sous-dossiers
            return true;
        }
        else
        {
            //qu'il y a des sous-dossiers
            return false;
        }
    }


}
