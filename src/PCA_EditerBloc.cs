/*
 * Builds the one editor that fits a BlocUsage and later reads its blocks back. init hides every
 * template, clears the three editor references and picks a template by item counts, line-break
 * permission, imposed text and selection count. It clones that template under supportEnsembleBloc,
 * keeps the clone's component and passes it the usage and the blocks. Once init has chosen an
 * editor, only the reference for the chosen kind is set again. obtenirListDataBloc then forwards
 * to whichever reference is not null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_EditerBloc : MonoBehaviour
{
	/// <summary>
	/// Parent that receives the clone of whichever template is chosen.
	/// </summary>
	public GameObject supportEnsembleBloc;
	/// <summary>
	/// The templates below stay hidden and are only cloned; each clone is switched on after
	/// Instantiate.
	/// </summary>
	public GameObject editeurMonoBlocGrandTexte;
	public GameObject editeur1BlocTexte;
	public GameObject editeur2ou3BlocTexte;
	public GameObject editeur4BlocTextePlus;
	public GameObject editeur4BlocAvecSelection;
	public GameObject editeurChoix1ParmisPlusieurs;
	public GameObject editeur6BlocAvecSelection;

	private BlocUsage blocUsage;
	/// <summary>
	/// Editors created by the last init; init resets all three to null, then sets only the one
	/// matching the chosen kind.
	/// </summary>
	private PCA_EditerBlocUsageGrandTexte actuelleEditerBlocGrandTexte;
	private PCA_EditerBlocUsage actuelleEditerMultiBloc;
	private PCA_EditerChoix1parmisPlusieurs actuelleEditerChoix1parmisPlusieurs;
	private bool initTermine;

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
		// Templates are hidden so that only the clone made below shows under the parent.
		editeurMonoBlocGrandTexte.gameObject.SetActive(false);
		editeur1BlocTexte.gameObject.SetActive(false);
		editeur2ou3BlocTexte.gameObject.SetActive(false);
		editeur4BlocTextePlus.gameObject.SetActive(false);
		editeurChoix1ParmisPlusieurs.gameObject.SetActive(false);
		editeur4BlocAvecSelection.gameObject.SetActive(false);
		editeur6BlocAvecSelection.gameObject.SetActive(false);
		actuelleEditerBlocGrandTexte = null;
		actuelleEditerMultiBloc = null;
		actuelleEditerChoix1parmisPlusieurs = null;


		GameObject ensembleEditerBlocData;
		// Exactly one item with line breaks allowed goes to the large single-text editor.
		if (inBlocUsage.nbMinItem == 1 && inBlocUsage.nbMaxItem == 1 && inBlocUsage.sautLignePossible == true)
		{
			ensembleEditerBlocData = Instantiate(editeurMonoBlocGrandTexte, supportEnsembleBloc.transform);
			ensembleEditerBlocData.SetActive(true);
			actuelleEditerBlocGrandTexte = ensembleEditerBlocData.GetComponent<PCA_EditerBlocUsageGrandTexte>();
			actuelleEditerBlocGrandTexte.init(inBlocUsage, inListDataBloc);
			return;

		}

		// Exactly one item without line breaks uses another template, but it carries the same
		// PCA_EditerBlocUsageGrandTexte component, so it lands in the same reference.
		if (inBlocUsage.nbMinItem == 1 && inBlocUsage.nbMaxItem == 1 && inBlocUsage.sautLignePossible == false)
		{
			ensembleEditerBlocData = Instantiate(editeur1BlocTexte, supportEnsembleBloc.transform);
			ensembleEditerBlocData.SetActive(true);
			actuelleEditerBlocGrandTexte = ensembleEditerBlocData.GetComponent<PCA_EditerBlocUsageGrandTexte>();
			actuelleEditerBlocGrandTexte.init(inBlocUsage, inListDataBloc);
			return;
		}

		// Only reached when the usage is not exactly one item: imposed texts with exactly one
		// required and one allowed selection become a dropdown.
		if (inBlocUsage.textImpose == true && inBlocUsage.nbSelectionMin == 1 && inBlocUsage.nbSelectionPossible == 1)
		{
			ensembleEditerBlocData = Instantiate(editeurChoix1ParmisPlusieurs, supportEnsembleBloc.transform);
			ensembleEditerBlocData.SetActive(true);
			actuelleEditerChoix1parmisPlusieurs = ensembleEditerBlocData.GetComponent<PCA_EditerChoix1parmisPlusieurs>();
			actuelleEditerChoix1parmisPlusieurs.init(inBlocUsage, inListDataBloc);
		}
		else
		{

			// Usages requiring a selection: nbMaxItem 4 takes the four-row template, nbMaxItem 5
			// or more takes the six-row one.
			if (inBlocUsage.nbSelectionMin > 0)
			{
				if (inBlocUsage.nbMaxItem <= 4)
				{
					ensembleEditerBlocData = Instantiate(editeur4BlocAvecSelection, supportEnsembleBloc.transform);
					ensembleEditerBlocData.SetActive(true);
					actuelleEditerMultiBloc = ensembleEditerBlocData.GetComponent<PCA_EditerBlocUsage>();
					actuelleEditerMultiBloc.init(inBlocUsage, inListDataBloc, false);
				}
				else
				{
					ensembleEditerBlocData = Instantiate(editeur6BlocAvecSelection, supportEnsembleBloc.transform);
					ensembleEditerBlocData.SetActive(true);
					actuelleEditerMultiBloc = ensembleEditerBlocData.GetComponent<PCA_EditerBlocUsage>();
					actuelleEditerMultiBloc.init(inBlocUsage, inListDataBloc, false);
				}
			}
			else
			{
				// Without selection the threshold is strict: nbMaxItem 3 uses the two-or-three
				// template, 4 already uses the four-plus one.
				if (inBlocUsage.nbMaxItem < 4)
				{
					ensembleEditerBlocData = Instantiate(editeur2ou3BlocTexte, supportEnsembleBloc.transform);
					ensembleEditerBlocData.SetActive(true);
					actuelleEditerMultiBloc = ensembleEditerBlocData.GetComponent<PCA_EditerBlocUsage>();
					actuelleEditerMultiBloc.init(inBlocUsage, inListDataBloc, false);
				}
				else
				{
					ensembleEditerBlocData = Instantiate(editeur4BlocTextePlus, supportEnsembleBloc.transform);
					ensembleEditerBlocData.SetActive(true);
					actuelleEditerMultiBloc = ensembleEditerBlocData.GetComponent<PCA_EditerBlocUsage>();
					actuelleEditerMultiBloc.init(inBlocUsage, inListDataBloc, false);
				}
			}
		}

	}

	/// <summary>
	/// Checks the references in a fixed order and returns an empty list when init never created an
	/// editor.
	/// </summary>
	public List<DataBlock> obtenirListDataBloc()
	{
		if (actuelleEditerBlocGrandTexte != null)
		{
			return actuelleEditerBlocGrandTexte.obtenirListDataBloc();
		}
		if (actuelleEditerMultiBloc != null)
		{
			return actuelleEditerMultiBloc.obtenirListDataBloc();
		}
		if (actuelleEditerChoix1parmisPlusieurs != null)
		{
			return actuelleEditerChoix1parmisPlusieurs.obtenirListDataBloc();
		}

		return new List<DataBlock>();
	}
}
