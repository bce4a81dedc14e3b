/*
 * Sends the same kind of row-update form but takes the database connection settings as arguments,
 * and can switch to a second PHP script when inForcerUTF8 is true. Callers yield on
 * modifierDansBDD and then read the reply with recupRetourPhp. When a request fails, retourPhp
 * keeps whatever value it held before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine;
using System.Collections;

public class ModifierCaseDansBDDSpecific : MonoBehaviour {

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

	public IEnumerator modifierDansBDD(string inNomServeurBDD, string inNomUserBDD, string inMDPBDD, string inNomBDD, string inTableAModifier,string inObjetUnity, int inID, bool inForcerUTF8 = false)
	{
		reinit ();
		
		WWWForm form = new WWWForm();
		form.AddField("OBJET_UNITY", inObjetUnity);		
		form.AddField("ID", System.Convert.ToInt32( inID ));

		form.AddField ("nomServeur", inNomServeurBDD);
		form.AddField ("nomUtilisateur", inNomUserBDD);
		form.AddField ("motDePasse", inMDPBDD);
		form.AddField ("nomBdd", inNomBDD);
		form.AddField ("nomTable", inTableAModifier);

		string nomScript = InfoGeneral.adresseServer+"scriptCommun/modifierCaseBDD.php";
		// inForcerUTF8 defaults to false, so callers that omit it use the plain script. Only the
		// endpoint changes; the form stays the same.
		if(inForcerUTF8)
		{
			nomScript = InfoGeneral.adresseServer+"scriptCommun/modifierCaseBDDutf8.php";
		}
		
		WWW w = new WWW(nomScript, form);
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
