/*
 * Sends one ListAncienneUtilisation as JSON to AjoutModifListAnciennesUtilisations.php, along with
 * the database connection settings from InfoGeneral, and keeps the server's reply in retourPhp.
 * enregistrementOK reads that reply, so it must be called only after the ecrireDansBDD coroutine
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class UpdateArchiveBDD : MonoBehaviour
    {
    public string retourPhp = "";
    // Start is called before the first frame update
    void Start() {
        retourPhp = "";
        }

    // Update is called once per frame
    void Update() {
        }
    public IEnumerator ecrireDansBDD(ListAncienneUtilisation inObjetUnity) {
        // Reset on every call, so a failed request cannot reuse the reply from an earlier write.
        retourPhp = "";
        WWWForm form = new WWWForm();
        form.AddField("OBJET_UNITY", JsonUtility.ToJson(inObjetUnity));
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptUtilisationAnimation/" + "AjoutModifListAnciennesUtilisations.php", form)) {
            yield return www.SendWebRequest();
            yield return StartCoroutine(envoiObjetBDD(www));
            }
        }

    IEnumerator envoiObjetBDD(UnityWebRequest w) {
        yield return w;
        if (w.result != UnityWebRequest.Result.Success) {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
            }
        else {
            if (w.downloadHandler.text != null) {
                retourPhp = w.downloadHandler.text;
            }
            else {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
            }
        }
        }

    public bool enregistrementOK() {
        // Success means exactly this reply text; the empty value left after a network error gives
        // false.
        return (retourPhp == "ajout reussi");
        }
    }
