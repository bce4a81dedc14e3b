/*
 * Posts a login object as JSON to the connection PHP script using UnityWebRequest. The response
 * body goes into the shared InfoMC.retourServer, which the caller reads after yielding on the
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_ConnecterUtilisateurBDD : MonoBehaviour
{

    /// <summary>
    /// 
    /// envoi l'objet login sur la base de donnée.
    /// </summary>
    /// <param name="objetLogin"></param>
    /// <param name="nomDelaTable"></param>
    /// <returns></returns>
    public IEnumerator envoyerIdentifiantUtilisateur(Mc_ObjetLogin objetLogin, string nomDelaTable)
    {
        yield return null;
        
        WWWForm form = new WWWForm();
        form.AddField("OBJET_LOGIN", JsonUtility.ToJson(objetLogin));
        form.AddField("nomTable", nomDelaTable);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        // The using block disposes the request once the reply has been copied out.
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/connectUtilisateurBDD.php", form))
        {
            yield return www.SendWebRequest();

            // Both branches store the body, so a server error page still reaches retourServer; a
            // failure also logs the error message.
            if (www.result != UnityWebRequest.Result.Success)
            {
                InfoMC.retourServer = www.downloadHandler.text;
                FonctionDebug.Log(www.error);
            }
            else
            {
                InfoMC.retourServer = www.downloadHandler.text;
            }
        }
    }
        
}
