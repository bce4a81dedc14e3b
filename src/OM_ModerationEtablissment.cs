/*
 * Loads the establishment held in InfoOM.etablissementEnModeration into a Unity moderation form,
 * then lets the moderator edit and save it, delete it, or open related scenes. Start adds the
 * database helper components to this GameObject and runs init, which fills the dropdowns from the
 * server one after another, copies the establishment's fields into the widgets and then closes the
 * loading popup. clicEnregistrer checks the form, writes the widgets back into localEtablissement
 * and starts envoyerModifEtablissement. That coroutine saves the record and, for each
 * end-of-commitment date that differs from the copy taken in init, creates or updates a type 7
 * ticket. Navigation sets static state on InfoOM, Etablissement and other scene classes before
 * SceneControllerLauncher loads the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// The public fields are wired in the Inspector, and the private helpers are created in Start, so
/// every other method assumes Start has already run.
/// </summary>
public class OM_ModerationEtablissment : MonoBehaviour
{
    public Text afficheIdBdd;

    public Text nombreUtilisateur;

    /// <summary>
    /// Option index is the database id minus one: setDropDownValue subtracts one on load and
    /// clicEnregistrer adds one on save.
    /// </summary>
    public Dropdown idTypeEtablissement;

    /// <summary>
    /// Uses the same id-minus-one mapping as idTypeEtablissement.
    /// </summary>
    public Dropdown idTypeCategorie;

    public Text idGroupementJuridique;

    /// <summary>
    /// Options are built in the same order as listModerateurPelradex, so the selected index maps
    /// straight back to a moderator ID on save.
    /// </summary>
    public Dropdown idReferentPelradex;
    /// <summary>
    /// Its value is stored as typeEtablissement with no offset, unlike idTypeEtablissement.
    /// </summary>
    public Dropdown choixTypeEtablissement;

    public InputField numeroDepartement;

    public InputField nomDepartement;

    public InputField nomRegion;

    public InputField nomSecteur;

    public InputField adresse;

    public InputField codePostal;

    public InputField ville;

    public InputField numSiret;

    public InputField raisonSocial;

    public InputField dateInscription;

    public InputField nombreLits;

    public InputField email;

    public InputField telephone;

    public InputField fax;

    public InputField url;

    public InputField nombreLitsFactures;

    /// <summary>
    /// Options come from AccesAppli.tableauNomNiveauUtilisateur, and the selected index is used in
    /// AccesAppli.tableauNiveauUtilisateur on load and save, so the two arrays are read as
    /// parallel.
    /// </summary>
    public Dropdown choixNiveauUtilisateur;

    /// <summary>
    /// Shows the raw numeric nouveauNiveauUtilisateur, not the dropdown label.
    /// </summary>
    public Text niveauUtilisateur;

    public Toggle clientAnimation;

    public Toggle clientRemueMeninge;

    public Toggle clientJukeBox;

    public Toggle clientGazette;

    public Toggle clientGazetteEditable;

    public Toggle clientPelradexFamille;

    public OM_ModificationPelradexFamilleEtablissement scriptModifPelradexFamille;

    public Text dateDerniereUtilisation;

    public Dropdown choixTypeAcquisition;

    public InputField entreeAutreTypeAcquisition;

    public GameObject ensembleAbonnementClassique;

    /// <summary>
    /// Read on save only when the hourly package toggle is off.
    /// </summary>
    public ChoixDate dateFinEngagementPrecis;

    /// <summary>
    /// Its state picks which of ensembleAbonnementClassique and ensembleForfaitHeure
    /// clicChoixForfaitHeure shows.
    /// </summary>
    public Toggle choixForfaitHeure;

    public GameObject ensembleForfaitHeure;

    public ChoixDate dateDebutContratForfaitHeure;

    public InputField nbHeureTotalPaye;

    /// <summary>
    /// Filled by majHeureConsomme, and left empty when the start date or paid hours are missing.
    /// </summary>
    public Text nbHeuresRestantes;

    private OM_LectureNBHeureUilisation scriptLectureHeureUtilisation;

    public InputField autreInformation;

    public Ti_CreationTicketClient creationTicket;

    public PopupChargement popupChargement;

    public DialogueModaleLauncher dialog;

    private LectureBDD lectureTypeEtabBDD;

    private LectureBDD lectureTypeCategorieBDD;

    private Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;

    /// <summary>
    /// Taken from InfoOM.etablissementEnModeration in Start. clicEnregistrer writes the form into
    /// it, and a save that returns a new record replaces it.
    /// </summary>
    private Etablissement localEtablissement;

    private Groupement localGroupementJuridique;

    private Groupement localGroupementCommercial;

    /// <summary>
    /// Set by recupTicketFinEngagement; an ID of -1 makes envoyerTicketDeFinEngagement fill in the
    /// fields of a new ticket.
    /// </summary>
    private Ticket localTicketFinEngagement;

    /// <summary>
    /// Its count decides whether deletion is direct or goes through the establishment chooser so
    /// users can be moved first.
    /// </summary>
    private List<Utilisateur> listUtilisateurEtablissement = new List<Utilisateur>();

    private SupprimerElementBDD supprimerEtablissementBDD;

    /// <summary>
    /// Baseline copied in init and compared after a successful save to decide whether to write the
    /// Animation end-of-commitment ticket.
    /// </summary>
    private DateFiltre dateFinEngagementBaseAnimation;

    /// <summary>
    /// Same baseline role for the Jukebox end-of-commitment date.
    /// </summary>
    private DateFiltre dateFinEngagementBaseJukeBox;

    private AjoutModifierTicketBDD ajoutModifTicketFinEngagement;

    private LectureListTicketBDD lectureTicket;

    private List<Utilisateur> listModerateurPelradex = new List<Utilisateur>();

    /// <summary>
    /// Put into the ticket subject and searched for in recupTicketFinEngagement, so the subject
    /// text alone tells the two kinds of end-of-commitment ticket apart.
    /// </summary>
    private const string produitJukeBox = "JukeBox";

    /// <summary>
    /// The popup opens before any loading, and localEtablissement is set before init reads it. Each
    /// helper is its own component because each coroutine call is started on its own instance.
    /// </summary>
    private void Start()
    {
        popupChargement.Open();
        localEtablissement = InfoOM.etablissementEnModeration;
        // Runs before init copies the facturation flags into the toggles.
        localEtablissement.ajusterAccesAppliAvecAncienIndicateur();
        lectureTypeEtabBDD = base.gameObject.AddComponent<LectureBDD>();
        lectureTypeCategorieBDD = base.gameObject.AddComponent<LectureBDD>();
        ajoutModifEtablissementBDD = base.gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
        supprimerEtablissementBDD = base.gameObject.AddComponent<SupprimerElementBDD>();
        ajoutModifTicketFinEngagement = base.gameObject.AddComponent<AjoutModifierTicketBDD>();
        lectureTicket = base.gameObject.AddComponent<LectureListTicketBDD>();
        StartCoroutine(init());
    }

    private IEnumerator init()
    {
        // Waits for the server read to finish before parsing its JSON.
        yield return StartCoroutine(lectureTypeEtabBDD.lancerLecture("type_etablissement", true, ""));
        List<TypEtablissement> list;
        try
        {
            list = FonctionGeneral.recupListObjetApartirJson<TypEtablissement>(lectureTypeEtabBDD.recupTableauJson());
            // Touching the first element throws on an empty list or a null entry. That case, or
            // any parse failure, falls back to an empty list and leaves the dropdown with no
            // options.
            list[0].typeEtablissement.ToString();
        }
        catch (Exception)
        {
            list = new List<TypEtablissement>();
        }
        idTypeEtablissement.ClearOptions();
        for (int j = 0; j < list.Count; j++)
        {
            Dropdown.OptionData optionData = new Dropdown.OptionData();
            optionData.text = list[j].typeEtablissement;
            idTypeEtablissement.options.Add(optionData);
        }
        yield return StartCoroutine(lectureTypeCategorieBDD.lancerLecture("type_categorie", true, ""));
        List<TypeCategorie> list2;
        try
        {
            // Same empty-or-failed fallback as for the establishment types.
            list2 = FonctionGeneral.recupListObjetApartirJson<TypeCategorie>(lectureTypeCategorieBDD.recupTableauJson());
            list2[0].typeCategorie.ToString();
        }
        catch (Exception)
        {
            list2 = new List<TypeCategorie>();
        }
        idTypeCategorie.ClearOptions();
        for (int k = 0; k < list2.Count; k++)
        {
            idTypeCategorie.options.Add(new Dropdown.OptionData(list2[k].typeCategorie));
        }
        listModerateurPelradex = Utilisateur.recupModerateurPelradex();
        idReferentPelradex.ClearOptions();
        for (int l = 0; l < listModerateurPelradex.Count; l++)
        {
            Dropdown.OptionData optionData2 = new Dropdown.OptionData();
            // Label is the first letter of the first name, a dot and the last name: first name
            // "Abc" and last name "Def" give "A. Def".
            optionData2.text = listModerateurPelradex[l].contact.prenom[0].ToString() + ". " + listModerateurPelradex[l].contact.nom;
            idReferentPelradex.options.Add(optionData2);
        }
        listUtilisateurEtablissement = Utilisateur.recupListUtilisateurEtablissement(localEtablissement.ID);
        nombreUtilisateur.text = "Liste utilisateurs (" + listUtilisateurEtablissement.Count + ")";
        afficheIdBdd.text = localEtablissement.ID.ToString();
        // Each dropdown is first set to its last option. The coroutine then waits one frame before
        // the stored values are assigned below.
        idTypeEtablissement.value = idTypeEtablissement.options.Count - 1;
        idTypeCategorie.value = idTypeCategorie.options.Count - 1;
        idReferentPelradex.value = idReferentPelradex.options.Count - 1;
        yield return 0;
        setDropDownValue(idTypeEtablissement, localEtablissement.idTypeEtablissement);
        setDropDownValue(idTypeCategorie, localEtablissement.idTypeCategorie);
        // A null result shows "..." and makes clicGroupement do nothing.
        localGroupementJuridique = Groupement.recupGroupementPrecharge(localEtablissement.idGroupementJuridique);
        if (localGroupementJuridique != null)
        {
            idGroupementJuridique.text = localGroupementJuridique.nom;
        }
        else
        {
            idGroupementJuridique.text = "...";
        }
        // The first moderator stays selected when the stored referent is below 1 or matches no
        // one. If the dropdown is interactable, saving then writes that first moderator's ID.
        idReferentPelradex.value = 0;
        if (localEtablissement.idReferentPelradex >= 1)
        {
            // The loop does not break, so if IDs repeat the last match is selected.
            for (int m = 0; m < listModerateurPelradex.Count; m++)
            {
                if (listModerateurPelradex[m].ID == localEtablissement.idReferentPelradex)
                {
                    idReferentPelradex.value = m;
                    FonctionDebug.Log("Referent pelradex: " + listModerateurPelradex[m].contact.prenom + " " + listModerateurPelradex[m].contact.nom);
                }
            }
        }

        numeroDepartement.text = localEtablissement.numeroDepartement.ToString();
        nomDepartement.text = localEtablissement.nomDepartement.ToString();
        numSiret.text = localEtablissement.numSiret.ToString();
        raisonSocial.text = localEtablissement.raisonSocial;
        adresse.text = localEtablissement.adresse;
        codePostal.text = localEtablissement.codePostal.ToString();
        ville.text = localEtablissement.ville;
        telephone.text = localEtablissement.telephone.ToString();
        fax.text = localEtablissement.fax;
        url.text = localEtablissement.url;
        nombreLits.text = localEtablissement.nombreLits.ToString();
        nombreLitsFactures.text = localEtablissement.nombreLitsFactures.ToString();

        nomRegion.text = localEtablissement.nomRegion;
        nomSecteur.text = localEtablissement.secteur;
        autreInformation.text = localEtablissement.autreInformation;
        // Only for an inscription request with a real ID and a non-empty sponsor code. Each text
        // is added only if not already present, so reopening the form does not duplicate it.
        // Sector "Nord" with code "AB1" becomes "Nord / parrain-AB1".
        if (OM_GestionInscription.demandeInscriptionEnTraitement != null && OM_GestionInscription.demandeInscriptionEnTraitement.ID != -1 && OM_GestionInscription.demandeInscriptionEnTraitement.codeParrain != "")
        {
            string text = "parrain-" + OM_GestionInscription.demandeInscriptionEnTraitement.codeParrain;
            if (!nomSecteur.text.Contains(text))
            {
                if (nomSecteur.text == "")
                {
                    nomSecteur.text = text;
                }
                else
                {
                    InputField inputField = nomSecteur;
                    inputField.text = inputField.text + " / " + text;
                }
            }
            string text2 = "\nLe premier compte de cet établissement fait suite à un parrainage de l'établissement : " + OM_GestionInscription.demandeInscriptionEnTraitement.codeParrain;
            if (!autreInformation.text.Contains(text2))
            {
                autreInformation.text += text2;
            }
        }
        email.text = localEtablissement.email;
        dateInscription.text = localEtablissement.facturation.dateInscription;
        // Copies are kept so that edits to facturation during the save can be compared with the
        // loaded dates.
        dateFinEngagementBaseAnimation = DateFiltre.copierDate(localEtablissement.facturation.dateFinEngagementPrecis);
        dateFinEngagementBaseJukeBox = DateFiltre.copierDate(localEtablissement.facturation.dateFinEngagementPrecisJukebox);
        niveauUtilisateur.text = localEtablissement.facturation.nouveauNiveauUtilisateur.ToString();
        choixNiveauUtilisateur.ClearOptions();
        // Ends on the last index whose threshold is at or below the stored level, or 0 if none is.
        // With thresholds 0, 10, 20 and a stored level of 15, index 1 is selected.
        int num = 0;
        for (int n = 0; n < AccesAppli.tableauNomNiveauUtilisateur.Length; n++)
        {
            Dropdown.OptionData optionData3 = new Dropdown.OptionData();
            optionData3.text = AccesAppli.tableauNomNiveauUtilisateur[n];
            choixNiveauUtilisateur.options.Add(optionData3);
            if (localEtablissement.facturation.nouveauNiveauUtilisateur >= AccesAppli.tableauNiveauUtilisateur[n])
            {
                num = n;
            }
        }
        choixNiveauUtilisateur.value = num;
        clientAnimation.isOn = localEtablissement.facturation.accesAnimation;
        clientRemueMeninge.isOn = localEtablissement.facturation.accesRemueMeninge;
        clientJukeBox.isOn = localEtablissement.facturation.accesJukeBox;
        clientGazette.isOn = localEtablissement.facturation.accesGazette;
        clientGazetteEditable.isOn = localEtablissement.facturation.accesGazetteEditable;
        clientPelradexFamille.isOn = localEtablissement.facturation.accesPelradexFamille;
        choixTypeAcquisition.value = localEtablissement.typeAcquisition;
        entreeAutreTypeAcquisition.text = localEtablissement.autreTypeAcquisition;
        // The toggle is set before clicChoixForfaitHeure runs, so that call shows the matching
        // panel and initialises its date widget.
        choixForfaitHeure.isOn = localEtablissement.facturation.forfaitHeure;
        clicChoixForfaitHeure();
        choixTypeEtablissement.value = localEtablissement.typeEtablissement;
        // Looks up this establishment in the usage history that OM_LectureNBHeureUilisation keeps
        // statically; null means no history entry.
        ListAncienneUtilisation listAncienneUtilisation = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(localEtablissement.ID, OM_LectureNBHeureUilisation.listHistoriqueAncienEtablissement);
        dateDerniereUtilisation.text = "Dernière utilisation : ";
        if (listAncienneUtilisation != null)
        {
            DateFiltre dateFiltre = listAncienneUtilisation.recupDateDerniereUtilisation();
            if (dateFiltre != null)
            {
                dateDerniereUtilisation.text += dateFiltre.recupDateTexte();
                // More than 60 days since the last use turns the label red; for example, a last
                // use 61 days ago.
                if (DateFiltre.jourDate1MoinDate2(DateFiltre.dateAujourdhui, dateFiltre) > 60)
                {
                    dateDerniereUtilisation.color = Color.red;
                }
                localEtablissement.dateDerniereUtiliation += dateFiltre.recupEnEntier(true, true);
            }
            else
            {
                dateDerniereUtilisation.text += "...";
                localEtablissement.dateDerniereUtiliation = 0;
            }
        }
        else
        {
            dateDerniereUtilisation.text += "-";
            localEtablissement.dateDerniereUtiliation = 0;
            localEtablissement.nbTelechargementDernierMois = 0;
        }
        // Closes the popup only after every step above has run.
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Converts a 1-based database id to a 0-based option index: id 3 selects index 2, and 0 or a
    /// negative id selects index 0.
    /// </summary>
    private void setDropDownValue(Dropdown inDropDown, int inValue)
    {
        if (inValue < 1)
        {
            inDropDown.value = 0;
            return;
        }
        inDropDown.value = inValue - 1;
    }

    private void Update()
    {
    }

    public void clicModifierModeFamille()
    {
        // Hands this form to the family-mode editor script.
        scriptModifPelradexFamille.init(this);
    }

    /// <summary>
    /// Called from init and from the toggle. Each call re-initialises the visible panel's widgets
    /// from the stored facturation values, then refreshes the remaining hours.
    /// </summary>
    public void clicChoixForfaitHeure()
    {
        if (choixForfaitHeure.isOn)
        {
            ensembleAbonnementClassique.SetActive(value: false);
            ensembleForfaitHeure.SetActive(value: true);
            dateDebutContratForfaitHeure.init(localEtablissement.facturation.dateDebutContratForfaitHeure);
            nbHeureTotalPaye.text = localEtablissement.facturation.nbHeureTotalPayee.ToString();
        }
        else
        {
            ensembleForfaitHeure.SetActive(value: false);
            ensembleAbonnementClassique.SetActive(value: true);
            dateFinEngagementPrecis.init(localEtablissement.facturation.dateFinEngagementPrecis);
        }
        majHeureConsomme();
    }

    /// <summary>
    /// Does nothing when the hourly package is off. Otherwise it shows remaining hours only with a
    /// chosen start date and paid hours above zero: "40" with a valid date passes 40 to
    /// recupTempsRestantForfaitHeure, and the result is shown with two decimals.
    /// </summary>
    public void majHeureConsomme()
    {
        if (choixForfaitHeure.isOn)
        {
            DateFiltre dateFiltre = dateDebutContratForfaitHeure.recupDate();
            int num = 0;
            if (nbHeureTotalPaye.text != "")
            {
                // An empty field counts as zero paid hours.
                num = int.Parse(nbHeureTotalPaye.text);
            }
            if (dateFiltre != null && DateFiltre.verifDateChoisi(dateFiltre) && num > 0)
            {
                nbHeuresRestantes.text = FonctionTexte.recupFloat2ChiffresApresVirgule(OM_LectureNBHeureUilisation.recupTempsRestantForfaitHeure(localEtablissement.ID, dateFiltre, num));
            }
            else
            {
                nbHeuresRestantes.text = "";
            }
        }
    }

    /// <summary>
    /// Checks return targets in a fixed order: the offline problem scene first, then the global
    /// ticket view (clearing its flags), and otherwise the establishment chooser.
    /// </summary>
    public void clicRetour()
    {
        if (OM_AfficheurProblemeHorsLigne.problemeEnEdition != null)
        {
            SceneControllerLauncher.loadByName("OM_StatAnimHL");
        }
        else if (Ti_AfficherToutNoteTicket.dansGestionTicketGlobal)
        {
            Ti_AfficherToutNoteTicket.dansGestionTicketGlobal = false;
            InfoOM.moderationEtablissement = false;
            SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
        }
        else
        {
            SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
        }
    }

    public void clicGroupement()
    {
        // When the legal group was not found in init, the click is ignored.
        if (localGroupementJuridique != null)
        {
            InfoOM.groupementEnModeration = localGroupementJuridique;
            SceneControllerLauncher.loadByName("OM_ModerationGroupement");
        }
    }

    public void clicChangerDeGroupement()
    {
        // The flag is set before leaving. The ticket-view return paths in clicRetour and after
        // saving set it back to false.
        InfoOM.moderationEtablissement = true;
        SceneControllerLauncher.loadByName("OM_ChoixGroupement");
    }

    public void clicAdminEtablissement()
    {
        // The admin scene reads Etablissement.etablissementActuel, so it is pointed at the
        // establishment under moderation first.
        Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
        SceneControllerLauncher.loadByName("MC_AdminEtablissement");
    }

    /// <summary>
    /// In group admin mode, a group that allows account creation gets a choice between tickets and
    /// the activity report, and any other group goes straight to the report. Outside group admin,
    /// only moderation mode opens the ticket choice, and any other state does nothing.
    /// </summary>
    public void clicTicketEtablissement()
    {
        if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            if (Groupement.groupementActuel.creationComptePossible)
            {
                dialog.Open("Que voulez vous voir ?", delegate
                {
                    lancerChoixCreationConsultationTicket();
                }, "Gestion des tickets", delegate
                {
                    // Clears the report's establishment list before leaving; the report then reads
                    // Etablissement.etablissementActuel.
                    Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
                    Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
                    SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
                }, "Rapport d'activité");
            }
            else
            {
                Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
                Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
                SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
            }
        }
        else if (InfoGeneral.enModeration)
        {
            lancerChoixCreationConsultationTicket();
        }
    }

    private void lancerChoixCreationConsultationTicket()
    {
        // "Voir Tickets" opens the ticket list scene, and "Creer Ticket" passes a new private
        // ticket with fixed contact and type ids, plus mode 1, to creationTicket.
        dialog.Open("Tickets lies a un etablissement: ", delegate
        {
            StartCoroutine(chargementTicketEtGoVoirTicketEtablissement());
        }, "Voir Tickets", delegate
        {
            Ticket ticket = new Ticket();
            ticket.idContactPelradex = 8;
            ticket.idTypeTicket = 2;
            ticket.privePelradex = true;
            Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
            creationTicket.init(ticket, 1);
        }, "Creer Ticket");
    }

    /// <summary>
    /// Shows a waiting dialog and loads the ticket scene at once; the coroutine never actually
    /// waits.
    /// </summary>
    private IEnumerator chargementTicketEtGoVoirTicketEtablissement()
    {
        dialog.Open("Chargement des tickets en cours...");
        Etablissement.etablissementActuel = InfoOM.etablissementEnModeration;
        FonctionDebug.Log("Go ticket etablissement : " + Etablissement.etablissementActuel.raisonSocial);
        SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
        yield break;
    }

    public void clicEnregistrer()
    {
        // Editing is allowed when both the chosen level and the current level are below 10001, or
        // when AccesAppli.estDevPelradex() is true. Otherwise only the refusal dialog shows.
        if ((AccesAppli.tableauNiveauUtilisateur[choixNiveauUtilisateur.value] < 10001 && localEtablissement.niveauUtilisateur() < 10001) || AccesAppli.estDevPelradex())
        {
            // Index 0 with any product ticked is refused. Index 1 passes with or without products,
            // and index 2 or more needs at least one of the four main products.
            if ((clientAnimation.isOn || clientRemueMeninge.isOn || clientJukeBox.isOn || clientGazette.isOn) && choixNiveauUtilisateur.value == 0)
            {
                dialog.Open("Vous avez coché un produit mais l'établissement est non client. Veuillez décocher les produits ou mettre l'établissement en payant.", delegate
                {
                });
            }
            else if (choixNiveauUtilisateur.value >= 2 && !clientAnimation.isOn && !clientRemueMeninge.isOn && !clientJukeBox.isOn && !clientGazette.isOn)
            {
                dialog.Open("Vous avez mis l'établissement en client mais vous n'avez pas coché de produit.", delegate
                {
                });
            }
            else
            {
                // Returns before anything is written, so both the form and localEtablissement stay
                // as they were.
                if (choixForfaitHeure.isOn && (!DateFiltre.verifDateChoisi(dateDebutContratForfaitHeure.recupDate()) || nbHeureTotalPaye.text == ""))
                {
                    dialog.Open("Vous avez coché le forfait heure. Vous devez choisir une date de début de contrat et un nombre d'heures payées.", delegate
                    {
                    });
                    return;
                }
                // Adds back the offset that setDropDownValue removed on load.
                localEtablissement.idTypeEtablissement = idTypeEtablissement.value + 1;
                localEtablissement.idTypeCategorie = idTypeCategorie.value + 1;
                // A non-interactable referent dropdown keeps the stored referent unchanged.
                if (idReferentPelradex.interactable)
                {
                    localEtablissement.idReferentPelradex = listModerateurPelradex[idReferentPelradex.value].ID;
                }
                // These parses throw on empty or non-numeric text. That stops the method with the
                // fields above already written to localEtablissement and nothing sent.
                localEtablissement.numeroDepartement = int.Parse(numeroDepartement.text);
                localEtablissement.nomDepartement = nomDepartement.text;
                localEtablissement.numSiret = long.Parse(numSiret.text);
                localEtablissement.raisonSocial = raisonSocial.text;
                localEtablissement.adresse = adresse.text;
                localEtablissement.codePostal = int.Parse(codePostal.text);
                localEtablissement.ville = ville.text;
                localEtablissement.telephone = telephone.text;
                localEtablissement.fax = fax.text;
                localEtablissement.url = url.text;
                localEtablissement.nombreLits = int.Parse(nombreLits.text);
                localEtablissement.nombreLitsFactures = int.Parse(nombreLitsFactures.text);
                localEtablissement.nomRegion = nomRegion.text;
                localEtablissement.secteur = nomSecteur.text;
                localEtablissement.email = email.text;
                localEtablissement.autreInformation = autreInformation.text;
                localEtablissement.facturation.dateInscription = dateInscription.text;
                localEtablissement.facturation.nouveauNiveauUtilisateur = AccesAppli.tableauNiveauUtilisateur[choixNiveauUtilisateur.value];
                localEtablissement.facturation.accesAnimation = clientAnimation.isOn;
                localEtablissement.facturation.accesRemueMeninge = clientRemueMeninge.isOn;
                localEtablissement.facturation.accesJukeBox = clientJukeBox.isOn;
                localEtablissement.facturation.accesGazette = clientGazette.isOn;
                localEtablissement.facturation.accesGazetteEditable = clientGazetteEditable.isOn;
                localEtablissement.typeAcquisition = choixTypeAcquisition.value;
                localEtablissement.autreTypeAcquisition = entreeAutreTypeAcquisition.text;
                // Both stored levels are reset to 0, so only nouveauNiveauUtilisateur carries the
                // chosen level.
                localEtablissement.facturation.niveauUtilisateur = 0;
                localEtablissement.facturation.niveauUtilisateurJukeBox = 0;
                localEtablissement.facturation.forfaitHeure = choixForfaitHeure.isOn;
                // Only the active mode's fields are written; the other mode keeps its stored
                // values.
                if (choixForfaitHeure.isOn)
                {
                    localEtablissement.facturation.dateDebutContratForfaitHeure = dateDebutContratForfaitHeure.recupDate();
                    localEtablissement.facturation.nbHeureTotalPayee = int.Parse(nbHeureTotalPaye.text);
                }
                else
                {
                    localEtablissement.facturation.dateFinEngagementPrecis = dateFinEngagementPrecis.recupDate();
                }
                localEtablissement.typeEtablissement = choixTypeEtablissement.value;
                StartCoroutine(envoyerModifEtablissement());
            }
        }
        else
        {
            dialog.Open("Vous n'avez pas le droit de modifier des etablissements administrateurs de Pelradex", delegate
            {
            });
        }
    }

    /// <summary>
    /// The save counts as successful on "modifie", or on JSON whose "ID" key begins at index 2, as
    /// in {"ID":12,...}. Any other reply offers a retry.
    /// </summary>
    private IEnumerator envoyerModifEtablissement()
    {
        FonctionDebug.Log("Latitude : " + localEtablissement.latitude);
        FonctionDebug.Log(JsonUtility.ToJson(localEtablissement));
        yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(localEtablissement, "etablissement"));
        if (InfoMC.retourServer == "modifie" || InfoMC.retourServer.IndexOf("ID") == 2)
        {
            if (InfoMC.retourServer != "modifie")
            {
                // A new record is added to the preloaded list and replaces both localEtablissement
                // and InfoOM.etablissementEnModeration.
                Etablissement etablissement = JsonUtility.FromJson<Etablissement>(InfoMC.retourServer);
                Etablissement.listPreCharge.Add(etablissement);
                localEtablissement = etablissement;
                InfoOM.etablissementEnModeration = etablissement;
                if (AG_AccueilAdminGroupement.adminGroupementEnCours && Groupement.groupementActuel != null)
                {
                    // In group admin mode, the new establishment's ID is added to the current
                    // group and the group is sent again. The helper gets one frame after
                    // AddComponent before it is used.
                    Groupement.groupementActuel.listIdEtablissement.Add(etablissement.ID);
                    Mc_AjoutModifGroupementBDD ajoutModifGroupementBDD = gameObject.AddComponent<Mc_AjoutModifGroupementBDD>();
                    yield return 0;
                    yield return StartCoroutine(ajoutModifGroupementBDD.envoyerAjoutModifEtablissementBDD(Groupement.groupementActuel, "groupement"));
                }
            }
            // The baselines are not refreshed after saving. While a date still differs from its
            // loaded value, each later save in this scene adds another note to the ticket.
            if (!DateFiltre.verifDateEgale(dateFinEngagementBaseAnimation, localEtablissement.facturation.dateFinEngagementPrecis))
            {
                yield return StartCoroutine(envoyerTicketDeFinEngagement());
            }
            if (!DateFiltre.verifDateEgale(dateFinEngagementBaseJukeBox, localEtablissement.facturation.dateFinEngagementPrecisJukebox))
            {
                yield return StartCoroutine(envoyerTicketDeFinEngagement(inFinEngagementJukeBox: true));
            }
            dialog.Open("Voulez vous quitter la moderation de cet établissement ?", delegate
            {
                if (Ti_AfficherToutNoteTicket.dansGestionTicketGlobal)
                {
                    Ti_AfficherToutNoteTicket.dansGestionTicketGlobal = false;
                    InfoOM.moderationEtablissement = false;
                    SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
                }
                else
                {
                    SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
                }
            }, "Quitter", delegate
            {
            }, "Rester");
        }
        else
        {
            dialog.Open("Problème dans l'enregistrement de l'établissement...", delegate
            {
                // Retrying runs clicEnregistrer again, which re-checks and re-reads every widget.
                clicEnregistrer();
            }, "Réessayer", delegate
            {
            }, "Annuler");
        }
    }

    public void clicSupprimerEtablissement()
    {
        // With no users, deletion happens after confirmation. Otherwise the establishment and its
        // users are left in InfoOM for the chooser scene to handle.
        if (listUtilisateurEtablissement.Count == 0)
        {
            dialog.Open("Etes vous sûr de vouloir supprimer définitivement l'établissement '" + localEtablissement.raisonSocial + "' ?", delegate
            {
                StartCoroutine(supprimerEtablissementEtQuitter());
            }, delegate
            {
            });
            return;
        }
        InfoOM.etablissementAsupprimer = localEtablissement;
        InfoOM.etablissementUtilisateurAdeplacer = listUtilisateurEtablissement;
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }

    private IEnumerator supprimerEtablissementEtQuitter()
    {
        // An ID of -1 makes nothing happen, and the scene stays open.
        if (localEtablissement.ID != -1)
        {
            yield return StartCoroutine(supprimerEtablissementBDD.supprimerDansBDD("etablissement", localEtablissement.ID));
            try
            {
                // The cached entry is removed only when the reply parses to the deleted ID. A
                // parse failure is logged, and the chooser scene loads either way.
                if (int.Parse(supprimerEtablissementBDD.recupRetourPhp()) == localEtablissement.ID)
                {
                    Etablissement.listPreCharge.Remove(localEtablissement);
                }
            }
            catch (Exception ex)
            {
                FonctionDebug.Log(ex.ToString());
            }
            SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
        }
    }

    private IEnumerator envoyerTicketDeFinEngagement(bool inFinEngagementJukeBox = false)
    {
        dialog.Open("Ticket fin d'engagement en cours...");
        // Must finish before the checks below, since it replaces localTicketFinEngagement.
        yield return StartCoroutine(recupTicketFinEngagement(inFinEngagementJukeBox));
        string text = "Animation";
        // The empty DateFiltre is always replaced by one of the two stored dates.
        DateFiltre dateFiltre = new DateFiltre();
        if (inFinEngagementJukeBox)
        {
            text = produitJukeBox;
            dateFiltre = localEtablissement.facturation.dateFinEngagementPrecisJukebox;
        }
        else
        {
            dateFiltre = localEtablissement.facturation.dateFinEngagementPrecis;
        }
        // Subject, type, owner and dates are set only for a new ticket; an existing ticket keeps
        // them and gets only a new note.
        if (localTicketFinEngagement.ID == -1)
        {
            localTicketFinEngagement.sujet = "Fin engagement " + text + " : " + localEtablissement.raisonSocial;
            localTicketFinEngagement.idUtilisateur = -1;
            localTicketFinEngagement.privePelradex = true;
            localTicketFinEngagement.idTypeTicket = 7;
            localTicketFinEngagement.idContactPelradex = InfoOM.moderateurActuel.ID;
            localTicketFinEngagement.datePremiereEmission.mettreAaujourdhui(0d);
            localTicketFinEngagement.idEtablissement = localEtablissement.ID;
        }
        // The ticket is reopened on every date change, even if it had been closed.
        localTicketFinEngagement.ferme = false;
        NoteTicket noteTicket = new NoteTicket();
        noteTicket.date.mettreAaujourdhui(0d);
        noteTicket.note = InfoOM.moderateurActuel.contact.prenom + " a mis la date de fin d'engagement de l'etablissement '" + localEtablissement.raisonSocial + "' au " + dateFiltre.recupDateTexte();
        noteTicket.idEmmetteur = InfoOM.moderateurActuel.ID;
        noteTicket.modeDeContact = "Appli Pelradex";
        noteTicket.privePelradex = true;
        localTicketFinEngagement.listNotes.Add(noteTicket);
        localTicketFinEngagement.dateDerniereEmission.mettreAaujourdhui(0d);
        // A null date leaves the ticket with an empty DateFiltre as its due date.
        if (dateFiltre != null)
        {
            localTicketFinEngagement.ferme = false;
            localTicketFinEngagement.dateEcheance = DateFiltre.copierDate(dateFiltre);
        }
        else
        {
            localTicketFinEngagement.dateEcheance = new DateFiltre();
        }
        // Writes the ticket through the same helper whether it is new or existing.
        yield return StartCoroutine(ajoutModifTicketFinEngagement.ecrireDansBDD("tickets", localTicketFinEngagement, 0));
    }

    private IEnumerator recupTicketFinEngagement(bool inFinEngagementJukeBox)
    {
        // Reads every ticket linked to this establishment; the -1 arguments leave the other
        // filters unset.
        yield return StartCoroutine(lectureTicket.lancerLecture("tickets", -1, localEtablissement.ID, -1, -1, -1, -1, -1));
        List<Ticket> list = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
        // When no ticket matches, this fresh Ticket is the result, and the caller then treats it
        // as new.
        localTicketFinEngagement = new Ticket();
        for (int i = 0; i < list.Count; i++)
        {
            // A type 7 ticket matches when its subject contains produitJukeBox for the Jukebox
            // case and does not contain it for the Animation case. The loop has no break, so the
            // last match in the list wins.
            if (list[i] != null && list[i].idTypeTicket == 7 && ((list[i].sujet.Contains(produitJukeBox) && inFinEngagementJukeBox) || (!list[i].sujet.Contains(produitJukeBox) && !inFinEngagementJukeBox)))
            {
                localTicketFinEngagement = list[i];
            }
        }
    }
}
