/*
 * Loads every quote request from the quote database and lists those matching the "already treated"
 * toggle. The requests are read once by a coroutine started in Start and parsed into
 * listDemandeDevis. Each shown request is a clone of a template row initialised through
 * OM_AfficheurDevis. Toggling destroys the shown rows and rebuilds them from the cached list
 * without reading the database again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_GestionDevis : MonoBehaviour
{
	public Toggle choixVoirDemandeDejaTraitee;
	public GameObject objetDemandeDevis;
	public GameObject supportDemandeDevis;
	public DialogueModaleLauncher dialog;
	public static Devis demandeDevisEnTraitement;


	private List<Devis> listDemandeDevis = new List<Devis>();
	private List<GameObject> listObjetAffiche = new List<GameObject>();
	// Use this for initialization
	void Awake()
	{
		// The template is hidden in Awake so that it never shows itself; the clones are activated
		// one by one.
		objetDemandeDevis.SetActive(false);
	}
	void Start()
	{
		dialog.Open("Chargement des questions en cours...");
		StartCoroutine(LectureToutesDemandeDevis());

	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator LectureToutesDemandeDevis()
	{
		LectureSpecificBDD lireDemandeServer = this.gameObject.AddComponent<LectureSpecificBDD>();
		// This message replaces the one opened in Start once the read begins.
		dialog.Open("Chargement des demandes de devis en cours...");
		yield return StartCoroutine(lireDemandeServer.lancerLecture(InfoGeneral.nomServerDbDevis, InfoGeneral.nomUserBddDevis, InfoGeneral.mdpBddDevis, InfoGeneral.nomBddDevis, "demande_devis", true));
		// The JSON array returned by the read becomes the cached list that later toggles filter.
		listDemandeDevis = FonctionGeneral.recupListObjetApartirJson<Devis>(lireDemandeServer.recupTableauJson());
		dialog.Open("Chargement des utilisations");
		afficherToutesLesDemandeDevis();
		dialog.ClosePanel();
	}
	#region bouton

	public void clicAnnuler()
	{
		SceneControllerLauncher.loadByName("AccueilAdmin");
	}
	#endregion
		
	void afficherToutesLesDemandeDevis()
	{
		// Walking from the last index shows the requests in the reverse of the order they were
		// read.
		for (int i = listDemandeDevis.Count - 1; i >= 0; i--)
		{
			// The condition is true exactly when the toggle matches ferme: closed requests when it
			// is on, open ones when it is off.
			if ((choixVoirDemandeDejaTraitee.isOn && listDemandeDevis[i].ferme) || (!choixVoirDemandeDejaTraitee.isOn && !listDemandeDevis[i].ferme))
			{
				afficherDemandeDevis(listDemandeDevis[i]);
			}
		}
	}

	void afficherDemandeDevis(Devis inDevis)
	{
		GameObject objet = GameObject.Instantiate(objetDemandeDevis, supportDemandeDevis.transform);
		objet.SetActive(true);
		objet.GetComponent<OM_AfficheurDevis>().init(inDevis, dialog);
		listObjetAffiche.Add(objet);
	}

	public void clicCheckVoirDemandeDejaTraite()
	{
		//d'abord on detruit tous les objets
		for (int i = 0; i < listObjetAffiche.Count; i++)
		{
			// Rows are destroyed before the list is cleared, so none stay on screen once their
			// references are dropped.
			Destroy(listObjetAffiche[i]);
		}
		listObjetAffiche.Clear();
		afficherToutesLesDemandeDevis();
	}
}
