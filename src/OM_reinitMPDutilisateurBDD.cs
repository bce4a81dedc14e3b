/*
 * Asks the moderation PHP script to reset a user's password. It posts the login object as JSON
 * with InfoGeneral's connection fields and keeps the reply text in retourPHP; Mc_espacepersonnel
 * treats a 6-character reply as the new password.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OM_reinitMPDutilisateurBDD:MonoBehaviour{
	
	public string retourPHP = "";
	
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	public IEnumerator reinitEtRecupMDP(Mc_ObjetLogin objetLogin){
		// Cleared first, so a failed or pending request never leaves an earlier reply in place.
		retourPHP = "";
		WWWForm form = new WWWForm();
		form.AddField("OBJET_LOGIN",JsonUtility.ToJson(objetLogin));
		// The table is always utilisateur; callers cannot choose it.
		form.AddField("nomTable","utilisateur");
		form.AddField("nomServeur",InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur",InfoGeneral.nomUserBdd);
		form.AddField("motDePasse",InfoGeneral.mdpBdd);
		form.AddField("nomBdd",InfoGeneral.nomBdd);

		WWW w = new WWW(InfoGeneral.adresseServer+"scriptOutilModeration/resetMdpUtilisateurBDD.php",form);
		
		yield return StartCoroutine(attenteRetourPhp(w));
	}
	
	IEnumerator attenteRetourPhp(WWW w){
		yield return w;
		retourPHP = w.text;
	}
	
	
}
