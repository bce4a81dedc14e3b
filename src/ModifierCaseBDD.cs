/*
 * Sends one row update to a server PHP script and keeps its text reply. modifierDansBDD posts a
 * form with the serialized object, the row ID, the connection settings read from InfoGeneral and
 * the table name. It then waits on receptionRetourPhp, which stores the reply in retourPhp for
 * recupRetourPhp to return once the coroutine has ended.
 */
using UnityEngine;
using System.Collections;

public class ModifierCaseBDD : MonoBehaviour {

	private string retourPhp;
	// Use this for initialization
	void Start () 
	{
		reinit ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void reinit ()
	{
		
	}

	public string recupRetourPhp()
	{
		return retourPhp;
	}

	public IEnumerator modifierDansBDD(string inTableAModifier, string inObjetUnity, int inID)
	{
		reinit ();
		
		WWWForm form = new WWWForm();
		form.AddField("OBJET_UNITY", inObjetUnity);
		form.AddField("ID", System.Convert.ToInt32( inID ));
		
		form.AddField ("nomServeur", InfoGeneral.nomServerDb);
		form.AddField ("nomUtilisateur", InfoGeneral.nomUserBdd);
		form.AddField ("motDePasse", InfoGeneral.mdpBdd);
		form.AddField ("nomBdd", InfoGeneral.nomBdd);
		form.AddField ("nomTable", inTableAModifier);
		
		WWW w = new WWW(InfoGeneral.adresseServer+"scriptCommun/modifierCaseBDD.php", form);
		// Yielding on the nested coroutine makes the caller's yield finish only after the reply
		// has been handled.
		yield return StartCoroutine(receptionRetourPhp(w));
	}

	private IEnumerator receptionRetourPhp(WWW w)
	{
		yield return w; // on attends la réponse


		if (w.error != null)
		{
			FonctionDebug.Log("ERREUR PHP: " + w.error);
		}
		else if (w.text == null)
		{
			FonctionDebug.Log("ERREUR PHP: pas de retour");
		}
		else
		{
			try
			{
				retourPhp = w.text;
				
				FonctionDebug.Log("recupere "+w.text);
			}
			catch(System.Exception e)
			{
				FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e);
			}
		}


		
	}
}
