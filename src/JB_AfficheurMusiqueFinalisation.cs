/*
 * Shows one music row in the finalisation list, with the same title, artist and m'ss duration
 * layout as the filter row. The not-moderated flag is shown only in moderation mode, and only for
 * a question that is not moderated, public and active all at once. The play button starts the
 * finalisation script's download-and-play coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_AfficheurMusiqueFinalisation : MonoBehaviour
{
	[HideInInspector]
	public QuestionEnLigne question;
	public Text afficheurMusique;
	public Text afficheurArtiste;
	public Text afficheurTempsMusique;
	public GameObject flagNonModeree;
	public GameObject flagDLP;

	JB_Finalisation scriptFinalisation;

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

	public void majQuestion( QuestionEnLigne inQuestion, JB_Finalisation inScriptFinalisation )
	{
		question						=	inQuestion;
		scriptFinalisation				=	inScriptFinalisation;
		afficheurMusique.text			=	inQuestion.question[ 0 ].texte;
		if( inQuestion.reponses != null && inQuestion.reponses.Count > 0 )
		{
			afficheurArtiste.text			=	inQuestion.retourneBonneReponseTexte();
		}
		else
		{
			afficheurArtiste.text 			=   "";    
		}
		// Duration in seconds shown as m'ss, e.g. 125 gives "2'05".
		afficheurTempsMusique.text		=	( inQuestion.temps / 60 ).ToString() + "'" + ( inQuestion.temps % 60 ).ToString( "#,00" );
		if( InfoGeneral.enModeration )
		{
			if( !inQuestion.a_ete_moderee || !inQuestion.est_publique || !inQuestion.est_active )
			{
				flagNonModeree.SetActive( true );
			}
			else
			{
				flagNonModeree.SetActive( false );
			}
		}
		else
		{
			flagNonModeree.SetActive( false );
		}
		flagDLP.SetActive( inQuestion.paroleKaraoke != null && inQuestion.paroleKaraoke.devinezParolesNOk() == "" );
	}

	public void clicPlayMusic()
	{
		// The coroutine runs on this row, so destroying or deactivating the row stops it.
		StartCoroutine( scriptFinalisation.telechargerSonEtPlay( question ) );
	}
}
