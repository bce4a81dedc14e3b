/*
 * Shows one ticket as a summary line: subject, author, a date, the note count, an unread badge and
 * a closed marker. init fills these from a Ticket and keeps the panel that lists the ticket's
 * notes. A click stores the ticket in the shared InfoTi.ticketAafficher, and in moderation or
 * group-admin mode also stores its establishment in InfoOM. It then asks that panel to show the
 * notes. Hovering hides the closed marker, and leaving restores it from the ticket's ferme flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class Ti_AfficheurTicket : MonoBehaviour
{
    public Text afficheSujet;
    public Text afficheEditeur;
    public Text afficheDate;
    public Text afficheNbNote;
    public GameObject indicateurFerme;
    public GameObject indicateurNouveaute;
    public Color couleurTicketTelechargement;
    private Ticket localTicket;
    private Ti_AfficherToutNoteTicket afficheurNoteTicket;
    private void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The date shown depends on the mode. Moderators and group admins see the due date, or the
    /// first emission date when inAfficherTelechargement is true. Everyone else sees the last
    /// emission date.
    /// </summary>
    public void init(Ticket inTicket, Ti_AfficherToutNoteTicket inAfficheurNoteTicket, bool inAfficherTelechargement = false)
    {
        localTicket = inTicket;
        FonctionDebug.Log("Ticket a afficher : " + JsonUtility.ToJson(localTicket));
        afficheurNoteTicket = inAfficheurNoteTicket;
        afficheSujet.text = inTicket.sujet;
        Utilisateur emmeteur = Utilisateur.recupUtilisateurPrecharge(inTicket.idUtilisateur);
        if (emmeteur != null)
        {
            afficheEditeur.text = emmeteur.contact.recupNomTexte();
        }
        else
        {
            afficheEditeur.text = "Inconnu";
        }
        if ((InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours) && inAfficherTelechargement == false)
        {
            afficheDate.text = inTicket.dateEcheance.recupDateTexte();
        }
        else if ((InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours) && inAfficherTelechargement == true)
        {
            afficheDate.text = inTicket.datePremiereEmission.recupDateTexte();
        }
        else
        {
            afficheDate.text = inTicket.dateDerniereEmission.recupDateTexte();
        }
        afficheNbNote.text = inTicket.listNotes.Count.ToString();

        // The unread badge applies only to ordinary users, and only when their ID is listed in
        // listUtilisateurPasLu. This branch reads Utilisateur.utilisateurActuel, so that mode
        // needs a current user.
        if (!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours && inTicket.listUtilisateurPasLu.Contains(Utilisateur.utilisateurActuel.ID))
        {
            indicateurNouveaute.SetActive(true);
        }
        else
        {
            indicateurNouveaute.SetActive(false);
        }
        if (inTicket.ferme)
        {
            indicateurFerme.SetActive(true);
            // Closed tickets of type 6 recolour the marker's child named Image with
            // couleurTicketTelechargement. Other closed tickets keep the child's existing colour.
            if (inTicket.idTypeTicket == 6)
            {
                indicateurFerme.transform.Find("Image").GetComponent<Image>().color = couleurTicketTelechargement;
            }
        }
        else
        {
            indicateurFerme.SetActive(false);
        }
    }


    /// <summary>
    /// Publishes the ticket through InfoTi.ticketAafficher before delegating, so the note panel
    /// reads the same object. Only the badge is cleared here; listUtilisateurPasLu is left
    /// unchanged.
    /// </summary>
    public void clicAfficherTicket()
    {
        FonctionDebug.Log(JsonUtility.ToJson(localTicket));
        InfoTi.ticketAafficher = localTicket;
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            InfoOM.etablissementEnModeration = Etablissement.recupEtablissementPrecharge(localTicket.idEtablissement);
        }
        indicateurNouveaute.SetActive(false);
        afficheurNoteTicket.affichageDesCommentaires(localTicket);
    }

    /// <summary>
    /// Hides the closed marker while the pointer is over the line; pointerExit puts it back from
    /// the ticket's state.
    /// </summary>
    public void pointerEnter()
    {
        indicateurFerme.SetActive(false);
    }

    public void pointerExit()
    {
        if (localTicket.ferme)
        {
            indicateurFerme.SetActive(true);
        }
        else
        {
            indicateurFerme.SetActive(false);
        }
    }

}
