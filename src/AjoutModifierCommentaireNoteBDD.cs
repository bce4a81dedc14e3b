/*
 * Sends one comment-and-note record to a PHP script on the server and keeps the raw text reply.
 * ecrireDansBDD builds a form from the record fields plus the database connection values held in
 * InfoGeneral, then waits on envoiObjetBDD, which stores the reply in retourPhp only when the
 * request has no error and a non-null text. Callers read the reply afterwards through
 * recupRetourPhp. reinit is empty and retourPhp is not cleared before sending, so after a failed
 * request the previous reply, or null, is still returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AjoutModifierCommentaireNoteBDD : MonoBehaviour
{
    string retourPhp;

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
    public IEnumerator ecrireDansBDD(string inTableAlire, int inId, string inObjetUnity, int inIdEditeur, int inNote, int inIdAnimation, int inVersion,  bool inActif)
    {
        reinit();

        WWWForm form = new WWWForm();
        form.AddField("ID", inId);
        form.AddField("OBJET_UNITY", inObjetUnity);
        form.AddField("ID_EDITEUR", inIdEditeur);
        form.AddField("NOTE", inNote);
        // ACTIF is sent as 1 for true and 0 for false, while VERSION goes as a string.
        form.AddField("ACTIF", System.Convert.ToInt32(inActif));
        form.AddField("VERSION", inVersion.ToString());
        form.AddField("ID_ANIMATION", inIdAnimation);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptCatalogue/ajoutmodifCommentaireNote.php", form);
        // Yielding the nested coroutine makes a caller waiting on ecrireDansBDD resume only after
        // the reply has been handled.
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
