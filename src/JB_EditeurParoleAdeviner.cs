/*
 * One row of inputs for a guess-the-lyrics level: the phrase to guess, plus start and end seconds
 * for the extract and for the hint. The two init overloads fill the fields either with blanks and
 * zeros or from an existing level. recupParoleAdeviner reads the fields back into a new level, and
 * clicSupprimer destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_EditeurParoleAdeviner : MonoBehaviour {
	public InputField entreeTempsSecondeDebutExtrait;
	public InputField entreeTempsSecondeFinExtrait;
	public InputField entreeParoleAdeviner;
	public InputField entreeTempsSecondeDebutAstuce;
	public InputField entreeTempsSecondeFinAstuce;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void init () {
		entreeParoleAdeviner.text = "";
		entreeTempsSecondeDebutExtrait.text = "0";
		entreeTempsSecondeFinExtrait.text = "0";
		entreeTempsSecondeDebutAstuce.text = "0";
		entreeTempsSecondeFinAstuce.text = "0";
	}

	public void init (NiveauDevinezParoles inNiveauDevinezParoles) {
		entreeParoleAdeviner.text = inNiveauDevinezParoles.phraseAdevinez;
		entreeTempsSecondeDebutExtrait.text = inNiveauDevinezParoles.nbSecondeDebutExtrait.ToString() ;
		entreeTempsSecondeFinExtrait.text = inNiveauDevinezParoles.nbSecondeFinExtrait.ToString();
		entreeTempsSecondeDebutAstuce.text = inNiveauDevinezParoles.nbSecondeDebutAstuce.ToString();
		entreeTempsSecondeFinAstuce.text = inNiveauDevinezParoles.nbSecondeFinAstuce.ToString();
	}

	/// <summary>
	/// float.Parse throws on any field that is not a number, so one bad field fails the whole read.
	/// </summary>
	public NiveauDevinezParoles recupParoleAdeviner () {
		NiveauDevinezParoles niveauDevinezParolesRetour = new NiveauDevinezParoles();
		niveauDevinezParolesRetour.phraseAdevinez = entreeParoleAdeviner.text;
		niveauDevinezParolesRetour.nbSecondeDebutExtrait = float.Parse(entreeTempsSecondeDebutExtrait.text);
		niveauDevinezParolesRetour.nbSecondeFinExtrait = float.Parse(entreeTempsSecondeFinExtrait.text);
		niveauDevinezParolesRetour.nbSecondeDebutAstuce = float.Parse(entreeTempsSecondeDebutAstuce.text);
		niveauDevinezParolesRetour.nbSecondeFinAstuce = float.Parse(entreeTempsSecondeFinAstuce.text);
		return (niveauDevinezParolesRetour);
	}

	public void clicSupprimer () {
		// Once destroyed, the row compares equal to null in the owner's list, which is why
		// recupererDevinezParole checks for null.
		Destroy(this.gameObject);
	}

}
