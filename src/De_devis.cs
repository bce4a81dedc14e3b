/*
 * Runs the quote screen. It records a ticket saying the current user opened the screen, loads the
 * promo codes into the shared preloaded list, and recomputes the monthly and yearly prices
 * whenever the bed count or promo code changes. A price starts from the bed count, then takes a
 * group discount based on size, then an optional percentage promo discount. A detailed quote
 * request is sent as a ticket with up to three attempts and ends in a confirmation dialog or a
 * retry dialog. The load loop and the send loop share the same attempt counter and error flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class De_Devis : MonoBehaviour
{
    // Référence aux objets modifiables
    public InputField entreNbLits;
    public InputField entreCodePromo;
    public Text texteCodePromo;
    public Text tarifBaseMensuel;
    public Text tarifBaseAnnuel;
    public GameObject ensembleRemiseGroupe;
    public Text remiseGroupeMensuel;
    public Text remiseGroupeAnnuel;
    public GameObject ensembleRemiseCodePromo;
    public Text remiseCodePromoMensuel;
    public Text remiseCodePromoAnnuel;    
    public Text tarifTotalMensuel;
    public Text tarifTotalAnnuel;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private AjoutModifierTicketBDD ajouterTicketInscription;
    /// <summary>
    /// Set by an attempt coroutine and read, after that attempt yields, by the loop that started
    /// it.
    /// </summary>
    private bool erreurChargementBDD;
    private int nbTentativeLectureBDD;
    private LectureBDD lireEnsembleCodePromo;

    private CodePromo codePromoSelectionne;

    private void Awake()
    {
        ajouterTicketInscription = gameObject.AddComponent<AjoutModifierTicketBDD>();
        lireEnsembleCodePromo = gameObject.AddComponent<LectureBDD>();

        // Started from Awake, so it relies on the current user and the current establishment being
        // set before this screen loads.
        StartCoroutine(genererTicketConsulterDevis());
    }

    private void Start()
    {
        // Every price shows "0" until a bed count is entered, and modificationNombreLits calls
        // Start again when the field is emptied.
        tarifBaseMensuel.text = "0";
        tarifBaseAnnuel.text = "0";
        remiseGroupeMensuel.text = "0";
        remiseGroupeAnnuel.text = "0";
        remiseCodePromoMensuel.text = "0";
        remiseCodePromoAnnuel.text = "0";
        tarifTotalMensuel.text = "0";
        tarifTotalAnnuel.text = "0";

        StartCoroutine(init());
    }

    private System.Collections.IEnumerator init()
    {
        nbTentativeLectureBDD = 0;

        do
        {
            // The loop runs at most three attempts and stops at the first success. From the second
            // attempt on, the popup shows the attempt number.
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;

            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Chargement des codes promo...");
            }
            else
            {
                popupChargement.Open("Chargement des codes promo (" + nbTentativeLectureBDD + "ième tentative)");
            }

            yield return StartCoroutine(tentativeLectureCodePromo());

        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        popupChargement.ClosePanel();

        // After three failures the user can retry the whole load, or continue, which only closes
        // the dialog.
        if (erreurChargementBDD)
        {
            dialog.Open("Impossible de charger les codes promo",
                                () => StartCoroutine(init()), "Réessayer",
                                () => {}, "Continuer");
        }
    }

    private System.Collections.IEnumerator tentativeLectureCodePromo()
    {
        // The read is skipped when the shared list already holds codes, so codes loaded earlier
        // are reused and a later init does no read.
        if (CodePromo.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireEnsembleCodePromo.lancerLecture("code_promo", false, ""));
            // A failed JSON conversion marks the attempt as failed, so the loop in init tries
            // again.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<CodePromo>("CodePromo", lireEnsembleCodePromo.recupTableauJson(), CodePromo.listPreCharge, dialog, popupChargement))
            {
                erreurChargementBDD = true;
            }
            FonctionDebug.Log("Recup " + CodePromo.listPreCharge.Count + " code promo");
        }
    }

    #region Gestion mise à jour des tarifs
    public void modificationNombreLits()
    {
        if (entreNbLits.text.Length > 0)
        {
            // The text is parsed as an integer and then clamped to 29..70000 beds. For example, 10
            // beds are priced as 29, which gives 23.2 per month.
            float inNbLits = int.Parse(entreNbLits.text);

            if (inNbLits < 29)
            {
                inNbLits = 29;
            }
            else if (inNbLits > 70000)
            {
                inNbLits = 70000;
            }

            // The base price is 0.8 per bed per month, and twelve times that per year.
            // prixLitMensuel holds this same whole monthly price.
            float tarifMensuel = inNbLits * 0.8f;
            float tarifAnnuel = tarifMensuel * 12;

            float prixLitMensuel = tarifMensuel;
            float prixLitAnnuel = prixLitMensuel * 12;
                        
            float remiseGroupeMensuelFloat = 0;
            float remiseGroupeAnnuelFloat = 0;

            // Group discount brackets on the monthly price: none under 120 beds, 5% for 120 to
            // 249, 10% for 250 to 499, 15% for 500 to 999, and 20% from 1000 up. Example: 300 beds
            // gives 240 per month with a 24 discount, which is 288 per year.
            if (inNbLits >= 120)
            {
                if (inNbLits < 250)
                {
                    remiseGroupeMensuelFloat = prixLitMensuel * 0.05f;
                }
                else if (inNbLits < 500)
                {
                    remiseGroupeMensuelFloat = prixLitMensuel * 0.10f;
                }
                else if (inNbLits < 1000)
                {
                    remiseGroupeMensuelFloat = prixLitMensuel * 0.15f;
                }
                else
                {
                    remiseGroupeMensuelFloat = prixLitMensuel * 0.20f;
                }

                remiseGroupeAnnuelFloat = remiseGroupeMensuelFloat * 12;

                remiseGroupeMensuel.text = remiseGroupeMensuelFloat.ToString();
                remiseGroupeAnnuel.text = remiseGroupeAnnuelFloat.ToString();
                ensembleRemiseGroupe.SetActive(true);
            }
            else
            {
                ensembleRemiseGroupe.SetActive(false);
            }

            float nouveauTarif;

            nouveauTarif = prixLitMensuel - remiseGroupeMensuelFloat;

            float nouveauTarifAnnuel;
            nouveauTarifAnnuel = prixLitAnnuel - remiseGroupeAnnuelFloat;

            // A promo code applies only when its percentage is above 0 and at most 100, and it is
            // taken on the price after the group discount. With 300 beds and 10%, 216 minus 21.60
            // gives 194.40 per month, and 2592 minus 259.20 gives 2332.80 per year.
            if (codePromoSelectionne != null && codePromoSelectionne.reductionOffertePct > 0 && codePromoSelectionne.reductionOffertePct <= 100)
            {
                float remiseCPMensuelle = (nouveauTarif * codePromoSelectionne.reductionOffertePct) / 100;
                float remiseCPAnnuelle  = remiseCPMensuelle * 12;

                remiseCodePromoMensuel.text = remiseCPMensuelle.ToString("0.00");
                remiseCodePromoAnnuel.text  = remiseCPAnnuelle.ToString("0.00");

                nouveauTarif        = nouveauTarif - remiseCPMensuelle;
                nouveauTarifAnnuel  = nouveauTarifAnnuel - remiseCPAnnuelle;

                ensembleRemiseCodePromo.SetActive(true);
            }
            else
            {
                ensembleRemiseCodePromo.SetActive(false);
            }
            
            // Base prices and group discounts use default float formatting, while promo discounts
            // and totals are shown with two decimals.
            tarifBaseMensuel.text  = tarifMensuel.ToString();
            tarifBaseAnnuel.text   = tarifAnnuel.ToString();

            tarifTotalMensuel.text = nouveauTarif.ToString("0.00");
            tarifTotalAnnuel.text  = nouveauTarifAnnuel.ToString("0.00");
        }
        else
        {
            // An empty field resets every text to "0" through Start, which also starts the promo
            // code load coroutine again. The two discount groups keep their last visibility.
            Start();
        }
    }

    public void clicDemandeDevisDetaille()
    {
        StartCoroutine(genererTicketDemandeDevis());
    }
    #endregion

    #region Gestion Ticket 

    /// <summary>
    /// The consultation ticket is written once, and its result is not checked. It is a private
    /// ticket with one note naming the user, the establishment and the previous scene. The due date
    /// is set with argument 1, while the emission dates use 0.
    /// </summary>
    private System.Collections.IEnumerator genererTicketConsulterDevis()
    {
        Ticket inTicket = new Ticket();

        NoteTicket localNote = new NoteTicket();
        localNote.date.mettreAaujourdhui(0);
        localNote.note = Utilisateur.utilisateurActuel.contact.prenom + " "
                       + Utilisateur.utilisateurActuel.contact.nom + " de '"
                       + Etablissement.etablissementActuel.raisonSocial + "' a cousulté le devis en venant de la scène: "
                       + SceneControllerLauncher.lastSceneName;
        localNote.idEmmetteur = Utilisateur.utilisateurActuel.ID;
        localNote.modeDeContact = "Appli Pelradex";
        localNote.privePelradex = true;

        inTicket.listNotes.Add(localNote);

        inTicket.idEtablissement        = Etablissement.etablissementActuel.ID;
        inTicket.sujet                  = "Consultation devis: " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom;
        inTicket.ferme                  = false;
        inTicket.idUtilisateur          = Utilisateur.utilisateurActuel.ID;
        inTicket.privePelradex              = true;
        inTicket.idTypeTicket           = 4;
        inTicket.idContactPelradex          = 8;
        inTicket.datePremiereEmission.mettreAaujourdhui(0);
        inTicket.dateDerniereEmission.mettreAaujourdhui(0);
        inTicket.dateEcheance.mettreAaujourdhui(1);

        yield return StartCoroutine(ajouterTicketInscription.ecrireDansBDD("tickets", inTicket, 0));

        FonctionDebug.Log("Consultation devis envoyee");
    }

    
    /// <summary>
    /// Builds a non-private ticket whose single note addresses the user with their phone and email.
    /// It then sends the ticket with the same three-attempt loop used for the promo code load.
    /// </summary>
    private System.Collections.IEnumerator genererTicketDemandeDevis()
    {
        popupChargement.Open("Envoi de la demande en cours...");

        Ticket localTicket = new Ticket();

        NoteTicket localNote = new NoteTicket();
        localNote.date.mettreAaujourdhui(0);
        localNote.note = "Bonjour, vous venez d'effectuer une demande de devis détaillé. " +
                         "\nAfin de répondre à votre demande, nous vous contacterons par téléphone (" + Utilisateur.utilisateurActuel.contact.telephone + ") ou par mail (" + Utilisateur.utilisateurActuel.contact.email + "). " +
                         "\nCordialement, \nCamille Durand";
        localNote.idEmmetteur = 8;                      
        localNote.modeDeContact = "Appli Pelradex";
        localNote.privePelradex = false;

        localTicket.listNotes.Add(localNote);

        localTicket.idEtablissement = Etablissement.etablissementActuel.ID;
        localTicket.sujet = "Demande de devis: " + Etablissement.etablissementActuel.raisonSocial;
        localTicket.ferme = false;
        localTicket.idUtilisateur = Utilisateur.utilisateurActuel.ID;
        localTicket.privePelradex = false;
        localTicket.idTypeTicket = 5;
        localTicket.idContactPelradex = 8;
        localTicket.datePremiereEmission.mettreAaujourdhui(0);
        localTicket.dateDerniereEmission.mettreAaujourdhui(0);
        localTicket.dateEcheance.mettreAaujourdhui(1);

        nbTentativeLectureBDD = 0;

        do
        {
            nbTentativeLectureBDD++;
            erreurChargementBDD = false;

            if (nbTentativeLectureBDD < 2)
            {
                popupChargement.Open("Envoi de la demande de devis...");
            }
            else
            {
                popupChargement.Open("Envoi de la demande de devis (" + nbTentativeLectureBDD + "ième tentative)");
            }

            yield return StartCoroutine(tentativeEnvoiDevis(localTicket));

        } while (erreurChargementBDD && nbTentativeLectureBDD < 3);

        // On final failure the loading popup stays open behind a dialog that offers to rebuild and
        // resend the whole ticket, or to quit the application. On success the popup closes and the
        // user can open the account ticket scene.
        if (erreurChargementBDD)
        {
            dialog.Open("Impossible d'envoyer la demande de devis",
                                () => StartCoroutine(genererTicketDemandeDevis()), "Réessayer",
                                () => dialog.fermetureAppli(), "Fermer Pelradex");
        }
        else
        {
            dialog.Open("Votre demande de devis a été envoyée! Un membre de l'équipe Pelradex va vous contacter.",
                                () => SceneControllerLauncher.loadByName("Ti_VoirTicketCompte"), "Voir la demande",
                                () => { }, "Rester");

            popupChargement.ClosePanel();
        }
    }

    public System.Collections.IEnumerator tentativeEnvoiDevis(Ticket inTicket)
    {
        // The attempt fails when the write reports an error or the server reply parses as -1. A
        // reply that is not an integer throws, and that exception is caught and also counted as a
        // failure.
        yield return StartCoroutine(ajouterTicketInscription.ecrireDansBDD("tickets", inTicket, 0));

        try
        {
            if (ajouterTicketInscription.erreurEnvoi || int.Parse(ajouterTicketInscription.recupRetourPhp()) == -1)
            {
                erreurChargementBDD = true;
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            erreurChargementBDD = true;
        }
    }
    #endregion

    public void clicChangementCodePromo()
    {
        // Looks up the typed name among the loaded codes. A found code is kept only if today is
        // strictly before its due date, so a code counts as expired on its due date itself.
        codePromoSelectionne = CodePromo.recupCodePromoVsNom(entreCodePromo.text);

        if (codePromoSelectionne != null)
        {
            DateFiltre dateDuJour = new DateFiltre();
            dateDuJour.mettreAaujourdhui(0);
            
            if (DateFiltre.date1StrictementPlusAncienne(dateDuJour, codePromoSelectionne.dateEcheance))
            {
                texteCodePromo.text = codePromoSelectionne.description;
            }
            else
            {
                texteCodePromo.text = "Le code promo '" + codePromoSelectionne.nom + "' a expiré le " + codePromoSelectionne.dateEcheance.recupDateTexte();
                codePromoSelectionne = null;
            }
        }
        else if (entreCodePromo.text == "")
        {
            texteCodePromo.text = "";
        }
        else
        {
            dialog.Open("Le code promo '" + entreCodePromo.text + "' n'a pas été trouvé.",
                                () => { } );
            texteCodePromo.text = "";
        }

        // Totals are always recomputed, so entering, clearing or rejecting a code updates the
        // prices at once, or resets them when no bed count is entered.
        modificationNombreLits();
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadPrevScene();
    }
}
