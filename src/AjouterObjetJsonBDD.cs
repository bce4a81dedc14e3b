/*
 * Posts a JSON-serialised object to a server-side PHP script, together with the database
 * connection fields and the target table name, and keeps the script's text reply in retourPhp.
 * Callers must run ecrireDansBDD as a coroutine and wait for it to end before calling
 * enregistrementOK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AjouterObjetJsonBDD : MonoBehaviour
{
    #region Attribut
    /// <summary>
    /// Raw reply of the last request. It is reset to empty at the start of every call, so it stays
    /// empty when the request fails or is still running.
    /// </summary>
    public string retourPhp = "";
    #endregion

    #region monoBehaviour
    // Start is called before the first frame update
    void Start()
    {
        retourPhp = "";
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    public  IEnumerator ecrireDansBDD(string inLocalisationScriptPHP,string inTableBDD, string inObjetUnityJSON)
    {
        retourPhp = "";
        WWWForm unForm = new WWWForm();
        unForm.AddField("OBJET_UNITY", inObjetUnityJSON);
        unForm.AddField("nomServeur", InfoGeneral.nomServerDb);
        unForm.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        unForm.AddField("motDePasse", InfoGeneral.mdpBdd);
        unForm.AddField("nomBdd", InfoGeneral.nomBdd);
        unForm.AddField("nomTable", inTableBDD);

        // The URL is the server base address with the given script path appended, so
        // inLocalisationScriptPHP is a path relative to InfoGeneral.adresseServer.
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(InfoGeneral.adresseServer + inLocalisationScriptPHP, unForm))
        {
            yield return www.SendWebRequest();
            // envoiObjetBDD runs inside the using block so the request is still alive when its
            // result and reply are read.
            yield return StartCoroutine(envoiObjetBDD(www));
        }     
    }
    IEnumerator envoiObjetBDD(UnityEngine.Networking.UnityWebRequest w)
    {
        yield return w;
        if (w.result != UnityEngine.Networking.UnityWebRequest.Result.Success)
        {

            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else
        {
            if (w.downloadHandler.text == null)
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }
            else
            {
                retourPhp = w.downloadHandler.text;
            }
        }
    }
    public bool enregistrementOK()
    {
        // Exact, case-sensitive comparison: trailing whitespace or any other reply text counts as
        // a failure.
        return (retourPhp == "Ajout reussi");
    }
}
