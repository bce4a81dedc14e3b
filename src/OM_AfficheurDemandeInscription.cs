/*
 * Shows one registration request as a list row and decides whether its "not treated" flag is
 * visible. maj stores the request and manager, fills the texts and sets the flag. A click
 * activates the shared full-view panel and loads the stored request into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurDemandeInscription : MonoBehaviour
{
	public GameObject flagNonTraite;
	public Text prenom;
	public Text nom;
	public Text etablissement;
	public Text ville;
	public Text date;
	private DemandeInscription localDemandeInscription;
	public OM_AffichageCompletDemandeInscription affichageCompletDemandeInscription;

	private OM_GestionInscription localGestionInscription;


	// Use this for initialization
	void Start()
	{
		// The full view starts hidden and is only shown by a click on a row.
		affichageCompletDemandeInscription.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void clicSurLaDemandeInscription()
	{
		affichageCompletDemandeInscription.gameObject.SetActive(true);
		affichageCompletDemandeInscription.maj(localDemandeInscription, localGestionInscription);
	}

	public void maj(DemandeInscription inDemandeInscription, OM_GestionInscription inGestionInscription)
	{
		localGestionInscription = inGestionInscription;
		localDemandeInscription = inDemandeInscription;
		prenom.text = localDemandeInscription.contact.prenom;
		nom.text = localDemandeInscription.contact.nom;
		etablissement.text = localDemandeInscription.nomEtablissement;
		ville.text = localDemandeInscription.villeCP;

		// The row shows the treatment date when DateFiltre reports one as chosen; otherwise it
		// falls back to the raw request-date string.
		if (DateFiltre.verifDateChoisi(inDemandeInscription.dateTraitement))
		{
			date.text = inDemandeInscription.dateTraitement.recupDateTexte();
		}
		else
		{
			date.text = inDemandeInscription.dateDemande;
		}

		// A treated request never shows the flag. An untreated one shows it when no treatment date
		// is chosen, or when DateFiltre.date1StrictementPlusAncienne returns false for today
		// against that date. So the flag stays hidden only while the comparison returns true.
		if (!inDemandeInscription.dejaTraite)
		{
			if (DateFiltre.verifDateChoisi(inDemandeInscription.dateTraitement))
			{
				if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inDemandeInscription.dateTraitement))
				{
					flagNonTraite.SetActive(false);
				}
				else
				{
					flagNonTraite.SetActive(true);
				}
			}
			else
			{
				flagNonTraite.SetActive(true);
			}
		}
		else
		{
			flagNonTraite.SetActive(false);
		}
	}
}
