/*
 * Holds a support ticket's identifiers, subject, notes, dates and unread users, plus a static
 * cache of loaded tickets and helpers that filter, pick and sort ticket lists. The filters build
 * new lists from listPreCharge or a given list by establishment, subject, first emission date or
 * download type. The download helpers also look up the AnimationAutomate whose ID equals
 * idGroupement. Sorting works in place, by due date in moderation mode and by last emission date
 * otherwise.
 */
using System.Collections.Generic;


[System.Serializable]
public class Ticket
{
    /// <summary>
    /// -1 from the constructor means no ID is assigned; the cache functions match tickets on this
    /// value.
    /// </summary>
    public int ID;
    public int idGroupement;
    public int idEtablissement;
    public int idUtilisateur;
    public int idContactPelradex;
    public int idTypeTicket;
    public string sujet;
    public List<NoteTicket> listNotes;
    public DateFiltre datePremiereEmission;
    public DateFiltre dateDerniereEmission;
    public DateFiltre dateEcheance;
    /// <summary>
    /// Set by the field initializer and cleared again in the constructor, so a new ticket starts
    /// with no unread users.
    /// </summary>
    public List<int> listUtilisateurPasLu = new List<int>();
    public bool ferme;
    public bool privePelradex;

    /// <summary>
    /// Values compared with idTypeTicket; of these, only idTicketTelechargementAnimation is used in
    /// this class.
    /// </summary>
    public const int idTicketSav = 1;
    public const int idTicketCommercial = 2;
    public const int idTicketInscription = 3;
    public const int idTicketConsulterDevis = 4;
    public const int idTicketDemandeDevisDetaille = 5;
    public const int idTicketTelechargementAnimation = 6;
    public const int idTicketFinEngagement = 7;
    public const int idTicketSuggestionTitreJukebox = 8;
    public const int idTicketSuggestionAnimationCatalogue = 9;

    public Ticket()
    {
        this.ID = -1;
        this.idGroupement = -1;
        this.idEtablissement = -1;
        this.idUtilisateur = -1;
        this.idContactPelradex = -1;
        this.idTypeTicket = -1;
        this.sujet = "";
        this.listNotes = new List<NoteTicket>();
        this.datePremiereEmission = new DateFiltre();
        this.dateDerniereEmission = new DateFiltre();
        this.dateEcheance = new DateFiltre();
        this.listUtilisateurPasLu.Clear();
        this.ferme = false;
        this.privePelradex = true;


    }

