/*
 * Shows one music row in the filterable list. The title comes from the first question entry, the
 * artist from the correct answer, and the duration is shown as minutes and seconds. The DLP flag
 * appears when karaoke lyrics exist and devinezParolesNOk returns an empty string. The add and
 * play buttons forward to JB_CreationPlayList.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_AfficheurMusiqueFiltre : MonoBehaviour
{
	public QuestionEnLigne musiqueJukeBox;
	public Text afficheurTitreMusique;
	public Text afficheurNomArtiste;
	public Text afficheurTempsMusique;
	public GameObject flagDLP;

	JB_CreationPlayList scriptCreationPlayList;
	DonneeSon localDonnee;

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

	public void majQuestion( QuestionEnLigne inQuestion, JB_CreationPlayList inScriptCreationAnimation )
	{
		musiqueJukeBox							=	inQuestion;
		scriptCreationPlayList	=	inScriptCreationAnimation;
		afficheurTitreMusique.text				=	inQuestion.question[ 0 ].texte;
		if( inQuestion.reponses != null && inQuestion.reponses.Count > 0 )
		{
			afficheurNomArtiste.text			=	inQuestion.retourneBonneReponseTexte();
		}
		else
		{
			afficheurNomArtiste.text 			=   "";    
		}
		// temps is in seconds: 125 gives "2'05", and the seconds are padded to two digits.
		afficheurTempsMusique.text				=	( inQuestion.temps / 60 ).ToString() + "'" + ( inQuestion.temps % 60 ).ToString( "#,00" );
		flagDLP.SetActive( false );
		// When the question references sound data (idDonneeSon is not -1), the preloaded
		// DonneeSon's lyrics decide the flag; otherwise the question's own lyrics decide it.
		if( inQuestion.question != null && inQuestion.question.Count > 0 && inQuestion.question[ 0 ] != null && inQuestion.question[ 0 ].idDonneeSon != -1 )
		{
			localDonnee = DonneeSon.recupDonneeSonPrecharge( inQuestion.question[ 0 ].idDonneeSon );
			if( localDonnee != null && localDonnee.paroleKaraoke != null && localDonnee.paroleKaraoke.devinezParolesNOk() == "" )
			{
				flagDLP.SetActive( true );
			}
		}
		else if( inQuestion.paroleKaraoke != null )
		{
			flagDLP.SetActive( inQuestion.paroleKaraoke.devinezParolesNOk() == "" );
		}
	}

	public void clicAjouterQuestion()
	{
		scriptCreationPlayList.clicAjouterQuestionDansAnimation( musiqueJukeBox );
	}

	public void clicPlayMusic()
    {
        // Passes the preloaded sound data found in majQuestion when there is any, otherwise the
        // whole question.
        if (localDonnee != null)
        {
            scriptCreationPlayList.stopChargementNouveauSon(localDonnee);
        } else 
        {
            scriptCreationPlayList.stopChargementNouveauSon(musiqueJukeBox);
        }
    }
}
