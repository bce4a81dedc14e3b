/*
 * Admin screen for the jukebox layout. On start it reads the stored structure record and the
 * animations, and keeps the public playlists and chroniques in the static listPlaylistPublic. It
 * then clones one list editor per stored list. Saving walks the active editors in order, uploads
 * any logo that is a local file, serializes the new structure to JSON under the old ID and returns
 * to AccueilAdmin on success. Either load failure sends the user back to AccueilAdmin through a
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;//Text

public class OM_ModifStructureCatalogueJukebox : MonoBehaviour
{
	/// <summary>
	/// Shared with every list editor, whose dropdown reads it; cleared and refilled on each load.
	/// </summary>
	public static List<AnimationAutomate> listPlaylistPublic = new List<AnimationAutomate>();
	public GameObject afficheurListPlaylist;
	public GameObject supportAfficheurListPlaylist;
	/// <summary>
	/// Loaded record; its ID is reused when saving, so a save needs a successful load.
	/// </summary>
	private JB_StructureCatalogueJukebox ancienneStructureCatalogueJukebox;

	public DialogueModaleLauncher dialog;
	public PopupChargement popupChargement;
	private UploadImageToServer scriptUploadImageServeur;

	private void Awake()
	{
		afficheurListPlaylist.SetActive(false);
	}

	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(affichageCatalogueJukeboxAcutelle());
	}

	// Update is called once per frame
	void Update()
	{

	}

	public IEnumerator affichageCatalogueJukeboxAcutelle()
	{
		popupChargement.Open("Chargement de l'ancienne structure !");
		LectureBDD lectureStructureJukebox = gameObject.AddComponent<LectureBDD>();
		yield return StartCoroutine(lectureStructureJukebox.lancerLecture("structure_jukebox", false));
		try
		{
			// Only the first record is used; an empty result or a parsing error is caught and
			// leaves the structure null, handled below.
			ancienneStructureCatalogueJukebox = FonctionGeneral.recupListObjetApartirJson<JB_StructureCatalogueJukebox>(lectureStructureJukebox.recupTableauJson())[0];
		}
		catch (System.Exception ecc)
		{
			FonctionDebug.Log(ecc.ToString());
			ancienneStructureCatalogueJukebox = null;
		}

		LectureAnimationCatalogueBDD lectureAnimCatalogueBDD = this.gameObject.AddComponent<LectureAnimationCatalogueBDD>();
		yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture("anim_automate", true, true, true, -10));

		List<AnimationAutomate> listAnimation = new List<AnimationAutomate>();

		if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation public", lectureAnimCatalogueBDD.recupTableauJson(), listAnimation, dialog, popupChargement))
		{
			dialog.Open("Impossible de charger les animations...", () => { SceneControllerLauncher.loadByName("AccueilAdmin"); }, "OK");
		}
		else
		{
			try
			{
				// Reading the first name throws if the list is empty or its first entry is null;
				// the list is then emptied.
				string nomTmp = listAnimation[0].nom;
			}
			catch (System.Exception ecc)
			{
				listAnimation.Clear();
				FonctionDebug.Log(ecc.ToString());
			}

			listPlaylistPublic.Clear();
			for (int indexListAnimation = 0; indexListAnimation < listAnimation.Count; indexListAnimation++)
			{
				if (listAnimation[indexListAnimation] != null)
				{
					if (listAnimation[indexListAnimation].idFormulaire == 29)//est une playlist ou chronique public
					{
						listPlaylistPublic.Add(listAnimation[indexListAnimation]);
					}
				}
			}
		}

		// Checked only after the animations are loaded, since the displays resolve playlist IDs
		// against listPlaylistPublic.
		if (ancienneStructureCatalogueJukebox == null)
		{
			dialog.Open("Impossible de recuperer la structure actuelle...", () => { SceneControllerLauncher.loadByName("AccueilAdmin"); }, "OK");
		}
		else
		{
			// Not waited on, so the loading popup closes while the lists are still being built.
			StartCoroutine(affichageStructureJukeboxActuelle());
		}

		popupChargement.ClosePanel();

	}

	private IEnumerator affichageStructureJukeboxActuelle()
	{

		for (int indexListPlaylist = 0; indexListPlaylist < ancienneStructureCatalogueJukebox.listListPlaylist.Count; indexListPlaylist++)
		{
			for (int indexIdPlaylist = 0; indexIdPlaylist < ancienneStructureCatalogueJukebox.listListPlaylist[indexListPlaylist].listIdPlaylist.Count; indexIdPlaylist++)
			{
				// Turns each stored playlist ID into the matching object from listPlaylistPublic,
				// appended to that list's listPlaylist.
				ancienneStructureCatalogueJukebox.listListPlaylist[indexListPlaylist].listPlaylist.Add(AnimationAutomate.recupAnimationDansListeAnimationVsId(ancienneStructureCatalogueJukebox.listListPlaylist[indexListPlaylist].listIdPlaylist[indexIdPlaylist], listPlaylistPublic));
			}
		}

		for (int indexListPlaylist = 0; indexListPlaylist < ancienneStructureCatalogueJukebox.listListPlaylist.Count; indexListPlaylist++)
		{
			GameObject afficheur = GameObject.Instantiate(afficheurListPlaylist, supportAfficheurListPlaylist.transform);
			afficheur.SetActive(true);
			// Each list editor finishes, logo included, before the next is created, so they appear
			// in stored order.
			yield return StartCoroutine(afficheur.GetComponent<OM_AfficheurListPlaylistStructureJukebox>().affichage(ancienneStructureCatalogueJukebox.listListPlaylist[indexListPlaylist]));
		}
	}


	public void clicAjouterUnListePlaylist()
	{
		GameObject afficheur = GameObject.Instantiate(afficheurListPlaylist, supportAfficheurListPlaylist.transform);
		afficheur.SetActive(true);
		JB_StructureListPlaylist nouvelleListe = new JB_StructureListPlaylist();
		// A new list starts with a default label and no logo, so the editor shows the add-image
		// sprite.
		nouvelleListe.labelList = "nouvelle liste";
		StartCoroutine(afficheur.GetComponent<OM_AfficheurListPlaylistStructureJukebox>().affichage(nouvelleListe));
	}

	public void clicAnnuler()
	{
		dialog.Open("Etes-vous sur de vouloir quitter sans enregistrer les modifications ?", () => { SceneControllerLauncher.loadByName("AccueilAdmin"); }, "Quitter", () => { }, "Rester");
	}

	public void clicEnregister()
	{
		StartCoroutine(enregistrement());
	}

	private IEnumerator enregistrement()
	{
		JB_StructureCatalogueJukebox nouvelleStructureCatalogueJukeBox = new JB_StructureCatalogueJukebox();
		// Keeps the stored record's ID so the write replaces that record.
		nouvelleStructureCatalogueJukeBox.ID = ancienneStructureCatalogueJukebox.ID;

		List<OM_AfficheurListPlaylistStructureJukebox> listAfficheurListPlaylist = new List<OM_AfficheurListPlaylistStructureJukebox>();
		int childCount = supportAfficheurListPlaylist.transform.childCount;
		// Child order is the saved order; inactive children, such as the hidden template, are
		// skipped.
		for (int indexListPlaylist = 0; indexListPlaylist < childCount; indexListPlaylist++)
		{
			GameObject unAfficheur = supportAfficheurListPlaylist.transform.GetChild(indexListPlaylist).gameObject;
			if (unAfficheur.activeSelf)
			{
				listAfficheurListPlaylist.Add(unAfficheur.GetComponent<OM_AfficheurListPlaylistStructureJukebox>());
			}
		}

		for (int indexListPlaylist = 0; indexListPlaylist < listAfficheurListPlaylist.Count; indexListPlaylist++)
        {
			nouvelleStructureCatalogueJukeBox.listListPlaylist.Add(listAfficheurListPlaylist[indexListPlaylist].recupListPlayList());
			// Only a logo name that exists as a local file is uploaded; its stored value is then
			// replaced by the name the server returns.
			if (File.Exists(nouvelleStructureCatalogueJukeBox.listListPlaylist[nouvelleStructureCatalogueJukeBox.listListPlaylist.Count - 1].nomLogo))
            {
				if (scriptUploadImageServeur == null)
				{
					scriptUploadImageServeur = gameObject.AddComponent<UploadImageToServer>();
				}
				yield return StartCoroutine(scriptUploadImageServeur.UploadImageToServerFromLocal("", nouvelleStructureCatalogueJukeBox.listListPlaylist[nouvelleStructureCatalogueJukeBox.listListPlaylist.Count - 1].nomLogo, "upload/Image/Formulaire/", true, 50000));
				nouvelleStructureCatalogueJukeBox.listListPlaylist[nouvelleStructureCatalogueJukeBox.listListPlaylist.Count - 1].nomLogo = scriptUploadImageServeur.obtenirNomImageServeur();
			}
        }

		AjouterCaseBDD modifStuctureDansBDD = new AjouterCaseBDD();
		modifStuctureDansBDD = gameObject.AddComponent<AjouterCaseBDD>();
		// JsonUtility relies on the [Serializable] structure classes; listPlaylist is serialized
		// too, but recupListPlayList leaves it empty.
		yield return StartCoroutine(modifStuctureDansBDD.ecrireDansBDD("structure_jukebox", nouvelleStructureCatalogueJukeBox.ID, JsonUtility.ToJson(nouvelleStructureCatalogueJukeBox), 0, true, true));
		// On failure the screen stays open so the user can try again.
		if (modifStuctureDansBDD.enregistrementOK())
		{
			SceneControllerLauncher.loadByName("AccueilAdmin");
		}
		else
		{
			dialog.Open("Problème dans l'enregistrement de la nouvelle structure...", () => { });
		}
	}
}
