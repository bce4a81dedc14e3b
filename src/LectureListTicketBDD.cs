/*
 * Fetches ticket rows from a server PHP script with an HTTP POST and keeps the reply split into an
 * array of JSON strings. A caller adds it as a component, yields on lancerLecture, then reads the
 * array through recupTableauJson.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class LectureListTicketBDD : MonoBehaviour
{
    /// <summary>
    /// Null until a read succeeds; a failed read only logs and leaves the previous value in place.
    /// </summary>
    private string[] tableauJsonRecupere;

    // Use this for initialization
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

    /// <summary>
    /// Every filter is sent as a form field; BoardStat passes -1 for all of them.
    /// </summary>
    public IEnumerator lancerLecture(string inTableAlire,int inIdUtilisateur,int inIdEtablissement,int inIdGroupement,int inIdContactPelradex,int inTypeTicket,int inFerme,int inPrivePelradex)
    {
        WWWForm form = new WWWForm();
      
        form.AddField("IdUtilisateur", inIdUtilisateur);
        form.AddField("IdEtablissement", inIdEtablissement);
        form.AddField("IdGroupement", inIdGroupement);
        form.AddField("IdContactPelradex", inIdContactPelradex);
        form.AddField("idTypeTicket", inTypeTicket);
        form.AddField("Ferme", inFerme);
        form.AddField("PrivePelradex", inPrivePelradex);

        // The server is sent this separator and the reply is split on the same text below, so the
        // two must match.
        form.AddField("separateur", "&ù&é&è&");
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTable", inTableAlire);


        // The script path is appended to InfoGeneral.adresseServer.
        WWW w = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/lireTicketBDD.php", form);
        yield return StartCoroutine(receptionListJson(w));
    }
    IEnumerator receptionListJson(WWW w)
    {
        // Yielding the WWW object waits until the request completes.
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
                 // None of the separator's characters is a regex metacharacter, so the split is on
                 // the literal text.
                 tableauJsonRecupere = Regex.Split(w.text, "&ù&é&è&");
            FonctionDebug.Log("recup ticket: " + w.text);
            }
            catch(System.Exception e)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString() );
                
            }
        }
    }

}