    //renvoi si le ticket à ete emmis endetre les 2 date (la date Min et Max elle meme sont inclu)
    public bool ticketEntre2date(DateFiltre inDateMin, DateFiltre inDateMax)
    {
        // A bound applies only when DateFiltre.verifDateChoisi accepts it; both bounds are
        // inclusive because only a strictly earlier or strictly later first emission is rejected.
        if (DateFiltre.verifDateChoisi(inDateMin))
        {
            if (DateFiltre.date1StrictementPlusAncienne(datePremiereEmission, inDateMin))
            {
                return false;
            }
        }

        if (DateFiltre.verifDateChoisi(inDateMax))
        {
            if (DateFiltre.date1StrictementPlusAncienne(inDateMax, datePremiereEmission))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Shared cache of tickets; entries added through ajoutTicketPrecharge never share an ID.
    /// </summary>
    public static List<Ticket> listPreCharge = new List<Ticket>();

    public static void ajoutTicketPrecharge(Ticket inTicket)
    {
        // A ticket whose ID is already cached is ignored, so the first ticket added with an ID is
        // kept.
        if (recupTicketPrecharge(inTicket.ID) == null)
        {
            listPreCharge.Add(inTicket);
        }
    }

    /// <summary>
    /// Linear search that returns the first match or null.
    /// </summary>
    public static Ticket recupTicketPrecharge(int inIdTicket)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {

            if (listPreCharge[i].ID == inIdTicket)
            {

                return listPreCharge[i];
            }
        }

        return null;
    }

    //inAvecUtilisateur permet de recuperer en plus de commentaire du propre ticket de l'etablissement : les tickets que l'etablissement a emit pour avoir plus de details avec son referent
    public static List<Ticket> recupListTicketetablissement(int inIdEtablissement, bool inAvecUtilisateur = false)
    {
        List<Ticket> reponse = new List<Ticket>();

        // Users of the establishment, fetched even when inAvecUtilisateur is false, then used to
        // match ticket authors.
        List<Utilisateur> listUtilisateurEtablissement = Utilisateur.recupListUtilisateurEtablissement(inIdEtablissement);

        for (int i = 0; i < listPreCharge.Count; i++)
        {
            //si il y a egalité
            if (listPreCharge[i].idEtablissement == inIdEtablissement || (inAvecUtilisateur == true && Utilisateur.recupUtilisateurAvecId(listPreCharge[i].idUtilisateur, listUtilisateurEtablissement) != null))
            {
                reponse.Add(listPreCharge[i]);
            }
        }
        return reponse;

    }
    //renvoi la liste de ticket dont le sujet contient inSujet
    public static List<Ticket> recupTicketVsSujet(List<Ticket> inListTicket, string inSujet)
    {
        // Case-insensitive containment through ToUpper on both sides; an empty inSujet returns the
        // input list object itself rather than a new list.
        if (inSujet != "")
        {
            List<Ticket> reponse = new List<Ticket>();
            for (int i = 0; i < inListTicket.Count; i++)
            {
                if (inListTicket[i].sujet.ToUpper().Contains(inSujet.ToUpper()))
                {
                    reponse.Add(inListTicket[i]);
                }
            }
            return reponse;
        }

        return inListTicket;

    }

    // renvoi la liste de ticket dont la premiere emission est endetre les 2 date
    public static List<Ticket> recupTicketEntre2Date(List<Ticket> inListTicket, DateFiltre inDateMin, DateFiltre inDateMax)
    {

        List<Ticket> reponse = new List<Ticket>();
        for (int i = 0; i < inListTicket.Count; i++)
        {
            if (inListTicket[i].ticketEntre2date(inDateMin, inDateMax) == true)
            {
                reponse.Add(inListTicket[i]);
            }
        }
        return reponse;
    }
    //renvoi les ticket telechargement Animations de l'établissement de moins de X mois 
    public static List<Ticket> recupNbTicketTelechargementXDerniersMois(int inIdEtablissement, int inNbDerniersMois, bool inTicketAnimationSeulement, bool inTicketJukeBoxSeulement)
    {
        List<Ticket> reponse = new List<Ticket>();

        // Today's date is the upper bound; when it is null the method returns an empty list.
        DateFiltre dateLimite = DateFiltre.dateAujourdhui;

        if (DateFiltre.dateAujourdhui != null)
        {
            DateFiltre dateAecheance = FonctionGeneral.Clone(DateFiltre.dateAujourdhui);


            // Subtracts months with a single year wrap: month 3 minus 5 gives -2, which becomes
            // month 10 of the previous year; the day is left unchanged.
            dateAecheance.mois -= inNbDerniersMois;
            if (dateAecheance.mois < 1)
            {
                dateAecheance.annee--;
                dateAecheance.mois += 12;
            }
            for (int i = 0; i < listPreCharge.Count; i++)
            {
                if (listPreCharge[i].idEtablissement == inIdEtablissement && listPreCharge[i].idTypeTicket == idTicketTelechargementAnimation && listPreCharge[i].ticketEntre2date(dateAecheance, dateLimite) == true)
                {
                    // idGroupement is used as the animation ID for this lookup.
                    AnimationAutomate tempAnimationAutomate = AnimationAutomate.recupAnimationAutomatePrecharge(listPreCharge[i].idGroupement);
                    // With both flags false every download ticket passes, and so does one whose
                    // animation is not found; otherwise inTicketJukeBoxSeulement keeps
                    // idFormulaire 29 and inTicketAnimationSeulement keeps other values.
                    if ((inTicketAnimationSeulement == false && inTicketJukeBoxSeulement == false) || (tempAnimationAutomate == null || ((inTicketJukeBoxSeulement == true && tempAnimationAutomate.idFormulaire == 29) || (inTicketAnimationSeulement == true && tempAnimationAutomate.idFormulaire != 29))))
                    {
                        reponse.Add(listPreCharge[i]);
                    }
                }
            }

        }
        return reponse;
    }
    //retouenr le ticket le plus vieux
    public static Ticket recupPlusVieuxTicket(List<Ticket> inListTicket)
    {
        if (inListTicket.Count == 0)
        {
            return null;
        }


        Ticket reponse = inListTicket[0];
        for (int i = 1; i < inListTicket.Count; i++)
        {
            // The answer is replaced only by a strictly older first emission, so among equal dates
            // the earliest ticket in the list wins.
            if (DateFiltre.date1StrictementPlusAncienne(inListTicket[i].datePremiereEmission, reponse.datePremiereEmission))
            {
                reponse = inListTicket[i];
            }
        }
        return reponse;

    }

    //retouenr le telechargement le plus récent vis a vis de l'etablissement (null si pas de reponse)
    public static Ticket recupTelechargementPlusRecentVsIdEtablissement(int inIdEtablissement, bool inTicketAnimationSeulement, bool inTicketJukeBoxSeulement)
    {
        if (listPreCharge.Count == 0)
        {
            return null;
        }

        Ticket reponse = null;
        for (int i = 0; i < listPreCharge.Count; i++)
        {

            if (listPreCharge[i].idEtablissement == inIdEtablissement && listPreCharge[i].idTypeTicket == idTicketTelechargementAnimation)
            {
                // A ticket is considered only when its first emission is strictly more recent than
                // the current answer, and it must then pass the same type filter as
                // recupNbTicketTelechargementXDerniersMois.
                if (reponse == null || DateFiltre.date1StrictementPlusAncienne(reponse.datePremiereEmission, listPreCharge[i].datePremiereEmission))
                {
                    AnimationAutomate tempAnimationAutomate = AnimationAutomate.recupAnimationAutomatePrecharge(listPreCharge[i].idGroupement);
                    if ((inTicketAnimationSeulement == false && inTicketJukeBoxSeulement == false) || (tempAnimationAutomate == null || ((inTicketJukeBoxSeulement == true && tempAnimationAutomate.idFormulaire == 29) || (inTicketAnimationSeulement == true && tempAnimationAutomate.idFormulaire != 29))))
                    {
                        reponse = listPreCharge[i];
                    }
                }
            }
        }
        return reponse;

    }
    //classer les tickets dans l'ordre le plus recent en premier 
    public static void classerPlusAuMoinsRecent(List<Ticket> inListTicket)
    {
        // Sorts in place like an insertion sort: a ticket whose predecessor is older moves one
        // step forward, and the check repeats at the new position.
        int i = 1;
        while (i < inListTicket.Count)
        {
            if (precedantPlusVieux(inListTicket, i))
            {
                // Inserting at i - 1 shifts the original to i + 1, which RemoveAt then deletes;
                // for [A, B] with A older this gives [B, A, B] and then [B, A].
                inListTicket.Insert(i - 1, inListTicket[i]);
                inListTicket.RemoveAt(i + 1);
                // At i equal to 1 the index stays put, and the now ordered pair is checked again
                // before advancing.
                if (i > 1)
                {
                    i--;
                }
            }
            else
            {
                i++;
            }


        }

    }

    /// <summary>
    /// Returns whether the ticket before inPointer is strictly older; equal dates return false, so
    /// ties keep their order.
    /// </summary>
    static bool precedantPlusVieux(List<Ticket> inListTicket, int inPointer)
    {
        if (InfoGeneral.enModeration == true)
        {
            return DateFiltre.date1StrictementPlusAncienne(inListTicket[inPointer - 1].dateEcheance, inListTicket[inPointer].dateEcheance);
        }
        else
        {

            return DateFiltre.date1StrictementPlusAncienne(inListTicket[inPointer - 1].dateDerniereEmission, inListTicket[inPointer].dateDerniereEmission);
        }
    }

}
