using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail panel for one fraud, listing a row for each recorded usage.
/// </summary>
public class OM_afficheurFraudeDetail : MonoBehaviour
{
	public Text afficheEtablissement;
	public Text afficheUtilisateur;
	public Text afficheDate;
	public GameObject afficheurUtilisation;
	public GameObject supportAfficheurUtilisation;
	public GameObject ensembleVisible;

	private List<GameObject> listAfficheurUtilisation = new List<GameObject>();

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void init(Fraude inFraude)
	{
		//on detruit tous les affichers
		for (int i = 0; i < listAfficheurUtilisation.Count; i++)
		{
			// Rows from the previous fraud are destroyed first so reopening the panel never stacks
			// old entries.
			Destroy(listAfficheurUtilisation[i]);
		}
		listAfficheurUtilisation.Clear();
		ensembleVisible.SetActive(true);

		//on recupere l'utilisateur et on l'affiche
		Utilisateur utilisateur = Utilisateur.recupUtilisateurPrecharge(inFraude.listIdUtilisateur[0]);
		Etablissement etablissement = null;
		if (utilisateur != null)
		{
			afficheUtilisateur.text = utilisateur.contact.recupNomTexte();
			etablissement = Etablissement.recupEtablissementPrecharge(utilisateur.idEtablissement);
		}
		else
		{
			afficheUtilisateur.text = "inconnu";
		}

		//on affiche l'etablissement
		if (etablissement != null)
		{
			afficheEtablissement.text = etablissement.raisonSocial;
		}
		else
		{
			afficheEtablissement.text = "inconnu";
		}

		//on affiche la date
		afficheDate.text = inFraude.date.recupDateTexte();

		//on cree les afficheurs pour chaque utilisation
		for (int i = 0; i < inFraude.listUtilisations.Count; i++)
		{
			// The template is cloned under the support object and activated, since the template
			// itself may be kept inactive.
			GameObject nouveauAfficheur = GameObject.Instantiate(afficheurUtilisation, supportAfficheurUtilisation.transform);
			nouveauAfficheur.SetActive(true);
			nouveauAfficheur.GetComponent<OM_AfficheurProblemeHorsLigne>().maj(inFraude.listUtilisations[i]);

			listAfficheurUtilisation.Add(nouveauAfficheur);
		}
	}
}
