/*
 * Button that shows an Option's label; init must run before any click, since the click reads the
 * stored Option. The QuestionRoulettre option toggles mode 10 and reloads the current scene, and
 * any other option opens its scene through SceneOption with the current scene name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoutonOptionDeJeu : MonoBehaviour {
	
	public Text texteBouton;

	string sceneJeuDeLoption = "";
	Option localOption = null;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void init(Option inOption){
		localOption = inOption;
		texteBouton.text = inOption.texteSurBoutonOption;
		sceneJeuDeLoption = inOption.sceneQuestion;
	}

	public void clicBoutonOption(){
		FonctionDebug.Log("Lance Option : " + localOption.sceneQuestion);
		if(localOption.sceneQuestion == "QuestionRoulettre"){
			if(Option.isModeActive(10)){
				Option.removeMode(10);
			}else{
				Option.addMode(10);
			}
			SceneControllerLauncher.loadByName(SceneControllerLauncher.getCurrentSceneName());
		}else{
			SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), localOption);
		}
	}
}
