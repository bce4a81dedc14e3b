using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text.RegularExpressions;


// script pour recuperer la date du serveur
// pour eviter que l'admin change la date sur son telephone

public class RecupDateServeur : MonoBehaviour
{
    private string[] tableauDateJMA;

    private Mc_ModifierUtilisateurBDD modifierUtilisateur;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator lancerLecture()
    {
        

        WWWForm form = new WWWForm();
        form.AddField("separateur", "&ù&é&è&");

        string url = InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/recupDateServeur.php";
        // creation de la requete web post
        using (UnityWebRequest w = UnityWebRequest.Post(url, form))
        {
            yield return w.SendWebRequest();

            yield return StartCoroutine(receptionListJson(w));
        }
    }

    IEnumerator receptionListJson(UnityWebRequest w)
    {
        // yield return envoi
        yield return w;

        // gestion erreur:
        if (w.result != UnityWebRequest.Result.Success)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
            yield break;
        }

        // on verifie que le retour n'est pas nuls
        if (w.downloadHandler.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
            yield break;
        }

        // verification coherence retour
        bool erreur = false;
        try
        {
            // recup tableau date du serveur
            tableauDateJMA = Regex.Split(w.downloadHandler.text, "&ù&é&è&");

            // mise en variable date du server
            if(DateFiltre.dateAujourdhui == null)
                DateFiltre.dateAujourdhui = new DateFiltre();

            DateFiltre.dateAujourdhui.jour = int.Parse(tableauDateJMA[0]); ;
            DateFiltre.dateAujourdhui.mois = int.Parse(tableauDateJMA[1]); ;
            DateFiltre.dateAujourdhui.annee = int.Parse(tableauDateJMA[2]);

            FonctionDebug.Log("date aujourd'hui: " + DateFiltre.dateAujourdhui.recupDateTexte());

            erreur = false;
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
            erreur = true;
        }

        if(!erreur && Utilisateur.utilisateurActuel != null && !DateFiltre.verifDateChoisi(Utilisateur.utilisateurActuel.dateFiltreDerniereConnexion))
        {
            modifierUtilisateur = this.gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
            Utilisateur.utilisateurActuel.dateFiltreDerniereConnexion = DateFiltre.copierDate(DateFiltre.dateAujourdhui);
            yield return StartCoroutine(modifierUtilisateur.envoyerModifUtilisateurBDD(Utilisateur.utilisateurActuel, "utilisateur"));
        }


    }
}
