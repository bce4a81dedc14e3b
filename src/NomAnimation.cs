/*
 * Fills two title texts when the scene starts. On WebGL the title shows the page URL and the form
 * text stays empty; elsewhere the title takes the current animation's name and the form text the
 * module name of its preloaded form, when one is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class NomAnimation : MonoBehaviour{

	public Text affichageNomFormulaire;//Animation et sequence
	public Text affichageTitreJeu;//Nom animation, nom du jeu ou titre page
		
	// Use this for initialization
	void Start () {

		affichageTitreJeu.text = "";
		affichageNomFormulaire.text = "";
		
		if(PlateformeUtilise.isWebGL()){
			affichageTitreJeu.text = Application.absoluteURL;
		}else{
			if(affichageTitreJeu != null && AnimationAutomate.animationActuellementUtilisee != null){
				affichageTitreJeu.text = AnimationAutomate.animationActuellementUtilisee.nom;
			}
			if(affichageNomFormulaire != null && AnimationAutomate.animationActuellementUtilisee != null){
				FormulaireJeu monFormulaire = FormulaireJeu.recupFormulairePrecharge(AnimationAutomate.animationActuellementUtilisee.idFormulaire);
				if(monFormulaire != null){
					affichageNomFormulaire.text = monFormulaire.nomModule;
				}
			}	
		}
	}
}
