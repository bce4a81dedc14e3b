/*
 * Builds an admin statistics board in one pass at startup. It loads establishments if the shared
 * cache is empty, then fetches every ticket. From that ticket list it fills three panels: open
 * tickets of selected types, a 24-month sign-up histogram with day and month totals, and a count
 * of client, trial and inactive accounts. It then refreshes the latest comments. Loading runs as
 * nested coroutines, so each read finishes before its JSON is parsed, and afficherLesStats relies
 * on listTicket having been filled by lectureTickets first. The remaining buttons switch scenes,
 * or hand a filtered establishment list to the activity report scene through a static field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BoardStat : MonoBehaviour {

    public GameObject supportTicketsDemande;
    public Ti_AfficherToutNoteTicket afficheurToutesNoteTicket;
    public Text resumeInscription;
    public Text resumeCompte;
    public GameObject supportGraphiqueInscription;

    public Ca_AfficherToutCommentaires afficheurToutCommentaire;

    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Filled once by lectureTickets and read by every display method, so it stays empty until the
    /// server read succeeds.
    /// </summary>
    private List<Ticket> listTicket = new List<Ticket>();
    /// <summary>
    /// Added in Start as a component on this GameObject, because its read is a coroutine it runs
    /// itself.
    /// </summary>
    private LectureListTicketBDD lectureTicket;
    private LectureListUtilisateurBDD lectureUtilisateur;
    /// <summary>
    /// Only created when the establishment cache is empty.
    /// </summary>
    private LectureBDD lectureEtablissement;

    /// <summary>
    /// Upper bound on the ticket displays instantiated by afficherLesTicketsDemande.
    /// </summary>
    private const int nbTicketAfficheParCase = 100;
    /// <summary>
    /// Delay in seconds that lanceTimer waits before reloading this scene.
    /// </summary>
    private const int nbSecondRafraichissement = 180;

    void Awake()
    {

    }


    // Use this for initialization
    void Start ()
    {

        // The loading popup stays up until lectureTickets closes it, on success or failure.
        popupChargement.Open();
        lectureTicket = gameObject.AddComponent<LectureListTicketBDD>();
        lectureUtilisateur = gameObject.AddComponent<LectureListUtilisateurBDD>();

        StartCoroutine(lectureTickets());        

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    IEnumerator lectureTickets()
    {
        

        bool chargementDemandeOK = true;

        // Establishments are read only when the static cache is empty, so a scene reload reuses
        // the earlier list.
        if (Etablissement.listPreCharge.Count == 0)
        {
            lectureEtablissement = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(obtenirToutLesEtablissements());
        }

        // Every filter argument is -1. The reply is kept inside lectureTicket and read back
        // through recupTableauJson.
        yield return StartCoroutine(lectureTicket.lancerLecture("tickets",-1,-1,-1,-1,-1,-1,-1));

        try
        {           
            listTicket = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            // The same JSON array also fills the static Ticket.listPreCharge.
            Ticket.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            // Reading the first subject throws when the parsed list is empty, which sends an empty
            // result to the catch branch and its error dialog.
            string test = listTicket[0].sujet;
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            chargementDemandeOK = false;
            dialog.Open("Impossible de charger les tickets.", () => { });
        }

        if (chargementDemandeOK)
        {

            FonctionDebug.Log("Chargement utilisateur ok: "); 

            afficherLesStats();
        }

        // Runs on both paths, so the popup closes whether or not the tickets loaded.
        popupChargement.ClosePanel();

    }

    IEnumerator obtenirToutLesEtablissements()
    {
        // The dialog stays up for the whole read and closes once the reply is parsed into
        // Etablissement.listPreCharge.
        dialog.Open("Chargement des etablissements en cours...");
        yield return StartCoroutine(lectureEtablissement.lancerLecture("etablissement", true, ""));

        Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lectureEtablissement.recupTableauJson());
        dialog.ClosePanel();
    }

    IEnumerator lanceTimer()
    {
        // After the delay the scene reloads, which reruns Start and the full load.
        yield return new WaitForSeconds(BoardStat.nbSecondRafraichissement);
        SceneControllerLauncher.loadByName("BoardStat");
    }

    public void afficherLesStats()
    {
        // Existing ticket displays are cleared first, so a second call does not stack new ones
        // next to the old.
        suppressionTicketsAffiches();
        afficherLesTicketsDemande();
        afficherStatInscription();
        afficherStatCompte();
        afficheurToutCommentaire.affichageDes100DernierCommentaires();
    }

    //
    // **************************     Ecran tickets      ******************************
    public void afficherLesTicketsDemande()
    {
        int nbTicketAffiche = 0;

        List<Ticket> listTicketDemande = new List<Ticket>();

        // Keeps open tickets only: type 5 always, and types 1, 2, 8 and 9 only when their private
        // flag is off; any other type is dropped.
        for (int i = 0; i < listTicket.Count; i++)
        {
            if (!listTicket[i].ferme)
            {
                if (listTicket[i].idTypeTicket == 5)
                {
                    listTicketDemande.Add(listTicket[i]);
                    continue;
                }

                if ((listTicket[i].idTypeTicket == 1 || listTicket[i].idTypeTicket == 2 || listTicket[i].idTypeTicket == 8 || listTicket[i].idTypeTicket == 9)  && !listTicket[i].privePelradex)
                {
                    listTicketDemande.Add(listTicket[i]);
                    continue;
                }               
            }
        }

        // Sorting happens before the cap, so the cut keeps the entries at the end of the sorted
        // list.
        Ticket.classerPlusAuMoinsRecent(listTicketDemande);

        // Walks from the last index down and stops after nbTicketAfficheParCase items; with 150
        // tickets, indices 149 down to 50 are shown and 0 to 49 are left out.
        for (int i = listTicketDemande.Count-1; nbTicketAffiche < nbTicketAfficheParCase && i>=0; i--)
        {
            nbTicketAffiche++;
            // Each display is loaded from the Resources prefab and parented with
            // worldPositionStays false, so it takes the container's layout.
            GameObject nouvTicket = Instantiate(Resources.Load("Ti_AfficheurTicket", typeof(GameObject))) as GameObject;
            nouvTicket.transform.SetParent(supportTicketsDemande.transform, false);
            nouvTicket.GetComponent<Ti_AfficheurTicket>().init(listTicketDemande[i],afficheurToutesNoteTicket,false);
        }
    }

    //
    // **************************     Ecran inscription      ******************************
    public void afficherStatInscription()
    {
        // Subjects already counted inside the 24-month window; a later ticket with the same
        // subject is logged as a duplicate and skipped.
        List<string> listUtilisateurDejaVu = new List<string>();
        // Index 0 is the current month and index 23 is 23 months back.
        int[] listNbInscriptionDepuis24mois = new int[24];
        for (int i= 0;i< listNbInscriptionDepuis24mois.Length; i++)
        {
            listNbInscriptionDepuis24mois[i] = 0;
        }

        int nbInscriptionCeJour = 0;
        int nbInscriptionCeMois = 0;
        int nbInscriptionDepuisLesDenier24Mois = 0;

        int diffAvecMois;
        int iTemp;
        int maxInscription;

        // Only type 3 tickets count, and only if the first note contains the account-creation text
        // or the subject starts with the sign-up prefix; listNotes[0] is read for every type 3
        // ticket, so each needs at least one note.
        for (int i = listTicket.Count-1 ;  i >= 0; i--)
        {
            if (listTicket[i].idTypeTicket == 3 && (listTicket[i].listNotes[0].note.Contains("Création du compte") || listTicket[i].sujet.StartsWith("Inscription: ")))
            {
                if (!listUtilisateurDejaVu.Contains(listTicket[i].sujet))
                {
                    // Whole months between today and the first emission; a ticket from month 11 of
                    // last year, seen in month 3, gives 12 + (3 - 11) = 4 and lands in index 4.
                    diffAvecMois = ((DateFiltre.dateAujourdhui.annee - listTicket[i].datePremiereEmission.annee) * 12 + (DateFiltre.dateAujourdhui.mois - listTicket[i].datePremiereEmission.mois));
                    // Tickets dated in the future, or 24 or more months back, are ignored and are
                    // not marked as seen.
                    if (diffAvecMois >= 0 && diffAvecMois < listNbInscriptionDepuis24mois.Length)
                    {
                        listUtilisateurDejaVu.Add(listTicket[i].sujet);
                        listNbInscriptionDepuis24mois[diffAvecMois]++;
                        if (DateFiltre.verifDateEgale(DateFiltre.dateAujourdhui,listTicket[i].datePremiereEmission))
                        {
                            nbInscriptionCeJour++;
                        }
                        if (DateFiltre.dateAujourdhui.mois == listTicket[i].datePremiereEmission.mois && DateFiltre.dateAujourdhui.annee == listTicket[i].datePremiereEmission.annee)
                        {
                            nbInscriptionCeMois++;
                        }
                        nbInscriptionDepuisLesDenier24Mois++;
                    }
                }
                else
                {
                    FonctionDebug.Log("Ticket utilisateur " + listTicket[i].idUtilisateur.ToString() + " doublon");
                }
            }
        }

        resumeInscription.text = "Aujourd'hui : " + nbInscriptionCeJour.ToString() + "\n\n Mois en cours : " + nbInscriptionCeMois.ToString() + "\n\n Les 24 derniers mois : " + nbInscriptionDepuisLesDenier24Mois.ToString()  ;


        // Largest monthly count, used to scale the bars; it stays 0 when no month has a sign-up.
        iTemp = 0;
        for (int i = 0; i < listNbInscriptionDepuis24mois.Length; i++)
        {
            if (listNbInscriptionDepuis24mois[i]>iTemp)
            {
                iTemp = listNbInscriptionDepuis24mois[i];
            }
        }

        maxInscription = iTemp;

        // Runs from index 23 down to 0, so the oldest month's bar is created first.
        for (int i = listNbInscriptionDepuis24mois.Length-1; i >=0 ; i--)
        {

            DateFiltre dateAafficher = new DateFiltre();
            // The month label steps back i months and wraps into earlier years: in month 3, i = 5
            // gives -2, then 10 of the previous year; i = 23 gives -20, then -8, then 4 of two
            // years back.
            dateAafficher.mois = DateFiltre.dateAujourdhui.mois-i;
            if (dateAafficher.mois<=0)
            {
                dateAafficher.mois = dateAafficher.mois + 12;
                dateAafficher.annee = DateFiltre.dateAujourdhui.annee - 1;
                if (dateAafficher.mois <= 0)
                {
                    dateAafficher.mois = dateAafficher.mois + 12;
                    dateAafficher.annee = DateFiltre.dateAujourdhui.annee - 2;
                }

            }
            else
            {
                dateAafficher.annee = DateFiltre.dateAujourdhui.annee;
            }
         
               
                

            GameObject unBarreau = Instantiate(Resources.Load("DisplayStatGraphique"), supportGraphiqueInscription.transform) as GameObject;
            // The label shows the month, a slash and the year minus 2000, on separate lines.
            unBarreau.transform.Find("date").GetComponent<Text>().text = dateAafficher.mois.ToString() + "\n/\n" + (dateAafficher.annee- 2000).ToString();
            // Bar height is 330 scaled by the month's share of the maximum; with a maximum of 10,
            // a month with 4 sign-ups gets 132.
            unBarreau.transform.Find("Jauge").GetComponent<RectTransform>().sizeDelta = new Vector2(20.0f, ((330.0f * listNbInscriptionDepuis24mois[i]) / maxInscription));
            unBarreau.transform.Find("nbTelechargement").GetComponent<Text>().text =  listNbInscriptionDepuis24mois[i].ToString();


        }


    }


    public void afficherStatCompte()
    {

        // Distinct establishment IDs found under the first rule; their count is shown as clients.
        List<int> listIdEtablissement = new List<int>();
        int nbCompteExpire = 0;
        int nbCompteInactif = 0;
        Etablissement etablissementActuel;
        // Tests run in order and each user lands in at most one bucket; a user whose establishment
        // is missing skips the first two tests.
        for (int i=0;i < Utilisateur.listPreCharge.Count;i++)
        {
            etablissementActuel = Etablissement.recupEtablissementPrecharge(Utilisateur.listPreCharge[i].idEtablissement);
            // The establishment counts only when its level is between 1000 and 1500 inclusive and
            // it lists this user's ID.
            if (etablissementActuel!=null && etablissementActuel.niveauUtilisateur()>=1000 && etablissementActuel.niveauUtilisateur() <= 1500 && etablissementActuel.listIdUtilisateur.Contains(Utilisateur.listPreCharge[i].ID))
            {
                if (!listIdEtablissement.Contains(etablissementActuel.ID))
                {
                    listIdEtablissement.Add(etablissementActuel.ID);
                }
                continue;
            }

            // Level 0 or below with a set free-account due date counts in nbCompteExpire when
            // either date test passes; otherwise the user falls through to the next test.
            if (etablissementActuel!=null && etablissementActuel.niveauUtilisateur() <= 0 && DateFiltre.verifDateChoisi(Utilisateur.listPreCharge[i].dateEcheanceCompteGratuit))
            {
                if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, Utilisateur.listPreCharge[i].dateEcheanceCompteGratuit) || !DateFiltre.differenceDate(DateFiltre.dateAujourdhui,Utilisateur.listPreCharge[i].dateEcheanceCompteGratuit))
                {
                    nbCompteExpire++;
                    continue;
                }                
            }

            // Any remaining user with a set due date counts as inactive, whatever the
            // establishment.
            if (DateFiltre.verifDateChoisi(Utilisateur.listPreCharge[i].dateEcheanceCompteGratuit))
            {
                nbCompteInactif++;
            }
            
        }


        resumeCompte.text = listIdEtablissement.Count.ToString() + " clients  /  " + nbCompteExpire.ToString() +" comptes d'essai  /  "+ nbCompteInactif.ToString() + " comptes inactifs";
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    public void clicActualiserNoteEtCommentaire()
    {
        afficheurToutCommentaire.affichageDes100DernierCommentaires();
    }

    public void clicRapportActivite()
    {
        StartCoroutine(recupEtablissementClientEtGoRapport());
    }

    IEnumerator recupEtablissementClientEtGoRapport()
    {
        popupChargement.Open("Chargement des établissements clients pour le rapport d'activité...");
        // One frame is yielded so the popup is drawn before the loop runs.
        yield return null;

        // The report scene reads this static list after the scene switch, so it is cleared and
        // refilled here with client establishments whose level is below 10001.
        Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
        for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
        {
            if (Etablissement.listPreCharge[i].estClient() && Etablissement.listPreCharge[i].niveauUtilisateur() < 10001)
            {
                Mc_GenererRapportDactivite.listEtablissementPourRapport.Add(Etablissement.listPreCharge[i]);
            }
        }
   
        SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
    }

    private void suppressionTicketsAffiches()
    {

        // Destroy takes effect at the end of the frame, so the children remain until then.
        foreach (Transform enfant in supportTicketsDemande.transform)
        {
            Destroy(enfant.gameObject);
        }

    }

}
