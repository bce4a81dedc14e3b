/*
 * Sends one serialized Unity object and its id to a server PHP script that adds or updates a row
 * in a named table, then keeps the integer the script returns in idRetourne. The two public
 * coroutines build the same form, which includes the database connection settings from
 * InfoGeneral, and they differ only in the script they post to. Both read the reply through
 * envoiObjetBDD, so a caller yields on either coroutine and then reads idRetourne, which stays -1
 * if the request fails or the reply is not an integer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class AjoutModifCaseBDDgeneric : MonoBehaviour
{   
    /// <summary>
    /// Result of the last write: reset to -1 at the start of each call and replaced only by a reply
    /// that parses, so -1 after the coroutine ends means the write gave no usable id.
    /// </summary>
    public int                  idRetourne          = -1;

    // Start is called before the first frame update
    void Start(){
        reinit();
    }

    // Update is called once per frame
    void Update(){
        
    }

    public void reinit()
    {
    }

    public IEnumerator ecrireDansBDDsansAutoInc(string inTableAlire, int inID, string inObjetUnity)
    {
        FonctionDebug.Log("envoi objet : " + inObjetUnity);
        idRetourne = -1;
        reinit();
        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY"     , inObjetUnity);
        form.AddField("ID"              , inID.ToString());
        form.AddField("nomServeur"      , InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur"  , InfoGeneral.nomUserBdd);
		form.AddField("motDePasse"      , InfoGeneral.mdpBdd);
		form.AddField("nomBdd"          , InfoGeneral.nomBdd);
		form.AddField("nomTable"        , inTableAlire);
        // The using block disposes the request only after envoiObjetBDD has read its reply,
        // because that coroutine is awaited inside the block.
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/ajoutModifierCaseGenericSansAIid.php", form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(envoiObjetBDD(www));
        }
    }

    public IEnumerator ecrireDansBDD(string inTableAlire, int inID, string inObjetUnity)
    {
        idRetourne = -1;
        reinit();
        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY"     , inObjetUnity);
        form.AddField("ID"              , inID.ToString());
        form.AddField("nomServeur"      , InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur"  , InfoGeneral.nomUserBdd);
		form.AddField("motDePasse"      , InfoGeneral.mdpBdd);
		form.AddField("nomBdd"          , InfoGeneral.nomBdd);
		form.AddField("nomTable"        , inTableAlire);
        // Same form as ecrireDansBDDsansAutoInc, posted to the generic add-or-modify script
        // instead.
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptCommun/ajoutModifierCaseBDDgeneric.php", form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(envoiObjetBDD(www));
        }
    }

    private IEnumerator envoiObjetBDD(UnityWebRequest w)
    {
        yield return w;
        if (w.result != UnityWebRequest.Result.Success){ FonctionDebug.Log("ERREUR PHP: " + w.error); }
        else if (w.downloadHandler.text == null){ FonctionDebug.Log("ERREUR PHP: pas de retour"); }
        else
        {
            // A reply such as "42" gives idRetourne 42, while an error message or an empty body
            // makes int.Parse throw, and idRetourne goes back to -1 with the raw reply logged.
            try
            {
                idRetourne = int.Parse(w.downloadHandler.text);
            }catch (System.Exception ex){ 
                idRetourne = -1;
                FonctionDebug.Log("ERREUR PHP: recup id objet pas entier : " + ex.ToString() + "(" + w.downloadHandler.text + ")");
            }
        }
    }
}
