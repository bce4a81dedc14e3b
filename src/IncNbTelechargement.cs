/*
 * Posts a record ID and a table name, with the database connection fields from InfoGeneral, to a
 * server script, then logs the reply text and error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class IncNbTelechargement : MonoBehaviour
{
	string[] tableauJsonRecupere;

	void Start() 
	{
	}

	private void Update()
	{
	}

	public string[] recupTableauJson()
	{
		return tableauJsonRecupere;
	}

	/// <summary>
	/// Runs as a coroutine, so nothing is sent until it is started with StartCoroutine.
	/// </summary>
	public IEnumerator lancerUpdate(string inTableAlire, int inPointerBDD)
	{
		WWWForm f = new WWWForm();
		f.AddField("ID", inPointerBDD.ToString());
		f.AddField("nomServeur", InfoGeneral.nomServerDb);
		f.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
		f.AddField("motDePasse", InfoGeneral.mdpBdd);
		f.AddField("nomBdd", InfoGeneral.nomBdd);
		f.AddField("nomTable", inTableAlire);
		WWW w = new WWW(InfoGeneral.adresseServer + "scriptCatalogue/incNbTelechAnimationAutomateBDD.php", f);
		// Waits for the response, so the log sees the finished text and error.
		yield return w;

		FonctionDebug.Log("Retour incNbTelechargement: " + w.text + "/" + w.error);
	}
}
