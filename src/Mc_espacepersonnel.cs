/*
 * Drives the personal-account screen. Start shows or hides the moderation-only controls, fills the
 * ControleSaisie fields from Utilisateur.utilisateurActuel and attaches a
 * Mc_ModifierUtilisateurBDD component. Saving validates every entry in InfoMC.listDeSaisie, copies
 * the fields back into the current user, posts it through that component and turns the exact reply
 * text into a message. Moderators can instead have the server issue a temporary password through
 * OM_reinitMPDutilisateurBDD and receive a ready-to-send text. Navigation buttons pick a scene
 * from the moderation and group-admin flags, and the reset buttons delete local content folders
 * after confirmation and then quit the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Object = UnityEngine.Object;

public class Mc_espacepersonnel : MonoBehaviour
{
	public ControleSaisie nom;
	public ControleSaisie prenom;
	public ControleSaisie email;
	public ControleSaisie telephone;
	public ControleSaisie profession;
	public ControleSaisie pseudo;

	public DialogueModaleLauncher dialog;
	public PopupChargement popupChargement;
	public Text labelOperationEchoue;
	public Text labelOperationRessue;
	
	public Text nomEtablissement;
	public GameObject boutonAdminEtablissement;
	
	public GameObject boutonRecupMotDePasse;
	
	/// <summary>
	/// Added to this GameObject in Start; modifUtilisateur yields on its request and then reads its
	/// retourServer.
	/// </summary>
	private Mc_ModifierUtilisateurBDD modifierUtilisateur;
	
	public GameObject ensemblePeriodeEssai;
	
	/// <summary>
	/// Edits the current user's free-account end date, while choixDateDebut edits the start date;
	/// both are used only in moderation or group-admin mode.
	/// </summary>
	public ChoixDate choixDateAnimation;
	public ChoixDate choixDateDebut;
	
	/// <summary>
	/// Shows either the stored password or a prepared message containing a new temporary password.
	/// </summary>
	public InputField emailDeReinitMDP;
		
	public ABO_Renouvellement renouvellement; 

	private void Awake()
	{
		// Hidden here, before Start runs; Start shows it again only for a moderator who passes the
		// AccesAppli developer check.
		boutonRecupMotDePasse.SetActive(false);
	}
	
	void Start(){
		
		emailDeReinitMDP.gameObject.SetActive(false);
		
		// Moderators and group admins see and can edit the trial-period dates and the email;
		// everyone else sees neither, and modifUtilisateur writes those values back only under
		// this same condition.
		if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours){
			ensemblePeriodeEssai.SetActive(true);
			choixDateAnimation.gameObject.SetActive(true);
			choixDateDebut.gameObject.SetActive(true);
			choixDateAnimation.init(Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit);
			choixDateDebut.init(Utilisateur.utilisateurActuel.dateDebutCompteGratuit);
			email.gameObject.SetActive(true);
		}
		else{
			ensemblePeriodeEssai.SetActive(false);
			email.gameObject.SetActive(false);
			choixDateAnimation.gameObject.SetActive(false);
			choixDateDebut.gameObject.SetActive(false);
		}
		// This must exist before any save, because modifUtilisateur calls it without a null check.
		modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
		
		// When no user is loaded, remplireChamps switches to the login scene instead of filling
		// the fields.
		remplireChamps();
		reinit_labelReponseServer();
		
		renouvellement.afficherBandeauRenouvellement();
		
		if(InfoGeneral.enModeration && AccesAppli.estDevPelradex()){
			boutonRecupMotDePasse.SetActive(true);
		}
	}

	private void Update(){

	}

	public void btnModifier_Click(){
		
		// Saving requires an online session; offline, only a dialog is shown.
		if(!InfoMC.sessionHorsLigne){
				
			// A save is allowed outside moderation, or when the current establishment reports a
			// level below 10001, or when the developer check passes. For example, a moderator
			// facing level 10001 without developer access gets the refusal dialog.
			if(!InfoGeneral.enModeration || (Etablissement.etablissementActuel != null && (Etablissement.etablissementActuel.niveauUtilisateur() < 10001)) || AccesAppli.estDevPelradex()){
			
				bool tout_ok=true;
	
				// The loop does not stop at the first invalid entry, so every control is still
				// checked; a single failure blocks the save.
				foreach( ControleSaisie IF in InfoMC.listDeSaisie){
					if(!IF.ControleLaSaisie(""))
						tout_ok = false;
				}
	
				if(tout_ok){
					popupChargement.Open("Modification du compte...");
					StartCoroutine(modifUtilisateur());
				}
				else{
					dialog.Open("Tout les champs ne sont pas correctement remplis",
					()=>{return;});
				}
			}
			else{
				dialog.Open("Vous n'avez pas le droit de modifier le compte d'un administrateurs de Pelradex",
				()=>{return;});
			}
		}
		else{
			dialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. ",()=>{return;});
		}
	}
	
	IEnumerator modifUtilisateur(){
		
		// Waits one frame after the loading popup is opened before doing the work.
		yield return 0;

			reinit_labelReponseServer();

			// These fields are written into the shared current-user object before the request is
			// sent, so they stay changed locally whatever the server replies.
			Utilisateur.utilisateurActuel.contact.prenom = prenom.textSaisie.text;
			Utilisateur.utilisateurActuel.contact.nom = nom.textSaisie.text;
			Utilisateur.utilisateurActuel.contact.telephone = telephone.textSaisie.text;
			Utilisateur.utilisateurActuel.contact.fonction = profession.textSaisie.text;
			Utilisateur.utilisateurActuel.contact.pseudo=pseudo.textSaisie.text;
			
			if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours){
				Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit = choixDateAnimation.recupDate();
				Utilisateur.utilisateurActuel.dateDebutCompteGratuit = choixDateDebut.recupDate();
				Utilisateur.utilisateurActuel.contact.email=email.textSaisie.text;
			}

			// Yielding on the nested IEnumerator runs the whole request before the reply is read
			// below.
			yield return modifierUtilisateur.envoyerModifUtilisateurBDD(Utilisateur.utilisateurActuel,"utilisateur");
			
			// The reply is matched as exact strings; any text other than the two known answers
			// falls through to the generic error label.
			if(modifierUtilisateur.retourServer==null)
				labelOperationEchoue.text = "Aucune suite à votre demande.";
			else if(modifierUtilisateur.retourServer == "modification réussie"){
				popupChargement.ClosePanel();
				dialog.Open("Votre compte a été modifié avec succès.",
				()=>{
					return;
				});
			}
			else if(modifierUtilisateur.retourServer == "mail existe"){
				// The server refused the email as already in use, so the message goes under the
				// email field.
				popupChargement.ClosePanel();
				email.labelErreur.text = "Cette adresse email est associé à un compte qui existe déjà.";
			}
			else
				labelOperationEchoue.text = "Nous avons rencontré un problème lors du traitement de votre demande.";

	}
	
	public void clicRecupMDP(){
		// The stored password is revealed only when it is longer than 20 characters. A 6-character
		// temporary password, which is the length reinitMDPetVoirMail accepts, gets the dialog
		// instead.
		if(InfoGeneral.enModeration && AccesAppli.estDevPelradex() && Utilisateur.utilisateurActuel.contact.motDePasse.Length>20){
			emailDeReinitMDP.gameObject.SetActive(true);
			emailDeReinitMDP.text = "email : "+Utilisateur.utilisateurActuel.contact.email+"\nMDP : "+Utilisateur.utilisateurActuel.contact.motDePasse;
		}
		else{
			dialog.Open("Le mot de passe est un mot de passe provisoire...",()=>{return;});
		}
	}

	public void remplireChamps(){

		if(Utilisateur.utilisateurActuel!=null){

			// The shared list is emptied before the fields are initialised, so the entries checked
			// by btnModifier_Click belong to this screen.
			InfoMC.listDeSaisie.Clear();
			prenom.init(Utilisateur.utilisateurActuel.contact.prenom);
			nom.init(Utilisateur.utilisateurActuel.contact.nom);
			email.init(Utilisateur.utilisateurActuel.contact.email);
			telephone.init(Utilisateur.utilisateurActuel.contact.telephone);
			profession.init(Utilisateur.utilisateurActuel.contact.fonction);
			pseudo.init(Utilisateur.utilisateurActuel.contact.pseudo);
			
			if(Etablissement.etablissementActuel!=null){
				
				// When the user's ID is not yet in the establishment's user list, the name is
				// shown with an awaiting-approval suffix.
				if(Etablissement.etablissementActuel.listIdUtilisateur.Contains(Utilisateur.utilisateurActuel.ID)){
					nomEtablissement.text = Etablissement.etablissementActuel.raisonSocial;
				}
				else
					nomEtablissement.text = Etablissement.etablissementActuel.raisonSocial+" (en attente d'approbation)";
				
				// The establishment-admin button is shown to that establishment's admin, and to
				// anyone in moderation or group-admin mode.
				if(Etablissement.etablissementActuel.idAdmin == Utilisateur.utilisateurActuel.ID || InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours){
					boutonAdminEtablissement.SetActive(true);
				}
				else
					boutonAdminEtablissement.SetActive(false);
			}
			else{
				nomEtablissement.text = "Aucun";
				boutonAdminEtablissement.SetActive(false);
			}
				
		}
		else{
			SceneControllerLauncher.loadByName("Mc_Login");
		}
	}

	public void reinit_labelReponseServer(){
		labelOperationRessue.text = "";
		labelOperationEchoue.text = "";	 
	}

	/// <summary>
	/// Same scene choice as clicRetour, except that this ends at the login scene and skips the
	/// group-admin case.
	/// </summary>
	public void clicDeconnexion(){

        if(OM_AfficheurProblemeHorsLigne.problemeEnEdition != null){
            SceneControllerLauncher.loadByName("OM_StatAnimHL");
        }else if(InfoOM.moderationEtablissement || InfoOM.moderationGroupement){
			SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
		}
        else if(InfoGeneral.enModeration)
			SceneControllerLauncher.loadByName("OM_ChoixUtilisateur");
		else
			SceneControllerLauncher.loadByName("Mc_Login");
	}
	
	public void clicModifierMotDePasse(){
		
		if(!InfoMC.sessionHorsLigne){
			// Moderators and group admins reset another user's password through the server;
			// ordinary users go to the change-password scene.
			if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours){
				
				// Same permission rule as btnModifier_Click, without the outside-moderation case,
				// since only moderators and group admins reach this point.
				if((Etablissement.etablissementActuel != null && (Etablissement.etablissementActuel.niveauUtilisateur() < 10001)) || AccesAppli.estDevPelradex()){
				
					dialog.Open("Êtes-vous sûr de vouloir modifier le mot de passe de "+ Utilisateur.utilisateurActuel.contact.email +" ?",
					()=>{
						StartCoroutine(reinitMDPetVoirMail());
					},
					()=>{return;});
				}
				else{
					dialog.Open("Vous n'avez pas le droit de modifier le compte d'un administrateur de Pelradex",
					()=>{return;});
				}
			}
			else{
				SceneControllerLauncher.loadByName("Mc_ModifierMDP");
			}
		}
		else{
			dialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. ",()=>{return;});
		}

	}
	
	private IEnumerator reinitMDPetVoirMail(){
		
		// A new component is added on every attempt, including each retry started from the failure
		// dialog.
		OM_reinitMPDutilisateurBDD resetMdpUtilisatOublier = this.gameObject.AddComponent<OM_reinitMPDutilisateurBDD>();
		
		yield return 0;
		// Only the current user's email is filled in; the other two constructor arguments are
		// empty.
		Mc_ObjetLogin insertObjLogin = new Mc_ObjetLogin(Utilisateur.utilisateurActuel.contact.email,"","");
		yield return StartCoroutine(resetMdpUtilisatOublier.reinitEtRecupMDP(insertObjLogin));

		// A reply of exactly 6 characters is taken as the new temporary password; any other reply,
		// such as an error text, leads to the retry or abandon dialog.
		if(resetMdpUtilisatOublier.retourPHP.Length==6){
			emailDeReinitMDP.gameObject.SetActive(true);
			emailDeReinitMDP.text = "Bonjour,\n\nJe viens de vous créer un nouveau mot de passe provisoire pour accéder à Pelradex :\n" +
									"email : "+ Utilisateur.utilisateurActuel.contact.email + "\n" +
									"mdp : "+ resetMdpUtilisatOublier.retourPHP + "\n\n" +
									" N'hésitez pas à me contacter en cas de problème.\n\nBien cordialement,\n";
		}
		else{
			FonctionDebug.Log("echec reinit MDP : "+ resetMdpUtilisatOublier.retourPHP);
			dialog.Open("Echec de reinitialisation du MDP", ()=>{StartCoroutine(reinitMDPetVoirMail());}, "Réessayer", ()=>{return;}, "Abandonner");
		}
	}
	

	
	public void clicAdminetablissement(){
		
		if(!InfoMC.sessionHorsLigne){

			// The first click in moderation enters establishment moderation for the current
			// establishment; if that mode is already on, the click goes to the admin scene.
			if(InfoGeneral.enModeration && !InfoOM.moderationEtablissement){
				InfoOM.moderationEtablissement = true;
				InfoOM.etablissementEnModeration = Etablissement.etablissementActuel;
				SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
			}
			else
				SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
		}
		else{
			dialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. ",()=>{return;});
		}
	}
	
	/// <summary>
	/// Checks run in priority order: an offline problem being edited, then establishment or group
	/// moderation, then general moderation, then group admin, and finally the toolbox home.
	/// </summary>
	public void clicRetour(){
        if(OM_AfficheurProblemeHorsLigne.problemeEnEdition != null){
            SceneControllerLauncher.loadByName("OM_StatAnimHL");
        }else if(InfoOM.moderationEtablissement || InfoOM.moderationGroupement){
			SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
		}
		else if(InfoGeneral.enModeration)
			SceneControllerLauncher.loadByName("OM_ChoixUtilisateur");
		else if(AG_AccueilAdminGroupement.adminGroupementEnCours){
			SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
		}else{
			SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
		}
	}
	
	/// <summary>
	/// Each reset button asks for confirmation first; only the confirm callback deletes anything.
	/// </summary>
	public void clicReinitPartieAnimation(){
		dialog.Open("Êtes-vous sûr de vouloir réinitialiser la partie animation de Pelradex sur cette machine ? Vous devrez recharger toutes vos animations téléchargées.",
		()=>{
			supprimerLaPartieAnimation();
		},
		"Réinitialiser",
		()=>{return;},
		"Annuler");
	}
	
	public void clicReinitPartieJukebox(){
		dialog.Open("Êtes-vous sûr de vouloir réinitialiser la partie jukebox de Pelradex sur cette machine ? Vous devrez recharger toutes vos playlists téléchargées.",
		()=>{
			supprimerLaPartieJukeBox();
		},
		"Réinitialiser",
		()=>{return;},
		"Annuler");
	}
	
	public void clicReinitPartieRemueMeninge(){
		dialog.Open("Êtes-vous sûr de vouloir réinitialiser la partie remue méninge de Pelradex sur cette machine ? Vous devrez recharger le remue méninge.",
		()=>{
			supprimerLaPartieRemueMeninge();
		},
		"Réinitialiser",
		()=>{return;},
		"Annuler");
	}
	
	public void clicReinitPartieDefi(){
		dialog.Open("Êtes-vous sûr de vouloir réinitialiser la partie défi de Pelradex sur cette machine ? Vous devrez recharger le défi.",
		()=>{
			supprimerLaPartieDefi();
		},
		"Réinitialiser",
		()=>{return;},
		"Annuler");
	}
	
	public void clicToutReinit(){
		dialog.Open("Êtes-vous sûr de vouloir réinitialiser Pelradex sur cette machine ? Tous les éléments téléchargés sur cette machine seront supprimés.",
		()=>{
			supprimerTout();
		},
		"Réinitialiser",
		()=>{return;},
		"Annuler");
	}
	
	// ---------------------------
	// Supprimer tout le chemin installation
	
	private void supprimerTout(){
		
		// Each part helper also opens the popup and calls Application.Quit, so the application
		// closes whether one part or everything is reset.
		popupChargement.Open();
		
		// The user-space file is removed only by the full reset, not by any single part.
		if(File.Exists(InfoGeneral.repertoireLauncher+"/repertoireGeneral/espaceUtilisateur.txt")){
			File.Delete(InfoGeneral.repertoireLauncher+"/repertoireGeneral/espaceUtilisateur.txt");
		}
		supprimerLaPartieAnimation();
		supprimerLaPartieJukeBox();
		supprimerLaPartieRemueMeninge();
		supprimerLaPartieDefi();
		
		Application.Quit();
	}
	
	private void supprimerLaPartieAnimation(){
		
		popupChargement.Open();
		
		if(Directory.Exists(InfoGeneral.repertoireLauncher+"/repertoireAnimation")){
			saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher+"/repertoireAnimation",false);
		}
		
		Application.Quit();
	}
	
	private void supprimerLaPartieJukeBox(){
		
		popupChargement.Open();
		
		if(Directory.Exists(InfoGeneral.repertoireLauncher+"/repertoireJukeBox")){
			saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher+"/repertoireJukeBox",false);
		}
		
		Application.Quit();
	}
	
	private void supprimerLaPartieRemueMeninge(){
		
		popupChargement.Open();
		
		if(Directory.Exists(InfoGeneral.repertoireLauncher+"/repertoireRemueMenigne")){
			// The in-memory offline object is replaced together with its folder, and only when
			// that folder exists.
			RemueMeninge.remueMeningeHorsLigne = new RemueMeninge();
			saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher+"/repertoireRemueMenigne",false);
		}
		
		Application.Quit();
	}
	
	private void supprimerLaPartieDefi(){
		
		popupChargement.Open();
		
		if(Directory.Exists(InfoGeneral.repertoireLauncher+"/repertoireDefi")){
			// The challenge in progress is cleared together with its folder, and only when the
			// folder exists.
			DefiPelradex.defiEnCours = null;
			saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher+"/repertoireDefi", false);
		}
		
		Application.Quit();
	}

}
