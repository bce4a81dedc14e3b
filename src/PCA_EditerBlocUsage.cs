/*
 * Manages a variable list of row editors for one BlocUsage. init creates rows from the given
 * blocks, padding with empty blocks up to nbMinItem and never going past nbMaxItem.
 * majBoutonPlusMoins then shows or hides the remove and add buttons from the row count. Adding or
 * removing a row first saves the main fields through scriptCreationQuestion, then reloads the
 * "PCA_CreationQuestion" scene. obtenirListDataBloc returns the rows' blocks in row order, and
 * gererSelection keeps at most one row checked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerBlocUsage : MonoBehaviour
{
	public Text affichageNomChamp;
	public GameObject supportAffichageDataBloc;
	public GameObject boutonAjouterDataBloc;
	public GameObject editeurBlocText;

	private BlocUsage blocUsage;
	private List<PCA_EditerBlocData> listEditeurBlocData = new List<PCA_EditerBlocData>();
	public PCA_CreationQuestion scriptCreationQuestion;

	void Awake()
	{
		// The row template is hidden in Awake so only its clones show.
		editeurBlocText.SetActive(false);
	}

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void init(BlocUsage inBlocUsage, List<DataBlock> inListDataBloc, bool inInitTermine)
	{
		blocUsage = inBlocUsage;
		affichageNomChamp.text = blocUsage.nomChamp;

		// Runs max(nbMinItem, block count) times, skipping indexes at or past nbMaxItem. With min
		// 2, max 3: one block gives that block plus one empty row; five blocks give three rows,
		// and the last two blocks are not shown.
		for (int i = 0; i < blocUsage.nbMinItem || i < inListDataBloc.Count; i++)
		{
			if (i < blocUsage.nbMaxItem)
			{
				if (i < inListDataBloc.Count)
					ajouterEditeurDataBloc(blocUsage, inListDataBloc[i], i);
				else
					ajouterEditeurDataBloc(blocUsage, new DataBlock(), i);
			}
		}
		majBoutonPlusMoins();
	}


	private void majBoutonPlusMoins()
	{
		// At or below nbMinItem every remove button is hidden, so rows cannot fall under the
		// minimum.
		if (listEditeurBlocData.Count <= blocUsage.nbMinItem)
		{
			for (int i = 0; i < listEditeurBlocData.Count; i++)
			{
				listEditeurBlocData[i].boutonRetirerDataBloc.SetActive(false);
			}

		}
		else
		{
			for (int i = 0; i < listEditeurBlocData.Count; i++)
			{
				listEditeurBlocData[i].boutonRetirerDataBloc.SetActive(true);
			}
		}


		if (listEditeurBlocData.Count >= blocUsage.nbMaxItem)
		{
			boutonAjouterDataBloc.SetActive(false);
		}
		else
		{
			// SetParent makes the button the last child again, so it sits after the newly added
			// rows.
			boutonAjouterDataBloc.transform.SetParent(transform);  // bidouillage pour faire le raffraichissement immédiat;
			boutonAjouterDataBloc.transform.SetParent(supportAffichageDataBloc.transform);
			boutonAjouterDataBloc.SetActive(true);
		}

	}

	private void ajouterEditeurDataBloc(BlocUsage inBlocUsage, DataBlock inDataBloc, int inNumDataBloc)
	{
		var ensembleEditerBlocData = Instantiate(editeurBlocText, supportAffichageDataBloc.transform);
		ensembleEditerBlocData.SetActive(true);
		// The component sits on a child named "EditerBlocData" of the clone, not on the clone
		// root.
		listEditeurBlocData.Add(ensembleEditerBlocData.transform.Find("EditerBlocData").GetComponent<PCA_EditerBlocData>());
		// The global index is the list count before this row is added, so the first row ever
		// registered gets 0.
		listEditeurBlocData[listEditeurBlocData.Count - 1].init(inBlocUsage, inDataBloc, inNumDataBloc, this, PCA_EditerBlocData.listTotalBlocData.Count);
		PCA_EditerBlocData.listTotalBlocData.Add(listEditeurBlocData[listEditeurBlocData.Count - 1]);
	}

	public List<DataBlock> obtenirListDataBloc()
	{
		List<DataBlock> resultat = new List<DataBlock>();
		for (int i = 0; i < listEditeurBlocData.Count; i++)
		{
			resultat.Add(listEditeurBlocData[i].obtenirDataBloc());
		}
		return resultat;
	}

	public void clicAjouterDataBloc()
	{
		ajouterEditeurDataBloc(blocUsage, new DataBlock(), listEditeurBlocData.Count);
		scriptCreationQuestion.recupModifChampPrincipaux();
		SceneControllerLauncher.loadByName("PCA_CreationQuestion");
	}

	public void retirerDataBloc(PCA_EditerBlocData inEdtieurDataBloc)
	{
		// Only drops the reference; the row destroys its own objects after this call.
		listEditeurBlocData.Remove(inEdtieurDataBloc);
		scriptCreationQuestion.recupModifChampPrincipaux();
		SceneControllerLauncher.loadByName("PCA_CreationQuestion");
	}

	public void gererSelection(PCA_EditerBlocData inEditerBlocData)
	{
		for (int i = 0; i < listEditeurBlocData.Count; i++)
		{
			if (listEditeurBlocData[i] != inEditerBlocData)
			{
				listEditeurBlocData[i].etSelectionne.isOn = false;
			}
		}

	}

	public void nettoyer()
	{
		for (int i = 0; i < listEditeurBlocData.Count; i++)
		{
			// Destroys the GameObject that carries each row component, the "EditerBlocData" child.
			Destroy(listEditeurBlocData[i].gameObject);
		}
		listEditeurBlocData.Clear();
	}
}
