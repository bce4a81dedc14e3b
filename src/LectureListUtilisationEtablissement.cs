/*
 * Posts an establishment ID and a list of user IDs to a server script and keeps the reply split
 * into JSON strings. The result is read back through recupTableauJson after the caller has yielded
 * on lancerLecture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class LectureListUtilisationEtablissement : MonoBehaviour
{
    /// <summary>
    /// Null until the first successful read; errors only log and keep the earlier array.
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

    public IEnumerator lancerLecture(string inTableAlire, int inIdEtablissement, List<int> inListUtilisateur)
    {
        WWWForm form = new WWWForm();

        form.AddField("IdEtablissement", inIdEtablissement);
        // The int list becomes a single string field through
        // FonctionGeneral.convertirListIntEnListString.
        form.AddField("listIdUtilisateur", FonctionGeneral.convertirListIntEnListString(inListUtilisateur));
        
        // Must match the text the reply is split on in receptionListJson.
        form.AddField("separateur", "&ù&é&è&");
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        form.AddField("nomTable", inTableAlire);


        WWW w = new WWW(InfoGeneral.adresseServer + "scriptCommun/obtenirUtilisationAnimationEtablissementBDD.php", form);
        yield return StartCoroutine(receptionListJson(w));
    }
    IEnumerator receptionListJson(WWW w)
    {
        // Waits for the request to finish before error and text are checked.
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
                tableauJsonRecupere = Regex.Split(w.text, "&ù&é&è&");
                FonctionDebug.Log("recup ticket: " + w.text);
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());

            }
        }
    }

}
