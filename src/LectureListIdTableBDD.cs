/*
 * Posts a form naming a table to a PHP script and turns the reply into integer IDs, which are
 * appended to a list the caller supplies. lancerLecture stores the caller's list in
 * localListIdRecup and sends the request with UnityWebRequest. Still inside the using block, it
 * runs receptionListJson, which splits the reply and parses each piece. The caller reads the
 * results from its own list after yielding on lancerLecture, and failures are reported only
 * through FonctionDebug.Log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

/*!@class ListIdTableBDD ListIdTableBDD.cs "ListIdTableBDD.cs"
	@brief
	@details
*/
public class LectureListIdTableBDD : MonoBehaviour
{
    #region Variable globale
    List<int> localListIdRecup = new List<int>();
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

    public IEnumerator lancerLecture(List<int> listIdRecup,String inTableAlire)
    {
        localListIdRecup = new List<int>();
        // The field then refers to the caller's list itself, so IDs parsed later are added to that
        // list and entries already in it are kept.
        localListIdRecup = listIdRecup;
        WWWForm form = new WWWForm();				//creation d'un objet qui est comme un formulaire
        form.AddField("separateur", "&ù&é&è&");    //Valeur fictive

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);
        string scriptSql = InfoGeneral.adresseServer +
                           "scriptCommun/lectureListIDTableBDDAvecFiltreDoublon.php";
        FonctionDebug.Log("Lancement script "+ scriptSql + " sur table " + inTableAlire);
        using (UnityWebRequest www = UnityWebRequest.Post(scriptSql, form))
        {
            yield return www.SendWebRequest();   
            // Parsing runs before the using block ends because the request is disposed when the
            // block closes, and its downloaded text must still be readable here.
            yield return StartCoroutine(receptionListJson(www));
        }
        
    }

    private IEnumerator receptionListJson(UnityWebRequest w)
    {
        yield return w;
        if (w.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else
        {
            if (w.downloadHandler.text != null)
            {
                try
                {
                    string[] sorties = Regex.Split(w.downloadHandler.text, "&ù&é&è&");
                    for (int i = 0; i < sorties.Length; i++)
                    {
                        int idTry = 0;
                        // Pieces that are not integers are skipped. For example,
                        // "12&ù&é&è&abc&ù&é&è&7" adds 12 and 7.
                        if (int.TryParse(sorties[i], out idTry))
                        {
                            localListIdRecup.Add(idTry);
                        }
                    }
                    
                }
                catch (System.Exception e)
                {
                    FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
                }
            }
            else
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }
        }
    }
    #endregion
}
