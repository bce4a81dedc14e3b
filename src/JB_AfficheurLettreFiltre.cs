/*
 * Shows one letter heading in the filtered music list, with a running title count and an expand
 * button. init resets the count to 1, and incNbMusique and decNbMusique then move it up or down by
 * one as titles are grouped under the letter. The button shows the "moins" sprite when this letter
 * is the one currently expanded and "plus" otherwise, and clicking it passes the letter to
 * clicLettre.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_AfficheurLettreFiltre : MonoBehaviour
{
	public Text afficheurLettre;
	public Text afficheurNombreDeTitre;
	int nbTitre = 1;
	public Button boutonAgrandirListe;
	public Sprite imagePlus;
	public Sprite imageMoins;

	JB_CreationPlayList scriptCreationPlayList;

	void Awake()
	{
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void init( string inLettre, bool inAfficherBoutonAgrandir, string inLettreActuellementAffichee, JB_CreationPlayList inScriptCreationAnimation )
	{
		scriptCreationPlayList	=	inScriptCreationAnimation;
		afficheurLettre.text		=	inLettre;
		nbTitre						=	1;
		afficheurNombreDeTitre.text	=	nbTitre.ToString();
		boutonAgrandirListe.gameObject.SetActive( inAfficherBoutonAgrandir );

		if( inLettre == inLettreActuellementAffichee )
		{
			boutonAgrandirListe.image.sprite			=	imageMoins;
		}
		else
		{
			boutonAgrandirListe.image.sprite			=	imagePlus;
		}
		
	}

	public void clicAgrandirListe()
	{
		scriptCreationPlayList.clicLettre( afficheurLettre.text );
	}

	public void incNbMusique()
	{
		nbTitre++;
		afficheurNombreDeTitre.text	=	nbTitre.ToString();
	}

	public void decNbMusique()
	{
		nbTitre--;
		afficheurNombreDeTitre.text	=	nbTitre.ToString();
	}

}
