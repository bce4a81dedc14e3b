using UnityEngine;
using UnityEngine.UI;//Button et Text

public class OM_AfficheurPlaylistStructureJukebox : MonoBehaviour
{
	public Text affichageNomPlaylist;

	public AnimationAutomate localPlaylist;
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void affichage(AnimationAutomate inPlaylist)
	{
		localPlaylist = inPlaylist;
		affichageNomPlaylist.text = inPlaylist.nom;
	}

	public void clicSuppimer()
	{
		Destroy(gameObject);
	}

	public void clicDeplacerDroite()
	{
		int indexCourant = transform.GetSiblingIndex();
		transform.SetSiblingIndex(indexCourant + 1);
	}

	public void clicDeplacerGauche()
	{
		int indexCourant = transform.GetSiblingIndex();
		transform.SetSiblingIndex(indexCourant - 1);
	}
}
