/*
 * Posts one usage record, serialized with JsonUtility, to a server script together with the
 * establishment id, database settings and target table, then keeps the script's raw reply in
 * retourPhp. Callers run ecrireDansBDD as a coroutine, then call enregistrementOK, which is true
 * only when the reply is exactly the success text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AjouterUtilisationBDD : MonoBehaviour
{

    //le retour mis a jour avec le dernier appel php
    public string retourPhp = "";

    void Start()
    {
        retourPhp = "";
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator ecrireDansBDD(string inTableAlire, UtilisationAnimation inObjetUnity)
    {
        // Reset first, so a failed request leaves an empty reply and enregistrementOK returns
        // false instead of echoing a previous success.
        retourPhp = "";

        WWWForm form = new WWWForm();


        form.AddField("OBJET_UNITY", JsonUtility.ToJson(inObjetUnity));
        form.AddField("ID_ETABLISSEMENT", inObjetUnity.idEtablissement.ToString());


        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTable", inTableAlire);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptUtilisationAnimation/ajoutUtilisationBDD.php", form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(envoiObjetBDD(www));
        }
    }

    IEnumerator envoiObjetBDD(UnityWebRequest w)
    {
        yield return w;

        if (w.result != UnityWebRequest.Result.Success)
        {

            FonctionDebug.Log("ERREUR PHP: " + w.error);
            
        }
        else if (w.downloadHandler.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
        }
        else
        {
            // Only a successful request with a body overwrites retourPhp.
            retourPhp = w.downloadHandler.text;
        }

    }


    public bool enregistrementOK()
    {
        return (retourPhp == "Ajout reussi");
    }

}
