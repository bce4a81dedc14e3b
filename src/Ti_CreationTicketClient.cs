/*
 * Form for creating a ticket from a template Ticket: the subject and the first note come from
 * input fields. Moderators and group admins also get due-date, private and closed controls. init
 * stores the template, sets its due date and fills the fields. clicEnvoyerTicket requires both
 * fields before starting enregisterEtEnvoyerTicket, which clones the template, builds the note and
 * the unread list, and writes the result through the AjoutModifierTicketBDD component added in
 * Start. On success the form hides itself or loads the Ti_VoirTicketCompte scene; on failure the
 * user can retry or cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class Ti_CreationTicketClient : MonoBehaviour
{
    public InputField entreSujet;
    public InputField entreNoteTicket;
    public Toggle choixPrivePelradex;
    public Toggle choixFermeTicket;
    public bool resterDansSceneApresEnvoiTicket;
    public DialogueModaleLauncher dialog;
    private Ticket ticketInitial;
    private AjoutModifierTicketBDD ajoutModifTicket;
    /// <summary>
    /// Day count given to init. It sets the template's due date and is passed again to
    /// ecrireDansBDD.
    /// </summary>
    private int nbJourEcheance;
    public ChoixDate choixDate;
    // Use this for initialization
    void Start()
    {
        ajoutModifTicket = gameObject.AddComponent<AjoutModifierTicketBDD>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Changes dateEcheance on the caller's Ticket itself. The toggles start with private on and
    /// closed off for moderators and group admins, and both off for everyone else.
    /// </summary>
    public void init(Ticket inTicket, int inNbJourEcheance)
    {
        ticketInitial = inTicket;
        nbJourEcheance = inNbJourEcheance;
        inTicket.dateEcheance.mettreAaujourdhui(inNbJourEcheance);
        choixDate.init(inTicket.dateEcheance);
        entreSujet.text = inTicket.sujet;
        entreNoteTicket.text = "";
        if (InfoGeneral.enModeration ||  AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            choixDate.gameObject.SetActive(true);
            choixPrivePelradex.gameObject.SetActive(true);
            choixFermeTicket.gameObject.SetActive(true);
            this.choixPrivePelradex.isOn = true;
            this.choixFermeTicket.isOn = false;
        }
        else
        {
            choixDate.gameObject.SetActive(false);
            choixFermeTicket.gameObject.SetActive(false);
            choixPrivePelradex.gameObject.SetActive(false);
            this.choixPrivePelradex.isOn = false;
            this.choixFermeTicket.isOn = false;
        }
        gameObject.SetActive(true);
    }

    public void clicEnvoyerTicket()
    {
        // Both the subject and the detail must be non-empty before anything is sent.
        if (entreSujet.text.Length > 0 && entreNoteTicket.text.Length>0)
        {
            StartCoroutine(enregisterEtEnvoyerTicket());

        } else
        {
           dialog.Open("Veuillez entrer le sujet et le détail.", () => { return; });
        }
    }

    private IEnumerator enregisterEtEnvoyerTicket()
    {
        // Each attempt, retries included, starts again from ticketInitial through
        // fonctionGeneral.Clone and rebuilds the note and the unread list.
        Ticket ticketAenvoyer = fonctionGeneral.Clone<Ticket>(ticketInitial);
        // This progress dialog has no callback; the result dialogs below open after the write
        // returns.
        dialog.Open("Envoi du message en cours...");
        NoteTicket nouvelleNote = new NoteTicket();
        nouvelleNote.date.mettreAaujourdhui(0);
        nouvelleNote.note = entreNoteTicket.text;
        nouvelleNote.idEmmetteur = Utilisateur.utilisateurActuel.ID;
        nouvelleNote.modeDeContact = "Appli Pelradex";
        // Moderation is checked first, so when both modes are set, the moderator is the sender
        // rather than idAdmin.
        if (InfoGeneral.enModeration)
        {
            nouvelleNote.idEmmetteur = InfoOM.moderateurActuel.ID;
            nouvelleNote.privePelradex = choixPrivePelradex.isOn;
            ticketAenvoyer.ferme = choixFermeTicket.isOn;

        } else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            nouvelleNote.idEmmetteur = AG_AccueilAdminGroupement.idAdmin;
            nouvelleNote.privePelradex = choixPrivePelradex.isOn;
            ticketAenvoyer.ferme = choixFermeTicket.isOn;
        }
        else
        {
            ticketAenvoyer.ferme = false;
            nouvelleNote.idEmmetteur = Utilisateur.utilisateurActuel.ID;
            nouvelleNote.privePelradex = false;
        }

        ticketAenvoyer.listNotes.Add(nouvelleNote);
        // -1 marks a ticket with no establishment and stays unless an establishment is found
        // below.
        ticketAenvoyer.idEtablissement = -1;
        ticketAenvoyer.listUtilisateurPasLu.Clear();
        Etablissement etabTemp = null;
        // Moderators and group admins use the moderated establishment, and ordinary users use the
        // current one. Each of its users is added once to listUtilisateurPasLu, except the sender
        // when an ordinary user posts. For example, users [3, 5, 7] with sender 5 give [3, 7].
        if (InfoGeneral.enModeration ||  AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            if (InfoOM.etablissementEnModeration != null)
            {
                etabTemp = InfoOM.etablissementEnModeration;
            }
        }
        else if (!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours  && Etablissement.etablissementActuel != null)
        {
            etabTemp = Etablissement.etablissementActuel;
        }
        if (etabTemp != null)
        {
            ticketAenvoyer.idEtablissement = etabTemp.ID;
            for (int i = 0; i < etabTemp.listIdUtilisateur.Count; i++)
            {
                FonctionDebug.Log("ajout notification utilisateur : " + etabTemp.listIdUtilisateur[i].ToString());
                if (!ticketAenvoyer.listUtilisateurPasLu.Contains(etabTemp.listIdUtilisateur[i]))
                {
                    if ( InfoGeneral.enModeration ||  AG_AccueilAdminGroupement.adminGroupementEnCours || etabTemp.listIdUtilisateur[i] != Utilisateur.utilisateurActuel.ID)
                    {
                        ticketAenvoyer.listUtilisateurPasLu.Add(etabTemp.listIdUtilisateur[i]);
                    }
                }
            }
        }
        ticketAenvoyer.sujet = entreSujet.text;
        ticketAenvoyer.datePremiereEmission.mettreAaujourdhui(0);
        ticketAenvoyer.dateDerniereEmission.mettreAaujourdhui(0);
        // The due date is read from the picker even when the picker is hidden for ordinary users;
        // in that case it holds what init set from the template.
        ticketAenvoyer.dateEcheance = choixDate.recupDate();
        if (InfoGeneral.enModeration)
        {
            ticketAenvoyer.idUtilisateur = InfoOM.moderateurActuel.ID;
            ticketAenvoyer.privePelradex = choixPrivePelradex.isOn;
        } else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            ticketAenvoyer.idUtilisateur = AG_AccueilAdminGroupement.idAdmin;
            ticketAenvoyer.privePelradex = choixPrivePelradex.isOn;
        }
        else
        {
            ticketAenvoyer.idUtilisateur = Utilisateur.utilisateurActuel.ID;
            ticketAenvoyer.privePelradex = false;
        }

        // nbJourEcheance goes with the write. Success means the reply parses as an integer.
        yield return StartCoroutine(ajoutModifTicket.ecrireDansBDD("tickets", ticketAenvoyer, nbJourEcheance));
        int idUCree = 0;
        if (int.TryParse(ajoutModifTicket.recupRetourPhp(), out idUCree))
        {
            //c'est bon on reviens sur les tickets du compte
            if (InfoGeneral.enModeration ||  AG_AccueilAdminGroupement.adminGroupementEnCours || resterDansSceneApresEnvoiTicket)
            {
                dialog.Open("Merci, votre message a bien été envoyé.", () => {
                    annulerTicket();
                });
            }
            else
            {
                dialog.Open("Merci, votre message a bien été envoyé.", () => {
                    SceneControllerLauncher.loadByName("Ti_VoirTicketCompte");
                });
            }

        } else
        {
            //c'est pas bon
            dialog.Open("Problème dans l'envoi du ticket...", () => {
                // Retry reruns the whole coroutine, so it reads the current field and toggle
                // values again.
                StartCoroutine(enregisterEtEnvoyerTicket());

            }, "Réessayer", () => {
                return;
            }, "Annuler");
        }
    }

    /// <summary>
    /// Only hides the form; the template and the fields keep their values until the next init.
    /// </summary>
    public void annulerTicket()
    {
        gameObject.SetActive(false);
    }
}
