/*
 * Posts a new user as JSON, with the table name and InfoGeneral's connection fields, to the
 * user-creation PHP script. attenteRetourPhp waits on the WWW request, logs both the reply text
 * and the error, and copies the text to the shared InfoMC.retourServer. Callers read that field
 * after yielding on envoyerUtilisateurBDD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_CreerNouvelUtilisateurBDD : MonoBehaviour
{


    /// <summary>
    /// 
    /// envoi le nouvel utilisateur sur la base de donnée.
    /// </summary>
    /// <param name="utilisateur"></param>
    /// <param name="nomDelaTable"></param>
    /// <returns></returns>
    public IEnumerator envoyerUtilisateurBDD(Utilisateur utilisateur, string nomDelaTable)
    {
        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY", JsonUtility.ToJson(utilisateur));
        form.AddField("nomTable", nomDelaTable);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        WWW w = new WWW(InfoGeneral.adresseServer+"ModuleDeConnexion/scriptPhp/ajoutUtilisateurBDD.php", form);


        yield return StartCoroutine(attenteRetourPhp(w));

    }

    

    private IEnumerator attenteRetourPhp(WWW w)
    {
        yield return w;

        // The error is logged next to the text, but only the text is stored, so callers must
        // recognise a failure from the reply itself.
        FonctionDebug.Log("Retour: " + w.text + "Erreur: " + w.error);
        InfoMC.retourServer = w.text;
    }
}
