/*
 * Shows one quote request as a list row (first name, last name, establishment, town, request
 * date). A click opens the full-view panel with the request and manager that maj stored.
 */
using UnityEngine;

public class OM_AfficheurDemandeDevis : MonoBehaviour
{
	public UnityEngine.UI.Text prenom;
	public UnityEngine.UI.Text nom;
	public UnityEngine.UI.Text etablissement;
	public UnityEngine.UI.Text ville;
	public UnityEngine.UI.Text date;
	private Devis localDemandeDevis;
	public OM_AffichageCompletDemandeDevis affichageCompletDemandeDevis;

	private OM_GestionInscription localGestionDevis;

	// Use this for initialization
	void Start()
	{
		// The full view starts hidden and is only shown by a click on the row.
		affichageCompletDemandeDevis.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void clicSurLaDemandeDevis()
	{
		affichageCompletDemandeDevis.gameObject.SetActive(true);
		affichageCompletDemandeDevis.maj(localDemandeDevis, localGestionDevis);
	}

	/// <summary>
	/// maj must run before any click, because clicSurLaDemandeDevis forwards the fields set here.
	/// </summary>
	public void maj(Devis inDemandeDevis, OM_GestionInscription inGestionDevis)
	{
		localGestionDevis = inGestionDevis;
		localDemandeDevis = inDemandeDevis;
		prenom.text = localDemandeDevis.prenom;
		nom.text = localDemandeDevis.nom;
		etablissement.text = localDemandeDevis.etablissement;
		ville.text = localDemandeDevis.ville;
		date.text = inDemandeDevis.dateDemande;

	}
}
