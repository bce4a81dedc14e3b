/*
 * Writes one row with the same insert-or-update flow as AjouterCaseBDD, but new rows are posted to
 * a separate add script, while updates use the same update script. The reply text is kept whole in
 * retourPhp, cleared at the start of each call, and enregistrementOK checks it against the same
 * two success messages. Every argument of ecrireDansBDD is required here, with no defaults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AjouterCaseBDDretourObjet : MonoBehaviour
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
    public IEnumerator ecrireDansBDD(string inTableAlire, int inID, string inObjetUnity, int inVersion, bool inActif, bool inPublic, int inNiveauUtilisateur, int inNiveauExperience)
    {
        // Reset before sending, so a request that fails leaves an empty reply instead of the
        // previous one.
        retourPhp = "";
        reinit();

        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY", inObjetUnity);
        form.AddField("ACTIF", System.Convert.ToInt32(inActif));
        form.AddField("VERSION", inVersion.ToString());
        form.AddField("PUBLIC", System.Convert.ToInt32(inPublic));
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);
        form.AddField("NIVEAU_UTILISATEUR", inNiveauUtilisateur.ToString());
        form.AddField("NIVEAU_EXPERIENCE", inNiveauExperience.ToString());

        // An id of -1 selects the add script without an ID field. Any other id is added to the
        // form and sent to the update script.
        if (inID == -1)
        {
            WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/ajoutCaseBDDretourObjet.php", form);
            yield return StartCoroutine(envoiObjetBDD(w));
        }
        else
        {
            form.AddField("ID", inID);
            WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/modifierCaseBDD.php", form);
            yield return StartCoroutine(envoiObjetBDD(w));
        }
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

    /// <summary>
    /// Only the two exact strings count as success, and any other reply text gives false.
    /// </summary>
    public bool enregistrementOK()
    {
        if (recupRetourPhp() == "Ajout reussi" || recupRetourPhp() == "MAJ reussi!")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
