/*
 * Fetches the animations belonging to one user from a PHP script, filtered by active, public and
 * moderated flags, and keeps the reply split into JSON strings on the separator sent in the form.
 * A caller yields on lancerLecture and then reads the array with recupTableauJson.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text.RegularExpressions;

public class LectureListAnimationUser : MonoBehaviour
{
	/// <summary>
	/// Null until a reply succeeds, and left as it was when a later request fails.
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


    /// <summary>
    /// Parameter order is actif, public, moderee, which differs from the catalogue and filtered
    /// readers' public, active, moderee.
    /// </summary>
    public IEnumerator lancerLecture(string inTableAlire, bool inActif, bool inPublic, bool inModeree, int inIdUser)
    {
        WWWForm form = new WWWForm();
        form.AddField("separateur"      , "&ù&é&è&");
        form.AddField("nomServeur"      , InfoGeneral.nomServerDb);
		// The flag keys here, ispublic, isactif and isModeree, differ from those of the other
		// animation readers and go as 0 or 1.
		form.AddField("ispublic"        , System.Convert.ToInt32(inPublic) );
		form.AddField("isactif"         , System.Convert.ToInt32(inActif) );
		form.AddField("isModeree"       , System.Convert.ToInt32(inModeree) );
		form.AddField("IdUser"          , inIdUser.ToString() );
		form.AddField("nomUtilisateur"  , InfoGeneral.nomUserBdd);
		form.AddField("motDePasse"      , InfoGeneral.mdpBdd);
		form.AddField("nomBdd"          , InfoGeneral.nomBdd);
		form.AddField("nomTable"        , inTableAlire);

        WWW www = new WWW(InfoGeneral.adresseServer + "scriptCatalogue/obtenirListAnimationUser.php", form);
        yield return StartCoroutine(receptionListJson(www));
    }

    private IEnumerator receptionListJson(WWW w)
    {
        // Waits for the WWW download to finish before its error and text are checked.
        yield return w;
        if (w.error != null){ FonctionDebug.Log("ERREUR PHP: " + w.error); }
        else if (w.text == null){ FonctionDebug.Log("ERREUR PHP: pas de retour"); }
        else
        {
            try
            {
                // An empty reply still produces one empty entry.
                tableauJsonRecupere = Regex.Split(w.text, "&ù&é&è&");
            }catch (System.Exception ex){
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ex.ToString());
            }
        }
    }

}
