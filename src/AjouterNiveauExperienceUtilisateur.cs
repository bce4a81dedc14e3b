/*
 * Sends a request to a server-side PHP script that adds or removes experience points for one user,
 * and keeps the script's text reply. ecrireDansBDD builds the form and waits on envoiObjetBDD, so
 * recupRetourPhp only holds that reply once this coroutine has finished. If the request errors or
 * the reply is empty, it keeps its previous value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AjouterNiveauExperienceUtilisateur : MonoBehaviour
{
    /// <summary>
    /// Last text returned by the script; null until a reply without error has arrived.
    /// </summary>
    private string retourPhp;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public string recupRetourPhp() { return retourPhp; }

    public IEnumerator ecrireDansBDD(string inTableAlire, int inIdUser, int inNbExperience, bool inAjouter)
    {
        WWWForm form = new WWWForm();
        form.AddField("IDutilisateur", inIdUser.ToString());
        form.AddField("nbExperience", inNbExperience.ToString());
        // Sent as 1 when adding and 0 when removing, since Convert.ToInt32 turns true into 1 and
        // false into 0.
        form.AddField("ajouterXP", Convert.ToInt32(inAjouter));

        // The database connection settings, read from InfoGeneral, travel with each request
        // alongside the user data.
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTable", inTableAlire);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptEspaceClient/ajouterRetirerExperienceUtilisateurBDD.php", form);
        yield return StartCoroutine(envoiObjetBDD(w));
    }

    private IEnumerator envoiObjetBDD(WWW w)
    {
        // Wait until the download is done
        yield return w;
        // Failures are only logged; the caller sees no other sign than retourPhp keeping its old
        // value.
        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else
        {
            if (w.text == null)
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }
            else
            {
                try
                {
                    retourPhp = w.text;
                    FonctionDebug.Log("AJOUT NV XP: "+w.text);
                }
                catch (System.Exception e)
                {
                    FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e);
                }
            }

        }
    }
}
