/*
 * Fetches catalogue animation records from a PHP script, filtered by public, active and moderated
 * flags and by a group id, and keeps the reply split into JSON strings. A caller yields on
 * lancerLecture and then reads the array with recupTableauJson. The server receives the same
 * separator string that is later used to split its reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;

public class LectureAnimationCatalogueBDD : MonoBehaviour
{
	/// <summary>
	/// Null until a reply succeeds; a later failed request leaves the previous array in place,
	/// because the error paths never clear it.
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


    public IEnumerator lancerLecture(string inTableAlire, bool inPublic, bool inActive, bool inModeree, int inIdGroupement = -1)
    {
        WWWForm form = new WWWForm();
        form.AddField("separateur"      , "&ù&é&è&");
        form.AddField("nomServeur"      , InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur"  , InfoGeneral.nomUserBdd);
		form.AddField("motDePasse"      , InfoGeneral.mdpBdd);
		form.AddField("nomBdd"          , InfoGeneral.nomBdd);
		form.AddField("nomTable"        , inTableAlire);
		form.AddField("public"          , System.Convert.ToInt32(inPublic) );
		form.AddField("active"          , System.Convert.ToInt32(inActive) );
		form.AddField("moderee"          , System.Convert.ToInt32(inModeree) );
        // The default -1 is sent as the text "-1".
        form.AddField("IdGroupement"          , inIdGroupement.ToString() );
        WWW www = new WWW(InfoGeneral.adresseServer + "scriptCatalogue/obtenirAnimationCatalogueGroupementBDD.php", form);
        yield return StartCoroutine(receptionListJson(www));
    }

    private IEnumerator receptionListJson(WWW w)
    {
        // Yielding the WWW object waits until its download has finished.
        yield return w;
        if (w.error != null){ FonctionDebug.Log("ERREUR PHP: " + w.error); }
        else if (w.text == null){ FonctionDebug.Log("ERREUR PHP: pas de retour"); }
        else
        {
            try
            {
                // The separator contains no regex metacharacters, so it matches literally. An
                // empty reply gives a one-element array holding an empty string.
                tableauJsonRecupere = Regex.Split(w.text, "&ù&é&è&");
            }catch (System.Exception ex){
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ex.ToString());
            }
        }
    }
}
