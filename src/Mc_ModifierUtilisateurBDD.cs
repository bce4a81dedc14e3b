/*
 * Posts an Utilisateur, serialized to JSON with JsonUtility, plus the table name and InfoGeneral's
 * database connection fields to the user-update PHP script, and keeps the reply text in the
 * retourServer field for the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_ModifierUtilisateurBDD:MonoBehaviour{
	
	public string retourServer = "";

	public IEnumerator envoyerModifUtilisateurBDD(Utilisateur utilisateur, string nomDelaTable){
		
		WWWForm form = new WWWForm();
		form.AddField("OBJET_UNITY",JsonUtility.ToJson(utilisateur));
		form.AddField("nomTable",nomDelaTable);
		form.AddField("nomServeur",InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur",InfoGeneral.nomUserBdd);
		form.AddField("motDePasse",InfoGeneral.mdpBdd);
		form.AddField("nomBdd",InfoGeneral.nomBdd);

		// The using block disposes the request once the reply text has been copied out.
		using(UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer+"ModuleDeConnexion/scriptPhp/modifierUtilisateurBDD.php",form)){
		
		yield return (www.SendWebRequest());
		// The body text is stored on both paths, so callers only compare it with expected strings;
		// on failure the transport error is also logged.
		if(www.result!=UnityWebRequest.Result.Success){
			retourServer = www.downloadHandler.text;
			FonctionDebug.Log(www.error);
		}
		else
		retourServer = www.downloadHandler.text;
		}
	}
}
