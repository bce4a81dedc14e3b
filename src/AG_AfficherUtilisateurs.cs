/*
 * Fills the user panel of the establishment under moderation: it shows how many users belong to
 * InfoOM.etablissementEnModeration, and the name, email and phone of the user whose id matches
 * that establishment's idAdmin among preloaded users.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AG_AfficherUtilisateurs : MonoBehaviour
{
    
    public Text afficherNombreUtilisateur;

    public InputField afficherNomAdmin;
    public InputField afficherEmailAdmin;
    public InputField afficherTelephoneAdmin;

    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Public and can be called again to refresh the panel; Start runs it once.
    /// </summary>
    public void init()
    {
        List<Utilisateur> listUtilisateur = Utilisateur.recupListUtilisateurEtablissement(InfoOM.etablissementEnModeration.ID);
        afficherNombreUtilisateur.text = listUtilisateur.Count.ToString();
        Utilisateur localUtilisateur = Utilisateur.recupUtilisateurPrecharge(InfoOM.etablissementEnModeration.idAdmin);
        // When the admin id matches no preloaded user, each of the three fields shows '-' instead
        // of keeping its previous text.
        if(localUtilisateur != null)
        {
            afficherNomAdmin.text = localUtilisateur.contact.recupNomTexte();
            afficherEmailAdmin.text = localUtilisateur.contact.email;
            afficherTelephoneAdmin.text = localUtilisateur.contact.telephone;
        }
        else
        {
            afficherNomAdmin.text = "-";
            afficherEmailAdmin.text = "-";
            afficherTelephoneAdmin.text = "-";
        }
    }
}
