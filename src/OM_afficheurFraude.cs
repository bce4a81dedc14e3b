/*
 * Fills one fraud row with the establishment, user, date and first start time of a Fraude, and
 * opens the shared detail panel on click. The first user ID is looked up in the preloaded cache,
 * and its establishment only if the user is found; either unknown value shows "inconnu".
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_afficheurFraude : MonoBehaviour
{
	public Text afficheEtablissement;
	public Text afficheUtilisateur;
	public Text afficheurDate;
	public Text afficheurHeure;
	private Fraude fraude;
	private OM_afficheurFraudeDetail localAfficheurDetail;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void init(Fraude inFraude, OM_afficheurFraudeDetail inAfficheurDetail)
	{
		fraude = inFraude;
		localAfficheurDetail = inAfficheurDetail;

		// Only the first user ID is used. An empty listIdUtilisateur throws
		// ArgumentOutOfRangeException here, and the same holds for listUtilisations below.
		Utilisateur utilisateurConcerne = Utilisateur.recupUtilisateurPrecharge(inFraude.listIdUtilisateur[0]);
		Etablissement etablissmentConcerne = null;
		if (utilisateurConcerne != null)
		{
			etablissmentConcerne = Etablissement.recupEtablissementPrecharge(utilisateurConcerne.idEtablissement);
		}

		if (etablissmentConcerne != null)
		{
			afficheEtablissement.text = etablissmentConcerne.raisonSocial;
		}
		else
		{
			afficheEtablissement.text = "inconnu";
		}

		if (utilisateurConcerne != null)
		{
			afficheUtilisateur.text = utilisateurConcerne.contact.recupNomTexte();
		}
		else
		{
			afficheUtilisateur.text = "inconnu";
		}
		afficheurDate.text = inFraude.date.recupDateTexte();
		// The time shown is the start hour of the first usage in the list.
		afficheurHeure.text = inFraude.listUtilisations[0].heureDebutAnimation.recupEnTexte();
	}

	public void clicAfficherDetail()
	{
		// The panel is activated before init, so its rows are built while it is active.
		localAfficheurDetail.gameObject.SetActive(true);
		localAfficheurDetail.init(fraude);
	}
}
