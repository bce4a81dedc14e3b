/*
 * Builds and reads back a list of guess-the-lyrics rows by cloning a hidden template row under a
 * container. init makes one clone per existing level, and the add button makes one per click. init
 * clears earlier rows first, so repeated calls don't stack them. The edit button is shown only
 * when the AccesAppli check returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class JB_EditionDevinerParole : MonoBehaviour {
	public GameObject ensembleVisible;
	public GameObject supportParoleAdeviner;
	public GameObject afficheurParoleAdeviner;
	public GameObject boutonEditerDLP;

	/// <summary>
	/// Every cloned row in creation order; rows removed by their own delete button stay here as
	/// destroyed entries until the next init.
	/// </summary>
	List<GameObject> listParoleAdeviner = new List<GameObject>();


	private void Awake () {
		if (ensembleVisible != null) {
			ensembleVisible.SetActive(false);
		}
		if (boutonEditerDLP != null) {
			if (AccesAppli.membreEquipePelradex()) {
				boutonEditerDLP.SetActive(true);
			}
			else {
				boutonEditerDLP.SetActive(false);
			}
		}
		// The template itself stays hidden, and each clone is activated separately.
		afficheurParoleAdeviner.SetActive(false);
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void init (List<NiveauDevinezParoles> inListNiveauExistant) {
		nettoyageParolesAdeviner();
		if (inListNiveauExistant != null) {

			for (int iNiveau = 0; iNiveau < inListNiveauExistant.Count; iNiveau++) {
				GameObject gameObjectTemp = Instantiate(afficheurParoleAdeviner, supportParoleAdeviner.transform);
				listParoleAdeviner.Add(gameObjectTemp);
				gameObjectTemp.SetActive(true);
				gameObjectTemp.GetComponent<JB_EditeurParoleAdeviner>().init(inListNiveauExistant[iNiveau]);
			}
		}
	}

	public void clicPlusDeParolesAdeviners () {
		GameObject gameObjectTemp = Instantiate(afficheurParoleAdeviner, supportParoleAdeviner.transform);
		listParoleAdeviner.Add(gameObjectTemp);
		gameObjectTemp.SetActive(true);
		gameObjectTemp.GetComponent<JB_EditeurParoleAdeviner>().init();
	}

	/// <summary>
	/// Skips destroyed rows, so the result follows creation order minus deleted rows; with no rows
	/// it is an empty list.
	/// </summary>
	public List<NiveauDevinezParoles> recupererDevinezParole () {
		List<NiveauDevinezParoles> niveauDevinezParolesRetour = new List<NiveauDevinezParoles>();

		for (int iNiveau = 0; iNiveau < listParoleAdeviner.Count; iNiveau++) {
			JB_EditeurParoleAdeviner jbEditionParoleAdevinerTemp = null;
			GameObject gameObjectTemp = listParoleAdeviner[iNiveau];
			if (gameObjectTemp != null) {
				jbEditionParoleAdevinerTemp = gameObjectTemp.GetComponent<JB_EditeurParoleAdeviner>();
				if (jbEditionParoleAdevinerTemp != null) {
					niveauDevinezParolesRetour.Add(jbEditionParoleAdevinerTemp.recupParoleAdeviner());
				}
			}
		}
		return (niveauDevinezParolesRetour);
	}

	private void nettoyageParolesAdeviner () {
		for (int iNiv = 0; iNiv < listParoleAdeviner.Count; iNiv++) {
			Destroy(listParoleAdeviner[iNiv].gameObject);
		}
		listParoleAdeviner.Clear();
	}
}
