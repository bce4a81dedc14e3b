/*
 * Reads a whole database table through a PHP script and keeps the reply split into JSON strings on
 * a separator that is also sent to the server. One lancerLecture overload uses the InfoGeneral
 * connection settings and picks the script; the other takes the script address and every
 * connection setting from the caller. Both await the request and then call receptionListJson,
 * after which recupTableauJson returns the array. lectureToutesQuestionsBDDpourModeration uses
 * this to fill the shared list of all questions once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;
using UnityEngine.Networking;
using UnityEngine.Events;

public class LectureBDD : MonoBehaviour
{
	/// <summary>
	/// Kept from the last successful read, and null before any read succeeds.
	/// </summary>
	private string[]	tableauJsonRecupere;


    // Start is called before the first frame update
    void Start()
    {
        reinit();
    }

    // Update is called once per frame
    void Update(){
        
    }

    public void reinit()
    {
    }

    public string[] recupTableauJson(){
        return tableauJsonRecupere;
    }

    public IEnumerator lancerLecture(string inTableAlire, bool inForcerUtf8 = false, string inAdresseScriptServeur = "" )
    {
        reinit();
        WWWForm form = new WWWForm();
        form.AddField("separateur"      , "&ù&é&è&");
        form.AddField("nomServeur"      , InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur"  , InfoGeneral.nomUserBdd);
		form.AddField("motDePasse"      , InfoGeneral.mdpBdd);
		form.AddField("nomBdd"          , InfoGeneral.nomBdd);
		form.AddField("nomTable"        , inTableAlire);
        string serveurDeRequette = "";
        // An explicit script address takes priority over the UTF-8 flag; otherwise the UTF-8 or
        // the plain table-reading script is used.
        if(inAdresseScriptServeur != ""){ serveurDeRequette = inAdresseScriptServeur; }
        else if(inForcerUtf8){ serveurDeRequette = InfoGeneral.adresseServer + "scriptCommun/lectureTableBDDutf8.php"; }
        else { serveurDeRequette = InfoGeneral.adresseServer + "scriptCommun/lectureTableBDD.php"; }
        using (UnityWebRequest www = UnityWebRequest.Post(serveurDeRequette, form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(receptionListJson(www));
        }
    }


    /// <summary>
    /// Lets a caller read from another server or database, since none of the InfoGeneral connection
    /// values are used.
    /// </summary>
    public IEnumerator lancerLecture(string inTableAlire, string inAdresseScriptServeur, string inNomServeurBDD, string inNomUtilisateurBDD, string inMotDePasseBDD, string inNomBDD)
    {
        reinit();
        WWWForm form = new WWWForm();
        form.AddField("separateur"      , "&ù&é&è&");
        form.AddField("nomServeur"      , inNomServeurBDD);
		form.AddField("nomUtilisateur"  , inNomUtilisateurBDD);
		form.AddField("motDePasse"      , inMotDePasseBDD);
		form.AddField("nomBdd"          , inNomBDD);
		form.AddField("nomTable"        , inTableAlire);
        using (UnityWebRequest www = UnityWebRequest.Post(inAdresseScriptServeur, form))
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
        if (w.result != UnityWebRequest.Result.Success){ FonctionDebug.Log("ERREUR PHP: " + w.error); }
        else if (w.downloadHandler.text == null){ FonctionDebug.Log("ERREUR PHP: pas de retour"); }
        else
        {
            try
            {
                tableauJsonRecupere = Regex.Split(w.downloadHandler.text, "&ù&é&è&");
            }catch (System.Exception ex){
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ex.ToString());
            }
        }
    }

    /// <summary>
    /// Reads the questions table only when the shared list is empty, so later calls reuse the
    /// cached list without a request.
    /// </summary>
    public IEnumerator lectureToutesQuestionsBDDpourModeration(DialogueModaleLauncher inDialog = null){
        if(QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0){
            yield return StartCoroutine(lancerLecture("questions", false));
            QuestionEnLigne.listToutesLesQuestionsBDD = FonctionGeneral.recupListObjetApartirJson<QuestionEnLigne>(recupTableauJson());
        }
        // The dialog opens only if the list is still empty after the attempt and a dialog was
        // passed.
        if(QuestionEnLigne.listToutesLesQuestionsBDD.Count == 0 && inDialog != null){
             inDialog.Open("Impossible de recuperer les questions dans la BDD pelradex...", delegate{return;});
        }
    }
}
