/*
 * Sends a request to a server PHP script to delete one element from a table, and keeps the
 * script's reply. Callers run supprimerDansBDD as a coroutine, wait for it, then read
 * recupRetourPhp or enregistrementOK. Both read state left by the last request on this component.
 * The form carries the ID, the table name and connection settings read from InfoGeneral.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SupprimerElementBDD : MonoBehaviour
{

    string retourPhp;
    string localNomTable;
    /// <summary>
    /// Stays -1 until a request is sent.
    /// </summary>
    int localIDelementAsupprimer = -1;
    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    public string recupRetourPhp(){
        return retourPhp;
    }
    public IEnumerator supprimerDansBDD(string inTableAlire, int inIdElementASupprimer)
    {
        localNomTable = inTableAlire;
        localIDelementAsupprimer = inIdElementASupprimer;
        WWWForm laFormAentreder = new WWWForm();
        laFormAentreder.AddField("IDaSupprimer", inIdElementASupprimer.ToString());
        laFormAentreder.AddField("nomServeur", InfoGeneral.nomServerDb);
        laFormAentreder.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        laFormAentreder.AddField("motDePasse", InfoGeneral.mdpBdd);
        laFormAentreder.AddField("nomBdd", InfoGeneral.nomBdd);
        laFormAentreder.AddField("nomTable", inTableAlire);

        WWW lesInfos = new WWW(InfoGeneral.adresseServer + "scriptCommun/scriptSupprimerElementBDD.php", laFormAentreder);
        // Waiting on the nested coroutine means supprimerDansBDD ends only after the reply has
        // been handled.
        yield return StartCoroutine(envoiObjetBDD(lesInfos));
    }

    private IEnumerator envoiObjetBDD(WWW w)
    {
        yield return w;
        // On a network error or an empty reply, retourPhp keeps its previous value, which is null
        // on first use.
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
                    FonctionDebug.Log("suppression element: " + w.text + " dans table " + localNomTable);
                } catch (System.Exception e)
                {
                    FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
                }
            }
        }
    }
    public bool enregistrementOK(){
        try{
            // Success means the reply parses to the same ID that was sent: sending 42 and getting
            // back "42" gives true, while another number, text that is not a number, or null gives
            // false.
            if(int.Parse(retourPhp)==localIDelementAsupprimer){
                return true;
            }
        }
        catch(System.Exception){
            return false;
        }
        return false;
    }
}
