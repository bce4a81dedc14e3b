/*
 * Posts filter flags, a group ID and a table name to a PHP script that returns questions for a
 * group, then keeps the reply split on a fixed separator. lancerLecture builds the form and yields
 * on receptionListJson. That coroutine waits for the download and either stores the pieces or logs
 * the problem. No error flag is kept, so after a failed read the array is still null or holds the
 * previous reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;   //for string builder
using System.Text.RegularExpressions;

/*!@class LectureQuestionGroupementBDD LectureQuestionGroupementBDD.cs "ListQuestionGroupementBDD.cs"
	@brief
	@details
*/
public class LectureQuestionGroupementBDD : MonoBehaviour
{
    #region Variable globale

	string[] tableauJsonRecupere = null;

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

    public IEnumerator lancerLecture(string inTableAlire, bool inPublic, bool inActive, bool inModeree, int inIdGroupement)
    {
        WWWForm form = new WWWForm();				//creation d'un objet qui est comme un formulaire

        form.AddField("separateur", "&ù&é&è&");    //Valeur fictive

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);

        // Booleans are sent as integers: Convert.ToInt32(true) is 1 and false is 0.
        form.AddField("public", System.Convert.ToInt32(inPublic));
        form.AddField("active", System.Convert.ToInt32(inActive));
        form.AddField("moderee", System.Convert.ToInt32(inModeree));
        // The ID is sent as its decimal text, so 42 goes out as "42".
        form.AddField("idGroupement", inIdGroupement.ToString());




        WWW w = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/obtenirQuestionsGroupementBDD.php", form);
        yield return StartCoroutine(receptionListJson(w));
    }

    private IEnumerator receptionListJson(WWW w)
    {
        yield return w;
        // Errors only reach the log, so callers must check for a null or stale result themselves.
        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else
        {
            if (w.text != null)
            {
				try
				{
					string[] sorties = Regex.Split (w.text, "&ù&é&è&");
					tableauJsonRecupere = sorties;

				}
				catch (System.Exception e)
				{
					FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString() );
				}
			}
			else
			{
				FonctionDebug.Log("ERREUR PHP: pas de retour" );
			}
        }
    }
    #endregion
}
