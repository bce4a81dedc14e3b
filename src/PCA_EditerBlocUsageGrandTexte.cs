/*
 * Edits a field that holds a single block in one PCA_EditerBlocData without a parent editor. init
 * picks the block to show and registers the row in the shared listTotalBlocData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerBlocUsageGrandTexte : MonoBehaviour
{
	public Text affichageNomChamp;
	public PCA_EditerBlocData editeurBlocData;
	private BlocUsage blocUsage;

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
		affichageNomChamp.text = blocUsage.nomChamp;
		if (inListDataBloc.Count > 0)
		{
			int numMajSelectionne = 0;
			// With several blocks the first one marked selected is shown: three blocks with the
			// second selected show index 1; with none selected index 0 is used.
			if (inListDataBloc.Count > 1) // on cherche le dataBloc selectionné
			{
				for (int i = 0; i < inListDataBloc.Count; i++)
				{
					if (inListDataBloc[i].selectionne == true)
					{
						numMajSelectionne = i;
						break;
					}
				}
			}
			editeurBlocData.init(inBlocUsage, inListDataBloc[numMajSelectionne], 0, PCA_EditerBlocData.listTotalBlocData.Count);
			PCA_EditerBlocData.listTotalBlocData.Add(editeurBlocData);
		}
		else
		{
			// With no blocks, an empty DataBlock is edited instead.
			editeurBlocData.init(inBlocUsage, new DataBlock(), 0, PCA_EditerBlocData.listTotalBlocData.Count);
			PCA_EditerBlocData.listTotalBlocData.Add(editeurBlocData);
		}
	}

	public List<DataBlock> obtenirListDataBloc()
	{
		List<DataBlock> resultat = new List<DataBlock>();
		// Always returns a one-element list, whatever was passed to init.
		resultat.Add(editeurBlocData.obtenirDataBloc());
		return resultat;
	}
}
