/*
 * Posts a user's ID to a server script that records the due date of a trial account, all inside
 * coroutines. lancerLecture builds the form and yields on receptionListJson, which waits for the
 * request and only logs a transport error or a missing reply; the text of a successful reply is
 * never read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DateEcheanceCompteEssai : MonoBehaviour
{
    string[] tableauDateJMA;

    void Start()
    {
    }

    void Update()
    {
    }

    //====================================

    public IEnumerator lancerLecture(Utilisateur inUtilisateur)
    {
        //lancer la demande au serveur
        //preparer l'envoi a la bdd
        WWWForm cForm = new WWWForm();
        //liste d'ajout de champ
        cForm.AddField("IDutilisateur", inUtilisateur.ID.ToString());

        
        WWW cRetourWWW = new WWW(InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/inscriptionDateEcheanceCompteEssaiBDD.php", cForm);
        yield return StartCoroutine(receptionListJson( cRetourWWW));
    }

    private IEnumerator receptionListJson(WWW w)
    {
        
        yield return w;
        if (w.error != null)
        {

            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else if (w.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
        }
    }

   

 
}
