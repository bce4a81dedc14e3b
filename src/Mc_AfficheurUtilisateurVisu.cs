/*
 * Fills one row of the establishment's user list with a contact's name, email, function and last
 * connection. init keeps the user and the dialog, so a click can open the dialog with civility and
 * name, function, email and phone, each on its own line.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une ligne de la liste des utilisateurs de l'etablissement (consultation) ; le clic montre la
/// fiche de contact dans la fenetre de dialogue de l'ecran.
/// </summary>
public class Mc_AfficheurUtilisateurVisu : MonoBehaviour
{
    public Text affichageNom;
    public Text affichageEmail;
    public Text affichageFonction;
    public Text affichageDerniereConnexion;

    private Utilisateur localUtilisateur;
    private DialogueModaleLauncher dialog;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(Utilisateur inUtilisateur, DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        localUtilisateur = inUtilisateur;
        dialog = inDialog;

        affichageNom.text = inUtilisateur.contact.prenom + " " + inUtilisateur.contact.nom;
        affichageEmail.text = inUtilisateur.contact.email;
        affichageFonction.text = inUtilisateur.contact.fonction;
        // The null check comes first, so verifDateChoisi is never given a null date; an unset or
        // unchosen date leaves the cell blank.
        if (inUtilisateur.dateFiltreDerniereConnexion != null && DateFiltre.verifDateChoisi(inUtilisateur.dateFiltreDerniereConnexion))
        {
            affichageDerniereConnexion.text = inUtilisateur.dateFiltreDerniereConnexion.recupDateTexte();
        }
        else
        {
            affichageDerniereConnexion.text = "";
        }
    }

    public void clicVoirUtilisateur()
    {
        dialog.Open(localUtilisateur.contact.civilite + " " + localUtilisateur.contact.prenom + " " + localUtilisateur.contact.nom
            + "\n" + localUtilisateur.contact.fonction
            + "\n" + localUtilisateur.contact.email
            + "\n" + localUtilisateur.contact.telephone);
    }
}
