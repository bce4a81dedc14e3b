/*
 * Fetches usage rows for one establishment and table from a server script and splits the reply
 * into JSON strings on a separator that is also sent in the request. Callers run lancerLecture as
 * a coroutine, then read flagErreur and recupTableauJson; the array stays null whenever the
 * request or the split fails.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

public class LectureListUtilisationBDD : MonoBehaviour
{
    /// <summary>
    /// Null until a successful read and reset at the start of every read, so a failed call never
    /// returns an earlier result.
    /// </summary>
    private string[] tableauJsonRecupere = null;
    public bool flagErreur = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public string[] recupTableauJson()
    {
        return tableauJsonRecupere;
    }

    public IEnumerator lancerLecture(string inTableAlire, int inIdEtablissement)
    {
        tableauJsonRecupere = null;
        flagErreur = false;

        WWWForm form = new WWWForm();
        form.AddField("idEtablissement", inIdEtablissement.ToString());
        // The server receives the same separator string that Regex.Split uses below, so both must
        // change together.
        form.AddField("separateur", "&ù&é&è&");

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTable", inTableAlire);

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptUtilisationAnimation/obtenirListUtilisationVsIdEtablissementBDD.php", form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(receptionListJson(www));
        }

    }

    private IEnumerator receptionListJson(UnityWebRequest w)
    {
        yield return w;

        if (w.result != UnityWebRequest.Result.Success)
        {

            FonctionDebug.Log("ERREUR PHP: " + w.error);
            flagErreur = true;
        }
        else if (w.downloadHandler.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
            flagErreur = true;
        }
        else
        {
            try
            {
                tableauJsonRecupere = Regex.Split(w.downloadHandler.text, "&ù&é&è&");
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
                flagErreur = true;
            }
        }
    }
}
