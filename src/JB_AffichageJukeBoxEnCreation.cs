/*
 * Shows the questions of the sequence being edited in a jukebox playlist under creation, loading
 * from the database any it does not yet hold and spawning one row per question. Start fills the
 * animation's sequences from the chosen form sequences if it has none, then changementSequence
 * resets editing to sequence 0, sets nbTotalQuestion and starts the init coroutine. init empties
 * the static toutesLesMusiques cache, fetches the needed IDs through tentativeChargementQuestion,
 * then rebuilds the rows and the count and total-time labels. Every method reads the shared
 * InfoPCA state, so pointerSequenceEnEdition must index an existing sequence before any of them
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JB_AffichageJukeBoxEnCreation : MonoBehaviour
{
	public GameObject supportQuestionsSelectionnees;
	public GameObject afficheurQuestionSelectionnee;

	RectTransform rectTrQuestionSelectionnees;

	/// <summary>
	/// Rows spawned by afficherQuestion, destroyed and cleared through
	/// FonctionGeneral.suppressionListeObjetsAffiches before each rebuild.
	/// </summary>
	List<GameObject> listAfficheurQuestionSelectionne = new List<GameObject>();

	/// <summary>
	/// Static cache shared by every instance; only questions found here get a row or count toward
	/// the total time.
	/// </summary>
	public static List<QuestionEnLigne> toutesLesMusiques = new List<QuestionEnLigne>();
	/// <summary>
	/// init assigns the sequence's own listQuestions object here, so this field refers to the same
	/// list that retirerQuestion edits.
	/// </summary>
	List<int> listIdQuestionSequence = new List<int>();
	List<int> listIdQuestionAcharger = new List<int>();

	/// <summary>
	/// Set by changementSequence to the larger of the sequence's tempsHestime and its current
	/// question count.
	/// </summary>
	public static int nbTotalQuestion = 30;

	public Text affichageNbQuestionAnimation;
	public Text affichageTempsTotalPlayList;
	public GameObject iconeAttentionTropDeQuestion;
	public Color couleurNbQuestionNormal;
	public Color couleurNbQuestionProbleme;
	public InputField affichageTitreAnimation;
	public GameObject blockerChargementEnCours;
	public DialogueModaleLauncher dialog;
	public JB_CreationPlayList scriptCreationPlayList;
	public PopupChargement popupChargement;

	LectureListBDD lireQuestionNonChargee;

	bool initDone	=	false;
	bool erreurChargementBDD = false;
	/// <summary>
	/// Counts load attempts within one init run; the retry loop stops after the third.
	/// </summary>
	int nbTentativeLectureBDD = 0;

    bool tutoRunning = false;

	PCA_InitPostCreationAnimation initPostCreationAnimation;

    /// <summary>
    /// Adds the LectureListBDD reader used for loads outside moderation, and hides the row template
    /// so only its clones are shown.
    /// </summary>
    void Awake()
	{
		blockerChargementEnCours.SetActive( false );
		lireQuestionNonChargee = gameObject.AddComponent<LectureListBDD>();
		rectTrQuestionSelectionnees = supportQuestionsSelectionnees.GetComponent<RectTransform>();
		afficheurQuestionSelectionnee.SetActive(false);
	}


	void Start()
	{
		// Seeds sequences only when the animation has none, so an animation that already has
		// sequences keeps its questions.
		if (InfoPCA.animationEnCoursDeCreation.listSequences.Count == 0)
		{
			for (int i = 0; i < InfoPCA.listSequenceFormChoisi.Count; i++)
			{
				InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate(InfoPCA.listSequenceFormChoisi[i]));
			}
		}
		changementSequence();
	}

	IEnumerator init()
	{
		affichageTitreAnimation.text = InfoPCA.animationEnCoursDeCreation.nom;
		afficheNbQuestionAnimation();
		afficheTempsTotalPlayList();

        blockerChargementEnCours.SetActive( true );
		erreurChargementBDD = false;
		// The cache is emptied just before the lookup below, so that lookup runs against an empty
		// list.
		toutesLesMusiques.Clear();
		FonctionGeneral.suppressionListeObjetsAffiches( listAfficheurQuestionSelectionne );
		listIdQuestionAcharger.Clear();

		listIdQuestionSequence = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
		FonctionDebug.Log("On doit afficher " + listIdQuestionSequence.Count.ToString() + " questions");
		for( int i = 0; i < listIdQuestionSequence.Count; i++ )
		{
			if( QuestionEnLigne.recupQuestionDansListVsID( listIdQuestionSequence[ i ] , toutesLesMusiques ) == null )
			{
				listIdQuestionAcharger.Add( listIdQuestionSequence[ i] );
			}
			
		}
		// Runs tentativeChargementQuestion at most three times, stopping once an attempt leaves
		// erreurChargementBDD false; from the second attempt the popup shows the attempt number,
		// e.g. "(2ième tentative)". With nothing to load, the flag stays false from the reset
		// above and the rows are drawn directly.
		if( listIdQuestionAcharger.Count > 0 ) {
			nbTentativeLectureBDD = 0;
			do
			{
				nbTentativeLectureBDD++;
				erreurChargementBDD = false;
				if ( nbTentativeLectureBDD < 2 )
				{
					popupChargement.Open("Chargement des questions...");
				}
				else
				{
					popupChargement.Open("Chargement des questions (" + nbTentativeLectureBDD.ToString() + "ième tentative)");
				}
				yield return StartCoroutine(tentativeChargementQuestion());
			} while (erreurChargementBDD && nbTentativeLectureBDD < 3);
		}
		
		if( !erreurChargementBDD )
		{
			afficherTouteQuestions();

			// Refresh liste
			supportQuestionsSelectionnees.transform.parent.gameObject.SetActive(false);
			// The parent is switched off and back on so its layout is recomputed with the rows
			// just created.
			supportQuestionsSelectionnees.transform.parent.gameObject.SetActive(true);

			initDone = true;
		}
		else
		{
			// "Réessayer" restarts init from the beginning; the other button closes the
			// application through dialog.fermetureAppli.
			dialog.Open("Impossible de charger les questions", 
						delegate{ StartCoroutine(init());}, "Réessayer", 
						delegate{dialog.fermetureAppli();}, "Fermer Pelradex");
		}
            
        
		blockerChargementEnCours.SetActive( false );

		// Waits one frame after hiding the blocker before setting the list's vertical position.
		yield return null;
		Vector3 vector	=	rectTrQuestionSelectionnees.localPosition;
		vector.y		=	1000;
		rectTrQuestionSelectionnees.localPosition	=	vector;
	}

	/// <summary>
	/// In moderation mode every question is read through LectureBDD, and the wanted IDs are then
	/// picked with recupListQuestionsApartirDeListId, replacing the cache; that branch never sets
	/// erreurChargementBDD. Otherwise only listIdQuestionAcharger is requested from the "questions"
	/// source and the parsed results are appended, with the error flag set when the JSON cannot be
	/// stored in the list.
	/// </summary>
	IEnumerator tentativeChargementQuestion()
	{
		if( InfoGeneral.enModeration )
		{
			LectureBDD lireTout = gameObject.AddComponent<LectureBDD>();
			yield return StartCoroutine( lireTout.lectureToutesQuestionsBDDpourModeration(dialog) );
			toutesLesMusiques = QuestionEnLigne.recupListQuestionsApartirDeListId( listIdQuestionAcharger );
		}
		else
		{
			List< QuestionEnLigne > nouvelleQuestion = new List< QuestionEnLigne >();
			yield return lireQuestionNonChargee.lancerLecture( "questions", 
															   FonctionGeneral.convertirListIntEnListString( listIdQuestionAcharger ), 
															   false, 
															   "" );
			if ( !( FonctionGeneral.tentativeEnregistrementJSONDansList<QuestionEnLigne>( "Question", 
																						 lireQuestionNonChargee.recupTableauJson(), 
																						 nouvelleQuestion , dialog, popupChargement ) ) )
			{
				erreurChargementBDD = true;
			}
			else
			{
				for( int i = 0; i < nouvelleQuestion.Count; i++ )
				{
					toutesLesMusiques.Add( nouvelleQuestion[ i ] );
				}
			}
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// Writes the title field's text back into the name of the animation being created.
	/// </summary>
	public void updateNomAnimation()
	{
		InfoPCA.animationEnCoursDeCreation.nom	=	affichageTitreAnimation.text;
	}

	/// <summary>
	/// Builds rows in the sequence's ID order; IDs absent from toutesLesMusiques are logged and
	/// skipped, so there can be fewer rows than IDs. It then refreshes both labels and sets the
	/// list's y to 10000.
	/// </summary>
	public void afficherTouteQuestions()
	{
		FonctionGeneral.suppressionListeObjetsAffiches( listAfficheurQuestionSelectionne );
		List<int> listQuestions	=	InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
		for( int i = 0; i < listQuestions.Count; i++ )
		{
			QuestionEnLigne local			=	QuestionEnLigne.recupQuestionDansListVsID( listQuestions[ i ] , toutesLesMusiques );
			if( local != null )
			{
				afficherQuestion( local );
			}
			else
			{
				FonctionDebug.Log("impossible de retrouver la question");
			}
		}
		afficheNbQuestionAnimation();
		afficheTempsTotalPlayList();
		FonctionDebug.Log("scroll a 0");
		Vector3 vector	=	rectTrQuestionSelectionnees.localPosition;
		vector.y		=	10000;
		rectTrQuestionSelectionnees.localPosition	=	vector;
	}

	/// <summary>
	/// Returns the index of the first sequence holding fewer questions than its tempsHestime, or -1
	/// if none does; counts [10, 4] against tempsHestime [10, 8] give 1.
	/// </summary>
	int retournePointerSequenceNonComplete()
	{
		for( int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++ )
		{
			if( InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count < InfoPCA.animationEnCoursDeCreation.listSequences[i].tempsHestime )
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The count is normal when it lies between proportionTempsJeu and ratioMinuteQuestion, both
	/// bounds included; the warning icon appears only above the upper bound. With bounds 20 and 30:
	/// 25 is normal, 15 is flagged without the icon, 35 is flagged with it.
	/// </summary>
	void afficheNbQuestionAnimation()
	{
		int nbQuestions	=	InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;
		if( nbQuestions >= InfoPCA.sequenceUtilisee.proportionTempsJeu && nbQuestions <= InfoPCA.sequenceUtilisee.ratioMinuteQuestion )
		{
			affichageNbQuestionAnimation.color = couleurNbQuestionNormal;
			affichageNbQuestionAnimation.text = nbQuestions.ToString();
			iconeAttentionTropDeQuestion.SetActive(false);
		}
		else
		{
			affichageNbQuestionAnimation.color = couleurNbQuestionProbleme;
			affichageNbQuestionAnimation.text = nbQuestions.ToString();
			if( nbQuestions > InfoPCA.sequenceUtilisee.ratioMinuteQuestion )
			{
				iconeAttentionTropDeQuestion.SetActive(true);
			}
			else
			{
				iconeAttentionTropDeQuestion.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Adds up the temps of loaded questions and shows whole minutes by integer division: 150 + 100
	/// = 250 gives "4 m"; unloaded IDs add nothing.
	/// </summary>
	void afficheTempsTotalPlayList()
	{
		int totalseconde = 0;
		List<int> listQuestions	=	InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions;
		for( int i = 0; i < listQuestions.Count; i++ )
		{
			QuestionEnLigne local		=	QuestionEnLigne.recupQuestionDansListVsID( listQuestions[ i ] , toutesLesMusiques );
			if( local != null )
			{
				totalseconde	+=	local.temps;
			}
			
		}
		affichageTempsTotalPlayList.text	=	(totalseconde / 60).ToString() + " m";
	}

	/// <summary>
	/// Clones the hidden template under the list container, activates it and passes the question
	/// and both scripts to the row.
	/// </summary>
	void afficherQuestion( QuestionEnLigne inQuestion )
	{
		GameObject prefab	=	Instantiate( afficheurQuestionSelectionnee, supportQuestionsSelectionnees.transform ) as GameObject;
		prefab.SetActive(true);
		prefab.GetComponent<JB_AfficheurMusiqueSelectionnee>().majQuestion( inQuestion , scriptCreationPlayList , this);
		listAfficheurQuestionSelectionne.Add( prefab );
	}

	/// <summary>
	/// List.Remove drops only the first occurrence of the ID from the sequence, and the question is
	/// also removed from the cache before the labels and the creation list are refreshed.
	/// </summary>
	public void retirerQuestion( QuestionEnLigne inQuestion )
	{
		InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove( inQuestion.ID );
		toutesLesMusiques.Remove( inQuestion );
		afficheNbQuestionAnimation();
		afficheTempsTotalPlayList();
		scriptCreationPlayList.afficherToutesLesQuestions( false );
	}

	/// <summary>
	/// Always edits sequence 0. With tempsHestime 25, a sequence of 18 questions gives
	/// nbTotalQuestion 25 and one of 32 gives 32. init is started as a coroutine, so
	/// adapterVsNouvelleSequence runs before loading has finished.
	/// </summary>
	public void changementSequence()
	{
		InfoPCA.pointerSequenceEnEdition = 0;
		InfoPCA.sequenceUtilisee = InfoPCA.recupSequenceFormulaire(InfoPCA.pointerSequenceEnEdition);
        if (InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].tempsHestime >= InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count)
        {
            nbTotalQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].tempsHestime; 
        } else {
            nbTotalQuestion = InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count;
        }
		StartCoroutine(init());
		scriptCreationPlayList.adapterVsNouvelleSequence();
	}

	/// <summary>
	/// Scans every sequence's IDs and returns true at the first match.
	/// </summary>
	public static bool idQuestionDansAnimation( int inIdQuestion )
	{
		for( int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences.Count; i++ )
		{
			for( int j = 0; j < InfoPCA.animationEnCoursDeCreation.listSequences[ i ].listQuestions.Count; j++ )
			{
				if( InfoPCA.animationEnCoursDeCreation.listSequences[ i ].listQuestions[ j ] == inIdQuestion )
				{
					return true;
				}
			}
		}
		return false;
	}
}
