/*
 * Edits the phrase texts and timings of a ParoleKaraoke while DefileKaraoke scrolls it.
 * defileKaraoke.pointerPhraseActuelle is the shared index of the current phrase; every handler
 * reads or moves it, then asks defileKaraoke to redisplay. Each phrase stores only its end time,
 * and its start is the end of the phrase before it, so editing a start writes into the previous
 * phrase. init must run first, since it sets paroleKaraoke and hands the same object to the
 * guess-the-lyrics sub-editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditeurKaraoke : MonoBehaviour {
	public GameObject ensembleVisible;

	public InputField tempsDebutPhrase;
	public InputField tempsFinPhrase;
	public InputField modifPhrase;
	public GameObject boutonValiderModif;
	public Toggle modeModificationActive;
	public GameObject controleModeModification;
	public InputField entreeTexteInitKaraoke;
	public InputField entreeTempsDecalageToutesLesPhrases;

	public JB_EditionDevinerParoleNEW editeurDLP;	

	public DefileKaraoke defileKaraoke;
	public DialogueModaleLauncher dialog;
	private ParoleKaraoke paroleKaraoke;

	private void Awake () {
		modeModificationActive.isOn = false;
		entreeTexteInitKaraoke.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Puts the timing fields back to read-only zeros and hides the text box until
	/// clicEditerPhraseActuel opens it.
	/// </summary>
	public void init(ParoleKaraoke inParoleKaraoke){
		paroleKaraoke = inParoleKaraoke;
		ensembleVisible.SetActive(true);
		tempsDebutPhrase.text = "0";
		tempsFinPhrase.text = "0";
		modifPhrase.text = "";
		tempsDebutPhrase.interactable = false;
		tempsFinPhrase.interactable = false;

		modifPhrase.gameObject.SetActive(false);
		boutonValiderModif.SetActive(false);

		modeModificationActive.isOn = false;

		editeurDLP.init(paroleKaraoke, dialog);		
	}

	public ParoleKaraoke recupParoleKaraoke () {
		// Cloning leaves the edited object alone, so repeated calls don't stack levels; when the
		// sub-editor returns null, the clone keeps the levels the original had.
		ParoleKaraoke paroleKaraokeRetour = fonctionGeneral.Clone<ParoleKaraoke>(paroleKaraoke);
		if (editeurDLP.recupererDevinezParole() != null) {
			paroleKaraokeRetour.listNiveauDevinezParole.Clear();
			paroleKaraokeRetour.listNiveauDevinezParole.Add(editeurDLP.recupererDevinezParole());
		}
		else {
			FonctionDebug.Log("Edition DLP incorrect => pas de DLP");
		}
		return (paroleKaraokeRetour);
	}

	/// <summary>
	/// inPointerPhrase must be a valid index. For index 2, the start field shows phrase 1's end and
	/// the end field shows phrase 2's end; index 0 shows a start of 0.
	/// </summary>
	public void majTempsAvantApresPhrase (int inPointerPhrase) {
		if (inPointerPhrase > 0) {
			tempsDebutPhrase.text = paroleKaraoke.listPhraseKaraoke[inPointerPhrase - 1].nbSecondeFinPhrase.ToString();
		}
		else {
			tempsDebutPhrase.text = "0";
		}
		tempsFinPhrase.text = paroleKaraoke.listPhraseKaraoke[inPointerPhrase].nbSecondeFinPhrase.ToString();
		editeurDLP.majDropDownDLP();
	}

	// Action quand on clic sur le bouton modifier phrase actuel
	public void clicEditerPhraseActuel () {
		// Pausing keeps the displayed phrase from moving on while it is edited.
		defileKaraoke.diffuseurSon.appliquerPause();
		tempsDebutPhrase.interactable = true;
		tempsFinPhrase.interactable = true;

		modifPhrase.gameObject.SetActive(true);
		boutonValiderModif.SetActive(true);

		PhraseKaraoke phraseKaraokeActuel = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle];
		modifPhrase.text = phraseKaraokeActuel.phrase;

		editeurDLP.choixPhraseDLP.interactable = true;

	}
	// Action quand on clic sur le bouton valider modification phrase
	public void clicValiderModificationPhraseActuel () {
		float tempsDebut = -1;
		float tempsFin = -1;
		// TryParse writes 0 when parsing fails, so the -1 values never reach the calls below. A
		// start of 0 passes the >= 0 test, while an end of 0 is ignored by the > 0 test.
		float.TryParse(tempsDebutPhrase.text, out tempsDebut);
		float.TryParse(tempsFinPhrase.text, out tempsFin);
		modifTempsDebut(tempsDebut);
		modifTempsFin(tempsFin);
		paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle].phrase = modifPhrase.text;

		tempsDebutPhrase.interactable = false;
		tempsFinPhrase.interactable = false;

		modifPhrase.gameObject.SetActive(false);
		boutonValiderModif.SetActive(false);

		// Runs after the times are saved, because the sub-editor copies phrase end times into its
		// level.
		editeurDLP.enregistrerModifDropdownDLP();

		defileKaraoke.affichagePhraseActuelle(defileKaraoke.pointerPhraseActuelle);

	}

	// Action quand on modifie le temps de début
	private void modifTempsDebut(float inTempsDebut) {
		// The current phrase's start is stored as the previous phrase's end, rounded to two
		// decimals (12.346 becomes 12.35). On the first phrase there is no previous phrase, so
		// nothing changes.
		if (inTempsDebut >= 0) {
			PhraseKaraoke phraseKaraokePrecedente = null;
			if (defileKaraoke.pointerPhraseActuelle > 0) {
				phraseKaraokePrecedente = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle - 1];
			}
			PhraseKaraoke phraseKaraokeActuelle = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle];
			if (phraseKaraokePrecedente != null) {
				phraseKaraokePrecedente.nbSecondeFinPhrase = (float)System.Math.Round(inTempsDebut, 2);
				FonctionDebug.Log("Temps fin phrase : '"+ phraseKaraokePrecedente.phrase+ "' => " + phraseKaraokePrecedente.nbSecondeFinPhrase.ToString() + " seconde");
			}
		}
	}
	// Action quand on modifie le temps de fin
	private void modifTempsFin(float inTempsFin) {
		if (inTempsFin > 0) {
			PhraseKaraoke phraseKaraokeActuelle = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle];
			PhraseKaraoke phraseKaraokeSuivante = null;
			if (defileKaraoke.pointerPhraseActuelle < paroleKaraoke.listPhraseKaraoke.Count - 1) {
				phraseKaraokeSuivante = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle + 1];
			}
			phraseKaraokeActuelle.nbSecondeFinPhrase = (float)System.Math.Round(inTempsFin, 2);
			FonctionDebug.Log("Temps fin phrase : '" + phraseKaraokeActuelle.phrase + "' => " + phraseKaraokeActuelle.nbSecondeFinPhrase.ToString() + " seconde");
		}
	}

	public void clicPasserPhrasePrecedante () {
		defileKaraoke.pointerPhraseActuelle -= 1;
		if (defileKaraoke.pointerPhraseActuelle < 0) {
			defileKaraoke.pointerPhraseActuelle = 0;
		}
		defileKaraoke.affichagePhraseActuelle(defileKaraoke.pointerPhraseActuelle);
	}
	public void clicPasserPhraseSuivante () {
		defileKaraoke.pointerPhraseActuelle += 1;
		if (defileKaraoke.pointerPhraseActuelle >= paroleKaraoke.listPhraseKaraoke.Count) {
			defileKaraoke.pointerPhraseActuelle = paroleKaraoke.listPhraseKaraoke.Count - 1;
		}
		// While the song plays, moving on stamps the playback time as the new phrase's start,
		// which is the end of the phrase just left. This lets phrases be timed by clicking along
		// with the audio.
		if (defileKaraoke.diffuseurSon.audioSource.isPlaying) {
			modifTempsDebut(defileKaraoke.diffuseurSon.audioSource.time);
		}

		defileKaraoke.affichagePhraseActuelle(defileKaraoke.pointerPhraseActuelle);
	}

	public void clicAjouterPhraseAvant () {
		defileKaraoke.diffuseurSon.appliquerPause();
		// The new phrase's time is the midpoint of the previous and current ends (10 and 14 give
		// 12), or half the current end on the first phrase. After the insert, the index points at
		// the new phrase and the old one moves up by one.
		float tempsPhraseActuel = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle].nbSecondeFinPhrase;
		if (defileKaraoke.pointerPhraseActuelle > 0) {
			tempsPhraseActuel = (tempsPhraseActuel + paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle - 1].nbSecondeFinPhrase)/ 2;
		}
		else {
			tempsPhraseActuel = tempsPhraseActuel/2;
		}
		paroleKaraoke.listPhraseKaraoke.Insert(defileKaraoke.pointerPhraseActuelle, new PhraseKaraoke(0, tempsPhraseActuel, ""));

		defileKaraoke.affichagePhraseActuelle(defileKaraoke.pointerPhraseActuelle);
		clicEditerPhraseActuel();
	}
	public void clicAjouterPhraseApres () {
		defileKaraoke.diffuseurSon.appliquerPause();
		// Midpoint of the current and next ends (14 and 20 give 17), or the current end itself
		// when the current phrase is the last.
		float tempsPhraseActuel = paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle].nbSecondeFinPhrase;
		if (defileKaraoke.pointerPhraseActuelle +1 < paroleKaraoke.listPhraseKaraoke.Count) {
			tempsPhraseActuel = (tempsPhraseActuel + paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle + 1].nbSecondeFinPhrase) / 2;
		}

		defileKaraoke.pointerPhraseActuelle += 1;
		if (defileKaraoke.pointerPhraseActuelle < paroleKaraoke.listPhraseKaraoke.Count) {
			paroleKaraoke.listPhraseKaraoke.Insert(defileKaraoke.pointerPhraseActuelle, new PhraseKaraoke(0, tempsPhraseActuel, ""));
		}
		else {
			paroleKaraoke.listPhraseKaraoke.Add(new PhraseKaraoke(0, tempsPhraseActuel, ""));
		}

		defileKaraoke.affichagePhraseActuelle(defileKaraoke.pointerPhraseActuelle);
		clicEditerPhraseActuel();
	}

	public void clicValiderTextePourInitKaraoke () {
		dialog.Open("Etes vous sûr de vouloir remplacer le karaoke avec le texte entree (l'ancien karaoke va etre supprime)", delegate ()
		{
			initKaraokeAvecTexte();
		}, "Remplacer", delegate () { }, "Annuler");
	}
	private void initKaraokeAvecTexte () {
		// Hands a new ParoleKaraoke built from the typed text to defileKaraoke; this method does
		// not reassign paroleKaraoke itself.
		defileKaraoke.init(new ParoleKaraoke(entreeTexteInitKaraoke.text));
		entreeTexteInitKaraoke.gameObject.SetActive(false);
	}

	public void clicModeEdition () {
		if (modeModificationActive.isOn) {
			controleModeModification.SetActive(true);
		}
		else {
			controleModeModification.SetActive(false);
		}
	}


	public void clicSupprimerPhraseKaraoke () {
		defileKaraoke.diffuseurSon.appliquerPause();
		// The phrase is removed only on confirmation. The index is kept, so it then points at the
		// phrase that followed.
		dialog.Open("Etes vous sûr de vouloir supprimer fla phrase '" + paroleKaraoke.listPhraseKaraoke[defileKaraoke.pointerPhraseActuelle].phrase + "' ?", delegate ()
		{
			paroleKaraoke.listPhraseKaraoke.RemoveAt(defileKaraoke.pointerPhraseActuelle);
			
			defileKaraoke.affichagePhraseActuelle(defileKaraoke.pointerPhraseActuelle);
		}, "Supprimer", delegate () { }, "Annuler");
	}
	
	/// <summary>
	/// Adds the offset to every phrase end, so -1.5 moves 10 to 8.5. An empty field does nothing,
	/// and non-numeric text makes float.Parse throw before any phrase moves.
	/// </summary>
	public void clicDecalerTempsToutesLesPhrases () {
		if (entreeTempsDecalageToutesLesPhrases.text != "") {
			float tempsDecalage = float.Parse(entreeTempsDecalageToutesLesPhrases.text);

			for (int iPhrase = 0; iPhrase < paroleKaraoke.listPhraseKaraoke.Count; iPhrase++) {
				paroleKaraoke.listPhraseKaraoke[iPhrase].nbSecondeFinPhrase += tempsDecalage;
			}
		}
	}
}
