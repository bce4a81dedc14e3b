/*
 * Sends one object, serialised as JSON, to a server script together with its ID, the database
 * connection fields and a table name, and keeps the server's reply. ecrireDansBDD resets the
 * shared state, posts the form and yields on envoiObjetBDD. That coroutine waits for the request,
 * then either stores the reply text in retourPhp or sets erreurEnvoi. Callers yield on
 * ecrireDansBDD, then read erreurEnvoi and recupRetourPhp.
 */
using System.Collections;
using UnityEngine;

public class ModifierObjetBDD : MonoBehaviour
{
    string retourPhp;
    public bool erreurEnvoi;
    void Start()
    {
        reinit();
    }

    void Update()
    {
        
    }

    public void reinit()
    {
       
        
    }
    public string recupRetourPhp()
    {
        return retourPhp;
    }

    public IEnumerator ecrireDansBDD(string inTableAlire, int inId,string inObjetJson)
    {
        // Cleared first so that a caller reading the state after this coroutine sees only this
        // request's outcome, never a previous one.
        retourPhp = "";
        erreurEnvoi = false;

        reinit();

        //preparer l'envoi a la bdd
        WWWForm cForm = new WWWForm();
        //liste d'ajout de champ
        cForm.AddField("ID", inId);
        cForm.AddField("OBJET_UNITY", inObjetJson);

        cForm.AddField("nomServeur", InfoGeneral.nomServerDb);
        cForm.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        cForm.AddField("motDePasse", InfoGeneral.mdpBdd);
        cForm.AddField("nomBdd", InfoGeneral.nomBdd);
        cForm.AddField("nomTable", inTableAlire);


        //lancer la demande au serveur
        WWW cRetourWWW = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/ajoutModifObjetBDD.php", cForm);
        yield return StartCoroutine(envoiObjetBDD(cRetourWWW));
    }
    IEnumerator envoiObjetBDD(WWW w)
    {
        yield return w;
        // On a transport error or a null reply, retourPhp stays the empty string set at the start
        // and only the flag reports the failure.
        if (w.error != null)
        {

            FonctionDebug.Log("ERREUR PHP: " + w.error);
            erreurEnvoi = true;
        }
        else if (w.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
            erreurEnvoi = true;
        }
        else
        {
            try
            {
                retourPhp = w.text;
                FonctionDebug.Log("recupere " + w.text);
                

            }
            catch (System.Exception e)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
                erreurEnvoi = true;
            }






        }
    }



}
