/*
 * Referral panel. init decides which referral button is shown, and the panel collects a referee's
 * name, email, establishment and town before a server component sends a referral email. A running
 * challenge that supplies its own button, title and message texts replaces the defaults with its
 * challenge button. Otherwise the standard button shows only for an online client establishment
 * that is not under a client group, and team members get it whenever the challenge button is
 * hidden. At send time, the active button picks the challenge or standard email and the thank-you
 * message, so init must run before the panel is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ABO_Parrainage : MonoBehaviour
{
    public GameObject boutonParrainageClassique;
    public GameObject boutonParrainageDefi;
    public Text texteBoutonParrainageDefi;
    /// <summary>
    /// Inspector switch. When it is false the standard button never shows, not even for team
    /// members.
    /// </summary>
    public bool parrainageClassiquePossible;
    public GameObject ensembleVisible;
    public Text titreParrainage;
    public Text messageParrainage;
    public Text textCheckAccepter;

    public InputField nomPrenomFilleul;
    public InputField affichageCodeParrainage;
    public InputField emailDuFilleul;
    public InputField etablissementFilleul;
    public InputField villeFilleul;
    public Toggle conditionEnvoiMail;

    envoyerEmailBDD scriptEnvoyerEmailBDD;

    public DialogueModaleLauncher dialog;

    const string titreParrainageDefaut = "Bienvenue cher parrain !";

    /// <summary>
    /// Default texts, restored by init on each call before any challenge texts override them.
    /// </summary>
    const string messageParrainageDefaut = "Bénéficiez d'un mois d'abonnement gratuit en recommandant l'application Pelradex à un.e animateur.trice ! Indiquez l'établissement, l'adresse email professionnelle et le nom de la personne à qui vous souhaitez faire connaître l'application Pelradex. Il ou elle recevra toutes les informations pour télécharger l'application et bénéficier d'une période d'essai. \r\n" +
   "Si votre filleul souscrit à Pelradex, vous gagnerez un mois d'abonnement gratuit à l'application (décalage de votre fin d'engagement dans la limite de 5 mois par an). ";

    const string texteCheckAccepterDefaut = "J'accepte d'envoyer à ce contact un email communiquant mon nom, avec un code de parrainage pour lui recommander l'application Pelradex. ";
    const string texteCheckAccepterDefi = "J'accepte d'envoyer à ce contact un email communiquant mon nom, avec un code de parrainage pour lui recommander les défis de Pelradex. ";

    void Awake()
    {
        boutonParrainageClassique.SetActive(false);
        boutonParrainageDefi.SetActive(false);
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init()
    {
        titreParrainage.text = titreParrainageDefaut;
        messageParrainage.text = messageParrainageDefaut;
        textCheckAccepter.text = texteCheckAccepterDefaut;

        // The null check comes first so the other tests never read a null challenge. All three
        // challenge texts must be non-empty, and the challenge must be neither flagged finished
        // nor past its end date.
        if (DefiPelradex.defiEnCours != null && DefiPelradex.defiEnCours.messageParrainage != "" && DefiPelradex.defiEnCours.titreParrainage != "" && DefiPelradex.defiEnCours.textBoutonParrainage != "" && !DefiPelradex.defiEnCours.termine && !DateFiltre.date1StrictementPlusAncienne( DefiPelradex.defiEnCours.dateFin, DateFiltre.dateAujourdhui ) )
        {

            boutonParrainageClassique.SetActive(false);
            boutonParrainageDefi.SetActive(true);

            texteBoutonParrainageDefi.text = DefiPelradex.defiEnCours.textBoutonParrainage;
            titreParrainage.text = DefiPelradex.defiEnCours.titreParrainage;
            messageParrainage.text = DefiPelradex.defiEnCours.messageParrainage;

            textCheckAccepter.text = texteCheckAccepterDefi;

        }
        else if (parrainageClassiquePossible && !InfoMC.sessionHorsLigne && Etablissement.etablissementActuel != null && Etablissement.etablissementActuel.estClient() && !(Groupement.groupementActuel != null && Groupement.groupementActuel.facturation.estClient()))
        {

            // The standard referral is reached only with the inspector switch on, an online
            // session, and a current establishment that is a client. The current group, if any,
            // must not itself be billed as a client.
            boutonParrainageClassique.SetActive(true);
            boutonParrainageDefi.SetActive(false);
        }
        else
        {
            boutonParrainageClassique.SetActive(false);
            boutonParrainageDefi.SetActive(false);
        }

        

        // Team members get the standard button even offline or for non-client establishments,
        // unless the challenge button is showing.
        if(parrainageClassiquePossible && !boutonParrainageDefi.activeSelf && AccesAppli.membreEquipePelradex())
        {
            boutonParrainageClassique.SetActive(true);
        }
    }

    public void clicBoutonParrainage()
    {
        emailDuFilleul.text = "";
        nomPrenomFilleul.text = "";
        etablissementFilleul.text = "";
        villeFilleul.text = "";
        conditionEnvoiMail.isOn = false;
        // The form is reset each time it opens, including the consent toggle. The code is E
        // followed by the current establishment ID, e.g. ID 1234 gives E1234, so a current
        // establishment is required.
        affichageCodeParrainage.text = "E" + Etablissement.etablissementActuel.ID.ToString();

        ensembleVisible.SetActive(true);
    }

    public void updateCodeParrainage()
    {
        affichageCodeParrainage.text = "E" + Etablissement.etablissementActuel.ID.ToString();
    }

    public void clicEnvoyerParrainage()
    {

        // Sending needs every text field filled, an @ in the email and consent given. Otherwise
        // the first failing check, in the order email, consent, other fields, picks the message.
        if( nomPrenomFilleul.text != "" && etablissementFilleul.text != "" && villeFilleul.text != "" && emailDuFilleul.text.Contains("@") && conditionEnvoiMail.isOn)
        {
            // Spaces are removed from the email only; the other fields are sent as typed.
            string localEmailFilleul = emailDuFilleul.text.Replace(" ", "");
            StartCoroutine(envoyerMailParrainage(localEmailFilleul));
        }
        else if (!emailDuFilleul.text.Contains("@"))
        {
            dialog.Open("Veuillez entrer l'email de votre filleul.", () => { return; });
        }
        else if (!conditionEnvoiMail.isOn)
        {
            dialog.Open("Veuillez accepter les conditions du parrainage.", () => { return; });
        }
        else
        {
            dialog.Open("Veuillez remplir tous les champs.", () => { return; });
        }

    }

    IEnumerator envoyerMailParrainage(string inEmailFieul)
    {

        // The email component is created on the first send and reused for later ones.
        if (scriptEnvoyerEmailBDD == null)
        {
            scriptEnvoyerEmailBDD = gameObject.AddComponent<envoyerEmailBDD>();
        }


        // The challenge button, if active at send time, selects the challenge email. The thank-you
        // dialog closes the panel only after the request coroutine has finished.
        if (boutonParrainageDefi.activeSelf)
        {
            yield return StartCoroutine(scriptEnvoyerEmailBDD.envoyerEmailParrainageDefi(nomPrenomFilleul.text, inEmailFieul, Utilisateur.utilisateurActuel.contact.email, affichageCodeParrainage.text, Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom, etablissementFilleul.text, villeFilleul.text, Etablissement.etablissementActuel.raisonSocial));

            dialog.Open("Merci parrain !\nNous vous tiendrons au courant si votre filleul souscrit aux défis de Pelradex. ", () => { ensembleVisible.SetActive(false); return; });

        }
        else
        {
            yield return StartCoroutine(scriptEnvoyerEmailBDD.envoyerEmailParrainageClassique(nomPrenomFilleul.text, inEmailFieul, Utilisateur.utilisateurActuel.contact.email, affichageCodeParrainage.text, Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom, etablissementFilleul.text, villeFilleul.text, Etablissement.etablissementActuel.raisonSocial));

            dialog.Open("Merci parrain !\nVous bénéficierez d'un mois gratuit si votre filleul souscrit à l'application dans un délai de 6 mois. ", () => { ensembleVisible.SetActive(false); return; });
        }


    }
}
