using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AjoutModifierTicketBDD : MonoBehaviour
{

    // Variable de stockage du retour du Php
    private string retourPhp;


    public bool erreurEnvoi;

    // Start is called before the first frame update
    void Start()
    {

        this.reinit();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Reinitialisation.
    /// </summary>
    public void reinit()
    {
    }

    /// <summary>
    /// recupere le retour du php.
    /// </summary>
    public string recupRetourPhp()
    {
        return retourPhp;
    }

    /// <summary>
    /// Coroutine pour envoyer le ticket à la base de donnée.
    /// </summary>
    public IEnumerator ecrireDansBDD(string inTableAlire, Ticket inTicket, int inNbJourEcheance)
    {
        retourPhp = "";
        erreurEnvoi = false;
        reinit();

        //on rentre les valeurs du ticket dans le formulaire
        WWWForm form = new WWWForm();
        form.AddField("ID", inTicket.ID);
        //on inclu tout l'objet Ticket, on utilise json pour recuperer en un seul string l'objet, et on laisse php le transformer en objet
        form.AddField("OBJET_UNITY", JsonUtility.ToJson(inTicket));
        form.AddField("NB_JOUR_ECHEANCE", inNbJourEcheance);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);

        //connexion au script php qui enregistre le ticket
        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptOutilModeration/ajoutModifTicketBDD.php", form))    // On fait notre requête
        {


            yield return www.SendWebRequest();


            // On fait une coroutine pour recuperer le retour
            yield return StartCoroutine(this.envoiObjetBDD(www));

        }

    }

    private IEnumerator envoiObjetBDD(UnityWebRequest w)
    {
        yield return w;



        if (w.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
            this.erreurEnvoi = true;

        }

        else
        {
            if (w.downloadHandler.text == null)
            {
                FonctionDebug.Log("ERREUR PHP: pas de retour");
                this.erreurEnvoi = true;
            }
            else
            {
                //On peut utiliser le String recu
                try
                {
                    retourPhp = w.downloadHandler.text;
                    FonctionDebug.Log("recupere " + w.downloadHandler.text);
                }
                catch (System.Exception e)
                {
                    FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
                    this.erreurEnvoi = true;
                }
            }
        }

    }
}
