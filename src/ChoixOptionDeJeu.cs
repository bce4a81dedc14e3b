/*
 * Decides which of three buttons to show (score toggle, return to the sequence menu, and a game
 * option), then hides the whole panel when none of them ended up active. The score click flips the
 * score mode and reloads, and the return click goes back to a menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoixOptionDeJeu : MonoBehaviour {

	public GameObject boutonOptionAvecSansScore;
	public Text texteBoutonScore;
	public GameObject boutonRetourMenuSequence;
	public BoutonOptionDeJeu boutonOptionDeJeu;

	// Use this for initialization
	void Awake () {
		// Hidden before Start so the option button only appears when init finds an option for the
		// current question.
		boutonOptionDeJeu.gameObject.SetActive(false);
	
	}
	
	// Use this for initialization
	void Start () {
		init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void init(){

		// The label offers the opposite of the current mode, so with scores selected it reads
		// "play without scores".
		if(Score.scorePossible && !ModeApplication.isNavigation(3) && !ModeApplication.isNavigation(4)){
			boutonOptionAvecSansScore.SetActive(true);
			if(Score.modeScoreSelectionne){
				texteBoutonScore.text = "Jouer sans les scores";
			}else{
				texteBoutonScore.text = "Jouer avec les scores";
			}
		}else{
			boutonOptionAvecSansScore.SetActive(false);
		}

		boutonRetourMenuSequence.SetActive(false);
		// Shown in navigation mode 2, or when the current animation has more than one sequence and
		// a sequence is under way (pointer 0 or more).
		if(ModeApplication.isNavigation(2) ||  
		(	AnimationAutomate.animationActuellementUtilisee != null && 
			AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 1 && 
			AnimationAutomate.pointerSequenceActuelle >= 0) ){
			boutonRetourMenuSequence.SetActive(true);
		}

		Option monOptionVsQuestion = Option.recupOptionVsQuestionActuelle();
		if(monOptionVsQuestion != null){
			boutonOptionDeJeu.gameObject.SetActive(true);
			boutonOptionDeJeu.init(monOptionVsQuestion);
			if(monOptionVsQuestion.sceneQuestion == "QuestionWimap"){
				if(QuestionEnLigne.questionActuel != null){
					TypeUsage monTypeUsage = null;
					// The map option stays visible when the question has no type usage or its
					// first one isn't found among the preloaded ones; it is hidden only for a
					// found type usage whose first complementary bundle is missing or lacks
					// "cartefrance".
					if(QuestionEnLigne.questionActuel.listTypeUsage.Count > 0){
						monTypeUsage = TypeUsage.recupTypeUsageAvecId(QuestionEnLigne.questionActuel.listTypeUsage[0], TypeUsage.listPrecharge);
					}
					if(monTypeUsage != null && (monTypeUsage.listAssetBundleComplementaire.Count == 0 || !monTypeUsage.listAssetBundleComplementaire[0].Contains("cartefrance")) ){
						boutonOptionDeJeu.gameObject.SetActive(false);
					}
				}
			}else if(monOptionVsQuestion.sceneQuestion == "QuestionRoulettre"){
				if(Option.isModeActive(10)){
					boutonOptionDeJeu.texteBouton.text = "Réactiver la roue";
				}else{
					boutonOptionDeJeu.texteBouton.text = "Désactiver la roue";
				}
			}else if(ModeApplication.isNavigation(3)){
				boutonOptionDeJeu.gameObject.SetActive(false);
			}
		}else{
			boutonOptionDeJeu.gameObject.SetActive(false);
		}

		// Runs last, after every branch above has settled each button's active state.
		if(!boutonOptionDeJeu.gameObject.activeSelf && !boutonOptionAvecSansScore.activeSelf && !boutonRetourMenuSequence.activeSelf){
			this.gameObject.SetActive(false);
		}
	}

	public void clicBoutonScore(){
		Score.modeScoreSelectionne = !Score.modeScoreSelectionne;
		// From the leaderboard the previous scene is loaded instead of reloading the leaderboard,
		// so the new score mode applies to the game screen.
		if(SceneControllerLauncher.getCurrentSceneName() == "LeaderBoardGeneral"){
			SceneControllerLauncher.loadPrevScene();
		}else{
			SceneControllerLauncher.loadByName(SceneControllerLauncher.getCurrentSceneName());
		}
		
	}

	public void clicBoutonRetourMenuSequence(){
		if(ModeApplication.isNavigation(2)){
			SceneControllerLauncher.loadByName("AccueilJeu");
		}else{
			SceneControllerLauncher.loadByName("ChoixSequence");
		}
	}
}
