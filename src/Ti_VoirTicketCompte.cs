/*
 * Builds the screen that lists support tickets. Start opens a loading popup, attaches database
 * reader components and runs a coroutine that fetches the tickets of the current user or
 * establishment or, in moderation or group-admin mode, all tickets or those of the moderated
 * establishment. It then fetches any authors not yet cached and instantiates one prefab per ticket
 * under supportTickets. In moderation modes the list is first filtered by the toggles and
 * dropdown, whose values survive scene reloads in static fields, and sorted by date. The file also
 * defines serializable records of past animation usage per establishment, with helpers that merge
 * gazette entries and count recent sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ti_VoirTicketCompte : MonoBehaviour
{
    public GameObject supportTickets;
    /// <summary>
    /// Holds the full set of tickets as loaded. Filtering builds new lists from it and never
    /// removes entries from it.
    /// </summary>
    private List<Ticket> listTicketCompte = new List<Ticket>();
    private List<GameObject> listObjetTicket = new List<GameObject>();
    public Ti_AfficherToutNoteTicket afficheurToutesNoteTicket;
    public ABO_BandeauCommunication bandeauCommunication;
	public PopupChargement popupChargement;

    public DialogueModaleLauncher dialog;
    private LectureListTicketBDD lectureTicket;
    private LectureListUtilisateurBDD lectureUtilisateur;

    public GameObject ensembleFiltreModeration;

    //filtres utilisé
    public Toggle tg_Ferme;
    public Toggle tg_PriveOuPas;
    public Toggle tg_Prive;
    /// <summary>
    /// Toggle i stands for ticket type i + 1, so a ticket with idTypeTicket 3 uses index 2. Index 5
    /// also switches how the list is sorted and drawn.
    /// </summary>
    public Toggle[] tg_types_ticket;
    public Toggle tg_ticketExpiration;
    public Dropdown dd_moderateurPelradex;
    public Text afficheNombreDeTicket;

    //memorisation des filtres
    static bool choixTicketFerme = false;
    static bool choixTicketPriveOuPas = true;
    static bool choixPrive = true;
    /// <summary>
    /// Awake reads one entry per type toggle, so more than nine toggles would read past the end of
    /// this array.
    /// </summary>
    static bool[] choixTypeTicket = new bool[9];
    static bool choixExpiration = false;
    /// <summary>
    /// Dropdown index, where 0 means no filter on the establishment's referent.
    /// </summary>
    static int choixModerateur = 0;

    private LectureBDD lectureEtablissement;

    //quelques liens utiles
    public const string urlTarifPelradex = "https://www.editeur-logiciel.example/services_et_tarif_2023.pdf";
    public const string urlFaceBook = "https://www.facebook.com/EditeurLogiciel/";
    public const string urlSiteInternet = "https://www.editeur-logiciel.example/";

    /// <summary>
    /// When another scene sets this before loading, Start opens the sales request form once and
    /// then clears it.
    /// </summary>
    public static bool poserQuestionAwivy = false;

    public Ti_CreationTicketClient creationTicketSAV;

    /// <summary>
    /// Stays false until the load coroutine has stored the tickets and their authors. Any earlier
    /// call to afficherListTicketEnFonctionDeFiltres does nothing.
    /// </summary>
    private bool initOk;
    #region MonoBehaviour

    // Use this for initialization
    void Awake()
	{
        // Set before the toggles are restored, so any display handler triggered by setting isOn is
        // ignored.
        initOk = false;

        tg_Ferme.isOn = choixTicketFerme;
        tg_PriveOuPas.isOn = choixTicketPriveOuPas;
        tg_Prive.isOn = choixPrive;
        for (int i = 0; i < tg_types_ticket.Length; i++)
        {
            tg_types_ticket[i].isOn = choixTypeTicket[i];
        }
        tg_ticketExpiration.isOn = choixExpiration;
        dd_moderateurPelradex.value = choixModerateur;

    }
	private void Start()
	{
		// The popup stays open until lectureTicketDuCompte reaches its end and closes it.
		popupChargement.Open();
        // The readers must be attached before the coroutine starts, because it uses them right
        // away.
        lectureTicket = gameObject.AddComponent<LectureListTicketBDD>();
        lectureUtilisateur = gameObject.AddComponent<LectureListUtilisateurBDD>();
        creationTicketSAV.annulerTicket();

        if (poserQuestionAwivy)
        {
            clicDemandeCommercial();
            poserQuestionAwivy = false;
        }
        StartCoroutine(lectureTicketDuCompte());

        // The filter panel is only useful in the modes where afficherListTicketEnFonctionDeFiltres
        // actually filters.
        if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            ensembleFiltreModeration.SetActive(true);
        }
        else
        {
            ensembleFiltreModeration.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    /// <summary>
    /// Prefills the contact and type codes of a new ticket and hands it to the creation panel.
    /// clicDemandeCommercial does the same with other codes and is also called from Start.
    /// </summary>
    public void clicSignalerProbleme()
    {
        Ticket ticketActuelle = new Ticket();
        ticketActuelle.idContactPelradex = 4;
        ticketActuelle.idTypeTicket = 1;
        creationTicketSAV.init(ticketActuelle, 1);
    }
    public void clicDemandeCommercial()
    {
        Ticket ticketActuelle = new Ticket();
        ticketActuelle.idContactPelradex = 8;
        ticketActuelle.idTypeTicket = 2;
        creationTicketSAV.init(ticketActuelle, 1);
    }
    /// <summary>
    /// Reloading this scene rebuilds the whole list, and Awake reapplies the stored filters.
    /// </summary>
    public void clicVoirDemandeEnCours()
    {
        SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
    }
    /// <summary>
    /// Each of these three handlers opens an external link in the system browser, then shows a
    /// dialog saying that the browser was opened.
    /// </summary>
    public void clicDemandeDeDevis()
    {
        Application.OpenURL(urlTarifPelradex);
        dialog.OpenMessageOuvertureNavigateur();
    }
    public void clicBoutonFaceBook()
    {
        Application.OpenURL(urlFaceBook);
        dialog.OpenMessageOuvertureNavigateur();
    }
    public void clicBoutonSiteInternet()
    {
        Application.OpenURL(urlSiteInternet);
        dialog.OpenMessageOuvertureNavigateur();
    }
    public void clicVoirCgsPDF()
    {
        if(CGS.dernierActif != null)
        {
            Application.OpenURL(CGS.dernierActif.lienPDF);
            dialog.OpenMessageOuvertureNavigateur();
        }
        else
        {
            // The callback does nothing, so the dialog only informs the user.
            dialog.Open("Problème de récupération des CGS. Veuillez redémarrer Pelradex.", () => { return; });
        }
    }

    #region gestion coroutine
    /// <summary>
    /// The coroutine fetches tickets, then uncached authors, then shows the list and the banner,
    /// and finally closes the popup. It ends the same way even when loading fails.
    /// </summary>
    private IEnumerator lectureTicketDuCompte()
    {
        bool chargementDemandeOK = true;
        if (!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            // With no current establishment, or when the user is not listed in it, tickets are
            // read by user ID. Otherwise they are read by establishment ID. The unused slots are
            // passed as -1.
            if (Etablissement.etablissementActuel == null || !Etablissement.etablissementActuel.listIdUtilisateur.Contains(Utilisateur.utilisateurActuel.ID))
            {
                yield return StartCoroutine(lectureTicket.lancerLecture("tickets", Utilisateur.utilisateurActuel.ID, -1, -1, -1, -1, -1, 0));
            }
            else
            {
                yield return StartCoroutine(lectureTicket.lancerLecture("tickets", -1, Etablissement.etablissementActuel.ID, -1, -1, -1, -1, 0));
            }
        }
        else
        {
            // The establishment preload is started but not awaited, so tickets load at the same
            // time. Until it finishes, the moderator filter finds no establishment and drops those
            // tickets.
            if (Etablissement.listPreCharge.Count == 0)
            {
                lectureEtablissement = gameObject.AddComponent<LectureBDD>();
                StartCoroutine(obtenirToutLesEtablissements());
            }

            // Plain moderation with no establishment or group selected reads every ticket.
            // Otherwise it reads the tickets of the establishment under moderation.
            if (!InfoOM.moderationEtablissement && !InfoOM.moderationGroupement && !AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                yield return StartCoroutine(lectureTicket.lancerLecture("tickets", -1, -1, -1, -1, -1, -1, -1));
            }
            else
            {
                FonctionDebug.Log("Lecture ticket etablissement : " + Etablissement.etablissementActuel.raisonSocial + "(" + InfoOM.etablissementEnModeration.ID.ToString() + ")");
                yield return StartCoroutine(lectureTicket.lancerLecture("tickets", -1, InfoOM.etablissementEnModeration.ID, -1, -1, -1, -1, -1));
            }
        }
        List<int> listIdUtilisateurADemander = new List<int>();
        try
        {
            listTicketCompte = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            FonctionDebug.Log("nb ticket : " + listTicketCompte.Count.ToString());
            // Reading the first subject throws when the list is empty. Zero tickets therefore go
            // to the catch, so initOk stays false and no ticket views are built.
            string sujetBidon = listTicketCompte[0].sujet;
        }
        catch (Exception erreur)
        {
            FonctionDebug.Log(erreur.ToString());
            chargementDemandeOK = false;
            afficheNombreDeTicket.text = "";
        }
        //creation liste ID utilisateur descripteur ticket
        try
        {
            // Collects each author ID that is missing from the user cache, once per ID. The empty
            // catch lets the load go on even if this step fails.
            for (int i = 0; i < listTicketCompte.Count; i++)
            {
                if (Utilisateur.recupUtilisateurPrecharge(listTicketCompte[i].idUtilisateur) == null && !listIdUtilisateurADemander.Contains(listTicketCompte[i].idUtilisateur))
                {
                    listIdUtilisateurADemander.Add(listTicketCompte[i].idUtilisateur);
                }
            }
        }
        catch (Exception)
        {
        }

        if (chargementDemandeOK)
        {

            FonctionDebug.Log("Chargement utilisateur ok: ");
            //cherche la liste des utilisateur pret 
            if (listIdUtilisateurADemander.Count > 0)
            {
                // A single request fetches every missing author, with the IDs converted to
                // strings. Null entries in the reply are not cached.
                yield return StartCoroutine(lectureUtilisateur.lancerLecture("utilisateur", FonctionGeneral.convertirListIntEnListString(listIdUtilisateurADemander)));
                try
                {
                    List<Utilisateur> listNewUtilisateur = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(lectureUtilisateur.recupTableauJson());

                    for (int i = 0; i < listNewUtilisateur.Count; i++)
                    {
                        if (listNewUtilisateur[i] != null)
                        {
                            Utilisateur.ajoutNewUtilisateur(listNewUtilisateur[i]);
                        }
                    }
                }
                catch (Exception erreur)
                {
                    FonctionDebug.Log(erreur.ToString());
                }
            }
           
            // Set only after the authors are cached, so the ticket views are built with their
            // authors available.
            initOk = true;

            afficherListTicketEnFonctionDeFiltres();
        }
        
        // The banner is filled whether or not the tickets loaded.
        if (ElementCommunication.listElementCommunicationActif.Count > 0) 
        {
            bandeauCommunication.init(ElementCommunication.listElementCommunicationActif, false);
        }

        popupChargement.ClosePanel();
    }

    /// <summary>
    /// In establishment moderation or group admin, the choices are not stored, so a reload brings
    /// back the earlier values.
    /// </summary>
    void memorisationDesFiltresSelectionnes()
    {
        if (!InfoOM.moderationEtablissement && !AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            choixTicketFerme = tg_Ferme.isOn;
            choixTicketPriveOuPas = tg_PriveOuPas.isOn;
            choixPrive = tg_Prive.isOn;
            for (int i = 0; i < tg_types_ticket.Length; i++)
            {
                choixTypeTicket[i] = tg_types_ticket[i].isOn;
            }
            choixExpiration = tg_ticketExpiration.isOn;
            choixModerateur = dd_moderateurPelradex.value;
        }
    }

    /// <summary>
    /// Shows a modal message while loading, then replaces the preloaded establishment list with the
    /// result and reports how many were loaded.
    /// </summary>
    IEnumerator obtenirToutLesEtablissements()
    {
        dialog.Open("Chargement des etablissements en cours...");
        yield return StartCoroutine(lectureEtablissement.lancerLecture("etablissement" , true, ""));
        Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lectureEtablissement.recupTableauJson());
        dialog.Open("Chargement de " + Etablissement.listPreCharge.Count.ToString() + " établissements terminé !", () => { return;});
    }

    /// <summary>
    /// In moderation modes the existing views are destroyed and the filters saved before the list
    /// is filtered and sorted newest first. In other modes every account ticket is drawn unsorted
    /// and existing views are not removed first.
    /// </summary>
    public void afficherListTicketEnFonctionDeFiltres()
    {
        if (initOk)
        {
            List<Ticket> listTicketAfficher = new List<Ticket>();
            if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                suppressionTicketsAffiches();
                memorisationDesFiltresSelectionnes();
                listTicketAfficher = obtenirListTicketFiltree();
                //ticket trié par date
                FonctionDebug.Log("ticket place par date ");
                classerPlusAuMoinsRecent(listTicketAfficher);
            }
            else
            {
                listTicketAfficher = listTicketCompte;
            }
            afficheNombreDeTicket.text = "nb ticket: " + listTicketAfficher.Count.ToString();
            // With type toggle 5 on, at most the first 100 tickets are drawn, in list order.
            // Otherwise all are drawn from last to first, so the list's last ticket becomes the
            // first child.
            if (tg_types_ticket[5].isOn)
            {
                FonctionDebug.Log("affiche ticket telechargement");
                int x = 0;
                while (x < listTicketAfficher.Count)
                {
                    if (x >= 100)
                        break;
                    GameObject afficheurTicket = (GameObject)Instantiate(Resources.Load("Ti_AfficheurTicket", typeof(GameObject)));
                    afficheurTicket.transform.SetParent(supportTickets.transform, false);
                    afficheurTicket.GetComponent<Ti_AfficheurTicket>().init(listTicketAfficher[x], afficheurToutesNoteTicket, true);
                    x++;
                }
            }
            else
            {
                for (int i = listTicketAfficher.Count - 1; i >= 0; i--)
                {

                    GameObject afficheurTicket = (GameObject)Instantiate(Resources.Load("Ti_AfficheurTicket", typeof(GameObject)));
                    afficheurTicket.transform.SetParent(supportTickets.transform, false);
                    afficheurTicket.GetComponent<Ti_AfficheurTicket>().init(listTicketAfficher[i], afficheurToutesNoteTicket, false);
                }
            }
          
        }

        
    }

        public void clicRetourAide()
    {
        // Establishment or group moderation and group admin are tested before plain moderation, so
        // they take priority when both are set.
        if (InfoOM.moderationEtablissement || InfoOM.moderationGroupement || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
        }
        else if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else
        {
            SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
        }
    }
    public void clicRetourGestionTicketGlobal()
    {
        if (InfoGeneral.enModeration)
        {
            // Clears the establishment context before reloading. The reload then reads every
            // ticket, unless group moderation or group admin is still set.
            InfoOM.moderationEtablissement = false;
            Ti_AfficherToutNoteTicket.dansGestionTicketGlobal = false;
            InfoOM.etablissementEnModeration = null;
            Etablissement.etablissementActuel = null;
            SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
        }
    }
    #endregion

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so removing children inside this loop
    /// does not disturb the iteration.
    /// </summary>
    void suppressionTicketsAffiches()
    {
        foreach(object ticketAffiche in supportTickets.transform)
        {
            Destroy(((Transform)ticketAffiche).gameObject);
        }
    }

    List<Ticket> obtenirListTicketFiltree()
    {
        List<Ticket> listTicket = new List<Ticket>();
        // When both private and public tickets are wanted, the private toggle is greyed out and
        // ignored by the test below.
        if (tg_PriveOuPas.isOn)
        {
            tg_Prive.interactable = false;
        }
        else
        {
            tg_Prive.interactable = true;
        }
        for (int i = 0; i < listTicketCompte.Count; i++)
        {
            // A ticket passes only if its privacy matches, unless both are wanted, and if its
            // closed state equals the toggle. Open and closed tickets are never shown together.
            if ( tg_PriveOuPas.isOn || tg_Prive.isOn == listTicketCompte[i].privePelradex)
            {
                if (tg_Ferme.isOn == listTicketCompte[i].ferme)
                {
                    if ((listTicketCompte[i].idTypeTicket -1 < tg_types_ticket.Length && tg_types_ticket[listTicketCompte[i].idTypeTicket - 1].isOn) || (tg_ticketExpiration.isOn && listTicketCompte[i].idTypeTicket == 3))
                    {
                        // Dropdown value v above 0 keeps only tickets whose preloaded
                        // establishment has, as referent, the contact ID at position v - 1 of the
                        // contact list. Tickets of establishments not preloaded are dropped.
                        if (dd_moderateurPelradex.value == 0 || (Etablissement.recupEtablissementPrecharge(listTicketCompte[i].idEtablissement) != null && Etablissement.recupEtablissementPrecharge(listTicketCompte[i].idEtablissement).idReferentPelradex == Utilisateur.toutIdContactPelradex[dd_moderateurPelradex.value-1]))
                        {
                            //gestion specifique Expiration
                            if (listTicketCompte[i].idTypeTicket == 3)
                            {
                                if (tg_ticketExpiration.isOn && listTicketCompte[i].sujet.Contains("Expiration"))
                                {
                                    listTicket.Add(listTicketCompte[i]);
                                }
                                if (tg_types_ticket[2].isOn && !listTicketCompte[i].sujet.Contains("Expiration"))
                                {
                                    listTicket.Add(listTicketCompte[i]);
                                }
                            }
                            else
                            {
                                  listTicket.Add(listTicketCompte[i]);
                            }
                        }
                    }
                }
            }
        }
   
        return listTicket;
    }


    /// <summary>
    /// Sorts in place with adjacent moves, newest first. Example with [Jan, Mar] at position 1: Jan
    /// is older, so Mar is inserted at 0 to give [Mar, Jan, Mar], the copy at 2 is removed, and the
    /// next check finds nothing older, so the loop ends.
    /// </summary>
    void classerPlusAuMoinsRecent(List<Ticket> inListTicket)
    {
        int pointeurEchangePossible = 1;
        while (pointeurEchangePossible < inListTicket.Count)
        {
            if (precedantPlusVieux(inListTicket, pointeurEchangePossible))
            {
                // Inserting first shifts the current ticket to index p + 1, which is why that
                // index is removed and not p. Strict comparison leaves equal dates in their order.
                inListTicket.Insert(pointeurEchangePossible - 1, inListTicket[pointeurEchangePossible]);
                inListTicket.RemoveAt(pointeurEchangePossible+1);
                if (pointeurEchangePossible > 1)
                {
                    pointeurEchangePossible--;
                }
            }
            else
            {
                pointeurEchangePossible++;
            }
        }
    }

    /// <summary>
    /// The compared date depends on the mode: due date in moderation with toggle 5 off, first
    /// emission date with it on, and last emission date when neither moderation nor group admin is
    /// active.
    /// </summary>
    bool precedantPlusVieux(List<Ticket> inListTicket, int inPointer)
    {
        if ((InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours) && !tg_types_ticket[5].isOn)
        {
            return DateFiltre.date1StrictementPlusAncienne(inListTicket[inPointer - 1].dateEcheance, inListTicket[inPointer].dateEcheance);
        }
        if ((InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours) && tg_types_ticket[5].isOn)
        {
            return DateFiltre.date1StrictementPlusAncienne(inListTicket[inPointer - 1].datePremiereEmission, inListTicket[inPointer].datePremiereEmission);
        }
        return DateFiltre.date1StrictementPlusAncienne(inListTicket[inPointer - 1].dateDerniereEmission, inListTicket[inPointer].dateDerniereEmission);
    }
    


}

/// <summary>
/// Records one past usage of an animation for an establishment. Gazette entries use user ID -2 and
/// a fixed 60 minutes, so they can be told apart from sessions.
/// </summary>
[System.Serializable]
public class AncienneUtilisation
{
    public int idAnimation = -1;
    public DateFiltre dateAnimation = new DateFiltre();
    public int nbMinuteAnimation;
    public int idUtilisateur = -1;
    public const int nbMinuteMoyenUtilisation = 31;
    public const int ID_UTILISATEUR_GAZETTE = -2;

    public AncienneUtilisation()
    {
        idAnimation = -1;
        dateAnimation = new DateFiltre();
        nbMinuteAnimation = 0;
    }
    public AncienneUtilisation(int inIdGazette, DateFiltre inDateParutionGazette)
    {
        idAnimation = inIdGazette;
        idUtilisateur = ID_UTILISATEUR_GAZETTE;
        nbMinuteAnimation = 60;
        dateAnimation = DateFiltre.copierDate(inDateParutionGazette);
    }
    public AncienneUtilisation(UtilisationAnimation inUtilisationAnimation)
    {
        idAnimation = inUtilisationAnimation.idAnimation;
        idUtilisateur = inUtilisationAnimation.idUtilisateur;
        dateAnimation = DateFiltre.copierDate(inUtilisationAnimation.dateAnimation);
        HeureFiltre heureDebut = inUtilisationAnimation.heureDebutAnimation;
        HeureFiltre heureFin = inUtilisationAnimation.heureFinAnimation;
        // Duration in minutes from the start and end times. 14:50 to 16:10 gives 2*60 - 40 = 80. A
        // negative result, such as 23:30 to 00:15, falls back to 31, and anything over 120 is
        // capped at 120.
        int nbMinute = ((heureFin.heure - heureDebut.heure) * 60) + (heureFin.minute - heureDebut.minute);
        if (nbMinute < 0)
        {
            nbMinuteAnimation = nbMinuteMoyenUtilisation;
        } else if (nbMinute > 120)
        {
            nbMinuteAnimation = 120;
        }
        else
        {
            nbMinuteAnimation = nbMinute;
        }
    }
    public bool vraiUtilisation()
    {
        // Sessions shorter than 5 minutes do not count as real use.
        if (nbMinuteAnimation < 5)
        {
            return false;
        }
        return true;
    }
}
/// <summary>
/// Groups the past usages of one establishment, with helpers to add sessions and gazettes and to
/// derive statistics from them.
/// </summary>
[System.Serializable]
public class ListAncienneUtilisation
{
    public int idEtablissement = -1;
    public List<AncienneUtilisation> listAncienneUtilisationAnimation = new List<AncienneUtilisation>();

    public ListAncienneUtilisation()
    {
        idEtablissement = -1;
        listAncienneUtilisationAnimation = new List<AncienneUtilisation>();
    }
    /// <summary>
    /// Appends one converted entry per recent usage without checking for entries already present,
    /// so calling it twice duplicates them.
    /// </summary>
    static public void ajoutListUtilisationRecentAListUtilisationAncienne(ListAncienneUtilisation inListAncienneUtilisation, List<UtilisationAnimation> inListUtilisation)
    {
        for (int i = 0; i < inListUtilisation.Count;i++)
        {
            AncienneUtilisation newAncienneUtilisation = new AncienneUtilisation(inListUtilisation[i]);
            inListAncienneUtilisation.listAncienneUtilisationAnimation.Add(newAncienneUtilisation);
        }
    }
    /// <summary>
    /// Linear search that skips null slots and returns null when no list has this establishment ID.
    /// </summary>
    static public ListAncienneUtilisation recupListAncienneUtilisationVsIdEtablissement(int inIdEtablissement, List<ListAncienneUtilisation> inListAncienneUilisation)
    {
        for (int i = 0; i < inListAncienneUilisation.Count; i++)
        {
            if (inListAncienneUilisation[i] != null && inListAncienneUilisation[i].idEtablissement == inIdEtablissement)
            {
                return inListAncienneUilisation[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the latest usage date, or null for an empty list. It returns the entry's own
    /// DateFiltre object, not a copy, and on equal dates the earliest entry is kept.
    /// </summary>
    public DateFiltre recupDateDerniereUtilisation()
    {
        DateFiltre dateDerniereUtilisation = null;
        if(listAncienneUtilisationAnimation.Count == 0)
        {
            return null;
        }
        dateDerniereUtilisation = listAncienneUtilisationAnimation[0].dateAnimation;
        for (int i = 0; i < listAncienneUtilisationAnimation.Count; i++)
        {
            if (DateFiltre.date1StrictementPlusAncienne(dateDerniereUtilisation, listAncienneUtilisationAnimation[i].dateAnimation))
            {
                dateDerniereUtilisation = listAncienneUtilisationAnimation[i].dateAnimation;
            }
        }
        return dateDerniereUtilisation;
    }
    public int recupNbUtilisation2Mois()
    {
        int nbUtilisation = 0;
        if (listAncienneUtilisationAnimation.Count == 0)
        {
            return 0;
        }
        for (int i = 0; i < listAncienneUtilisationAnimation.Count; i++)
        {
            // Counts entries less than 60 days before today that lasted more than 5 minutes.
            if (DateFiltre.jourDate1MoinDate2(DateFiltre.dateAujourdhui, listAncienneUtilisationAnimation[i].dateAnimation) < 60 && listAncienneUtilisationAnimation[i].nbMinuteAnimation > 5)
            {
                nbUtilisation++;
            }
        }
        return nbUtilisation;
    }

    /// <summary>
    /// Adds one gazette entry for each gazette of this establishment not already recorded. Gazettes
    /// missing from the preloaded list are skipped, and the ID list grows as it goes, so an ID
    /// repeated in the input is added once.
    /// </summary>
    public void majAvecGazetteEditable(List<GazetteEtablissement> inListGazetteEtablissement)
    {
        List<int> listIdGazetteDejaCompter = recupListIdGazetteDejaUtilise();
        for (int i = 0; i < inListGazetteEtablissement.Count; i++)
        {
            if (inListGazetteEtablissement[i] != null && inListGazetteEtablissement[i].IDetablissement == idEtablissement)
            {
                if (!listIdGazetteDejaCompter.Contains(inListGazetteEtablissement[i].IDgazettePelradex))
                {
                    Gazette gaz = Gazette.recupDansListePreCharge(inListGazetteEtablissement[i].IDgazettePelradex);
                    if (gaz != null)
                    {
                        listAncienneUtilisationAnimation.Add(new AncienneUtilisation(gaz.ID, gaz.dateParution));
                        listIdGazetteDejaCompter.Add(inListGazetteEtablissement[i].IDgazettePelradex);

                    }
                }
            }
        }
    }
    /// <summary>
    /// Same merge as majAvecGazetteEditable, but it keeps the statistics whose establishment list
    /// contains this establishment.
    /// </summary>
    public void majAvecGazettePelradex(List<StatGazettePelradex> inListStatGazette)
    {
        List<int> listIdGazetteDejaCompter = recupListIdGazetteDejaUtilise();
        for (int i = 0; i < inListStatGazette.Count; i++)
        {
            if (!listIdGazetteDejaCompter.Contains(inListStatGazette[i].idGazette) && inListStatGazette[i].listIdEtablissement.Contains(idEtablissement))
            {
                Gazette gaz = Gazette.recupDansListePreCharge(inListStatGazette[i].idGazette);
                if (gaz != null)
                {
                    listAncienneUtilisationAnimation.Add(new AncienneUtilisation(gaz.ID, gaz.dateParution));
                    listIdGazetteDejaCompter.Add(gaz.ID);

                }
            }
        }
    }
    /// <summary>
    /// Distinct IDs of the gazette entries, told apart by user ID -2, which the two merges use to
    /// avoid adding a gazette twice.
    /// </summary>
    public List<int> recupListIdGazetteDejaUtilise()
    {
        List<int> listIdGazetteDejaCompter = new List<int>();
        for (int i = 0; i < listAncienneUtilisationAnimation.Count; i++)
        {
            if (listAncienneUtilisationAnimation[i].idUtilisateur == AncienneUtilisation.ID_UTILISATEUR_GAZETTE)
            {
                if (!listIdGazetteDejaCompter.Contains(listAncienneUtilisationAnimation[i].idAnimation))
                {
                    listIdGazetteDejaCompter.Add(listAncienneUtilisationAnimation[i].idAnimation);
                }
            }
        }
        return listIdGazetteDejaCompter;
    }
}
/// <summary>
/// Holds the recent usages of one establishment, so that the content already played can be
/// collected.
/// </summary>
[System.Serializable]
public class ListDerniereUtilisation
{
    public int idEtablissement = -1;
    public List<UtilisationAnimation> list50derniereUtilisation = new List<UtilisationAnimation>();

    public ListDerniereUtilisation()
    {
        idEtablissement = -1;
        list50derniereUtilisation = new List<UtilisationAnimation>();
    }
    public ListDerniereUtilisation(int inIdEtablissement)
    {
        idEtablissement = inIdEtablissement;
        list50derniereUtilisation = new List<UtilisationAnimation>();
    }
    public static ListDerniereUtilisation recupListDerniereUtilisationVsIdEtablissement(int inIdEtablissement, List<ListDerniereUtilisation> inList)
    {
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i].idEtablissement == inIdEtablissement)
            {
                return inList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Flattens the content IDs of every stored usage, then those of the current usage, keeping
    /// duplicates and skipping null usages or null lists.
    /// </summary>
    public List<int> recupListContenusDejaJoues(UtilisationAnimation inUtilisationActuelle)
    {
        List<int> listContenus = new List<int>();
        for (int i = 0; i < list50derniereUtilisation.Count; i++)
        {
            if (list50derniereUtilisation[i] != null && list50derniereUtilisation[i].listContenuJoue != null)
            {
                for (int j = 0; j < list50derniereUtilisation[i].listContenuJoue.Count; j++)
                {
                    listContenus.Add(list50derniereUtilisation[i].listContenuJoue[j]);
                }
            }
        }
        if (inUtilisationActuelle != null && inUtilisationActuelle.listContenuJoue != null)
        {
            for (int i = 0; i < inUtilisationActuelle.listContenuJoue.Count; i++)
            {
                listContenus.Add(inUtilisationActuelle.listContenuJoue[i]);
            }
        }

        return listContenus;
    }


}
