/*
 * Records one play of a jukebox title on the server. ajoutEcouteSurTitre posts the title ID and
 * database fields to a PHP script and waits for the request. envoiObjetBDD only logs the outcome,
 * so nothing is returned to the caller and failures are not raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemonterNombreEcouteTitreJukebox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator ajoutEcouteSurTitre(int inIdTitreEcoute)
	{
        WWWForm form = new WWWForm();
		form.AddField("IDtitreJukebox", inIdTitreEcoute);
		form.AddField("nomServeur", InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
		form.AddField("motDePasse", InfoGeneral.mdpBdd);
		form.AddField("nomBdd", InfoGeneral.nomBdd);
		form.AddField("nomTable", "nb_ecoute_jukebox");
		WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/enregistrementNbLectureTitreJukebox.php", form);
		yield return StartCoroutine(envoiObjetBDD(w));
	}

	IEnumerator envoiObjetBDD(WWW w)
	{
		// Waits for the request to finish before reading its error and text.
		yield return w;

		if (w.error != null)
		{
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
		else
		{
			if (w.text != null)
			{
				try
				{
					FonctionDebug.Log("recupere " + w.text);
				}
				catch (System.Exception ecc)
				{
					FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ecc.ToString());
				}
			}
			else
			{
				FonctionDebug.Log("ERREUR PHP: pas de retour");
			}
		}
	}
}
