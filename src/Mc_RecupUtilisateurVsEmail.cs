/*
 * Looks up a user by email through a PHP script, posting the email, the table name and
 * InfoGeneral's connection fields, and stores the reply text in this component's own retourServer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_RecupUtilisateurVsEmail:MonoBehaviour{
	
	public string retourServer = "";

	public IEnumerator envoyerEmailUtilisateur(string inEmail, string nomDelaTable){
		
		// Cleared first, so while the request is pending the field reads as empty and not as the
		// previous reply.
		retourServer = "";
		
		WWWForm form = new WWWForm();
		form.AddField("email",inEmail);
		form.AddField("nomTable",nomDelaTable);
		form.AddField("nomServeur",InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur",InfoGeneral.nomUserBdd);
		form.AddField("motDePasse",InfoGeneral.mdpBdd);
		form.AddField("nomBdd",InfoGeneral.nomBdd);

		WWW w = new WWW(InfoGeneral.adresseServer+"ModuleDeConnexion/scriptPhp/recupererUtilisateurVsEmail.php",form);
		
		yield return StartCoroutine(attenteRetourPhp(w));
	}
	
	IEnumerator attenteRetourPhp(WWW w){
		yield return w;
		// Unlike the other request components, this one keeps the reply per instance instead of in
		// InfoMC.
		retourServer = w.text;
	}
}
