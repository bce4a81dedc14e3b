/*
 * Statistics board for the current group, with two coroutines started together in Start. The first
 * reads all tickets of the group's establishments, then lists open request tickets and draws a
 * 12-month bar chart of download tickets (type 6). The second reads the group's public and private
 * animations and questions, then the public ones for group id -1, adds any unknown animation to
 * the preloaded AnimationAutomate cache, writes the creation counts and finally shows the latest
 * comments. Both share popupChargement and each closes it when it ends, while the second also
 * reopens it after its question reads, so what the user sees depends on which one finishes first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AG_BoardStat : MonoBehaviour
{
    public GameObject supportTicketsDemande;
    public GameObject supportGraphiqueTelechargement;
    public Ca_AfficherToutCommentaires afficheurToutCommentaire;
    public Ti_AfficherToutNoteTicket afficheurToutesNoteTicket;

    public Text affichageGeneralStatTelechargement;
    public Text affichageGeneralStatCreation;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private List<Ticket> listTicketGroupement;

    private LectureListTicketVsListIdEtablissementBDD lectureTicket;
    private LectureAnimationFiltreeBDD lectureAnimationModeration;
    private LectureQuestionGroupementBDD lectureQuestionGroupement;

    /// <summary>
    /// Cap on the request tickets drawn by afficherLesTicketsDemande, counted after filtering.
    /// </summary>
    private const int nbMaxTicketAffiche = 50;


    // Start is called before the first frame update
    void Start()
    {
        lectureAnimationModeration = this.gameObject.AddComponent<LectureAnimationFiltreeBDD>();
        lectureQuestionGroupement = this.gameObject.AddComponent<LectureQuestionGroupementBDD>();
        popupChargement.Open();

        // Removes ticket views left under the container before lectureTickets instantiates new
        // ones.
        suppressionTicketsAffiches();


        lectureTicket = this.gameObject.AddComponent<LectureListTicketVsListIdEtablissementBDD>();
        // Both coroutines run at the same time but use separate reader components, so their reads
        // do not overwrite each other's results.
        StartCoroutine(lectureTickets());

        StartCoroutine(chargementAnimationQuestionAfficheStatCreationGroupement());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
    }

    public void clicRapportActivite()
    {
        Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
        for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
        {
            Mc_GenererRapportDactivite.listEtablissementPourRapport.Add(Etablissement.listPreCharge[i]);
        }
        SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
    }

    /// <summary>
    /// Counts download tickets (idTypeTicket 6). Slot k of the 12-slot table holds tickets first
    /// emitted k months before today's month, so slot 0 is the current month; tickets older than 11
    /// months or dated in a later month only add to the total.
    /// </summary>
    public void afficherStatTelechargement()
    {
        int nbTotalTelechargement = 0;
        int nbTelechargementAujourdhui = 0;
        affichageGeneralStatTelechargement.text = "";
        const int nbMois = 12;
        int[] tabStatTelechargement = new int[nbMois];
        int i;
        for(i = 0; i < tabStatTelechargement.Length; i++)
        {
            tabStatTelechargement[i] = 0;
        }
        int plusGrandplusTelechargement;
        int nbMoisDiff;
        for (i = listTicketGroupement.Count - 1; i >= 0 ; i--)
        {
            if(listTicketGroupement[i].idTypeTicket == 6)
            {
                // Month difference ignoring days, e.g. today 3/2024 and first emission 11/2023
                // give (2024-2023)*12 + (3-11) = 4, so the ticket lands in slot 4.
                nbMoisDiff = (DateFiltre.dateAujourdhui.annee - listTicketGroupement[i].datePremiereEmission.annee) * 12 + (DateFiltre.dateAujourdhui.mois - listTicketGroupement[i].datePremiereEmission.mois);
                if(nbMoisDiff >= 0 && nbMoisDiff< nbMois)
                {
                    tabStatTelechargement[nbMoisDiff]++;
                    // Only tickets inside the window are tested for today, which loses nothing
                    // because a ticket emitted today always has a difference of 0.
                    if(DateFiltre.verifDateEgale(DateFiltre.dateAujourdhui, listTicketGroupement[i].datePremiereEmission))
                    {
                        nbTelechargementAujourdhui++;
                    }
                }
                nbTotalTelechargement++;
            }
        }

        // The largest monthly count scales the bars; it stays 0 when no download falls in the
        // window, and the height formula guards that case.
        plusGrandplusTelechargement = 0;
        for (i = 0; i < tabStatTelechargement.Length; i++)
        { 
            if (tabStatTelechargement[i] > plusGrandplusTelechargement)
            {
                plusGrandplusTelechargement = tabStatTelechargement[i];
            }
        }

        //Affichage sous forme de graphique
        for(i = tabStatTelechargement.Length-1; i>= 0 ; i--)
        {
            // Bars are created from slot 11 down to slot 0, so the oldest month is added first and
            // the current month last under the chart container.
            DateFiltre localStatDate = new DateFiltre();
            // Since i is at most 11, the month can drop to -10 at worst, so a single +12 wrap and
            // one year back suffice, e.g. today March 2024 with i = 4 gives 3 - 4 = -1, then 11
            // and 2023.
            localStatDate.mois = DateFiltre.dateAujourdhui.mois - i;
            if(localStatDate.mois <= 0)
            {
                localStatDate.mois += 12;
                localStatDate.annee = DateFiltre.dateAujourdhui.annee-1;
            }
            else
            {
                localStatDate.annee = DateFiltre.dateAujourdhui.annee;
            }


            GameObject currentObjectBarre = Instantiate(Resources.Load("DisplayStatGraphique"), supportGraphiqueTelechargement.transform) as GameObject;
            // The year is shown as two digits by subtracting 2000, e.g. 2023 gives 23, stacked
            // under the month.
            currentObjectBarre.transform.Find("date").GetComponent<Text>().text = localStatDate.mois.ToString() + "\n/\n"+(localStatDate.annee-2000).ToString();
            // Height is proportional to the busiest month, up to 330, e.g. 4 downloads with a
            // maximum of 10 give 330 * 4 / 10 = 132; the float literal keeps the division from
            // truncating.
            float hauteurJauge = plusGrandplusTelechargement > 0 ? 330f * tabStatTelechargement[i] / plusGrandplusTelechargement : 0f;
            currentObjectBarre.transform.Find("Jauge").GetComponent<RectTransform>().sizeDelta = new Vector2(20f, hauteurJauge);
            currentObjectBarre.transform.Find("nbTelechargement").GetComponent<Text>().text = tabStatTelechargement[i].ToString();

        }

        // Slot 0 of the table is the current month.
        affichageGeneralStatTelechargement.text = "Aujourd'hui : " + nbTelechargementAujourdhui.ToString() + "\n\n Mois en cours : " + tabStatTelechargement[0] + "\n\n Total : " + nbTotalTelechargement;
    }

    private void afficherLesTicketsDemande()
    {
        int i;
        int nbTicketAffichee = 0;
        // Walks from the end of the list sorted by Ticket.classerPlusAuMoinsRecent toward its
        // start, and stops once 50 tickets have been shown.
        for (i = listTicketGroupement.Count - 1; i >= 0 && nbTicketAffichee < nbMaxTicketAffiche; i--)
        {

            if (listTicketGroupement[i].ferme == false)
            {
                // Only open tickets are shown: type 5 always, and types 1, 2, 8 and 9 only when
                // privePelradex is false.
                if(listTicketGroupement[i].idTypeTicket == 5 || ((listTicketGroupement[i].idTypeTicket == 1 || listTicketGroupement[i].idTypeTicket == 2 || listTicketGroupement[i].idTypeTicket == 8 || listTicketGroupement[i].idTypeTicket == 9 ) && listTicketGroupement[i].privePelradex == false))
                {

                    // The prefab is parented with worldPositionStays set to false, so it takes the
                    // container's layout instead of keeping its world coordinates.
                    GameObject currentObjectTicket = Instantiate(Resources.Load("Ti_AfficheurTicket", typeof(GameObject))) as GameObject;
                    currentObjectTicket.transform.SetParent(supportTicketsDemande.transform, false);
                    currentObjectTicket.GetComponent<Ti_AfficheurTicket>().init(listTicketGroupement[i], afficheurToutesNoteTicket, false);
                    nbTicketAffichee++;
                }
            }
        }
            

    }

    IEnumerator lectureTickets()
    {
        yield return 0;
        bool chargementDemandeOK = true;

        // Requests the tickets of every establishment id of the group, converted to strings for
        // the reader.
        yield return StartCoroutine(lectureTicket.lancerLecture("tickets", FonctionGeneral.convertirListIntEnListString(Groupement.groupementActuel.listIdEtablissement)));

        try
        {
            // Ticket.listPreCharge is assigned from its own parsing call rather than from
            // listTicketGroupement, which is the list sorted and displayed below.
            listTicketGroupement = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            Ticket.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            // Reading the first subject makes an empty result throw and fall into the error
            // dialog, so a group with no tickets shows neither the ticket list nor the chart.
            string testVerif = listTicketGroupement[0].sujet;

        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            chargementDemandeOK = false;
            dialog.Open("Impossible de charger les tickets.", delegate () {});
        }

        if (chargementDemandeOK == true)
        {
            FonctionDebug.Log("Chargement utilisateur ok: ");
            // Sorted before display because both display methods rely on the list order, and
            // afficherLesTicketsDemande reads from its end up to the cap.
            Ticket.classerPlusAuMoinsRecent(listTicketGroupement);
            afficherLesTicketsDemande();
            afficherStatTelechargement();
        }
        // Closed whatever the outcome, even though the other coroutine may still be loading.
        popupChargement.ClosePanel();
    }

    private void suppressionTicketsAffiches()
    {
        //Suppression des objets affichées
        foreach (Transform child in supportTicketsDemande.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    IEnumerator chargementAnimationQuestionAfficheStatCreationGroupement()
    {
        List<AnimationAutomate> listAnimationPublic = new List<AnimationAutomate>();
        List<AnimationAutomate> listAnimationPrivees = new List<AnimationAutomate>();
        List<QuestionEnLigne> listQuestionPublic = new List<QuestionEnLigne>();
        List<QuestionEnLigne> listQuestionPrivees = new List<QuestionEnLigne>();

        //Anim groupement
        yield return StartCoroutine(lectureAnimationModeration.lancerLecture("anim_automate", true, true, true, Groupement.groupementActuel.ID)); //Lire les animations
        // A failed or empty parse clears this list and leaves the category at zero instead of
        // stopping the board.
        try
        {
            listAnimationPublic = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimationModeration.recupTableauJson());
            string testVerif = listAnimationPublic[0].nom;
        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            listAnimationPublic.Clear();
        }
        for (int i = 0; i < listAnimationPublic.Count; i++)
        {
            // Only animations whose ID is not yet in the preloaded cache are added, so coming back
            // to this screen does not insert duplicates.
            if (AnimationAutomate.recupAnimationAutomatePrecharge(listAnimationPublic[i].ID) == null)
            {
                AnimationAutomate.ajoutNewAnimationAutomate(listAnimationPublic[i]);
            }
        }

        //Chargement des animation privee
        yield return StartCoroutine(lectureAnimationModeration.lancerLecture("anim_automate", false, true, false, Groupement.groupementActuel.ID)); //Lire les animations
        try
        {
            listAnimationPrivees = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimationModeration.recupTableauJson());
            string testVerif = listAnimationPrivees[0].nom;
        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            listAnimationPrivees.Clear();
        }
        for (int i = 0; i < listAnimationPrivees.Count; i++)
        {
            if (AnimationAutomate.recupAnimationAutomatePrecharge(listAnimationPrivees[i].ID) == null)
            {
                AnimationAutomate.ajoutNewAnimationAutomate(listAnimationPrivees[i]);
            }
        }

        //Question a public groupement
        yield return StartCoroutine(lectureQuestionGroupement.lancerLecture("questions", true, true, true, Groupement.groupementActuel.ID));
        // The helper fills listQuestionPublic in place and is handed the dialog and popup; a false
        // result is only logged.
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions groupement", lectureQuestionGroupement.recupTableauJson(), listQuestionPublic, dialog, popupChargement) == false)
        {
            FonctionDebug.Log("Pas de question public groupement");
        }
        // Reopened after each helper call that received the popup, so the panel shows again before
        // the next read.
        popupChargement.Open();

        //Questions privees groupement
        yield return StartCoroutine(lectureQuestionGroupement.lancerLecture("questions", true, true, false, Groupement.groupementActuel.ID));
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions groupement", lectureQuestionGroupement.recupTableauJson(), listQuestionPrivees, dialog, popupChargement) == false)
        {
            FonctionDebug.Log("Pas de question privees groupement");
        }
        popupChargement.Open();

        // The group totals add public and private counts; the group id -1 coroutine then appends
        // its lines with +=, so this assignment must happen first.
        affichageGeneralStatCreation.text = "Animations groupement : " + (listAnimationPublic.Count + listAnimationPrivees.Count).ToString() + "\n\nQuestions groupement : " + (listQuestionPublic.Count + listQuestionPrivees.Count);
        // Awaited, so the group id -1 figures and the comments are added before this coroutine
        // closes the popup.
        yield return StartCoroutine(chargementAnimationQuestionAfficheStatCreationPelradex());

        popupChargement.ClosePanel();
    }


    /// <summary>
    /// Runs the same reads as the group coroutine but with group id -1 and public items only;
    /// missing animations again go into the preloaded cache.
    /// </summary>
    IEnumerator chargementAnimationQuestionAfficheStatCreationPelradex()
    {
        List<AnimationAutomate> listAnimationPublic = new List<AnimationAutomate>();
        List<QuestionEnLigne> listQuestionPublic = new List<QuestionEnLigne>();

        //Anim Pelradex
        yield return StartCoroutine(lectureAnimationModeration.lancerLecture("anim_automate", true, true, true, -1)); //Lire les animations
        try
        {
            listAnimationPublic = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimationModeration.recupTableauJson());
            string testVerif = listAnimationPublic[0].nom;
        }
        catch (Exception e)
        {
            FonctionDebug.Log(e.ToString());
            listAnimationPublic.Clear();
        }
        for (int i = 0; i < listAnimationPublic.Count; i++)
        {
            if (AnimationAutomate.recupAnimationAutomatePrecharge(listAnimationPublic[i].ID) == null)
            {
                AnimationAutomate.ajoutNewAnimationAutomate(listAnimationPublic[i]);
            }
        }


        //Question Pelradex
        yield return StartCoroutine(lectureQuestionGroupement.lancerLecture("questions", true, true, true, -1));
        if (FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>("Questions public pelradex", lectureQuestionGroupement.recupTableauJson(), listQuestionPublic, dialog, popupChargement) == false)
        {
            FonctionDebug.Log("Pas de question public groupement");
        }
        popupChargement.Open();

        affichageGeneralStatCreation.text += "\n\nAnimations Pelradex : " + listAnimationPublic.Count.ToString() + "\n\nQuestions Pelradex : " + listQuestionPublic.Count;


        // Comments are displayed last, after every count has been written.
        afficheurToutCommentaire.affichageDes100DernierCommentaires();
    }
}
