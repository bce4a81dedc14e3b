/*
 * Builds a subscription banner. A caller runs afficherBandeauRenouvellement, which picks one
 * billing situation in priority order: the establishment's hour package, a group hour package, an
 * active trial, a trial not yet started, or a client with a precise commitment end date. It then
 * writes the matching text and may show the renew button and a modal. For an establishment hour
 * package it starts a coroutine that merges recent usage with gazette usage tables, loading those
 * tables once through the LectureBDD component added in Awake, then shows the hours left or
 * overspent. clicVoirDevisRenouvellement reads the RelanceClient flags that the banner pass
 * refreshes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ABO_Renouvellement : MonoBehaviour
{
    /// <summary>
    /// Banner label, blanked in Awake so nothing shows until afficherBandeauRenouvellement runs.
    /// </summary>
    public Text texteBandeauRenouvellement;
    /// <summary>
    /// Renew button, hidden in Awake and shown only in the three reminder states of the
    /// subscribed-client case.
    /// </summary>
    public GameObject boutonRenouvellementAbonnement;

    /// <summary>
    /// When true, hour-package banners and the plain subscribed-until text are suppressed, leaving
    /// only reminder states; trial messages are still shown.
    /// </summary>
    public bool urgentSeulement;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    /// <summary>
    /// Reader created in Awake and reused for every table load in the hour-package coroutine.
    /// </summary>
    LectureBDD lireTableBDD;


    void Awake()
    {
        texteBandeauRenouvellement.text = "";
        boutonRenouvellementAbonnement.SetActive(false);

        // Added as a component so its lancerLecture coroutines can run; it must exist before the
        // hour-package coroutine starts.
        lireTableBDD = gameObject.AddComponent<LectureBDD>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void afficherBandeauRenouvellement()
    {
        // Branch order is the priority: the establishment's own hour package wins over a group
        // package, which wins over trial states, which win over a paid subscription.
        if (Etablissement.etablissementActuel.facturation.forfaitHeure == true)
        {

            if (urgentSeulement == true)
            {
                texteBandeauRenouvellement.text = "";
                return;
            }

            // Remaining hours need server data, so the banner text is filled in later by the
            // coroutine, not before this method returns.
            StartCoroutine(affichageTempsRestantForfaitHeure());

        }
        else if (Groupement.groupementActuel != null &&  Groupement.groupementActuel.facturation.forfaitHeure == true)
        {
            if (urgentSeulement == true)
            {
                texteBandeauRenouvellement.text = "";
                return;
            }

            // Group packages show a fixed label with no hour count.
            texteBandeauRenouvellement.text = "Forfait heure groupe";
        }
        else if (InfoEU.espaceUtilisateur.compteEssaiActif == true)
        {
            // An active trial sets the banner and also opens a modal with an empty callback every
            // time the banner is refreshed.
            texteBandeauRenouvellement.text = "Vous êtes actuellement en version d'essai jusqu'au "+Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit.recupDateTexte();

            dialog.Open("Vous êtes actuellement en version d'essai jusqu'au " + Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit.recupDateTexte(), () => { });

        }

        else if (DateFiltre.verifDateChoisi(Utilisateur.utilisateurActuel.dateDebutCompteGratuit) == true &&
            DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, Utilisateur.utilisateurActuel.dateDebutCompteGratuit) == true)
        {
            // Reached only when the trial start date is valid and today is strictly before it, so
            // the trial is scheduled but not yet active.
            texteBandeauRenouvellement.text = "Votre période d'essai commencera le "+Utilisateur.utilisateurActuel.dateDebutCompteGratuit.recupDateTexte();

            dialog.Open("Votre période d'essai commencera le " + Utilisateur.utilisateurActuel.dateDebutCompteGratuit.recupDateTexte(), () => { });
        }
        else if (AccesAppli.estClient() == true &&
            Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis != null &&
            DateFiltre.verifDateChoisi(Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis) == true)
        {
            // This case needs a client with a non-null, valid commitment end date; the null test
            // runs before verifDateChoisi.
            if (urgentSeulement == true)
            {
                texteBandeauRenouvellement.text = "";
            }
            else
            {
                texteBandeauRenouvellement.text = "Vous êtes abonné jusqu'au " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte();
            }

            // Refreshes the RelanceClient flags read just below and later by
            // clicVoirDevisRenouvellement; they are tested in this order and only the first true
            // one applies.
            RelanceClient.calculSiEnAttenteDeRenouvellementOuRetartDePaiement();

            if(RelanceClient.enAttenteRenouvellement == true)
            {
                texteBandeauRenouvellement.text = "Votre abonnement s'arrêtera le " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte();
                boutonRenouvellementAbonnement.SetActive(true);
                // Pending renewal and late payment open the quote dialog at once, while the
                // quote-available state only shows the button and waits for a click.
                clicVoirDevisRenouvellement();
            }
            else if(RelanceClient.enRetardDePaiement == true)
            {
                texteBandeauRenouvellement.text = "Vous n'êtes plus abonné depuis le " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte();
                boutonRenouvellementAbonnement.SetActive(true);
                clicVoirDevisRenouvellement();
            }
            else if(RelanceClient.devisRenouvellementAccessible == true)
            {
                texteBandeauRenouvellement.text = "Votre abonnement expire le " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte();
                boutonRenouvellementAbonnement.SetActive(true);
            }
            else
            {
                // No reminder: the button is hidden and the text stays as set above, which is
                // empty when urgentSeulement is true.
                boutonRenouvellementAbonnement.SetActive(false);
            }


        }
        else
        {
            // Fallback for every other situation: no banner and no button.
            texteBandeauRenouvellement.text = "";
            boutonRenouvellementAbonnement.SetActive(false);
        }
    }


    /// <summary>
    /// Builds a usage list for the current establishment, adds gazette usage to it, and shows paid
    /// hours minus hours used since the hour-contract start.
    /// </summary>
    IEnumerator affichageTempsRestantForfaitHeure()
    {
        ListAncienneUtilisation localListAncienneUtilisationEtablissement = new ListAncienneUtilisation();
        localListAncienneUtilisationEtablissement.idEtablissement = Etablissement.etablissementActuel.ID;
        localListAncienneUtilisationEtablissement.listAncienneUtilisationAnimation = new List<AncienneUtilisation>();
        // Seeds the list with the recent usages kept in the local history before any gazette data
        // is merged.
        ListAncienneUtilisation.ajoutListUtilisationRecentAListUtilisationAncienne(localListAncienneUtilisationEtablissement, HistoriqueUtilisation.dernierHistorique.listUtilisations);



        // The shared preloaded lists act as a cache: the server read happens only while the list
        // is empty, so later calls reuse it.
        if (GazetteEtablissement.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireTableBDD.lancerLecture("gazette_etablissement", false, ""));

            // If storing the JSON fails, the list is emptied, which also makes the next call read
            // the table again.
            if(FonctionGeneral.tentativeEnregistrementJSONDansList("gazette editable",lireTableBDD.recupTableauJson(),GazetteEtablissement.listPreCharge,dialog,popupChargement) == false)
            {
                GazetteEtablissement.listPreCharge.Clear();
            }

            // The gazette catalogue is loaded here too when still empty; the list is replaced by
            // one built from the JSON.
            if (Gazette.listPreCharge.Count == 0)
            {
                Gazette.listPreCharge.Clear();
                yield return StartCoroutine(lireTableBDD.lancerLecture("gazette", false, ""));
                Gazette.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Gazette>(lireTableBDD.recupTableauJson());
            }
        }

        localListAncienneUtilisationEtablissement.majAvecGazetteEditable(GazetteEtablissement.listPreCharge);


        // Same cache-or-load pattern, this time for the gazette usage statistics table.
        if (StatGazettePelradex.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireTableBDD.lancerLecture("utilisation_gazette", false, ""));

            if (FonctionGeneral.tentativeEnregistrementJSONDansList("stat gazette", lireTableBDD.recupTableauJson(), StatGazettePelradex.listPreCharge, dialog, popupChargement) == false)
            {
                StatGazettePelradex.listPreCharge.Clear();
            }

            if (Gazette.listPreCharge.Count == 0)
            {
                Gazette.listPreCharge.Clear();
                yield return StartCoroutine(lireTableBDD.lancerLecture("gazette", false, ""));
                Gazette.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Gazette>(lireTableBDD.recupTableauJson());
            }
        }

        localListAncienneUtilisationEtablissement.majAvecGazettePelradex(StatGazettePelradex.listPreCharge);

        // Used hours are counted from the hour-contract start date to today.
        float nbHeureUtilisationActuel = OM_LectureNBHeureUilisation.recupNbHeureUtilisationEtablissement(localListAncienneUtilisationEtablissement, Etablissement.etablissementActuel.facturation.dateDebutContratForfaitHeure,
            DateFiltre.dateAujourdhui);

        // Example: 20 paid and 12.5 used gives 7.50, shown as remaining; 20 paid and 23.25 used
        // gives -3.25, shown as 3.25 hours over. Exactly zero still uses the remaining wording.
        float resteHeurePayees = (Etablissement.etablissementActuel.facturation.nbHeureTotalPayee - nbHeureUtilisationActuel);

        if ( resteHeurePayees>= 0)
        {
            texteBandeauRenouvellement.text = "Il reste "+ resteHeurePayees.ToString("0.00")+ " heures sur votre forfait.";
            
        }
        else
        {
            texteBandeauRenouvellement.text = "Vous avez déjà consommé " + (-resteHeurePayees).ToString("0.00") + " heures de plus que votre forfait.";
        }
    }


    /// <summary>
    /// Opens the dialog for the first true reminder flag; its "Voir le devis" action shows the
    /// establishment's renewal quote, then a message about the browser opening. With no flag set,
    /// nothing happens.
    /// </summary>
    public void clicVoirDevisRenouvellement()
    {
        if (RelanceClient.enAttenteRenouvellement == true)
        {
            dialog.Open("Votre abonnement à l'application Pelradex s'arrêtera le " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte() +
                ". Pour renouveler votre abonnement, veuillez nous renvoyer le devis ci-dessous signé par email à " +
                "contact@editeur.example ou support@editeur.example", () =>
            {
                AG_AffichageFactureEtDevis.afficherDevisFactureEtablissement(Etablissement.etablissementActuel.ID, Etablissement.etablissementActuel.nomDevisRenouvellement);
                dialog.OpenMessageOuvertureNavigateur();
            }, "Voir le devis");
        }
        else if (RelanceClient.enRetardDePaiement == true)
        {
            dialog.Open("Vous n'êtes plus abonné à l'application Pelradex depuis le " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte() +
                ". Pour renouveler votre abonnement, veuillez nous renvoyer le devis ci-dessous signé par email à " +
                "contact@editeur.example ou support@editeur.example", () =>
                {
                    AG_AffichageFactureEtDevis.afficherDevisFactureEtablissement(Etablissement.etablissementActuel.ID, Etablissement.etablissementActuel.nomDevisRenouvellement);
                    dialog.OpenMessageOuvertureNavigateur();
                }, "Voir le devis");
        }
        else if (RelanceClient.devisRenouvellementAccessible == true)
        {
            dialog.Open("Votre abonnement à l'application Pelradex expire le " + Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis.recupDateTexte() +
               ". Pour renouveler votre abonnement, veuillez nous renvoyer le devis ci-dessous signé par email à " +
               "contact@editeur.example ou support@editeur.example", () =>
               {
                   AG_AffichageFactureEtDevis.afficherDevisFactureEtablissement(Etablissement.etablissementActuel.ID, Etablissement.etablissementActuel.nomDevisRenouvellement);
                   dialog.OpenMessageOuvertureNavigateur();
               }, "Voir le devis");
        }
    }
}
