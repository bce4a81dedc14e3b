/*
 * Shows a karaoke button for the current online question once the sound linked to its first hint
 * is found and has karaoke data. Awake hides the button, and Start runs a coroutine that tries
 * three sources in turn: the preloaded sounds, then a file in the current animation folder
 * (skipped on WebGL), then a database read. It stops at the first non-null result. That result is
 * kept in localDonneeSon, which clicLancerKaraoke reads, so a click before the coroutine ends gets
 * the loading message instead of a launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AfficherBoutonKaraokeAnecdote : MonoBehaviour {
	public GameObject objetBouton;
	public Text texteBouton;
	public DialogueModaleLauncher dialog;

	private Question localPisteKaraoke;
	private DonneeSon localDonneeSon;
	void Awake () {
		// Hidden until the coroutine confirms a karaoke sound, so the button never shows for a
		// question without one.
		objetBouton.SetActive(false);
	}

	void Start () {
		StartCoroutine(affichageBoutonKaraoke());

	}


	IEnumerator affichageBoutonKaraoke () {

		// On récupère le localDonneeSon
		if (QuestionEnLigne.questionActuel != null &&
			QuestionEnLigne.questionActuel.astuce != null &&
			QuestionEnLigne.questionActuel.astuce.Count > 0 &&
			QuestionEnLigne.questionActuel.astuce[0] != null &&
			QuestionEnLigne.questionActuel.astuce[0].idDonneeSon != -1) {

			localDonneeSon = DonneeSon.recupDonneeSonPrecharge(QuestionEnLigne.questionActuel.astuce[0].idDonneeSon);
		}

		if (localDonneeSon == null) {
			if (!PlateformeUtilise.isWebGL() && AnimationAutomate.animationActuellementUtilisee != null
				&& AnimationAutomate.nomDossierAnimationEnCours != "") {
				string cheminFichierRecherche = saveOnDisk.recupCheminDoubleSlash(AnimationAutomate.nomDossierAnimationEnCours) + "/" + "DonneeSon" + QuestionEnLigne.questionActuel.astuce[0].idDonneeSon.ToString();
				if (System.IO.File.Exists(cheminFichierRecherche)) {
					localDonneeSon = fonctionGeneral.lireObjetFichierTexte<DonneeSon>(cheminFichierRecherche);
				}
			}

			if (localDonneeSon == null)
			{
				// On va le chercher sur la BDD.
				LectureListBDD lectureDonneeSon = gameObject.AddComponent<LectureListBDD>();
				// The coroutine waits here until the database read finishes, so the button can
				// appear several frames after Start.
				yield return (StartCoroutine(lectureDonneeSon.lancerLecture("bibliotheque_son", QuestionEnLigne.questionActuel.astuce[0].idDonneeSon.ToString(), false, "")));
				try
				{
					// Any exception while indexing or parsing the result, such as an empty result,
					// leaves localDonneeSon null and the button hidden.
					localDonneeSon = JsonUtility.FromJson<DonneeSon>(lectureDonneeSon.recupTableauJson()[0]);
					FonctionDebug.Log("Chargement son bibli ok : " + localDonneeSon.nom);
				}
				catch (System.Exception) { localDonneeSon = null; }
			}
		}


		// On vérifie s'il a bien les données karaoke
		if(localDonneeSon!=null){
			if (localDonneeSon.isKaraoke()) {
				// Shown to jukebox subscribers, or to others when a dialog exists to explain the
				// subscription on click.
				if (InfoEU.espaceUtilisateur.accesJukeBox || dialog != null) {
					objetBouton.SetActive(true);
				}
			}
		}

	}

	// Update is called once per frame
	void Update () {

	}

	public void clicLancerKaraoke () {
		if (localDonneeSon != null && localDonneeSon.isKaraoke()) {
			if (InfoEU.espaceUtilisateur.accesJukeBox) {
				ReponseDonnee.memoKaraokeLong();
				SceneKaraoke.lancerDonneeSon(localDonneeSon, 0, 0, SceneControllerLauncher.getCurrentSceneName());
			}
			else {
				if (dialog != null)
				{
					dialog.Open("Vous devez être abonné au jukebox de Pelradex pour profiter des chansons en karaoké.\nN'hésitez pas à nous contacter pour bénéficier d'un test gratuit.", delegate ()
					{
					});
				}
			}
		}
		else {
			if(dialog != null){
				if(localDonneeSon==null || !localDonneeSon.isKaraoke()){
					dialog.Open("Impossible de récupérer le son (ou le son est encore en chargement)...", delegate ()
					{
					});
				}

			}
		}

	}
}
