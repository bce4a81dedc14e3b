/*
 * Posts a grouping as JSON to the grouping PHP script, with the table name and InfoGeneral's
 * connection fields, and logs the JSON before sending. attenteRetourPhp waits for the WWW request
 * and copies the reply text to the shared InfoMC.retourServer. Callers yield on the coroutine and
 * then read that field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_AjoutModifGroupementBDD : MonoBehaviour
{

    /// <summary>
    /// 
    /// envoi l'ajout ou modification d'un groupement sur la base de donnée.
    /// </summary>
    /// <param name="groupement"></param>
    /// <param name="nomDelaTable"></param>
    /// <returns></returns>
    public IEnumerator envoyerAjoutModifEtablissementBDD(Groupement groupement, string nomDelaTable)
    {

        WWWForm form = new WWWForm();
        FonctionDebug.Log("groupement JSON: " + JsonUtility.ToJson(groupement));
        form.AddField("OBJET_UNITY", JsonUtility.ToJson(groupement));

        form.AddField("nomTable", nomDelaTable);

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        WWW w = new WWW(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/ajoutModifGroupementBDD.php", form);

        // InfoMC.retourServer is not emptied beforehand here, so until this request finishes it
        // still holds whatever the previous request left in it.
        yield return StartCoroutine(attenteRetourPhp(w));

    }



    private IEnumerator attenteRetourPhp(WWW w)
    {
        yield return w;
        FonctionDebug.Log("Modif groupement: " + w.text);
        InfoMC.retourServer = w.text;
    }
}
