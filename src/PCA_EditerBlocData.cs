/*
 * Edits one data block as a row: a text field, image and sound pickers, an optional video script
 * and a selection toggle. init fills the row from a BlocUsage and a DataBlock, and obtenirDataBloc
 * builds a new DataBlock from the current widgets. A right-click popup offers copy, cut and paste
 * over the selection range saved by clicDroitSurInputField. A counter compares the text length
 * with nbChar. Every row is registered in the static listTotalBlocData, and its position there
 * becomes numDataBlocSurTotal, which is passed to the sound picker and the video script. Removal
 * and selection are reported to the parent PCA_EditerBlocUsage when one was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerBlocData : MonoBehaviour
{

	private BlocUsage blocUsage;
	public InputField texte;
	public RechercherImagePC rechercheImageBloc;
	public RechercherSonPC rechercheSonBloc;
	public PCA_AjoutVideo scriptAjouterVideo;
	public GameObject boutonRetirerDataBloc;
	public Toggle etSelectionne;
	public GameObject ensembleCopierColler;
	public GameObject ensembleCompteur;
	public Text compteur;
	/// <summary>
	/// Static, so it is shared by every row of every editor; the hosting editors append each row
	/// after calling init.
	/// </summary>
	public static List<PCA_EditerBlocData> listTotalBlocData = new List<PCA_EditerBlocData>();
	/// <summary>
	/// Stays -1 until init stores the row's position in listTotalBlocData.
	/// </summary>
	public int numDataBlocSurTotal = -1;


	private PCA_EditerBlocUsage editeurBlocUsage;
	private int positionCurseurMin;
	private int positionCurseurMax;
	private int numDataBlocUsage;


	void Awake()
	{

	}

	void Start()
	{
		ensembleCopierColler.SetActive(false);
		ensembleCompteur.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Overload for rows hosted in a PCA_EditerBlocUsage, so removal and selection reach that
	/// parent.
	/// </summary>
	public void init(BlocUsage inBlocUsage, DataBlock inDataBloc, int inNumDataBloc, PCA_EditerBlocUsage inEditeurBlocUsage, int inNumBlocTotal)
	{
		blocUsage = inBlocUsage;
		editeurBlocUsage = inEditeurBlocUsage;
		numDataBlocUsage = inNumDataBloc;
		numDataBlocSurTotal = inNumBlocTotal;
		// The field accepts up to 10000 characters; nbChar is only shown in the placeholder and
		// enforced visually by the red counter.
		texte.characterLimit = 10000;
		texte.placeholder.GetComponent<Text>().text = "(" + inBlocUsage.nbChar.ToString() + " caractères)";
		init(inDataBloc);
	}

	/// <summary>
	/// Overload without a parent editor; clicRetirerDataBloc and clicSelection then notify nobody.
	/// </summary>
	public void init(BlocUsage inBlocUsage, DataBlock inDataBloc, int inNumDataBloc, int inNumBlocTotal)
	{
		blocUsage = inBlocUsage;
		editeurBlocUsage = null;
		numDataBlocUsage = inNumDataBloc;
		numDataBlocSurTotal = inNumBlocTotal;
		texte.characterLimit = 10000;
		texte.placeholder.GetComponent<Text>().text = "(" + inBlocUsage.nbChar.ToString() + " caractères)";
		init(inDataBloc);
	}

	/// <summary>
	/// Also called by the full-screen editor when it closes, to reload the row with the block
	/// edited there.
	/// </summary>
	public void init(DataBlock inDataBloc)
	{
		if (blocUsage.imagePossible == false)
			rechercheImageBloc.gameObject.SetActive(false);
		else
			rechercheImageBloc.initialisation(inDataBloc);

		if (blocUsage.sonPossible == false)
			rechercheSonBloc.gameObject.SetActive(false);
		else
			rechercheSonBloc.initialisation(inDataBloc, numDataBlocSurTotal);

		if (scriptAjouterVideo != null)
			scriptAjouterVideo.init(blocUsage, inDataBloc, numDataBlocSurTotal);

		if (blocUsage.textImpose == true)
		{
			// An imposed text applies only when the row index is inside listTextImpose; otherwise
			// the field keeps its current text and stays editable.
			if (numDataBlocUsage < blocUsage.listTextImpose.Count)
			{
				texte.text = blocUsage.listTextImpose[numDataBlocUsage];
				texte.interactable = false;
			}
		}
		else
			texte.text = inDataBloc.texte;

		if (blocUsage.nbSelectionPossible == 0)
			etSelectionne.gameObject.SetActive(false);
		else
		{
			// Only switches the toggle on; a block with selectionne false leaves the toggle as it
			// already was.
			if (inDataBloc.selectionne == true)
				etSelectionne.isOn = true;
		}
	}

	public DataBlock obtenirDataBloc()
	{
		DataBlock resultat = new DataBlock();
		resultat.selectionne = etSelectionne.isOn;
		resultat.texte = texte.text;
		// Angle quotation marks are turned into straight double quotes in the saved text.
		resultat.texte = resultat.texte.Replace('«', '"');
		resultat.texte = resultat.texte.Replace('»', '"');

		resultat.idDonneeSon = rechercheSonBloc.idDonneeSon;
		resultat.pointeurExtraitSon = rechercheSonBloc.pointeurExtraitSon;
		// An idDonneeSon of -1 means no stored sound id, so the picker's path is used; with an id,
		// the path is left empty.
		if (resultat.idDonneeSon == -1)
			resultat.cheminSon = rechercheSonBloc.obtenirUrlSon();
		else
			resultat.cheminSon = "";

		resultat.idDonneeImage = rechercheImageBloc.idDonneeImage;
		if (resultat.idDonneeImage == -1)
			resultat.cheminImage = rechercheImageBloc.obtenirUrlImage();
		else
			resultat.cheminImage = "";

		if (scriptAjouterVideo != null)
		{
			resultat.idDonneeVideo = scriptAjouterVideo.recupIdVideoChoisi();
		}

		// type is a sum: 1 for an image path and 2 for a sound path, so both gives 3. A medium
		// known only by its id leaves its path empty and adds nothing.
		resultat.type = 0;
		if (resultat.cheminImage != "")
			resultat.type = 1;

		if (resultat.cheminSon != "")
			resultat.type = resultat.type + 2;

		return resultat;
	}

	public void clicRetirerDataBloc()
	{
		// The parent drops this row from its list first, while the object still exists.
		if (editeurBlocUsage != null)
			editeurBlocUsage.retirerDataBloc(this);
		// The parent transform is the cloned wrapper that PCA_EditerBlocUsage searched for the
		// "EditerBlocData" child, so the whole row disappears.
		Destroy(transform.parent.gameObject);
		Destroy(this);
	}

	public void clicSelection()
	{
		// Only a toggle switched on is reported; the parent then unchecks every other row, so at
		// most one stays selected.
		if (etSelectionne.isOn == true)
		{
			if (editeurBlocUsage != null)
				editeurBlocUsage.gererSelection(this);
		}
	}

	public void clicDroitSurInputField()
	{
		positionCurseurMin = texte.caretPosition;
		positionCurseurMax = texte.selectionAnchorPosition;

		// Orders caret and anchor so min is not above max: caret 8 and anchor 3 give min 3, max 8.
		if (positionCurseurMin > positionCurseurMax)
		{
			int temp = positionCurseurMax;
			positionCurseurMax = positionCurseurMin;
			positionCurseurMin = temp;
		}
		// A right-button release opens the copy/paste popup; any other click just refreshes the
		// counter.
		if (Input.GetMouseButtonUp(1))
			ensembleCopierColler.SetActive(true);
		else
			updateCompteurCaractere();
	}

	public void clicAgrandir()
	{
		// Opens the full-screen editor found by the "PleinEcran" tag on this row; it writes back
		// through init(DataBlock) on close.
		GameObject.FindGameObjectWithTag("PleinEcran").GetComponent<PCA_EditerBlocDataPleinEcran>().init(blocUsage, numDataBlocUsage, this);
	}

	public void clicCopier()
	{
		string collage = texte.text;
		// Cutting at max first and then starting at min keeps text[min, max): "bonjour" with min
		// 1, max 4 gives "bonj" then "onj".
		if (positionCurseurMax < collage.Length)
			collage = collage.Remove(positionCurseurMax);
		if (positionCurseurMin < collage.Length)
			collage = collage.Substring(positionCurseurMin);
		GUIUtility.systemCopyBuffer = collage;
		ensembleCopierColler.SetActive(false);
	}

	public void clicCouper()
	{
		string collage = texte.text;
		if (positionCurseurMax < collage.Length)
			collage = collage.Remove(positionCurseurMax);
		if (positionCurseurMin < collage.Length)
			collage = collage.Substring(positionCurseurMin);
		GUIUtility.systemCopyBuffer = collage;
		ensembleCopierColler.SetActive(false);
		// Removes as many characters as were copied, starting at min, so the copied span leaves
		// the field.
		texte.text = texte.text.Remove(positionCurseurMin, collage.Length);
	}

	public void clicColler()
	{
		string collage = texte.text;
		string finPrecedent = "";
		string debutSuivant = "";
		// Keeps the part after max and the part before min, then puts the clipboard between them:
		// "bonjour", min 1, max 4, clipboard "X" gives "bXour".
		if (positionCurseurMax < collage.Length)
			finPrecedent = collage.Substring(positionCurseurMax);
		if (positionCurseurMin < collage.Length)
			debutSuivant = collage.Remove(positionCurseurMin);
		else
			debutSuivant = collage;

		texte.text = debutSuivant + GUIUtility.systemCopyBuffer + finPrecedent;
		ensembleCopierColler.SetActive(false);
		texte.Select();
	}

	public void changementTexte()
	{
		updateCompteurCaractere();
		ensembleCopierColler.SetActive(false);
	}

	/// <summary>
	/// Shows length over nbChar, red once it is exceeded (for example 120/100); hidden for imposed
	/// text, which cannot be edited.
	/// </summary>
	private void updateCompteurCaractere()
	{
		if (blocUsage.textImpose == false)
		{
			compteur.text = texte.text.Length.ToString() + "/" + blocUsage.nbChar.ToString();
			if (texte.text.Length > blocUsage.nbChar)
				compteur.color = Color.red;
			else
				compteur.color = Color.black;
			ensembleCompteur.SetActive(true);
		}
		else
			ensembleCompteur.SetActive(false);
	}


	public void finEditerText()
	{
		ensembleCompteur.SetActive(false);
	}
}
