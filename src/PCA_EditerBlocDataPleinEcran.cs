/*
 * Shows one row's block in a larger panel and copies the result back into that row on close. init
 * reads the row's current DataBlock, so unsaved edits carry over, and fills the text and media
 * pickers from it. clicFermer rebuilds a DataBlock from the panel and passes it to the row's
 * init(DataBlock), then hides the panel. Unlike the row, the field's characterLimit is nbChar
 * itself, and the counter shows that limit. Copy, cut and paste work on the range saved by
 * clicDroitSurInputField, as in the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerBlocDataPleinEcran : MonoBehaviour
{
	private BlocUsage blocUsage;
	public InputField texte;
	public GameObject ensembleVisible;
	public RechercherImagePC rechercheImageBloc;
	public RechercherSonPC rechercheSonBloc;
	public GameObject boutonAjouterVideo;
	public GameObject ensembleCopierColler;
	public GameObject ensembleCompteur;
	public Text compteur;
	public Color couleurTexteAnimation;
	public Color couleurTexteJukeBox;

	/// <summary>
	/// The row being edited; set by init and used by clicFermer, so init must run before closing.
	/// </summary>
	private PCA_EditerBlocData editeurBlocData;
	private int positionCurseurMin;
	private int positionCurseurMax;



	// Start is called before the first frame update

	void Start()
	{
		ensembleCopierColler.SetActive(false);
		ensembleCompteur.SetActive(false);
		// The panel starts hidden and only appears when init is called.
		ensembleVisible.SetActive(false);
		// Animation colours are used in moderation without animation moderation, or whenever the
		// form id is other than 29; otherwise the jukebox colours apply.
		if ((InfoGeneral.enModeration == true && InfoOM.moderationAnimation == false) || InfoPCA.animationEnCoursDeCreation.idFormulaire != 29)
		{
			texte.gameObject.transform.Find("Placeholder").GetComponent<Text>().color = couleurTexteAnimation;
			texte.gameObject.transform.Find("Text").GetComponent<Text>().color = couleurTexteAnimation;
		}
		else
		{
			texte.gameObject.transform.Find("Placeholder").GetComponent<Text>().color = couleurTexteJukeBox;
			texte.gameObject.transform.Find("Text").GetComponent<Text>().color = couleurTexteJukeBox;
		}
	}


	// Update is called once per frame
	void Update()
	{

	}

	public void init(BlocUsage inBlocUsage, int inNumDataBloc, PCA_EditerBlocData inEditeurBlocData)
	{
		ensembleVisible.SetActive(true);
		blocUsage = inBlocUsage;
		editeurBlocData = inEditeurBlocData;
		// Reads the row's live widgets rather than stored data, so text typed in the row but not
		// yet saved appears here.
		DataBlock dataBloc = inEditeurBlocData.obtenirDataBloc();
		// Here nbChar is a hard limit on the field, where the row only warns.
		texte.characterLimit = inBlocUsage.nbChar;
		texte.placeholder.GetComponent<Text>().text = "(" + inBlocUsage.nbChar.ToString() + " caractères)";

		if (inBlocUsage.imagePossible == false)
			rechercheImageBloc.gameObject.SetActive(false);
		else
			rechercheImageBloc.initialisation(dataBloc);

		if (inBlocUsage.sonPossible == false)
			rechercheSonBloc.gameObject.SetActive(false);
		else
			rechercheSonBloc.initialisation(dataBloc, inEditeurBlocData.numDataBlocSurTotal);

		if (boutonAjouterVideo != null)
		{
			// Only the button's visibility follows videoPossible; no video id is read back by this
			// panel.
			boutonAjouterVideo.SetActive(blocUsage.videoPossible);
		}

		if (inBlocUsage.textImpose == true)
		{
			// Same rule as the row: imposed text only within listTextImpose, otherwise the block's
			// own text stays editable.
			if (inNumDataBloc < inBlocUsage.listTextImpose.Count)
			{
				texte.text = inBlocUsage.listTextImpose[inNumDataBloc];
				texte.interactable = false;
			}
		}
		else
			texte.text = dataBloc.texte;
	}

	/// <summary>
	/// Paths are read from the pickers whatever the ids, and neither selection nor video is set.
	/// Since the row's init only turns its toggle on, the row's selection survives the round trip.
	/// </summary>
	public DataBlock obtenirDataBloc()
	{
		DataBlock resultat = new DataBlock();
		resultat.texte = texte.text;
		resultat.cheminImage = rechercheImageBloc.obtenirUrlImage();
		resultat.cheminSon = rechercheSonBloc.obtenirUrlSon();

		// 1 for an image path plus 2 for a sound path, so a block with both is type 3.
		resultat.type = 0;
		if (resultat.cheminImage != "")
			resultat.type = 1;

		if (resultat.cheminSon != "")
			resultat.type = resultat.type + 2;

		resultat.idDonneeSon = rechercheSonBloc.idDonneeSon;
		resultat.pointeurExtraitSon = rechercheSonBloc.pointeurExtraitSon;

		resultat.idDonneeImage = rechercheImageBloc.idDonneeImage;

		return resultat;
	}

	public void clicDroitSurInputField()
	{
		positionCurseurMin = texte.caretPosition;
		positionCurseurMax = texte.selectionAnchorPosition;

		// Swaps so the range runs from min to max whichever end the caret is on.
		if (positionCurseurMin > positionCurseurMax)
		{
			int temp = positionCurseurMax;
			positionCurseurMax = positionCurseurMin;
			positionCurseurMin = temp;
		}
		if (Input.GetMouseButtonUp(1))
			ensembleCopierColler.SetActive(true);
		else
			updateCompteurCaractere();
	}

	public void clicFermer()
	{
		// Writes back before hiding, reusing the row's own init to refresh its widgets.
		editeurBlocData.init(obtenirDataBloc());
		ensembleVisible.SetActive(false);
	}

	public void clicCopier()
	{
		string collage = texte.text;
		// Trimming at max, then starting at min, copies text[min, max).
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
		// Deletes the copied length starting at min.
		texte.text = texte.text.Remove(positionCurseurMin, collage.Length);
	}

	public void clicColler()
	{
		string collage = texte.text;
		string finPrecedent = "";
		string debutSuivant = "";
		// Text before min, the clipboard, then text after max; an empty range inserts at the
		// caret.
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

	private void updateCompteurCaractere()
	{
		if (blocUsage.textImpose == false)
		{
			// The counter uses the field's characterLimit, which init set to nbChar; no colour
			// change here.
			compteur.text = texte.text.Length.ToString() + "/" + texte.characterLimit.ToString();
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
