/*
 * Handles the registration form for a new user and their establishment. initialisation fills the
 * fields from InfoMC.ETABLISSEMENT and from any pending request held by OM_GestionInscription.
 * btnTrouverEtabliss_Click validates every registered input, then goSignatureCGS checks
 * connectivity, gathers the entries with Recuperer_saisies and sends a login with the email to
 * learn whether it is already known. Only when the server answers that the email is unknown are
 * the user and establishment put in the static current fields and the terms-signing scene loaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class Mc_frmInscription : MonoBehaviour
{
    public ControleSaisie prenom;
    public ControleSaisie nom;
    public ControleSaisie pseudo;
    public ControleSaisie email;
    public ControleSaisie confirmerEmail;
    public ControleSaisie telephone;
    public ControleSaisie profession;
    public InputField nomEtablissement;
    public Dropdown choixTypeEtablissement;
    public InputField autresInformations;
    public Dropdown choixTypeAcquisition;
    public InputField entreeAutreTypeAcquisition;

    public ControleSaisie codePostal;
    public ControleSaisie ville;

    public Text labelTousLesErreurs;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;

    Mc_MdpUtilisateurOublierBDD reititMdpUtilisatOublier;
    /// <summary>
    /// Built anew by Recuperer_saisies on each submission and read by goSignatureCGS right after
    /// that call.
    /// </summary>
    Utilisateur utilisateurEnInscription;
    /// <summary>
    /// Either a fresh Etablissement or the object from InfoMC.ETABLISSEMENT, chosen in
    /// initialisation; Recuperer_saisies writes the form back into it.
    /// </summary>
    Etablissement localEtablissement;

    private void Start()
    {
        reititMdpUtilisatOublier = gameObject.AddComponent<Mc_MdpUtilisateurOublierBDD>();
        dialog.Open("Après votre inscription, vous bénéficierez de 30 jours d'essai sans engagement. \n\nLes données saisies pendant votre inscription resteront confidentielles.", delegate { });
        initialisation();
        // Puts the cursor in the first-name field once the form has been filled.
        prenom.textSaisie.ActivateInputField();
    }

    void Update()
    {
    }

    public void initialisation()
    {
        // Emptied before the fields are set up, so the validation loop in btnTrouverEtabliss_Click
        // sees only controls added to it after this point.
        InfoMC.listDeSaisie.Clear();
        // With no current establishment, all establishment and contact fields start blank, while
        // the establishment-type dropdown keeps whatever value it had.
        if (InfoMC.ETABLISSEMENT == null)
        {
            localEtablissement = new Etablissement();
            codePostal.init("");
            ville.init("");
            pseudo.init("");
            autresInformations.text = "";
            nomEtablissement.text = "";
            choixTypeAcquisition.value = -1;
            entreeAutreTypeAcquisition.text = "";
            email.init("");
            telephone.init("");
        }
        else
        {
            // For an existing establishment, its raisonSocial fills both the pseudo field and the
            // establishment-name field.
            localEtablissement = InfoMC.ETABLISSEMENT;
            codePostal.init(localEtablissement.codePostal.ToString());
            ville.init(localEtablissement.ville);
            pseudo.init(localEtablissement.raisonSocial);
            autresInformations.text = localEtablissement.autreInformation;
            nomEtablissement.text = localEtablissement.raisonSocial;
            choixTypeEtablissement.value = localEtablissement.typeEtablissement;
            choixTypeAcquisition.value = localEtablissement.typeAcquisition;
            entreeAutreTypeAcquisition.text = localEtablissement.autreTypeAcquisition;
            email.init(localEtablissement.email);
            telephone.init(localEtablissement.telephone);
        }
        // A pending registration request overrides the contact fields. Its extra information is
        // appended after any text already in that field, and its email fills both email inputs.
        if (OM_GestionInscription.demandeInscriptionEnTraitement != null)
        {
            prenom.init(OM_GestionInscription.demandeInscriptionEnTraitement.contact.prenom); ;
            nom.init(OM_GestionInscription.demandeInscriptionEnTraitement.contact.nom);
            profession.init(OM_GestionInscription.demandeInscriptionEnTraitement.contact.fonction);
            confirmerEmail.init(OM_GestionInscription.demandeInscriptionEnTraitement.contact.email);
            autresInformations.text = autresInformations.text + OM_GestionInscription.demandeInscriptionEnTraitement.autreInformation;
            choixTypeAcquisition.value = OM_GestionInscription.demandeInscriptionEnTraitement.typeAcquisition;
            entreeAutreTypeAcquisition.text = OM_GestionInscription.demandeInscriptionEnTraitement.autreTypeAcquisition;
            email.textSaisie.text = OM_GestionInscription.demandeInscriptionEnTraitement.contact.email;
            telephone.textSaisie.text = OM_GestionInscription.demandeInscriptionEnTraitement.contact.telephone;
        } else
        {
            prenom.init("");
            nom.init("");
            profession.init("");
            confirmerEmail.init("");
        }
        labelTousLesErreurs.text = "";
    }

    public void btnTrouverEtabliss_Click()
    {
        dialog.Open("Création du compte en cours");

        bool controleSaisieOk = true;
        labelTousLesErreurs.text = "";
        // Every control is checked with no early exit, so each one can show its own error, and a
        // single failure is enough to block submission.
        foreach (ControleSaisie controle in InfoMC.listDeSaisie)
        {
            if (!controle.ControleLaSaisie(""))
            {
                controleSaisieOk = false;
                labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
            }
        }
        // Compared exactly as typed, case included; email normalisation only happens later, in
        // Recuperer_saisies.
        if (confirmerEmail.textSaisie.text != email.textSaisie.text)
        {
            confirmerEmail.labelErreur.text = "email différent";
            controleSaisieOk = false;
            labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
        }
        // A true result from verifCharInterditEmail counts as an error on the confirmation field.
        if (FonctionTexte.verifCharInterditEmail(confirmerEmail.textSaisie.text))
        {
            confirmerEmail.labelErreur.text = "email avec caratères spéciaux";
            controleSaisieOk = false;
            labelTousLesErreurs.text = "Votre formulaire est mal rempli.";
        }

        if (controleSaisieOk)
        {
            StartCoroutine(goSignatureCGS());
        } else
        {
            // When the form is invalid, the progress dialog opened at the top is closed and
            // nothing is sent.
            dialog.ClosePanel();
        }
    }

    IEnumerator goSignatureCGS()
    {
        popupChargement.Open();
        yield return 0; //On est obligés de laisser cette ligne pour voir le texte changer

        if (fonctionGeneral.CheckForInternetConnection())
        {
            Recuperer_saisies();

            // The login attempt is used as a lookup: the email is sent as identifier, and the
            // server reply tells whether an account already exists.
            Mc_ObjetLogin objecLogin = new Mc_ObjetLogin(utilisateurEnInscription.contact.email, "123456", "");

            Mc_ConnecterUtilisateurBDD pageConnect = gameObject.AddComponent<Mc_ConnecterUtilisateurBDD>();
            // Gives the newly added component a frame, in which Unity calls its Start, before its
            // coroutine is used.
            yield return 0;
            yield return StartCoroutine(pageConnect.envoyerIdentifiantUtilisateur(objecLogin, "utilisateur"));

            // Only this exact reply lets registration continue; any other message, error replies
            // included, is treated as an email already in use.
            if (InfoMC.retourServer == "Email non reconnu.")
            {
                Utilisateur.utilisateurActuel = utilisateurEnInscription;
                Etablissement.etablissementActuel = localEtablissement;
                // The loading popup is not closed on this path; the scene change replaces the
                // form.
                SceneControllerLauncher.loadByName("Mc_SignerCGS");
            }
            else
            {
                dialog.Open("Votre email est déjà utilisé. Si vous n'avez jamais créé de compte, veuillez contacter Claire Martin sur contact@support.example ou 01 23 45 67 89.", delegate
                {
                    // The loading popup stays open until this dialog is dismissed.
                    popupChargement.ClosePanel();
                });
            }
        }
        else
        {
            dialog.Open("Pelradex n'a pas l'accès à internet", delegate { });
            popupChargement.ClosePanel();
        }
    }

    public void Recuperer_saisies()
    {
        // A new Utilisateur on each call, so values from an earlier attempt never carry over.
        utilisateurEnInscription = new Utilisateur();
        utilisateurEnInscription.contact.prenom = prenom.textSaisie.text;
        utilisateurEnInscription.contact.nom = nom.textSaisie.text;
        utilisateurEnInscription.contact.pseudo = pseudo.textSaisie.text;
        // The email is normalised with FonctionGeneral.minusculeSansAccents before storage, and
        // the login lookup in goSignatureCGS uses this normalised form.
        utilisateurEnInscription.contact.email = FonctionGeneral.minusculeSansAccents(email.textSaisie.text);
        utilisateurEnInscription.contact.telephone = telephone.textSaisie.text;
        utilisateurEnInscription.contact.fonction = profession.textSaisie.text;


        try
        {
            // Reset first so that a postal code that fails to parse, such as "75A01", leaves 0
            // instead of the previous value. The exception also skips the typeEtablissement
            // assignment and is only logged, so submission goes on.
            localEtablissement.codePostal = 0;
            localEtablissement.codePostal = int.Parse(codePostal.textSaisie.text);
            localEtablissement.typeEtablissement = choixTypeEtablissement.value;
            FonctionDebug.Log(localEtablissement.codePostal.ToString());
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
        }

        localEtablissement.ville = ville.textSaisie.text;
        localEtablissement.autreInformation = autresInformations.text;
        localEtablissement.raisonSocial = nomEtablissement.text;
        localEtablissement.typeAcquisition = choixTypeAcquisition.value;
        localEtablissement.autreTypeAcquisition = entreeAutreTypeAcquisition.text;
        // The new user is attached to InfoMC.ETABLISSEMENT only in moderation or
        // establishment-admin mode and only when that establishment exists; every other path gives
        // -1.
        if (InfoGeneral.enModeration || Mc_AdminEtablissement.dansAdminEtablissement)
        {
            if(InfoMC.ETABLISSEMENT != null)
            {
                utilisateurEnInscription.idEtablissement = InfoMC.ETABLISSEMENT.ID;
                return;
            }
        }
        utilisateurEnInscription.idEtablissement = -1;
    }

    public void btnRetour_Click()
    {
        // The back button goes to the establishment admin scene while its static flag is set, and
        // to the login scene otherwise.
        if (Mc_AdminEtablissement.dansAdminEtablissement)
        {
            SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
        }
        else
        {
            SceneControllerLauncher.loadByName("Mc_Login");
        }

    }
}
