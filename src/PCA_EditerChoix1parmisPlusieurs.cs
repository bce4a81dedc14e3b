/*
 * Presents a field's blocks as a single-choice dropdown. init forces the blocks to match
 * listTextImpose when it has entries, then builds one option per block. It also preselects the
 * last block marked selected. The block list is stored by reference, so the caller's list is
 * resized and edited in place. obtenirListDataBloc writes the dropdown choice back into it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerChoix1parmisPlusieurs : MonoBehaviour
{
	public Text affichageNomChamp;
	public Dropdown choix1parmisPlusieurs;

	private BlocUsage blocUsage;
	private List<DataBlock> localListDataBloc;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void init(BlocUsage inBlocUsage, List<DataBlock> inListDataBloc)
	{
		blocUsage = inBlocUsage;
		localListDataBloc = inListDataBloc;
		affichageNomChamp.text = blocUsage.nomChamp;
		choix1parmisPlusieurs.ClearOptions();
		var newOptions = new List<Dropdown.OptionData>();

		if (inBlocUsage.listTextImpose.Count > 0)
		{
			// Overwrites texts and pads or trims the list to the imposed count: three texts and
			// five blocks give three blocks, three texts and two blocks add one new block.
			for (int i = 0; i < inBlocUsage.listTextImpose.Count; i++)
			{
				if (i < localListDataBloc.Count)
				{
					localListDataBloc[i].texte = inBlocUsage.listTextImpose[i];
				}
				else
				{
					localListDataBloc.Add(new DataBlock(inBlocUsage.listTextImpose[i]));
				}
			}
			while (localListDataBloc.Count > inBlocUsage.listTextImpose.Count)
			{
				localListDataBloc.RemoveAt(localListDataBloc.Count - 1);
			}
		}
		int choix = 0;
		// A later selected block overrides an earlier one; with none selected the first option is
		// chosen.
		for (int i = 0; i < localListDataBloc.Count; i++)
		{
			newOptions.Add(new Dropdown.OptionData(localListDataBloc[i].texte));
			if (localListDataBloc[i].selectionne == true)
				choix = i;
		}

		choix1parmisPlusieurs.AddOptions(newOptions);
		choix1parmisPlusieurs.value = choix;
	}

	public List<DataBlock> obtenirListDataBloc()
	{
		// Exactly the block at the dropdown index ends selected, and every other block is cleared.
		for (int i = 0; i < localListDataBloc.Count; i++)
		{
			if (choix1parmisPlusieurs.value == i)
				localListDataBloc[i].selectionne = true;
			else
				localListDataBloc[i].selectionne = false;
		}
		return localListDataBloc;
	}
}
