using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Moves a file from one folder of the server to another (scriptMoveFileServer). The server
/// answers "Deplacement reussi" when the file is in its new folder.
/// </summary>
public class MoveFileServer : MonoBehaviour
{
    private string retourPhp = "";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator bougerFichier(string inNomFichier, string inRepertoireSource, string inRepertoireDestination)
    {
        retourPhp = "";
        WWWForm form = new WWWForm();
        form.AddField("nomFichier", inNomFichier);
        form.AddField("repertoireSource", inRepertoireSource);
        form.AddField("repertoireDestination", inRepertoireDestination);
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + InfoGeneral.scriptMoveFileServer, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourPhp = www.downloadHandler.text;
                FonctionDebug.Log("Deplacement " + inRepertoireSource + inNomFichier + " vers " + inRepertoireDestination + " : " + retourPhp);
            }
        }
    }

    public bool enregistrementOK()
    {
        return retourPhp == "Deplacement reussi";
    }
}
