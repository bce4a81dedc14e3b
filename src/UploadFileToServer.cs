using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends a file of the device to a folder of the server (scriptUploadFileServer). The server
/// answers "Stored in: folder/name"; that answer stays in retourServeur and the name it gives is
/// returned by obtenirNomFichierServeur ("" when the file was not stored).
/// </summary>
public class UploadFileToServer : MonoBehaviour
{
    public string retourServeur = "";

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The file is stored under inNomFichierServeur when it is given (it replaces that file), else
    /// under inNomFichierVoulu, else under a new name: the local name, cleaned of the characters the
    /// server refuses, followed by the date when inGarderNomFichier is false.
    /// </summary>
    public IEnumerator UploadFileToServerFromLocal(string inNomFichierServeur, string inCheminLocal, string inRepertoireServeur, bool inGarderNomFichier, string inNomFichierVoulu)
    {
        retourServeur = "";
        if (!File.Exists(inCheminLocal))
        {
            FonctionDebug.Log("Fichier a envoyer introuvable : " + inCheminLocal);
            yield break;
        }
        string nomFichier = inNomFichierServeur;
        if (nomFichier == "")
        {
            nomFichier = inNomFichierVoulu;
        }
        if (nomFichier == "")
        {
            nomFichier = nouveauNomFichierServeur(inCheminLocal, inGarderNomFichier);
        }
        yield return StartCoroutine(envoiDonneesServeur(File.ReadAllBytes(inCheminLocal), nomFichier, inRepertoireServeur));
    }

    public string obtenirNomFichierServeur()
    {
        int position = retourServeur.IndexOf("Stored in:");
        if (position == -1)
        {
            return "";
        }
        string cheminServeur = retourServeur.Substring(position + "Stored in:".Length).Trim();
        return cheminServeur.Substring(cheminServeur.LastIndexOf('/') + 1);
    }

    /// <summary>
    /// Posts the bytes as the file inNomFichier of the server folder inRepertoireServeur.
    /// </summary>
    public IEnumerator envoiDonneesServeur(byte[] inDonnees, string inNomFichier, string inRepertoireServeur)
    {
        retourServeur = "";
        WWWForm form = new WWWForm();
        form.AddField("filePath", inRepertoireServeur);
        form.AddBinaryData("file", inDonnees, inNomFichier);
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + InfoGeneral.scriptUploadFileServer, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR PHP: " + www.error);
            }
            else
            {
                retourServeur = www.downloadHandler.text;
                FonctionDebug.Log(retourServeur + " " + inNomFichier);
            }
        }
    }

    public static string nouveauNomFichierServeur(string inCheminLocal, bool inGarderNomFichier)
    {
        string nomFichier = FonctionServeur.filtreMauvaisCharNomFichierServeur(Path.GetFileNameWithoutExtension(inCheminLocal));
        if (!inGarderNomFichier)
        {
            nomFichier += "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }
        return nomFichier + Path.GetExtension(inCheminLocal);
    }
}
