/*
 * Posts a form with a list of user IDs and a table name to a PHP script that reads comments, then
 * splits the reply text into a string array kept in this component. A caller starts lancerLecture
 * as a coroutine, waits for it, and then reads the pieces through recupTableauJson and checks
 * flagErreur. These two fields are the only state shared between the request and the reply
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;   //for string builder
using System.Text.RegularExpressions;

/*!@class LectureListCommentaireVsListIdUserBDD LectureListCommentaireVsListIdUserBDD.cs "ListCommentaireBDD.cs"
	@brief
	@details
*/
public class LectureListCommentaireVsListIdUserBDD : MonoBehaviour
{
    #region Variable globale
    string[] tableauJsonRecupere = null;
    /// <summary>
    /// Cleared at each call of lancerLecture and set on every failure path of receptionListJson, so
    /// it only means something once that coroutine has finished.
    /// </summary>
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
		return tableauJsonRecupere;
	}

    public IEnumerator lancerLecture(string inTableAlire, string inListIdUserBDD)
    {
        flagErreur = false;

        WWWForm form = new WWWForm();				//creation d'un objet qui est comme un formulaire
        form.AddField("listIDUser", inListIdUserBDD);
        form.AddField("separateur", "&ù&é&è&");    //Valeur fictive

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/lireCommentaireVsListIdUserBDD.php", form);
        // Because this yields on the nested coroutine, a caller that yields on lancerLecture
        // resumes only after the reply has been parsed and the fields are set.
        yield return StartCoroutine(receptionListJson(w));
    }

    private IEnumerator receptionListJson(WWW w)
    {
        yield return w;
        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
            flagErreur = true;
        }
        else
        {
            if (w.text != null)
            {
                FonctionDebug.Log(w.text);
                try
                {
                    // The pattern has no regex metacharacters, so it splits on the literal
                    // sequence: "a&ù&é&è&b" gives "a" and "b", and a reply ending with the
                    // separator gives a trailing empty element.
                    string[] sorties = Regex.Split(w.text, "&ù&é&è&");
                    tableauJsonRecupere = sorties;
                }
                catch (System.Exception e)
                {
                    FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
                    flagErreur = true;
                }
            }
            else
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
                flagErreur = true;
            }
        }
    }
    #endregion
}
