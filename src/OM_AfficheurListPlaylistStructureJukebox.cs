/*
 * Edits one labelled list of the jukebox layout: its name, its logo and the ordered playlists
 * shown as cloned child displays. affichage fills the editor from a JB_StructureListPlaylist and
 * builds the add-playlist dropdown from OM_ModifStructureCatalogueJukebox.listPlaylistPublic,
 * which must already be loaded. Adding, removing and reordering act directly on the children of
 * supportAfficheurPlaylist. recupListPlayList reads them back, in sibling order, into a new
 * structure for saving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;//Image, Button et Text

public class OM_AfficheurListPlaylistStructureJukebox : MonoBehaviour
{
	public InputField labelList;
	public Image imageLogoList;
	public VisualisationImage scriptModifImage;
	public Sprite logoAjouterImage;

	public GameObject afficheurPlaylist;
	public GameObject supportAfficheurPlaylist;
	public Dropdown ddChoixPlaylist;

	public DialogueModaleLauncher dialog;

	/// <summary>
	/// Added to this object on the first logo load and reused after that.
	/// </summary>
	private ChargementImage scriptChargementImage;

	/// <summary>
	/// Logo name to save: the stored name, or the path given back by the image picker; empty means
	/// no logo.
	/// </summary>
	private string nomImage = "";



	private void Awake()
	{
		// Hides the template so only activated clones count as playlist displays; later scans skip
		// inactive children.
		afficheurPlaylist.SetActive(false);
	}

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public IEnumerator affichage(JB_StructureListPlaylist inListPlaylist)
	{
		labelList.text = inListPlaylist.labelList;
		// An empty logo name shows the placeholder sprite instead of loading an image.
		if (inListPlaylist.nomLogo != "")
		{
			if (scriptChargementImage == null)
			{
				scriptChargementImage = gameObject.AddComponent<ChargementImage>();
			}
			nomImage = inListPlaylist.nomLogo;
			// Waits for the logo to load before creating the playlist displays.
			yield return StartCoroutine(scriptChargementImage.chargementImageDansRepertoire(inListPlaylist.nomLogo, "upload/Image/Formulaire/", imageLogoList));
		}
		else
		{
			imageLogoList.sprite = logoAjouterImage;
		}

		for (int indexListPlaylist = 0; indexListPlaylist < inListPlaylist.listPlaylist.Count; indexListPlaylist++)
		{

			GameObject afficheur = GameObject.Instantiate(afficheurPlaylist, supportAfficheurPlaylist.transform);
			afficheur.SetActive(true);
			afficheur.GetComponent<OM_AfficheurPlaylistStructureJukebox>().affichage(inListPlaylist.listPlaylist[indexListPlaylist]);
		}

		ddChoixPlaylist.ClearOptions();
		List<Dropdown.OptionData> listOption = new List<Dropdown.OptionData>();
		// Entry 0 is a placeholder, so dropdown option i stands for listPlaylistPublic[i - 1];
		// chroniques (type 3) get a suffix.
		Dropdown.OptionData uneOption = new Dropdown.OptionData("Ajouter un playlist");
		listOption.Add(uneOption);
		for (int indexPlaylist = 0; indexPlaylist < OM_ModifStructureCatalogueJukebox.listPlaylistPublic.Count; indexPlaylist++)
		{
			Dropdown.OptionData unElem;
			if (OM_ModifStructureCatalogueJukebox.listPlaylistPublic[indexPlaylist].type == 3)
			{
				unElem = new Dropdown.OptionData(OM_ModifStructureCatalogueJukebox.listPlaylistPublic[indexPlaylist].nom + " (chronique)");
			}
			else
			{
				unElem = new Dropdown.OptionData(OM_ModifStructureCatalogueJukebox.listPlaylistPublic[indexPlaylist].nom);
			}

			listOption.Add(unElem);
		}

		ddChoixPlaylist.AddOptions(listOption);
	}

	public void clicAjouterUneImage()
    {
		scriptModifImage.init(nomImage, "upload/Image/Formulaire/", clicValiderChoixVisuImage);
	}

	/// <summary>
	/// If the picker reports no change, the current sprite and name stay.
	/// </summary>
	public void clicValiderChoixVisuImage(bool inImageModifiee, string inNouveauChemin, Sprite inSprite)
	{
		if (inImageModifiee)
		{
			imageLogoList.sprite = inSprite;
			nomImage = inNouveauChemin;
		}
	}

	public void clicAjouterUnePlaylist()
	{
		// Value 0 is the placeholder entry and does nothing.
		if (ddChoixPlaylist.value > 0)
		{
			List<int> idPlaylistExistantes = new List<int>();
			// Collects the IDs of the active displays so a playlist already in the list is
			// refused.
			int childCountSupportPlaylist = supportAfficheurPlaylist.transform.childCount;
			for (int indexListPlaylist = 0; indexListPlaylist < childCountSupportPlaylist; indexListPlaylist++)
			{
				GameObject unAfficheur = supportAfficheurPlaylist.transform.GetChild(indexListPlaylist).gameObject;
				if (unAfficheur != null)
				{
					if (unAfficheur.activeSelf)
					{
						idPlaylistExistantes.Add(unAfficheur.GetComponent<OM_AfficheurPlaylistStructureJukebox>().localPlaylist.ID);
					}
				}
			}

			AnimationAutomate playlistSelectionne = OM_ModifStructureCatalogueJukebox.listPlaylistPublic[ddChoixPlaylist.value - 1];
			if (idPlaylistExistantes.Contains(playlistSelectionne.ID))
			{
				dialog.Open("La playlist " + playlistSelectionne.nom + " est déjà dans la liste...", () => { });
			}
			else
			{
				GameObject unAfficheur = GameObject.Instantiate(afficheurPlaylist, supportAfficheurPlaylist.transform);
				unAfficheur.SetActive(true);
				unAfficheur.GetComponent<OM_AfficheurPlaylistStructureJukebox>().affichage(playlistSelectionne);
				// New displays go first, so a freshly added playlist also comes first in the saved
				// order.
				unAfficheur.transform.SetAsFirstSibling();
			}

			// Resets the dropdown to the placeholder after each attempt.
			ddChoixPlaylist.value = 0;
		}
	}

	/// <summary>
	/// Only active children are read, and their sibling order becomes the order of listIdPlaylist;
	/// listPlaylist is left empty.
	/// </summary>
	public JB_StructureListPlaylist recupListPlayList()
	{
		JB_StructureListPlaylist listOut = new JB_StructureListPlaylist();
		listOut.labelList = labelList.text;
		listOut.nomLogo = nomImage;
		List<OM_AfficheurPlaylistStructureJukebox> listScript = new List<OM_AfficheurPlaylistStructureJukebox>();

		int compteurChild = supportAfficheurPlaylist.transform.childCount;
		for (int indexChild = 0; indexChild < compteurChild; indexChild++)
		{
			GameObject unAfficheur = supportAfficheurPlaylist.transform.GetChild(indexChild).gameObject;
			if (unAfficheur.activeSelf)
			{
				listScript.Add(unAfficheur.GetComponent<OM_AfficheurPlaylistStructureJukebox>());
			}
		}

		for (int indexPlaylist = 0; indexPlaylist < listScript.Count; indexPlaylist++)
		{
			listOut.listIdPlaylist.Add(listScript[indexPlaylist].localPlaylist.ID);
		}


		return listOut;
	}

	/// <summary>
	/// Moves this whole list one place up among its siblings, which is the order
	/// OM_ModifStructureCatalogueJukebox saves lists in.
	/// </summary>
	public void clicDeplacerHaut()
	{
		int indexCourant = transform.GetSiblingIndex();
		transform.SetSiblingIndex(indexCourant - 1);
	}


	public void clicDeplacerBas()
	{
		int indexCourant = transform.GetSiblingIndex();
		transform.SetSiblingIndex(indexCourant + 1);
	}
}
