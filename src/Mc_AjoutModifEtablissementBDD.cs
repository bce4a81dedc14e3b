/*
 * Coroutine that posts an establishment, serialized to JSON by JsonUtility, to a PHP script under
 * InfoGeneral.adresseServer, together with the target table name and the database connection
 * fields from InfoGeneral. It empties the shared InfoMC.retourServer first and waits for the WWW
 * request in attenteRetourPhp. It then stores the server's raw text reply in InfoMC.retourServer,
 * so callers yield on envoyerAjoutModifEtablissementBDD and read that field afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_AjoutModifEtablissementBDD : MonoBehaviour
{

    /// <summary>
    /// 
    /// envoi l'ajout ou modification d'un établissement sur la base de donnée.
    /// </summary>
    /// <param name="etablissement"></param>
    /// <param name="nomDelaTable"></param>
    /// <returns></returns>
    public IEnumerator envoyerAjoutModifEtablissementBDD(Etablissement etablissement, string nomDelaTable)
    {
        // Emptied first so that anyone reading it while the request runs finds no earlier reply.
        InfoMC.retourServer = "";
        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY", JsonUtility.ToJson(etablissement));
        form.AddField("nomTable", nomDelaTable);

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        WWW w = new WWW(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/ajoutModifEtablissementBDD.php", form);


        yield return StartCoroutine(attenteRetourPhp(w));

    }




    private IEnumerator attenteRetourPhp(WWW w)
    {
        yield return w;

        FonctionDebug.Log("ENREGISTREMENT ETABLISSEMENT: " + w.text);

        InfoMC.retourServer = w.text;
    }
}
