/*
 * Holds the editing rules for one block of a question: its label, maximum character count, minimum
 * and maximum item counts, selection counts, and which media (line breaks, image, sound, video)
 * are allowed or required. It only stores values and has no behaviour of its own. TypeUsage builds
 * four of these, one each for the question, anecdote, answer and hint blocks.
 */
using System.Collections.Generic;

[System.Serializable]
public class BlocUsage
{
	public string nomChamp;
	public int nbChar;
	public int nbMaxItem;
	public int nbMinItem;
	public int nbSelectionPossible;
	public int nbSelectionMin;

	// Definition des possibilités graphisme du message
	public bool sautLignePossible;
	public bool imagePossible;
	public bool sonPossible;
	public bool videoPossible;

	public bool textImpose;
	public List<string> listTextImpose;
	public bool imageObligatoire;
	public bool sonObligatoire;
	public bool videoObligatoire;

	/// <summary>
	/// The defaults describe a single-item block of up to 20 characters with no selection, images
	/// and sound allowed, video and line breaks off, and an empty imposed-text list.
	/// videoObligatoire is not assigned here and keeps the bool default of false.
	/// </summary>
	public BlocUsage()
	{
		this.nomChamp = "";
		this.nbChar = 20;
		this.nbMaxItem = 1;
		this.nbMinItem = 1;
		this.nbSelectionMin = 0; 
		this.nbSelectionPossible = 0;
		this.sautLignePossible = false;
		this.imagePossible = true;
		this.sonPossible = true;
		this.videoPossible = false;
		this.textImpose = false;
		this.imageObligatoire = false;
		this.sonObligatoire = false;
		this.listTextImpose = new List<string>();
	}

	/// <summary>
	/// The parameter order differs from the field order. The minimum item count comes before the
	/// maximum, and the minimum selection count comes before the possible count. videoPossible and
	/// textImpose are always reset to false here, so a caller that needs them must set them
	/// afterwards.
	/// </summary>
	public BlocUsage(string inNomChamp, int inNbChar, int inMinItem, int inMaxItem, bool inImagePossible, bool inSonPossible, int inNbSelectionMin, int inNbSelectionPossible, bool inSautLignePossible, bool inImageObligatoire = false, bool inSonObligatoire = false)
	{
		this.nomChamp = inNomChamp;
		this.nbChar = inNbChar;
		this.nbMaxItem = inMaxItem;
		this.nbMinItem = inMinItem;
		this.nbSelectionMin = inNbSelectionMin;
		this.nbSelectionPossible = inNbSelectionPossible;
		this.sautLignePossible = inSautLignePossible;
		this.imagePossible = inImagePossible;
		this.sonPossible = inSonPossible;
		this.videoPossible = false;
		this.textImpose = false;
		this.imageObligatoire = inImageObligatoire;
		this.sonObligatoire = inSonObligatoire;
		this.listTextImpose = new List<string>();
	}
}
