/*
 * Edits one BlocUsage through input fields and toggles. majBlocUsage keeps the block, loads its
 * values into the widgets, then rebuilds the imposed-text rows. creerSaisiTextImpose reads
 * nbMaxItem and the textImpose toggle back into the kept block, and recreates one input row per
 * item when imposed text is on. recupBloc builds a new BlocUsage from the widgets and the current
 * rows; it does not modify the kept block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_EditeurBlocUsage : MonoBehaviour
{
	private BlocUsage blocUsage;
	public InputField nomChamp;
	public InputField nbChar;
	public InputField nbMaxItem;
	public InputField nbMinItem;
	public Toggle imagePossible;
	public Toggle sonPossible;
	public Toggle videoPossible;
	public Toggle textImpose;
	public Toggle sautLignePossible;
	public GameObject supportTextImpose;
	public InputField nbSelectionMin;
	public InputField nbSelectionPossible;
	public Toggle imageObligatoire;
	public Toggle sonObligatoire;
	public Toggle videoObligatoire;

	private List<GameObject> listTextImpose = new List<GameObject>();
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void majBlocUsage(BlocUsage inBlocUsage)
	{
		blocUsage = inBlocUsage;
		nomChamp.text = blocUsage.nomChamp;
		nbChar.text = blocUsage.nbChar.ToString();
		nbMaxItem.text = blocUsage.nbMaxItem.ToString();
		nbMinItem.text = blocUsage.nbMinItem.ToString();
		nbSelectionMin.text = blocUsage.nbSelectionMin.ToString();
		nbSelectionPossible.text = blocUsage.nbSelectionPossible.ToString();
		imagePossible.isOn = blocUsage.imagePossible;
		sonPossible.isOn = blocUsage.sonPossible;
		videoPossible.isOn = blocUsage.videoPossible;
		textImpose.isOn = blocUsage.textImpose;
		sautLignePossible.isOn = blocUsage.sautLignePossible;
		imageObligatoire.isOn = blocUsage.imageObligatoire;
		sonObligatoire.isOn = blocUsage.sonObligatoire;
		videoObligatoire.isOn = blocUsage.videoObligatoire;
		creerSaisiTextImpose();
	}

	public void creerSaisiTextImpose()
	{
		// int.Parse throws a FormatException when the field is empty or not a whole number, which
		// stops the rebuild before any row is destroyed.
		blocUsage.nbMaxItem = int.Parse(nbMaxItem.text);
		blocUsage.textImpose = textImpose.isOn;
		// Old rows are destroyed and the list is cleared before rebuilding, so repeated calls
		// don't stack rows.
		for (int i = 0; i < listTextImpose.Count; i++)
		{
			Destroy(listTextImpose[i]);
		}

		listTextImpose.Clear();
		if (blocUsage.textImpose)
		{
			// One row per nbMaxItem. Example: 2 stored texts and nbMaxItem 4 give rows 0 and 1
			// prefilled, and two "" entries appended so the list reaches 4. Stored texts beyond
			// nbMaxItem stay in the list but get no row.
			for (int i = 0; i < blocUsage.nbMaxItem; i++)
			{
				GameObject ligneSaisieTextImpose = GameObject.Instantiate(Resources.Load("OM_AfficheurTextImpose", typeof(GameObject)) as GameObject);
				listTextImpose.Add(ligneSaisieTextImpose);
				// SetParent keeps the world scale by default, which changes localScale; restoring
				// the saved value keeps the prefab's own scale under the new parent.
				Vector3 echelleLocale = ligneSaisieTextImpose.transform.localScale;
				ligneSaisieTextImpose.transform.SetParent(supportTextImpose.transform);
				ligneSaisieTextImpose.transform.localScale = echelleLocale;
				if (i < blocUsage.listTextImpose.Count)
				{
					ligneSaisieTextImpose.GetComponent<InputField>().text = blocUsage.listTextImpose[i];
				}
				else
				{
					blocUsage.listTextImpose.Add("");
				}
			}
		}
	}

	public BlocUsage recupBloc()
	{

		BlocUsage localBloc = new BlocUsage();

		localBloc.nomChamp = nomChamp.text;
		// Each numeric field goes through int.Parse, so any non-integer text throws here.
		localBloc.nbChar = int.Parse(nbChar.text);
		localBloc.nbMaxItem = int.Parse(nbMaxItem.text);
		localBloc.nbMinItem = int.Parse(nbMinItem.text);
		localBloc.nbSelectionPossible = int.Parse(nbSelectionPossible.text);
		localBloc.nbSelectionMin = int.Parse(nbSelectionMin.text);
		localBloc.imagePossible = imagePossible.isOn;
		localBloc.sonPossible = sonPossible.isOn;
		localBloc.videoPossible = videoPossible.isOn;
		localBloc.textImpose = textImpose.isOn;
		localBloc.sautLignePossible = sautLignePossible.isOn;
		localBloc.imageObligatoire = imageObligatoire.isOn;
		localBloc.sonObligatoire = sonObligatoire.isOn;
		localBloc.videoObligatoire = videoObligatoire.isOn;
		// Texts are read from the rows on screen, so their count is the number of rows built by
		// the last creerSaisiTextImpose, not necessarily the current nbMaxItem field.
		if (localBloc.textImpose)
		{
			for (int i = 0; i < listTextImpose.Count; i++)
			{
				localBloc.listTextImpose.Add(listTextImpose[i].GetComponent<InputField>().text);
			}
		}
		return localBloc;
	}
}
