/*
 * Shows the active CGS page by page and records the user's acceptance. Validating requires the
 * acceptance toggle. A user whose ID is -1 goes through registration: a ticket is written and the
 * user is created. Then either a first-password email is sent or, in moderation or group admin
 * mode, the user is attached to the establishment under moderation and a welcome text is prepared.
 * Any other user gets the signed CGS version saved and a closed signature ticket written, and then
 * the toolbox scene loads. Server results are read from the shared InfoMC.retourServer right after
 * each call, so these steps must run one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Mc_SignerCGS : MonoBehaviour
{
    public Text afficheNomCGS;
    public GameObject afficheurTextePage;
    public GameObject supportAfficheurTextePage;

    public Toggle tgAccepteCGS;
    public Toggle tgAccepteOffrePelradex;

    public GameObject objetBoutonValider;
    public GameObject objetBoutonRetour;

    public RectTransform rectViewPort;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public InputField mailAenvoyer;

    private Mc_ModifierUtilisateurBDD modifUtilisateurBDD;
    private AjoutModifierTicketBDD ajouterTicketInscription;
    private Mc_ModifierUtilisateurBDD modifierUtilisateur;
    private Mc_ModifierMdpUtilisateurBDD modifierMdpUtilisateur;
    private Mc_MdpUtilisateurOublierBDD reititMdpUtilisatOublier;
    private Mc_CreerNouvelUtilisateurBDD inscrireUtilisateur;
    private Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;

    private void Awake()
    {
        // Hides the page template so that only the clones made in afficherCGSactif show.
        afficheurTextePage.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        mailAenvoyer.gameObject.SetActive(false);

        // Each database helper is a component added to this object, and the coroutines below call
        // into these instances.
        modifUtilisateurBDD = this.gameObject.AddComponent(typeof(Mc_ModifierUtilisateurBDD)) as Mc_ModifierUtilisateurBDD;
        ajouterTicketInscription = this.gameObject.AddComponent(typeof(AjoutModifierTicketBDD)) as AjoutModifierTicketBDD;
        modifierUtilisateur = this.gameObject.AddComponent(typeof(Mc_ModifierUtilisateurBDD)) as Mc_ModifierUtilisateurBDD;
        modifierMdpUtilisateur = this.gameObject.AddComponent(typeof(Mc_ModifierMdpUtilisateurBDD)) as Mc_ModifierMdpUtilisateurBDD;
        reititMdpUtilisatOublier = this.gameObject.AddComponent(typeof(Mc_MdpUtilisateurOublierBDD)) as Mc_MdpUtilisateurOublierBDD;
        ajoutModifEtablissementBDD = this.gameObject.AddComponent(typeof(Mc_AjoutModifEtablissementBDD)) as Mc_AjoutModifEtablissementBDD;
        inscrireUtilisateur = this.gameObject.AddComponent(typeof(Mc_CreerNouvelUtilisateurBDD)) as Mc_CreerNouvelUtilisateurBDD;

        // The acceptance toggle always starts off, while the offers toggle is preloaded from the
        // current user's stored choice.
        tgAccepteCGS.isOn = false;
        tgAccepteOffrePelradex.isOn = Utilisateur.utilisateurActuel.propoComPelradex;

        // With no active CGS, no page is laid out and the name text stays as set in the scene.
        if (CGS.dernierActif != null)
            StartCoroutine(afficherCGSactif());

        rectViewPort.sizeDelta = new Vector2(1, 1); 
    }

    private IEnumerator afficherCGSactif()
    {
        popupChargement.Open("Chargement CGS...");
        yield return null;

        afficheNomCGS.text = CGS.dernierActif.nom;

        // Pages stack downward. Each one is placed at the template's y plus the running offset,
        // and then the offset drops by its height plus a 25 margin. With heights 300 and 200, the
        // pages land at 0 and -325, the offset ends at -550, and the container grows by 550.
        float offsetPageTexte = 0;
        float margeEntrePage = 25;
        for (int i = 0; i < CGS.dernierActif.listPages.Count; i++)
        {
            GameObject tempAfficheurTextePage = Instantiate(afficheurTextePage, supportAfficheurTextePage.transform) as GameObject;       
            tempAfficheurTextePage.SetActive(true);
            tempAfficheurTextePage.GetComponent<Text>().text = CGS.dernierActif.listPages[i];

            Vector3 tempPosi = tempAfficheurTextePage.GetComponent<RectTransform>().localPosition;
            tempAfficheurTextePage.GetComponent<RectTransform>().localPosition = new Vector3(tempPosi.x, tempPosi.y + offsetPageTexte, tempPosi.z);
            // Waits one frame before reading the page height, so that size changes made during
            // that frame are included.
            yield return null;
            offsetPageTexte -= tempAfficheurTextePage.GetComponent<RectTransform>().sizeDelta.y + margeEntrePage;
        }
        Vector2 tempSizeDelta = supportAfficheurTextePage.GetComponent<RectTransform>().sizeDelta;
        // Subtracting the negative offset enlarges the container height by the total stacked
        // height.
        supportAfficheurTextePage.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSizeDelta.x, tempSizeDelta.y - offsetPageTexte);

        popupChargement.ClosePanel();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clicValider()
    {
        // Nothing is saved unless the acceptance toggle is on; otherwise a dialog asks the user to
        // accept first.
        if (tgAccepteCGS.isOn)
        {
            // An ID of -1 takes the registration path, and any other ID only records the
            // signature.
            if (Utilisateur.utilisateurActuel.ID == -1)
            {
                StartCoroutine(gererInscription());
            }
            else
            {
                StartCoroutine(enregistrementSignatureUtilisateur());
            }
        }
        else
        {
            dialog.Open("Vous devez d'abord accepter les conditions générales de services.", () => { });
        }
    }

    public void clicRetour()
    {
        // Uses the same -1 test as clicValider: unregistered users return to the registration form
        // and all others go to login.
        if (Utilisateur.utilisateurActuel.ID == -1)
        {
            SceneControllerLauncher.loadByName("Mc_frmInscription");
        }
        else
        {
            SceneControllerLauncher.loadByName("Mc_Login");
        }
    }

    public void clicRetourModeration()
    {
        // The button does nothing outside moderation or group admin mode.
        if (InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
        }
    }

    public void clicVoirCgsPDF()
    {
        if (CGS.dernierActif != null)
        {
            // Opens the PDF link in the system browser and then shows the browser notice dialog.
            Application.OpenURL(CGS.dernierActif.lienPDF);
            dialog.OpenMessageOuvertureNavigateur();
        }
        else
        {
            dialog.Open("Problème de récupération des CGS. Veuillez redémarrer Pelradex.", () => { });
        }
    }

    //enregistrement du check de la signature des sgc par l'utilisateur
    private IEnumerator enregistrementSignatureUtilisateur()
    {
        popupChargement.Open();
        if (CGS.dernierActif != null)
        {
            // Stores the version of the displayed CGS as the one signed. Partner offers are always
            // set off here, while the other offers flag follows the toggle.
            Utilisateur.utilisateurActuel.versionCgsSigne = CGS.dernierActif.version;
            Utilisateur.utilisateurActuel.propoComPelradex = tgAccepteOffrePelradex.isOn;
            Utilisateur.utilisateurActuel.propoComPartenaire = false;
            // The user update runs first, then the ticket is written, then the scene loads.
            yield return modifUtilisateurBDD.envoyerModifUtilisateurBDD(Utilisateur.utilisateurActuel, "utilisateur");

            yield return StartCoroutine(genererTicketSignatureCGS());

            SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
        }
        else
        {
            dialog.Open("Problème de récupération des CGS. Veuillez redémarrer Pelradex.", () => { });
        }
    }

    private IEnumerator genererTicketSignatureCGS()
    {
        // The ticket is created already closed, unlike the registration ticket in
        // gererInscription, which stays open.
        Ticket tempTicket = new Ticket();
        NoteTicket tempNote = new NoteTicket();
        tempNote.date.mettreAaujourdhui();
        tempNote.note = "Signature CGS '" + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + Utilisateur.utilisateurActuel.contact.email + ") '  (" + Utilisateur.utilisateurActuel.idEtablissement.ToString() + ")";  
        tempNote.idEmmetteur = Utilisateur.utilisateurActuel.ID;
        tempNote.modeDeContact = "Appli Pelradex";
        tempNote.privePelradex = true;
        tempTicket.listNotes.Add(tempNote);
        tempTicket.idEtablissement = Utilisateur.utilisateurActuel.idEtablissement;
        tempTicket.sujet = "Signature CGS: " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom;
        tempTicket.ferme = true;
        tempTicket.idUtilisateur = Utilisateur.utilisateurActuel.ID; //envoie l'ID de l'utilisateur qui signe
        tempTicket.privePelradex = true;
        tempTicket.idTypeTicket = 3;
        tempTicket.idContactPelradex = 8;
        tempTicket.datePremiereEmission.mettreAaujourdhui();
        tempTicket.dateDerniereEmission.mettreAaujourdhui();
        tempTicket.dateEcheance.mettreAaujourdhui(1);
        yield return StartCoroutine(ajouterTicketInscription.ecrireDansBDD("tickets", tempTicket, 0));
    }

    //remplissage global des case BDD à l'inscription
    private IEnumerator gererInscription()
    {
        popupChargement.Open();
        yield return null;

        // A user created while an establishment is under moderation is tied to it, but only when
        // that establishment exists and has a real ID rather than -1.
        if (InfoOM.etablissementEnModeration != null && InfoOM.etablissementEnModeration.ID != -1)
        {
            Utilisateur.utilisateurActuel.idEtablissement = InfoOM.etablissementEnModeration.ID;
        }

        //creation ticket
        Ticket tempTicket = new Ticket();
        NoteTicket tempNote = new NoteTicket();
        tempNote.date.mettreAaujourdhui();
        // The registration note also carries the phone number and job title, which the signature
        // note leaves out.
        tempNote.note = "Inscription : '" + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + Utilisateur.utilisateurActuel.contact.email + " / " + Utilisateur.utilisateurActuel.contact.telephone + ") ' " + Utilisateur.utilisateurActuel.contact.fonction + " (etablissement : " + Utilisateur.utilisateurActuel.idEtablissement.ToString() + ")";
        tempNote.idEmmetteur = Utilisateur.utilisateurActuel.ID;
        tempNote.modeDeContact = "Appli Pelradex";
        tempNote.privePelradex = true;
        tempTicket.listNotes.Add(tempNote);
        tempTicket.idEtablissement = Utilisateur.utilisateurActuel.idEtablissement;
        tempTicket.sujet = "Inscription: " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom;
        // Left open, unlike the signature ticket.
        tempTicket.ferme = false;
        tempTicket.idUtilisateur = Utilisateur.utilisateurActuel.ID; //envoie l'ID du nouvel utilisateur...
        tempTicket.privePelradex = true;
        tempTicket.idTypeTicket = 3;
        tempTicket.idContactPelradex = 8;
        tempTicket.datePremiereEmission.mettreAaujourdhui();
        tempTicket.dateDerniereEmission.mettreAaujourdhui();
        tempTicket.dateEcheance.mettreAaujourdhui(1);
        // The ticket is written before the user record is created in InscriptionDansBdd.
        yield return StartCoroutine(ajouterTicketInscription.ecrireDansBDD("tickets", tempTicket, 0));

        //envoi utilisateur en BDD
        yield return StartCoroutine(InscriptionDansBdd());
        // Closes the loading popup once registration returns. The establishment update that
        // registration starts in moderation mode is not awaited.
        popupChargement.ClosePanel();
    }

    public IEnumerator InscriptionDansBdd()
    {
        // Both branches leave versionCgsSigne at 0. Moderation mode differs only by forcing the
        // offers flag off instead of reading the toggle.
        if (!InfoGeneral.enModeration)
        {
            Utilisateur.utilisateurActuel.versionCgsSigne = 0;
            Utilisateur.utilisateurActuel.propoComPartenaire = false;
            Utilisateur.utilisateurActuel.propoComPelradex = tgAccepteOffrePelradex.isOn;
        }
        else
        {
            Utilisateur.utilisateurActuel.versionCgsSigne = 0;
            Utilisateur.utilisateurActuel.propoComPartenaire = false;
            Utilisateur.utilisateurActuel.propoComPelradex = false;
        }

        yield return StartCoroutine(inscrireUtilisateur.envoyerUtilisateurBDD(Utilisateur.utilisateurActuel, "utilisateur"));
        // Cleared before each attempt so that a previous duplicate-email message does not linger
        // after a later result.
        InfoMC.emailExistDeja = "";
        // A reply such as {"ID":12,...} has "ID" at index 2, after the brace and the quote, which
        // marks a created user; any other text is treated as a non-success reply.
        if (InfoMC.retourServer.IndexOf("ID") == 2)  // On verifie que l'email n'existe pas deja dans la base de donnee
        {
            // The current user is replaced by the server's copy, which carries the new ID used for
            // the email and the establishment link below.
            Utilisateur.utilisateurActuel = JsonUtility.FromJson<Utilisateur>(InfoMC.retourServer);

            if (!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                // Only the email is filled in; the two other login fields are empty strings.
                Mc_ObjetLogin tempObjetLogin = new Mc_ObjetLogin(Utilisateur.utilisateurActuel.contact.email, "", "");

                // Asks the server script to email the first password, then shows a message whose
                // OK button loads either the admin scene or the login scene.
                yield return StartCoroutine(reititMdpUtilisatOublier.envoyerEmailUtilisateur(tempObjetLogin, InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/premierMdpBienvenueBDD.php"));

                if (Mc_AdminEtablissement.dansAdminEtablissement)
                {
                    dialog.Open("Le nouveau compte a été créé, le mot de passe a été envoyé par email. Ce message peut mettre plusieurs minutes à arriver, pensez à vérifier les courriers indésirables.", () => { SceneControllerLauncher.loadByName("Mc_AdminEtablissement"); return; });
                }
                else
                {
                    dialog.Open("Votre compte a été créé, vous pouvez maintenant vous connecter avec le mot de passe que vous avez reçu dans votre boîte email. Ce message peut mettre plusieurs minutes à arriver, pensez à vérifier vos courriers indésirables.", () => { SceneControllerLauncher.loadByName("Mc_Login"); return; });
                }
            }
            else  // eviter le deconnexion qui renvoie sur l'acceuil moderation et non sur la creation d'etablissement
            {
                // Started without yield, so this coroutine returns at once and the establishment
                // update runs on its own.
                StartCoroutine(modifEtablissementEtAfficheMDP());
            }
        }
        else if (InfoMC.retourServer == "mail existe")
        {
            // This exact reply means the email is already in use, and the message is also kept in
            // InfoMC.emailExistDeja.
            InfoMC.emailExistDeja = "Cet email est associé à un compte qui existe déjà.";
            dialog.Open("Cet email est associé à un compte qui existe déjà.", () => { });
        }
        else
        {
            // Retry reruns only this user creation, not the ticket written by gererInscription.
            dialog.Open("Nous avons rencontré un problème lors du traitement de votre demande.", () => { StartCoroutine(InscriptionDansBdd()); }, "Réessayer", () => { }, "Annuler");
        }
    }


    //pour l'affichage du message en moderation lors de l'inscription
    private IEnumerator modifEtablissementEtAfficheMDP()
    {
        // The new user's ID is appended to the establishment under moderation before the
        // establishment is saved.
        InfoOM.etablissementEnModeration.listIdUtilisateur.Add(Utilisateur.utilisateurActuel.ID);
        yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(InfoOM.etablissementEnModeration, "etablissement"));
        if (InfoMC.retourServer == "modifie")
        {
            FonctionDebug.Log("etablissement modifie");
            // On success, a prefilled welcome text containing the email and the provisional
            // password is shown in an editable input field.
            mailAenvoyer.gameObject.SetActive(true);
            mailAenvoyer.text = "Bonjour " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom
                + ",\n\nSuite à notre conversation, votre compte a bien été créé sur la plateforme Pelradex. Vous bénéficiez dès aujourd'hui d'une période d'essai de 30 jours sans engagement."
                + "\nPour cela, téléchargez Pelradex sur : http://www.editeur-appli.example/telecharger-lapplication/"
                + "\n\nUne fois téléchargé vous pourrez vous connecter avec votre email et votre mot de passe provisoire :"
                + "\n- email : " + Utilisateur.utilisateurActuel.contact.email
                + "\n- mot de passe : " + Utilisateur.utilisateurActuel.contact.motDePasse
                + "\nÀ la première connexion vous serez amené à modifier votre mot de passe et à accepter les conditions générales d'utilisation."
                + "\n\nSi vous désirez plus d'information, vous pouvez visiter notre site internet http://www.editeur-appli.example ou répondre directement à cet e-mail."
                + "\n\nBien cordialement,";
            dialog.ClosePanel();// permet l'arret du cycle de création d'un etablissement
        }
        else
        {
            // Retry runs the whole method again, including the Add at its start.
            dialog.Open("Impossible de modifier l'établissement...", () => { StartCoroutine(modifEtablissementEtAfficheMDP()); }, "Réessayer", () => { }, "Annuler");
        }
    }
}
