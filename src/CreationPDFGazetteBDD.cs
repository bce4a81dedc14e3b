/*
 * Posts three JSON objects, a table name and the database connection settings from InfoGeneral to
 * a PHP script on the server, then stores the server's reply text in retourServeur. A caller can
 * yield on the coroutine and read retourServeur once it ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

public class CreationPDFGazetteBDD : MonoBehaviour
{

    /// <summary>
    /// Cleared at the start of each call, so it reads "" until the request completes.
    /// </summary>
    public string retourServeur = "";

    public const string localisationScriptCreationPDF = "scriptCreationPDF/";
    /// <summary>
    /// The path is appended to InfoGeneral.adresseServer with no separator added.
    /// </summary>
    public const string scriptCreationGazettePDF = localisationScriptCreationPDF + "creationGazettePdfBDD7.php";

    public IEnumerator envoyerCreationGazette(string inObjetJsonGazette, string inObjetEtablissement, string inObjetGazettePelradex, string inNomDelaTable)
    {
        retourServeur = "";
        yield return null;
        WWWForm form = new WWWForm();
        form.AddField("OBJET_GAZETTE_ETABLISSEMENT", inObjetJsonGazette);
        form.AddField("OBJET_ETABLISSEMENT", inObjetEtablissement);
        form.AddField("OBJET_GAZETTE_PELRADEX", inObjetGazettePelradex);
        form.AddField("nomTable", inNomDelaTable);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);


        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + scriptCreationGazettePDF, form))
        {
            yield return www.SendWebRequest();

            // Both branches store the response body in retourServeur, so its value alone does not
            // tell a failed request from a successful one.
            if (www.result != UnityWebRequest.Result.Success)
            {
                retourServeur = www.downloadHandler.text;
                FonctionDebug.Log(www.error);
            }
            else
            {
                FonctionDebug.Log("Creation PDF : " + www.downloadHandler.text);
                retourServeur = www.downloadHandler.text;
            }
        }
    }



}
