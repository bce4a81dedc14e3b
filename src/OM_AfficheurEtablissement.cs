/*
 * Shows one establishment as a row of a moderation list and acts when the row is clicked. init
 * fills the text fields from the passed establishment, its usage history and its billing data,
 * colours warnings in red and, in moderation mode, sets the paying and used flags; it also writes
 * the computed last-use date and recent use count back into the establishment. A click can add the
 * establishment to a challenge or communication being edited, edit or regroup it, or, when
 * InfoOM.etablissementAsupprimer is set, merge that other establishment into this one. The merge
 * is a chain of awaited coroutines on the database components created in Awake: move tickets, save
 * this establishment with the merged user IDs, move each user with up to three attempts, then
 * delete the other establishment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// All Text and flag references must be assigned in the inspector, and init must run before a
/// click, since the click handler uses dialog and localEtablissement.
/// </summary>
public class OM_AfficheurEtablissement : MonoBehaviour
{
    public Text afficheurCodePostal;
    public Text afficheurVille;
    public Text afficherNomEtablissement;
    public Text dateDerniereUtilisation;
    public Text afficheurSecteur;
    public Text afficheurNbUtilisationDernierMois;
    public Text afficheurDateFinEngagement;
    public Text afficheurRenouvellement;

    public GameObject flagEtablissementPayant;
    public GameObject flagEtablissementUtilise;


    /// <summary>
    /// Set by init, which also stores the last-use date and use count on it; during a merge it is
    /// the establishment that receives the tickets and users.
    /// </summary>
    public Etablissement localEtablissement;

    private DialogueModaleLauncher dialog;

    private Mc_AjoutModifEtablissementBDD modifierEtablissement;
    private Mc_ModifierUtilisateurBDD modifierUtilisateur;
    private SupprimerElementBDD supprimerEtablissementBDD;
    private LectureListTicketBDD lectureTicket;
    private AjoutModifierTicketBDD modifierTicket;

    private ListAncienneUtilisation localListUtilisation;

    /// <summary>
    /// Shared between the retry loop in fusionnerSupprimerEtablissement and modifierUtilisteur: the
    /// loop counts attempts and resets the error flag before each one, and modifierUtilisteur sets
    /// the flag when the server reply is not the expected success message.
    /// </summary>
    private int nbTentativeChargement;
    private bool erreurChargement;


    /// <summary>
    /// Adds one database component of each kind to this GameObject, so each row owns its own
    /// readers and writers, and results are read back from those same instances after each awaited
    /// call.
    /// </summary>
    void Awake()
    {
        modifierEtablissement = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
        modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
        supprimerEtablissementBDD = gameObject.AddComponent<SupprimerElementBDD>();
        lectureTicket = gameObject.AddComponent<LectureListTicketBDD>();
        modifierTicket = gameObject.AddComponent<AjoutModifierTicketBDD>();
    }

    void Start()
    {
    }


    void Update()
    {
    }

    /// <summary>
    /// inDialog is kept for the operation choice, confirmation and progress dialogs opened later by
    /// the click handler and the merge.
    /// </summary>
    public void init(Etablissement inEtablissement, DialogueModaleLauncher inDialog)
    {
        // Cleared first because only some moderation branches below write a renewal text.
        afficheurRenouvellement.text = "";
        dialog = inDialog;

        localEtablissement = inEtablissement;
        afficherNomEtablissement.text = inEtablissement.raisonSocial;
        afficheurCodePostal.text = inEtablissement.codePostal.ToString();
        // Looks up this establishment's past usage in the static history list; a null result means
        // no history and leads to the dash placeholders in the else branch.
        localListUtilisation = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(localEtablissement.ID,
                                                                                                    OM_LectureNBHeureUilisation.listHistoriqueAncienEtablissement);
        if (localListUtilisation != null)
        {
            DateFiltre locDateDernierUtilisation = localListUtilisation.recupDateDerniereUtilisation();
            if (locDateDernierUtilisation != null)
            {
                dateDerniereUtilisation.text = locDateDernierUtilisation.recupDateTexte();

                // Flags inactivity: a last use 61 days before today turns the date red, while one
                // exactly 60 days back keeps the default colour.
                if (DateFiltre.jourDate1MoinDate2(DateFiltre.dateAujourdhui, locDateDernierUtilisation) > 60)
                {
                    dateDerniereUtilisation.color = Color.red;
                }
                // Stores the date as an integer on the establishment, and 0 when there is no date,
                // so the value can be read later without the history list.
                localEtablissement.dateDerniereUtiliation = locDateDernierUtilisation.recupEnEntier(true, true);
            }
            else
            {
                dateDerniereUtilisation.text = "...";
                localEtablissement.dateDerniereUtiliation = 0;
            }
            
            int locNbUtilisation2DernierMois = localListUtilisation.recupNbUtilisation2Mois();
            afficheurNbUtilisationDernierMois.text = locNbUtilisation2DernierMois.ToString();
            localEtablissement.nbTelechargementDernierMois = locNbUtilisation2DernierMois;
            // Fewer than two uses, meaning 0 or 1, is shown in red as low activity.
            if (locNbUtilisation2DernierMois < 2)
            {
                afficheurNbUtilisationDernierMois.color = Color.red;
            }
        }
        else
        {
            dateDerniereUtilisation.text = "-";
            afficheurNbUtilisationDernierMois.text = "-";
            localEtablissement.dateDerniereUtiliation = 0;
            localEtablissement.nbTelechargementDernierMois = 0;
        }

        // Shows a dash when no end-of-commitment date is chosen; the moderation branch below may
        // still overwrite this text.
        if (!DateFiltre.verifDateChoisi(inEtablissement.facturation.dateFinEngagementPrecis))
        {
            afficheurDateFinEngagement.text = "-";
        }
        else
        {
            afficheurDateFinEngagement.text = inEtablissement.facturation.dateFinEngagementPrecis.recupDateTexte();
        }

        afficheurVille.text = inEtablissement.ville;
        afficheurSecteur.text = inEtablissement.secteur;

        // Flags and renewal status are only computed in moderation mode; outside it both flags are
        // hidden.
        if (InfoGeneral.enModeration)
        {
            if (inEtablissement.estClient())
            {
                flagEtablissementPayant.SetActive(true);
                flagEtablissementUtilise.SetActive(false);

                DateFiltre locDateFin = inEtablissement.facturation.dateFinEngagementPrecis;

                // Hour-package clients show 'Forfait heure' instead of a date. When
                // facturation.forfaitHeure is set, the remaining time is shown with two decimals
                // and turns red under 30, so 29.5 is red and 30 is not; otherwise '(groupe)' is
                // shown.
                if (inEtablissement.estClientForfaitHeure())
                {
                    afficheurDateFinEngagement.text = "Forfait heure";
                    afficheurDateFinEngagement.color = Color.black;
                    afficheurRenouvellement.color = Color.black;
                    if (inEtablissement.facturation.forfaitHeure)
                    {
                        float tempsDispo = OM_LectureNBHeureUilisation.recupTempsRestantForfaitHeureEtablissement(inEtablissement);
                        afficheurRenouvellement.text = FonctionTexte.recupFloat2ChiffresApresVirgule(tempsDispo);

                        if (tempsDispo < 30)
                        {
                            afficheurRenouvellement.color = Color.red;
                        }
                    }
                    else
                    {
                        afficheurRenouvellement.text = "(groupe)";
                    }

                }
                else if (locDateFin != null && DateFiltre.verifDateChoisi(locDateFin))
                {
                    if (DateFiltre.date1StrictementPlusAncienne(locDateFin, DateFiltre.dateAujourdhui))
                    {
                        afficheurRenouvellement.text = "Retard";
                        afficheurRenouvellement.color = Color.red;
                        afficheurDateFinEngagement.color = Color.red;
                    }
                    else if (DateFiltre.jourDate1MoinDate2(locDateFin, DateFiltre.dateAujourdhui) <= 30)
                    {
                        if (inEtablissement.nomDevisRenouvellement == "")
                        {
                            afficheurRenouvellement.text = "Pas de devis";
                            afficheurRenouvellement.color = Color.red;
                        }
                        else
                        {
                            afficheurRenouvellement.text = "En cours...";
                        }
                    }
                    else
                    {
                        afficheurRenouvellement.text = "-";
                    }
                }
                else if (inEtablissement.facturation.estClient())
                {
                    afficheurRenouvellement.text = "Pas de fin d'engagement ?";
                    afficheurRenouvellement.color = Color.red;
                }
            }
            else if (inEtablissement.nomDevisRenouvellement != "")
            {
                flagEtablissementPayant.SetActive(false);
                flagEtablissementUtilise.SetActive(true);

                afficheurRenouvellement.text = "En cours...";
            }
            else
            {
                flagEtablissementPayant.SetActive(false);

                // Any other non-client counts as used when at least one user belongs to it.
                List<Utilisateur> losUtilisateursEtablissement = Utilisateur.recupListUtilisateurEtablissement(inEtablissement.ID);
                if (losUtilisateursEtablissement.Count > 0)
                {
                    flagEtablissementUtilise.SetActive(true);
                }
                else
                {
                    flagEtablissementUtilise.SetActive(false);
                }
            }
        }
        else
        {
            flagEtablissementPayant.SetActive(false);
            flagEtablissementUtilise.SetActive(false);
        }
    }

    /// <summary>
    /// The order of checks decides what a click does. An open challenge or communication edit takes
    /// it first, then group definition, then group moderation, then a pending deletion, and only
    /// otherwise the establishment moderation scene opens.
    /// </summary>
    public void clicModererEtablissement()
    {
        if (DW_EditionDefi.enCoursDeditionDeDefi)
        {
            // Only the ID is queued; the edit scene is then reloaded to pick it up.
            DW_EditionDefi.listEtablissementAajouter.Add(localEtablissement.ID);
            SceneControllerLauncher.loadByName("DW_EditionDefi");
        }
        else if (Co_EditionElementCommunication.enCoursDedition)
        {
            Co_EditionElementCommunication.listEtablissementAajouter.Add(localEtablissement.ID);
            SceneControllerLauncher.loadByName("Co_EditionElementCommunication");
        }
        else
        {
            // Set before the branches below so that the moderation scene, opened directly or from
            // a dialog, edits this establishment.
            InfoOM.etablissementEnModeration = localEtablissement;

            if (OM_ModerationGroupement.definitionModGroupe)
            {
                // In group definition mode the click makes this establishment the group's idAdmin
                // and leaves that mode.
                InfoOM.groupementEnModeration.idAdmin = localEtablissement.ID;
                OM_ModerationGroupement.definitionModGroupe = false;
                SceneControllerLauncher.loadByName("OM_ModerationGroupement");
            }
            else if (InfoOM.moderationGroupement)
            {
                // Members are offered Retirer and non-members Ajouter; the add action checks
                // Contains again so a repeated choice never duplicates the ID.
                if (InfoOM.groupementEnModeration.listIdEtablissement.Contains(localEtablissement.ID))
                {
                    dialog.Open("Quelle operation ?",
                                () => { SceneControllerLauncher.loadByName("OM_ModerationEtablissment"); },
                                "Modifier",
                                () => { InfoOM.groupementEnModeration.listIdEtablissement.Remove(localEtablissement.ID); },
                                "Retirer",
                                () => { },
                                "Annuler",
                                false);
                }
                else
                {
                    dialog.Open("Quelle operation ?",
                                () => { SceneControllerLauncher.loadByName("OM_ModerationEtablissment"); },
                                "Modifier",
                                () => { if (!InfoOM.groupementEnModeration.listIdEtablissement.Contains(localEtablissement.ID)) InfoOM.groupementEnModeration.listIdEtablissement.Add(localEtablissement.ID); },
                                "Ajouter",
                                () => { },
                                "Annuler",
                                false);
                }
            }
            else
            {
                // A pending deletion means the clicked row is the establishment that absorbs the
                // one being deleted, once the user confirms.
                if (InfoOM.etablissementAsupprimer != null)
                {
                    dialog.Open("Etes-vous sûr de vouloir supprimer définitivement l'établissement '" + InfoOM.etablissementAsupprimer.raisonSocial + "' ?",
                                () => { StartCoroutine(fusionnerSupprimerEtablissement()); },
                                () => { });
                }
                else
                {
                    SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
                }
            }
        }

    }



    /// <summary>
    /// Each database step is awaited before the next one starts, so tickets and the merged user
    /// list are saved before users are moved and the old establishment is deleted.
    /// </summary>
    IEnumerator fusionnerSupprimerEtablissement()
    {
        // Reads the tickets of the establishment being deleted, passing its ID as the third
        // argument and -1 for every other filter.
        yield return StartCoroutine(lectureTicket.lancerLecture("tickets", -1, InfoOM.etablissementAsupprimer.ID, -1, -1, -1, -1, -1));
        List<Ticket> listTicketEtablissement = new List<Ticket>();
        // Any exception here is only logged; the loop below then works on whatever list was
        // assigned, which is empty if parsing failed.
        try
        {
            listTicketEtablissement = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            string leString = listTicketEtablissement[0].sujet;
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
        }

        for (int i = 0; i < listTicketEtablissement.Count; i++)
        {
            // Reassigns each ticket to this establishment and writes it back one at a time.
            listTicketEtablissement[i].idEtablissement = localEtablissement.ID;
            FonctionDebug.Log("correction ticket : " + listTicketEtablissement[i]);
            yield return StartCoroutine(modifierTicket.ecrireDansBDD("tickets", listTicketEtablissement[i], 0));
        }

        // Merges the moved users' IDs into this establishment without duplicates before it is
        // saved.
        for (int i = 0; i < InfoOM.etablissementUtilisateurAdeplacer.Count; i++)
        {
            if (!localEtablissement.listIdUtilisateur.Contains(InfoOM.etablissementUtilisateurAdeplacer[i].ID))
            {
                localEtablissement.listIdUtilisateur.Add(InfoOM.etablissementUtilisateurAdeplacer[i].ID);
            }
        }
        FonctionDebug.Log("modif etablissement " + localEtablissement.raisonSocial);
        yield return StartCoroutine(modifierEtablissement.envoyerAjoutModifEtablissementBDD(localEtablissement, "etablissement"));


        // Users are taken one at a time from the front of the shared list. Each gets up to three
        // attempts, with the attempt number shown from the second one, and is removed from the
        // list only after a successful move.
        while (InfoOM.etablissementUtilisateurAdeplacer.Count > 0)
        {
            nbTentativeChargement = 0;
            do
            {
                nbTentativeChargement++;
                erreurChargement = false;
                if (nbTentativeChargement < 2)
                {
                    dialog.Open("Transfert utilisateurs...");
                }
                else
                {
                    dialog.Open("Transfert utilisateurs (" + nbTentativeChargement + "ième tentative)");
                }
                yield return StartCoroutine(modifierUtilisteur(InfoOM.etablissementUtilisateurAdeplacer[0]));
            }
            while (erreurChargement && nbTentativeChargement < 3);

            if (!erreurChargement)
            {
                InfoOM.etablissementUtilisateurAdeplacer.RemoveAt(0);
            }
            
        }

        // The delete request is sent only when the establishment's ID is not -1.
        if (InfoOM.etablissementAsupprimer.ID != -1)
        {
            yield return StartCoroutine(supprimerEtablissementBDD.supprimerDansBDD("etablissement", InfoOM.etablissementAsupprimer.ID));
            try
            {

                // The server reply is expected to be the deleted ID, and only on a match is the
                // establishment dropped from the preloaded list. A reply that is not an integer is
                // logged, and the scene change still happens.
                if (int.Parse(supprimerEtablissementBDD.recupRetourPhp()) == InfoOM.etablissementAsupprimer.ID)
                {
                    Etablissement.listPreCharge.Remove(InfoOM.etablissementAsupprimer);
                }
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log(e.ToString());
            }
            SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
        }
        // Cleared in every case so that the next click no longer starts a merge.
        InfoOM.etablissementAsupprimer = null;
    }

    /// <summary>
    /// A user already attached here is skipped without a server call, so erreurChargement keeps the
    /// false set by the caller; otherwise the reply in InfoMC.retourServer decides.
    /// </summary>
    IEnumerator modifierUtilisteur(Utilisateur inUtilisateur)
    {
        if (inUtilisateur.idEtablissement != localEtablissement.ID)
        {
            inUtilisateur.idEtablissement = localEtablissement.ID;
            yield return StartCoroutine(modifierUtilisateur.envoyerModifUtilisateurBDD(inUtilisateur, "utilisateur"));
            if (InfoMC.retourServer != "modification réussie")
            {
                erreurChargement = true;
            }
        }
    }
}
