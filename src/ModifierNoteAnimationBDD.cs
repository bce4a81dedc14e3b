/*
 * Posts an animation rating change to a server PHP script. modifierDansBDD sends the animation ID,
 * the previous and new rating and the table name, together with the connection settings from
 * InfoGeneral. It then waits on envoiObjetBDD, which stores the text reply in retourPhp for
 * recupRetourPhp.
 */
using UnityEngine;
using System.Collections;

public class ModifierNoteAnimationBDD : MonoBehaviour {


	private string retourPhp;
	// Use this for initialization
	void Start () 
	{
		reinit ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/////////////
	// FONCTIONS

	public void reinit ()
	{

	}
	
	public string recupRetourPhp()
	{
		return retourPhp;
	}
	
	public IEnumerator modifierDansBDD(string inTableAlire, int inIdAnimation, int inNotePrecedante, int inNoteNouvelle)
	{
		reinit ();
		
		WWWForm form = new WWWForm();
		form.AddField("ID", inIdAnimation.ToString());
		form.AddField("PREV_NOTE", inNotePrecedante.ToString());
		form.AddField("NOUVELLE_NOTE", inNoteNouvelle.ToString());
		form.AddField ("nomServeur", InfoGeneral.nomServerDb);
		form.AddField ("nomUtilisateur", InfoGeneral.nomUserBdd);
		form.AddField ("motDePasse", InfoGeneral.mdpBdd);
		form.AddField ("nomBdd", InfoGeneral.nomBdd);
		form.AddField ("nomTable", inTableAlire);
		
		WWW w = new WWW(InfoGeneral.adresseServer+"scriptCatalogue/modifNoteAnimation.php", form);
		yield return StartCoroutine(envoiObjetBDD(w));
	}
	
	private IEnumerator envoiObjetBDD(WWW w)
	{
		// Yielding the WWW object suspends the coroutine until the request completes or fails.
		yield return w; // on attends la réponse
		
		if (w.error != null)
		{
			FonctionDebug.Log("ERREUR PHP: " + w.error);
			// The response body is logged next to the error message to show any text the server
			// sent with it.
			FonctionDebug.Log("ERREUR PHP: " + w.text);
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
				FonctionDebug.Log("Modifier note animation recupere: " + w.text);
				
			}
			catch(System.Exception e)
			{
				FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e);
			}
		}
		
		
		
	}
}
