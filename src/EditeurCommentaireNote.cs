/*
 * Lets the current user rate and comment an animation, loading the note they may already have left
 * and sending the result to the server. Every entry point first runs
 * chargementDuCommentaireExistant, which sets localNoteCommentaire to the user's matching record
 * or a fresh one. affichageCommentaireAnimation then fills and shows the form.
 * clicEnvoyerCommentaireNote checks it before envoyerCommentaireNote writes it and updates the
 * animation's note. The database readers and writers are added to the GameObject on first use and
 * kept in fields for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EditeurCommentaireNote : MonoBehaviour
{
	public GameObject ensembleVisible;
	public Text nomJeu;
	public InputField entreeCommentaire;
	public Note note;
	public NoteCommentaire localNoteCommentaire;
	/// <summary>
	/// The animation actually rated: for a random general-culture animation, the catalogue entry
	/// named by idAnimationCultureGeneralAleatoire, otherwise the one passed in;
	/// envoyerCommentaireNote reads its idFormulaire.
	/// </summary>
	private AnimationAutomate localAnimation;

	private LectureListCommentaireVsListIdUserBDD lectureListCommentaireVsListIdUser;
	private AjoutModifierCommentaireNoteBDD ajoutModifCommentaireBDD;
	private ModifierNoteAnimationBDD modifierNoteAnimation;
	public Ca_AfficheurDetailAnimation afficheurFicheTechnique;

	public PopupChargement popupChargement;
	public DialogueModaleLauncher dialog;

	void Awake()
	{
		this.ensembleVisible.SetActive(false);
	}

	void Start()
	{
		// In an offline session the after-game prompt is skipped entirely.
		if (!InfoMC.sessionHorsLigne)
			StartCoroutine(proposerDeMettreNoteSiSortieDeJeu());
	}

	void Update()
	{

	}

	private IEnumerator proposerDeMettreNoteSiSortieDeJeu()
	{
		if (!ModeApplication.isNavigation(ModeApplication.MODE_JukeBox))
		{
			// Waits one frame, then for as long as the detail view's online catalogue reports
			// affichageTermine false.
			yield return null;
			if (afficheurFicheTechnique != null)
			{
				while (afficheurFicheTechnique.scriptCatalogueEnLigne != null && !afficheurFicheTechnique.scriptCatalogueEnLigne.affichageTermine)
				{
					yield return null;
				}
			}
			
			if (ChargementEnJeu.utilisationAnimation != null)
			{
				AnimationAutomate localAnimation = AnimationAutomate.recupAnimationAutomatePrecharge(ChargementEnJeu.utilisationAnimation.idAnimation);
				if (localAnimation != null)
				{
					// On WebGL the progress check is skipped; elsewhere progress must exceed 30
					// percent, so exactly 30 does not qualify.
					if(PlateformeUtilise.isWebGL() || ChargementEnJeu.utilisationAnimation.recupProgressionPourcentageInteger(localAnimation) > 30)
					{
						FonctionDebug.Log("Progression superieur a 30% !!!");

						yield return StartCoroutine(chargementDuCommentaireExistant(localAnimation));
						// An ID of -1 marks a note never stored, so the prompt only appears when
						// the user has no note for this animation.
						if (localNoteCommentaire.ID == -1)
						{
							dialog.Open("Vous venez de jouer à l'animation " + localAnimation.nom + ". Voulez-vous mettre une note ou un commentaire à cette animation ?", (() =>
							{
								StartCoroutine(affichageCommentaireAnimation(localAnimation, new NoteCommentaire()));
							}), "Oui", (() => { }), "Non");
						}
						else
						{
							FonctionDebug.Log("commentaire deja present...");
						}
					}
				}

				// Cleared whether or not a prompt was shown, so a later Start finds null and
				// offers nothing.
				ChargementEnJeu.utilisationAnimation = null;
			}
		}
	}

	public IEnumerator proposerDeMettreNoteSurSuppressionJeu(AnimationAutomate inAnimation)
	{
		yield return null;

		FonctionDebug.Log("commentaire apres suppression !!!");

		if (inAnimation != null)
		{
			yield return StartCoroutine(chargementDuCommentaireExistant(inAnimation));
			if (localNoteCommentaire.ID == -1)
			{
				dialog.Open("Vous venez de supprimer l'animation " + inAnimation.nom + ". Voulez-vous mettre une note ou un commentaire à cette animation ?", (() =>
				{
					StartCoroutine(affichageCommentaireAnimation(inAnimation, new NoteCommentaire()));
				}), "Oui", (() => { }), "Non");
			}
			else
			{
				FonctionDebug.Log("commentaire deja present...");
			}
		}
		else
		{
			FonctionDebug.Log("animation pas valide pour commentaire...");
		}
	}

	public void init(AnimationAutomate inAnimation)
	{
		// In school mode without estClientAnimation, or jukebox mode without estClientJukeBox, the
		// expiry message opens instead of the editor.
		if ((ModeApplication.isNavigation(ModeApplication.MODE_Ecole) && !AccesAppli.estClientAnimation())
			|| (ModeApplication.isNavigation(ModeApplication.MODE_JukeBox) && !AccesAppli.estClientJukeBox()))
		{
			dialog.ouvrirMessageDexpiration();
		}
		else
		{
			StartCoroutine(chargementCommentaireActuelEtAffichage(inAnimation));
		}
	}

	private IEnumerator chargementCommentaireActuelEtAffichage(AnimationAutomate inAnimation)
	{
		// This popup is closed at the end of affichageCommentaireAnimation.
		this.popupChargement.Open();
		yield return null;
		yield return StartCoroutine(chargementDuCommentaireExistant(inAnimation));
		yield return StartCoroutine(affichageCommentaireAnimation(inAnimation, localNoteCommentaire));
	}

	public IEnumerator affichageCommentaireAnimation(AnimationAutomate inAnimation, NoteCommentaire inNoteCommentaire)
	{
		FonctionDebug.Log("Affichage commentaire Animation " + inAnimation.nom);

		// For a random general-culture animation, the whole anim_automate catalogue is read to
		// find the target animation by id; if none is returned, localAnimation is null and the
		// form stays hidden.
		if (inAnimation.idAnimationCultureGeneralAleatoire != -1)
		{
			LectureAnimationCatalogueBDD lectureAnimCatalogueBDD = gameObject.AddComponent<LectureAnimationCatalogueBDD>();
			yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture("anim_automate", false, true, true, -1));
			List<AnimationAutomate> listAnimationCatalogue = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimCatalogueBDD.recupTableauJson());

			this.localAnimation = AnimationAutomate.recupAnimationDansListeAnimationVsId(inAnimation.idAnimationCultureGeneralAleatoire, listAnimationCatalogue);
		}
		else
		{
			this.localAnimation = inAnimation;
		}
		this.localNoteCommentaire = inNoteCommentaire;

		if (this.localAnimation != null)
		{
			this.nomJeu.text = this.localAnimation.nom;

			// A note not yet stored takes the current user's and the animation's ids; a stored one
			// keeps its own.
			if (this.localNoteCommentaire.ID == -1)
			{
				this.localNoteCommentaire.idEditeur = Utilisateur.utilisateurActuel.ID;
				this.localNoteCommentaire.idAnimation = this.localAnimation.ID;
			}

			// The creation date is reset to today on every display, including when an existing
			// note is edited.
			this.localNoteCommentaire.dateCreation = fonctionGeneral.Clone(DateFiltre.dateAujourdhui);

			this.note.init(this, this.localNoteCommentaire, this.localNoteCommentaire.note);
			this.entreeCommentaire.text = localNoteCommentaire.commentaire;

			this.ensembleVisible.SetActive(true);
		}
		else
		{
			FonctionDebug.Log("Animation pour commentaire NULL");
			this.ensembleVisible.SetActive(false);
		}

		this.popupChargement.ClosePanel();
	}

	public IEnumerator chargementDuCommentaireExistant(AnimationAutomate inAnimation)
	{
		FonctionDebug.Log("Chargment commentaire existant animation " + inAnimation.nom);
		// Reset first so that a failed read still leaves a fresh note.
		this.localNoteCommentaire = new NoteCommentaire();

		if (this.lectureListCommentaireVsListIdUser == null)
		{
			this.lectureListCommentaireVsListIdUser = gameObject.AddComponent<LectureListCommentaireVsListIdUserBDD>();
		}
		yield return null;
		// Reads every note_commentaire row for the current user's ID; the match is then searched
		// locally.
		yield return StartCoroutine(this.lectureListCommentaireVsListIdUser.lancerLecture("note_commentaire", Utilisateur.utilisateurActuel.ID.ToString()));
		try
		{
			List<NoteCommentaire> localSitesHortie = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(this.lectureListCommentaireVsListIdUser.recupTableauJson());
			// An empty list throws here and ends in the catch, which leaves a fresh note.
			string localCommentaire = localSitesHortie[0].commentaire;
			int idAnimationTest = inAnimation.ID;
			// A random general-culture animation's note is stored under the target animation's id,
			// the same id affichageCommentaireAnimation uses.
			if (inAnimation.idAnimationCultureGeneralAleatoire != -1)
			{
				idAnimationTest = inAnimation.idAnimationCultureGeneralAleatoire;
			}

			// The first row with that animation id wins; null rows are skipped.
			for (int i = 0; i < localSitesHortie.Count; i++)
			{
				if (localSitesHortie[i] != null && localSitesHortie[i].idAnimation == idAnimationTest)
				{
					this.localNoteCommentaire = localSitesHortie[i];
					break;
				}
			}
		}
		catch (Exception inEx)
		{
			FonctionDebug.Log(inEx.ToString());
			this.localNoteCommentaire = new NoteCommentaire();
		}

		FonctionDebug.Log("Sortie chargement commentaire existant " + inAnimation.nom);
	}

	public IEnumerator envoyerCommentaireNote(int inAncienneNote)
	{
		this.popupChargement.Open();
		yield return null;

		if (this.ajoutModifCommentaireBDD == null)
		{
			this.ajoutModifCommentaireBDD = gameObject.AddComponent<AjoutModifierCommentaireNoteBDD>();
		}
		yield return this.StartCoroutine(this.ajoutModifCommentaireBDD.ecrireDansBDD("note_commentaire", this.localNoteCommentaire.ID, JsonUtility.ToJson(this.localNoteCommentaire), this.localNoteCommentaire.idEditeur, this.localNoteCommentaire.note, this.localNoteCommentaire.idAnimation, this.localNoteCommentaire.versionAnimation, this.localNoteCommentaire.actif));
		try
		{
			// The server's reply is parsed as the note's ID, so a new note takes its stored ID; a
			// non-integer reply is only logged and the ID stays unchanged.
			this.localNoteCommentaire.ID = Int32.Parse(this.ajoutModifCommentaireBDD.recupRetourPhp());
			FonctionDebug.Log("Commentaire recu par serveur : " + this.localNoteCommentaire.ID.ToString());
		}
		catch (Exception inEx)
		{
			FonctionDebug.Log(inEx.ToString());
		}

		// The animation's note is only updated when the star count changed and the note is active,
		// passing both old and new values.
		if (this.localNoteCommentaire.note != inAncienneNote && this.localNoteCommentaire.actif)
		{
			if (this.modifierNoteAnimation == null)
			{
				this.modifierNoteAnimation = gameObject.AddComponent<ModifierNoteAnimationBDD>();
			}
			yield return this.StartCoroutine(this.modifierNoteAnimation.modifierDansBDD("anim_automate", this.localNoteCommentaire.idAnimation, inAncienneNote, this.localNoteCommentaire.note));
			FonctionDebug.Log("Ancienne note : " + inAncienneNote.ToString() + "\nNouvelle note : " + this.localNoteCommentaire.note.ToString());
		}

		retirerEditeur();

		// When opened from the detail view, that view is closed and reopened for the same
		// animation with its module icon, if one is found.
		if(this.afficheurFicheTechnique != null)
		{
			this.afficheurFicheTechnique.clicRetour();
			ModuleJeu moduleAssocie = ModuleJeu.recupModulePrechargeVsIdFormulaire(this.localAnimation.idFormulaire);
			Sprite imageModule = null;
			if (moduleAssocie != null)
			{
				imageModule = PieceJointeLocal.recupImageAvecNom(moduleAssocie.lienIcone);
			}
			this.afficheurFicheTechnique.init(this.localAnimation, imageModule);
			FonctionDebug.Log("Reaffiche la fiche technique");
		}

		this.popupChargement.ClosePanel();
		dialog.Open("Merci d'avoir donné votre avis !", (() => { }));
	}

	public void retirerEditeur()
	{
		this.ensembleVisible.SetActive(false);
	}

	public void clicEnvoyerCommentaireNote()
	{
		this.localNoteCommentaire.note = this.note.noteChoisie;
		this.localNoteCommentaire.commentaire = this.entreeCommentaire.text;

		// A note of -1 with empty text is refused, and a note of 1 or 2 also requires text.
		if (this.localNoteCommentaire.note == -1 && this.localNoteCommentaire.commentaire == "")
		{
			dialog.Open("Veuillez choisir un nombre d'étoile ou entrer un commentaire avant de valider.", (() => { }));
		}
		else if((this.localNoteCommentaire.note == 1 || this.localNoteCommentaire.note == 2)
			&& this.localNoteCommentaire.commentaire == "")
		{
			dialog.Open("Veuillez ajouter un commentaire pour que Pelradex et les autres utilisateurs comprennent en quoi cette animation n'est pas adaptée.", (() => { }));
		}
		else
		{
			// noteInitial is the value envoyerCommentaireNote compares against to decide whether
			// the animation's note must change.
			StartCoroutine(this.envoyerCommentaireNote(this.note.noteInitial));
		}
	}
}
