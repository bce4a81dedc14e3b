/*
 * Asks the listing PHP script for the rows of the named table, sending InfoGeneral's database
 * connection fields with the table name, and leaves the raw reply text in the shared
 * InfoMC.retourServer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mc_RecupListObjetUnitBDD : MonoBehaviour
{
	

    public IEnumerator RecupListObjetUnitBDD(string nomDelaTable)
    {
        WWWForm form = new WWWForm();
        form.AddField("nomTable", nomDelaTable);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        WWW w = new WWW(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/recupListObjetUnitBDD.php", form);
        yield return StartCoroutine(attenteRetourPhp(w));
    }

    IEnumerator attenteRetourPhp(WWW w)
    {
        yield return w;

        // The reply stays unparsed here; whoever started the coroutine decodes it after the yield
        // returns.
        InfoMC.retourServer = w.text;
    }
}
