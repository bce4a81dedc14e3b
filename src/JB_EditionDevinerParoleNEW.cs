/*
 * Edits one guess-the-lyrics level by tying its times to phrase boundaries. A dropdown gives the
 * current phrase one of four roles (start of the question extract, phrase to guess, start of the
 * answer extract, end of the answer extract) or none. majDropDownDLP reads the level's times to
 * preselect the role of the phrase at defileKaraoke.pointerPhraseActuelle, and
 * enregistrerModifDropdownDLP writes the chosen role back from phrase end times. The level is a
 * copy of the first one in the ParoleKaraoke given to init, and recupererDevinezParole hands out a
 * further copy only when it is valid.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_EditionDevinerParoleNEW : MonoBehaviour {

	private NiveauDevinezParoles localNiveauDevinezParoles = new NiveauDevinezParoles();

	public Text statusExtrait;
	public Text statusPhraseAdevinez;
	public Text statusExtraitReponse;
	public Dropdown choixPhraseDLP;

	/// <summary>
	/// Dropdown option indices; they must match the order of the options in choixPhraseDLP.
	/// </summary>
	private const int AUCUN_PHRASE_DLP = 0;
	private const int PREMIERE_PHRASE_EXTRAIT_QUESTION_DLP = 1;
	private const int PHRASE_A_TROUVER_DLP = 2;
	private const int PREMIERE_PHRASE_EXTRAIT_REPONSE_DLP = 3;
	private const int DERNIERE_PHRASE_EXTRAIT_REPONSE_DLP = 4;

	public DefileKaraoke defileKaraoke;
	private ParoleKaraoke paroleKaraoke;

	private DialogueModaleLauncher dialog;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// Copies the first level, or starts an empty one, so edits stay local until retrieved. The
	/// dropdown stays locked until the phrase editor enables it.
	/// </summary>
	public void init (ParoleKaraoke inParoleKaraoke, DialogueModaleLauncher inDialog) {
		dialog = inDialog;
		paroleKaraoke = inParoleKaraoke;
		if (paroleKaraoke.listNiveauDevinezParole != null && paroleKaraoke.listNiveauDevinezParole.Count > 0 && paroleKaraoke.listNiveauDevinezParole[0]!=null) {
			localNiveauDevinezParoles = new NiveauDevinezParoles(paroleKaraoke.listNiveauDevinezParole[0]);
		}
		else {
			localNiveauDevinezParoles = new NiveauDevinezParoles();
		}
		choixPhraseDLP.interactable = false;
		majAffichageStatusDPL();
	}

	public NiveauDevinezParoles recupererDevinezParole () {
		// A copy is returned only when devinezParolesNOk returns an empty string; otherwise the
		// caller gets null.
		if (localNiveauDevinezParoles.devinezParolesNOk() == "") {
			return (new NiveauDevinezParoles(localNiveauDevinezParoles));
		}
		return (null);
	}

	public void majAffichageStatusDPL () {
		// Negative times count as unset. The answer end shows only when it is later than its
		// start, so a start of 30 and an end of 30 prints "Pas de fin".
		if (localNiveauDevinezParoles.nbSecondeDebutExtrait >= 0) {
			statusExtrait.text = "Temps début extrait : " + FonctionTexte.recupFloat2ChiffresApresVirgule(localNiveauDevinezParoles.nbSecondeDebutExtrait);
		}
		else {
			statusExtrait.text = "Pas de début extrait...";
		}
		if (localNiveauDevinezParoles.phraseAdevinez == "") {
			statusPhraseAdevinez.text = "Pas de phrase à deviner...";
		}
		else {
			statusPhraseAdevinez.text = "Phrase à deviner :\n" +localNiveauDevinezParoles.phraseAdevinez;
		}
		statusExtraitReponse.text = "Extrait réponse : \n";

		if(localNiveauDevinezParoles.nbSecondeDebutAstuce >= 0){
			statusExtraitReponse.text += FonctionTexte.recupFloat2ChiffresApresVirgule(localNiveauDevinezParoles.nbSecondeDebutAstuce);
		}
		else {
			statusExtraitReponse.text += "Pas de début";
		}
		statusExtraitReponse.text += " => ";

		if (localNiveauDevinezParoles.nbSecondeFinAstuce > localNiveauDevinezParoles.nbSecondeDebutAstuce) {
			statusExtraitReponse.text += FonctionTexte.recupFloat2ChiffresApresVirgule(localNiveauDevinezParoles.nbSecondeFinAstuce);
		}
		else {
			statusExtraitReponse.text += "Pas de fin";
		}
	}

	public void majDropDownDLP () {
		// A phrase starts where the previous one ends, so roles are matched by comparing level
		// times with the previous phrase's end; on the first phrase, a time of 0 stands for its
		// start. The checks run in order and the first match wins: if the previous end is 42.5 and
		// equals the extract start, option 1 is selected even when the answer start is also 42.5.
		PhraseKaraoke phraseKaraokePrecedente = null;
		if (defileKaraoke.pointerPhraseActuelle >= 1 && defileKaraoke.pointerPhraseActuelle < paroleKaraoke.listPhraseKaraoke.Count) {
			phraseKaraokePrecedente = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle - 1];
		}

		PhraseKaraoke phraseKaraokeSuivante = null;
		phraseKaraokeSuivante = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle];
		if ((localNiveauDevinezParoles.nbSecondeDebutExtrait == 0 && defileKaraoke.pointerPhraseActuelle == 0)
			|| (phraseKaraokePrecedente != null && localNiveauDevinezParoles.nbSecondeDebutExtrait == phraseKaraokePrecedente.nbSecondeFinPhrase)) {
			choixPhraseDLP.value = PREMIERE_PHRASE_EXTRAIT_QUESTION_DLP;
		}
		else if (phraseKaraokePrecedente != null && localNiveauDevinezParoles.nbSecondeFinExtrait == phraseKaraokePrecedente.nbSecondeFinPhrase) {
			choixPhraseDLP.value = PHRASE_A_TROUVER_DLP;
		}
		else if ((localNiveauDevinezParoles.nbSecondeDebutAstuce == 0 && defileKaraoke.pointerPhraseActuelle == 0)
			|| (phraseKaraokePrecedente != null && localNiveauDevinezParoles.nbSecondeDebutAstuce == phraseKaraokePrecedente.nbSecondeFinPhrase)) {
			choixPhraseDLP.value = PREMIERE_PHRASE_EXTRAIT_REPONSE_DLP;
		}
		else if (phraseKaraokeSuivante != null && localNiveauDevinezParoles.nbSecondeFinAstuce == phraseKaraokeSuivante.nbSecondeFinPhrase) {
			// Only this role compares with the current phrase's own end, since the answer extract
			// stops where that phrase ends.
			choixPhraseDLP.value = DERNIERE_PHRASE_EXTRAIT_REPONSE_DLP;
		}
		else {
			choixPhraseDLP.value = AUCUN_PHRASE_DLP;
		}
	}

	public void enregistrerModifDropdownDLP () {
		PhraseKaraoke phraseKaraokePrecedente = null;
		if (defileKaraoke.pointerPhraseActuelle > 0 && defileKaraoke.pointerPhraseActuelle < paroleKaraoke.listPhraseKaraoke.Count) {
			phraseKaraokePrecedente = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle - 1];
		}
		PhraseKaraoke phraseKaraokeSuivante = null;
		if (defileKaraoke.pointerPhraseActuelle < paroleKaraoke.listPhraseKaraoke.Count) {
			phraseKaraokeSuivante = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle];
		}


		// Mirror of majDropDownDLP: each role copies a phrase boundary into the level, and option
		// 0 changes nothing.
		if (choixPhraseDLP.value == PREMIERE_PHRASE_EXTRAIT_QUESTION_DLP) {
			// Au tout début de la chanson
			if (phraseKaraokePrecedente != null) {
				localNiveauDevinezParoles.nbSecondeDebutExtrait = phraseKaraokePrecedente.nbSecondeFinPhrase;
			}
			else {
				localNiveauDevinezParoles.nbSecondeDebutExtrait = 0;
			}
		}
		else if (phraseKaraokePrecedente != null && choixPhraseDLP.value == PHRASE_A_TROUVER_DLP) {
			// This role needs a previous phrase, so choosing it on the first phrase has no effect;
			// it also takes the current phrase's text as the phrase to guess.
			localNiveauDevinezParoles.nbSecondeFinExtrait = phraseKaraokePrecedente.nbSecondeFinPhrase;
			localNiveauDevinezParoles.phraseAdevinez = phraseKaraokeSuivante.phrase;
		}
		else if (choixPhraseDLP.value == PREMIERE_PHRASE_EXTRAIT_REPONSE_DLP) {
			if (phraseKaraokePrecedente != null) {
				localNiveauDevinezParoles.nbSecondeDebutAstuce = phraseKaraokePrecedente.nbSecondeFinPhrase;
			}
			else {
				localNiveauDevinezParoles.nbSecondeDebutAstuce = 0;
			}
		}
		else if (choixPhraseDLP.value == DERNIERE_PHRASE_EXTRAIT_REPONSE_DLP && phraseKaraokeSuivante != null) {
			localNiveauDevinezParoles.nbSecondeFinAstuce = phraseKaraokeSuivante.nbSecondeFinPhrase;
		}

		choixPhraseDLP.interactable = false;
		majAffichageStatusDPL();
	}
}
