using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script pour retirer un lecteur de la liste des lecteurs pas encore lu d'un ticket client
/// </summary>
public class RetirerUtilisateurTicketPasLu : MonoBehaviour
{
    private string retourPhp;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public string recupRetourPhp()
    {
        return retourPhp;
    }

    public IEnumerator ecrireDansBDD(string inTableAlire, int inIdUser, int inIdTicket)
    {
        WWWForm form = new WWWForm();
        form.AddField("IDutilisateur", inIdUser);
        form.AddField("IDticket", inIdTicket);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);
        // un objet WWW est utilisé pour télécharger la page
        WWW w = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/retirerUtilisateurTicketPasLuBDD.php", form);
        yield return StartCoroutine(envoiObjetBDD(w));
    }

    // cette fonction est une coroutine
    /// <summary>
    /// Envoi la requete au script php
    /// </summary>
    /// <param name="w">Requete</param>
    /// <returns></returns>
    private IEnumerator envoiObjetBDD(WWW w)
    {
        // on a attends tant que la demande n'est pas effectué
        yield return w;

        // si la requete c'est planté
        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        // si la requete n'a pas de retour
        else if (w.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
            // sinon
        }
        else
        {
            try
            {
                retourPhp = w.text;
                FonctionDebug.Log("AJOUT SUPPR QUESTION UTILISATEUR: " + w.text);
            }
            catch (System.Exception e)
            {

                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
            }

        }
    }
}
