/*
 * Reads the rows of a table whose ids are given as a list, through a PHP script, and keeps the
 * reply split into JSON strings on a separator also sent in the form. A caller yields on
 * lancerLecture, checks flagErreur, and then reads recupTableauJson. Several other readers add
 * this component to their own object and use it this way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;
using UnityEngine.Networking;

public class LectureListBDD : MonoBehaviour
{
    /// <summary>
    /// Cleared at the start of each read and set on a network failure, a null body or a split
    /// error, so it describes only the latest read.
    /// </summary>
    public  bool flagErreur;
	/// <summary>
	/// Not cleared when a read fails, so after an error it may still hold an earlier result.
	/// </summary>
	private string[]	tableauJsonRecupere;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update(){
        
    }

    public string[] recupTableauJson(){
        return tableauJsonRecupere;
    }

    public IEnumerator lancerLecture(string inTableAlire, string inListPointerBDD, bool inForcerUTF8 = false, string inAdresseScriptServeur = "" )
    {
        flagErreur = false;
        WWWForm form = new WWWForm();
        form.AddField("listID"          , inListPointerBDD);
        form.AddField("separateur"      , "&ù&é&è&");
        form.AddField("nomServeur"      , InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur"  , InfoGeneral.nomUserBdd);
		form.AddField("motDePasse"      , InfoGeneral.mdpBdd);
		form.AddField("nomBdd"          , InfoGeneral.nomBdd);
		form.AddField("nomTable"        , inTableAlire);
        // The script is chosen in order: the default list script, then the UTF-8 one if requested,
        // then a caller-given address, which wins over both because it is assigned last.
        string serveurDeRequette        = InfoGeneral.adresseServer + "scriptCommun/obtenirListObjetBDD.php";
        if(inForcerUTF8)                { serveurDeRequette = InfoGeneral.adresseServer + "scriptCommun/obtenirListObjetBDDutf8.php"; }
        if(inAdresseScriptServeur != ""){ serveurDeRequette = inAdresseScriptServeur; }
        using (UnityWebRequest www = UnityWebRequest.Post(serveurDeRequette, form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(receptionListJson(www));
        }
    }

    private IEnumerator receptionListJson(UnityWebRequest w)
    {
        // The request has already completed here, because lancerLecture yields on SendWebRequest
        // before starting this coroutine.
        yield return w;
        if (w.result != UnityWebRequest.Result.Success){ FonctionDebug.Log("ERREUR PHP: " + w.error); flagErreur = true;}
        else if (w.downloadHandler.text == null){ FonctionDebug.Log("ERREUR PHP: pas de retour"); flagErreur = true;}
        else
        {
            try
            {
                tableauJsonRecupere = Regex.Split(w.downloadHandler.text, "&ù&é&è&");
            }catch (System.Exception ex){
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ex.ToString());
                flagErreur = true;
            }
        }
    }
}
