/*
 * Posts a list of IDs and a table name to a PHP script that returns objects by user level, then
 * stores the reply split on a fixed separator. It uses UnityWebRequest: lancerLecture sends the
 * form and waits for SendWebRequest. It then runs receptionListJson inside the using block, so the
 * response is read before the request is disposed. flagErreur is reset on each call and set on a
 * failed result, null text or a split exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

/*!@class LectureListVsNiveauUtilisateurBDD LectureListVsNiveauUtilisateurBDD.cs "ListVsNiveauUtilisateurBDD.cs"
	@brief
	@details
*/
public class LectureListVsNiveauUtilisateurBDD : MonoBehaviour
{
    #region Variable globale
    string[] tableauJsonRecupere = null;

    public bool flagErreur = false;
    #endregion
	
    #region Methode
    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
    }
	
	//fonction getter que l'on utilise à l'extérieur de la classe
	public string[] recupTableauJson()
	{
		// Returns the array itself, not a copy, so changes a caller makes show up in later reads
		// until the next successful reply replaces it.
		return tableauJsonRecupere;
	}

    public IEnumerator lancerLecture(string inTableAlire, string inListPointerBDD)
    {
        flagErreur = false;
        WWWForm form = new WWWForm();				//creation d'un objet qui est comme un formulaire
        form.AddField("listID", inListPointerBDD);
        form.AddField("separateur", "&ù&é&è&");    //Valeur fictive

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);
        string scriptSql = InfoGeneral.adresseServer +
                           "scriptCommun/obtenirListObjetVsNiveauUtilisateurBDD.php";
       
        using (UnityWebRequest www = UnityWebRequest.Post(scriptSql, form))
        {
            yield return www.SendWebRequest();   
            yield return StartCoroutine(receptionListJson(www));
        }
    }

    private IEnumerator receptionListJson(UnityWebRequest w)
    {
        yield return w;
        // Any result other than Success, such as a connection or HTTP protocol error, takes this
        // branch.
        if (w.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
            flagErreur = true;
        }
        else
        {
            if (w.downloadHandler.text != null)
            {
				try 
				{
					string[] sorties = Regex.Split (w.downloadHandler.text, "&ù&é&è&");
					tableauJsonRecupere = sorties;
				}
				catch (System.Exception e)
				{
					FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString() );
					flagErreur = true;
				}
			}
			else
			{
				FonctionDebug.Log("ERREUR PHP: pas de retour" );
				flagErreur = true;
			}
        }
    }
    #endregion
}
