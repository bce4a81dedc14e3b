/*
 * Asks a PHP script to create a table from a new table name and an example table name, sent
 * together with the connection values from InfoGeneral. dupliquerDansBDD clears retourPhp, then
 * waits on envoiObjetBDD, which stores the reply text only when the request has no error and a
 * non-null text. An empty string after the coroutine ends therefore means no usable reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AjouterTableBDD : MonoBehaviour
{
    string retourPhp;

    void Start()
    {
    }

    void Update()
    {
    }

    public string recupRetourPhp()
    {
        return retourPhp;
    }
    public IEnumerator dupliquerDansBDD(string inTableAcreer, string inTableAcopier)
    {
        retourPhp = "";


        WWWForm form = new WWWForm();
        form.AddField("NOM_NEW_TABLE", inTableAcreer);
        form.AddField("NOM_TABLE_EXEMPLE", inTableAcopier);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/ajoutTableBDD.php", form);

        // The caller must run dupliquerDansBDD as a coroutine and wait for it to finish before
        // reading recupRetourPhp.
        yield return StartCoroutine(envoiObjetBDD(w));
    }

    IEnumerator envoiObjetBDD(WWW w)
    {
        yield return w;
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
                FonctionDebug.Log("recupere " + w.text);
            }
            catch (System.Exception ex)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ex.ToString());
            }
        }
    }

}
