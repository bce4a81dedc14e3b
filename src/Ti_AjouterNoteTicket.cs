/*
 * Lets the user append a note to the ticket held in InfoTi.ticketAafficher and send the whole
 * ticket back to the database. init must run after that ticket is set. It fills the due-date
 * picker and shows the admin controls only to moderators and group admins; for other users it
 * hides the send controls when the ticket is closed. clicEnvoyerNote edits the shared ticket in
 * place and rebuilds its unread list. envoyerTicketModifie then writes it through the
 * AjoutModifierTicketBDD component added in Start, and refreshes the note list on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ti_AjouterNoteTicket : MonoBehaviour
{
	public InputField entreNoteTicket;
	public ChoixDate choixDate;
	public Toggle choixFerme;
	public Toggle choixPrivePelradex;
	public GameObject ensembleAdmin;
	public GameObject ensembleCommande;

	public Ti_AfficherToutNoteTicket afficheNoteTicket;
	public DialogueModaleLauncher dialog;

	private AjoutModifierTicketBDD modifierTicket;

	// Use this for initialization
	void Start ()
	{
		modifierTicket = gameObject.AddComponent<AjoutModifierTicketBDD> ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void init ()
	{
		// Without a chosen due date, mettreAaujourdhui(1f) is applied to the shared ticket itself
		// before the picker is filled.
		if (DateFiltre.verifDateChoisi(InfoTi.ticketAafficher.dateEcheance)) {
			// il y a une date pour l'échéance on l'affiche
			choixDate.init (InfoTi.ticketAafficher.dateEcheance);
		} else {
			InfoTi.ticketAafficher.dateEcheance.mettreAaujourdhui (1f);
			choixDate.init (InfoTi.ticketAafficher.dateEcheance);
		}
		if (InfoGeneral.enModeration|| AG_AccueilAdminGroupement.adminGroupementEnCours) {
			ensembleAdmin.SetActive (true);
			ensembleCommande.SetActive (true);
			choixFerme.isOn = InfoTi.ticketAafficher.ferme;
			choixPrivePelradex.isOn = InfoTi.ticketAafficher.privePelradex;

		} else {
			ensembleAdmin.SetActive (false);
			choixDate.gameObject.SetActive (false);
			choixFerme.gameObject.SetActive (false);
			if (InfoTi.ticketAafficher.ferme) {
				//ticket fermé
				ensembleCommande.SetActive (false);
			} else {
				ensembleCommande.SetActive (true);
			}
		}
	}

	public void clicEnvoyerNote ()
	{
		// An empty entry only opens a dialog; the ticket is not touched.
		if (entreNoteTicket.text.Length > 0) {
			NoteTicket note = new NoteTicket ();
			note.date.mettreAaujourdhui (0);
			note.note = entreNoteTicket.text;
			note.modeDeContact = "Appli Pelradex";
			// Moderators and group admins take the closed flag, the private flag and the due date
			// from the controls. An ordinary user's note always sets ferme to false.
			if (InfoGeneral.enModeration|| AG_AccueilAdminGroupement.adminGroupementEnCours) {
				note.idEmmetteur = InfoOM.moderateurActuel.ID;
				InfoTi.ticketAafficher.privePelradex = choixPrivePelradex.isOn;
				InfoTi.ticketAafficher.ferme = choixFerme.isOn;
				InfoTi.ticketAafficher.dateDerniereEmission.mettreAaujourdhui (0);
				InfoTi.ticketAafficher.dateEcheance = choixDate.recupDate ();
			} else {
				InfoTi.ticketAafficher.dateEcheance.mettreAaujourdhui (1f);
				note.idEmmetteur = Utilisateur.utilisateurActuel.ID;
				InfoTi.ticketAafficher.ferme = false;
				note.privePelradex = false;
				InfoTi.ticketAafficher.dateDerniereEmission.mettreAaujourdhui (0);
			}
			InfoTi.ticketAafficher.listNotes.Add (note);
			// The unread list is rebuilt from scratch: each user of the chosen establishment is
			// added once, except the sender when an ordinary user posts.
			InfoTi.ticketAafficher.listUtilisateurPasLu.Clear ();
			Etablissement etabTemp =null;
			// Moderation or group-admin mode uses the moderated establishment; otherwise the
			// current establishment is used. If neither is available, the unread list stays empty.
			if ((InfoGeneral.enModeration ||  AG_AccueilAdminGroupement.adminGroupementEnCours) && InfoOM.etablissementEnModeration != null) {
				etabTemp = InfoOM.etablissementEnModeration;
			} else if (!InfoGeneral.enModeration && Etablissement.etablissementActuel != null) {
				etabTemp = Etablissement.etablissementActuel;
			}

			if (etabTemp != null) {
				for (int i = 0; i < etabTemp.listIdUtilisateur.Count; i++) {
					if (!InfoTi.ticketAafficher.listUtilisateurPasLu.Contains (etabTemp.listIdUtilisateur [i])) {
						if (InfoGeneral.enModeration ||  AG_AccueilAdminGroupement.adminGroupementEnCours || etabTemp.listIdUtilisateur [i] != Utilisateur.utilisateurActuel.ID) {
							InfoTi.ticketAafficher.listUtilisateurPasLu.Add (etabTemp.listIdUtilisateur [i]);
						}
					}
				}

			}

			StartCoroutine (envoyerTicketModifie ());
		} else {
			dialog.Open ("Vous devez entrer un commentaire avant d'envoyer.", () => {
				return;
			});
		}

	}

	private IEnumerator envoyerTicketModifie ()
	{
		// Success means the server reply parses as an integer; any other reply counts as a
		// failure.
		yield return StartCoroutine (modifierTicket.ecrireDansBDD ("tickets", InfoTi.ticketAafficher, 0));
		int idUCree = 0;
		if (int.TryParse (modifierTicket.recupRetourPhp (), out idUCree)) {
			//c'est bon
			entreNoteTicket.text = "";
			afficheNoteTicket.affichageDesCommentaires (InfoTi.ticketAafficher);
		} else {
			//c'est pas bon
			dialog.Open ("Impossible d'envoyer le message.", () => {
				// Retry resends the already modified ticket without adding the note again.
				StartCoroutine (envoyerTicketModifie ());

			}, "Réessayer", () => {
				// Cancel removes the last note, which is the one added by clicEnvoyerNote. The
				// other edits to flags, dates and the unread list stay on the shared ticket.
				InfoTi.ticketAafficher.listNotes.RemoveAt (InfoTi.ticketAafficher.listNotes.Count - 1);
			}, "Annuler");
		}
	}
}
