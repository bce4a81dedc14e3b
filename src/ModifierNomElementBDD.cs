/*
 * Posts a rename request for one database row to a server script and keeps the raw text reply for
 * recupRetourPhp. modifierDansBDD must be run as a coroutine and waits on envoiObjetBDD, which
 * only logs failures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModifierNomElementBDD : MonoBehaviour
{
    string retourPhp;
    /// <summary>
    /// Table name of the latest request, used only in the success log.
    /// </summary>
    string localNomTable;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Returns the last successful reply; after a failed request it still holds the previous value,
    /// or null if no request has succeeded.
    /// </summary>
    public string recupRetourPhp()
    {
        return retourPhp;
    }

    public IEnumerator modifierDansBDD(string inTableAlire, int inIdElementAModifier, string inNouveauNom)
    {
        localNomTable = inTableAlire;

        WWWForm modNom = new WWWForm();
        modNom.AddField("IDaModifier", inIdElementAModifier.ToString());
        modNom.AddField("NouveauNom", inNouveauNom);

        modNom.AddField("nomServeur", InfoGeneral.nomServerDb);
        modNom.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        modNom.AddField("motDePasse", InfoGeneral.mdpBdd);
        modNom.AddField("nomBdd", InfoGeneral.nomBdd);
        modNom.AddField("nomTable", inTableAlire);

        WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/scriptModifierNomElementBDD.php", modNom);
        yield return StartCoroutine(envoiObjetBDD(w));
    }




    IEnumerator envoiObjetBDD(WWW w)
    {
        // Yielding the WWW object suspends the coroutine until the request finishes.
        yield return w;

        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else if (w.text == null) {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
        }
        else
        {
            try
            {
                retourPhp = w.text;
                FonctionDebug.Log("modification nom element: " + w.text+" dans table "+localNomTable);

            }
            catch (System.Exception ex)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + ex.ToString());
            }
        }
    }
}
