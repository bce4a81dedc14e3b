using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_ChoixThemeAnimation : MonoBehaviour
{   
    #region variable
      // Les Ids des PAGES faces au identifiant des thèmes enregistré (thèmes encore dispo).
    List<int> listIdThemeSuggere = new List<int>();   
    // Idem mais avec ceux enregistré dans Information (thèmes déjà sélectionné).
    List<int> listIdThemeSelectionne = new List<int>();
    // Les afficheurs correspondants.
    List<GameObject> listAfficheurThemeSuggere = new List<GameObject>();
    List<GameObject> listAfficheurThemeSelectionne = new List<GameObject>();
    // Theme déjà selectionné.
    private List<int> listIdThemeActuellementSelectionne = new List<int>();
    #endregion
    
    #region outils unity
    public GameObject boutonAfficherTheme; 
    /// <summary>
    /// l'ensemble du scroll qui a tous les thèmes suggérés, ainsi que la barre de recherche...
    /// </summary>
    public GameObject ensembleVisible;
    public RechercheAutocompletion rechercheTheme;
    public GameObject supportAfficheurThemesSuggeres;
    public GameObject afficheurThemeSugere;
    /// <summary>
    /// le support qui contient les afficheurs de thèmes sélectionnés.
    /// </summary>
    public GameObject supportAfficheurThemesSelectionnes;
    public GameObject afficheurThemeSelectionne;
    #endregion
    
    #region fonction unity
    // Start is called before the first frame update
    void Start()
    {
        ensembleVisible.SetActive(false);
        if(InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours){
            boutonAfficherTheme.SetActive(true);
        }
        else{
            boutonAfficherTheme.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(rechercheTheme.listItemUtilises.Count>0){
            List<string> tmpListSaveNom = new List<string>();
            for(int i=0;i<rechercheTheme.listItemUtilises.Count;i++){
                ThemeEnLigne tmp = ThemeEnLigne.recupThemeAvecNom(rechercheTheme.listItemUtilises[i],FiltrerTheme.ListToutThemeBDD);
                afficherThemeChoisi(tmp,0);
                
                tmpListSaveNom.Add(rechercheTheme.listItemUtilises[i]);
            }
            for(int i=0;i<tmpListSaveNom.Count;i++){
                if(!rechercheTheme.listItemUtilisable.Contains(tmpListSaveNom[i])){
                    rechercheTheme.listItemUtilisable.Add(tmpListSaveNom[i]);
                }
                rechercheTheme.listItemUtilises.Remove(tmpListSaveNom[i]);
            }
            rechercheTheme.nettoyer();
        }
    }
    #endregion
    
    #region fonction script
    
    public void clicAfficherInitTheme(){
        supprimerAncienThemeAfficher();
        ensembleVisible.SetActive(true);

		// Recupération des ID de chaque questions.
		Dictionary<int,int> IdNbFoisPresent = new Dictionary<int,int>();
		rechercheTheme.listItemUtilisable.Clear();
		for(int i=0;i<FiltrerTheme.ListToutThemeBDD.Count;i++){
            rechercheTheme.listItemUtilisable.Add(FiltrerTheme.ListToutThemeBDD[i].nom);
		}
		// affiche les thèmes déjà présent dans le cas d'une édition.
		if(listIdThemeActuellementSelectionne.Count>0){
			for(int i=0;i<listIdThemeActuellementSelectionne.Count;i++){
				afficherThemeChoisi(ThemeEnLigne.recupThemeAvecId(listIdThemeActuellementSelectionne[i],FiltrerTheme.ListToutThemeBDD),0,true);
			}
		}else if(InfoPCA.animationEnCoursDeCreation.listThemes != null){
			FonctionDebug.Log(InfoPCA.animationEnCoursDeCreation.listThemes.Count.ToString()+" deja dans animation");
			for(int i=0;i<InfoPCA.animationEnCoursDeCreation.listThemes.Count;i++){
				afficherThemeChoisi(ThemeEnLigne.recupThemeAvecId(InfoPCA.animationEnCoursDeCreation.listThemes[i],FiltrerTheme.ListToutThemeBDD),0,true);
			}
		}

		for(int i=0; i<InfoPCA.animationEnCoursDeCreation.listSequences.Count;i++){
			for(int j=0; j<InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions.Count;j++){
				for(int k=0; k<FiltrerTheme.ListToutThemeBDD.Count; k++){
					if(FiltrerTheme.ListToutThemeBDD[k].lienQuestion.Contains(InfoPCA.animationEnCoursDeCreation.listSequences[i].listQuestions[j])){				
						int nbFoisPresente = 0;
						if(IdNbFoisPresent.TryGetValue(FiltrerTheme.ListToutThemeBDD[k].ID,out nbFoisPresente)){
							IdNbFoisPresent[FiltrerTheme.ListToutThemeBDD[k].ID] = nbFoisPresente + 1;
						}else{
							IdNbFoisPresent.Add(FiltrerTheme.ListToutThemeBDD[k].ID,1);
						}
					}
				}
			}
		}
		FonctionDebug.Log("Nb theme trouve dans questions : " + IdNbFoisPresent.Count.ToString());
		// On affiche les thèmes trouvés dans l'ordre.
		listIdThemeSuggere.Clear();
		foreach(KeyValuePair<int, int> theme in IdNbFoisPresent){
			for(int i=0;i<listIdThemeSuggere.Count;i++){
				if(theme.Value>IdNbFoisPresent[listIdThemeSuggere[i]]){
					listIdThemeSuggere.Insert(i,theme.Key);
					break;
				}
			}
			if(!listIdThemeSuggere.Contains(theme.Key)){
				listIdThemeSuggere.Add(theme.Key);
			}
		}
		// Affichage Item dans les thèmes suggéré uniquement de ceux pas déjà sélectionné.
		for(int i=0;i<listIdThemeSuggere.Count;i++){
			if(!InfoPCA.animationEnCoursDeCreation.listThemes.Contains(listIdThemeSuggere[i])){
				afficherThemeSuggere(ThemeEnLigne.recupThemeAvecId(listIdThemeSuggere[i],FiltrerTheme.ListToutThemeBDD),IdNbFoisPresent[listIdThemeSuggere[i]]);
			}
		}
    }
    
    private void supprimerAncienThemeAfficher(){
        foreach(GameObject afficheur in listAfficheurThemeSuggere){
            Destroy(afficheur);
        }
        listAfficheurThemeSuggere.Clear();
        foreach(GameObject afficheur in listAfficheurThemeSelectionne){
            Destroy(afficheur);
        }
        listAfficheurThemeSelectionne.Clear();
    }

    private void afficherThemeSuggere(ThemeEnLigne inTheme,int inNbQuestionTheme){
		if(inTheme != null){
			GameObject itemCopier = Instantiate(afficheurThemeSugere, supportAfficheurThemesSuggeres.transform);
			itemCopier.SetActive(true);
			listAfficheurThemeSuggere.Add (itemCopier);
			itemCopier.GetComponent<PCA_AfficheurThemeAnimation>().init(inTheme,inNbQuestionTheme,clicSurThemeSuggere);						
		}
	}

    private void afficherThemeChoisi(ThemeEnLigne inTheme,int inNbQuestionTheme,bool inAfficherThemeDejaSelectionne = false){
		if(inTheme != null){
			// Si demandé à afficher, on l'affiche et on l'ajoute à la liste des font déjà sélectionnés.
			// on ne l'affiche que si il n'est pas déjà selectionné.
			if(inAfficherThemeDejaSelectionne || !listIdThemeActuellementSelectionne.Contains(inTheme.ID)){
				GameObject itemCopier = Instantiate(afficheurThemeSelectionne, supportAfficheurThemesSelectionnes.transform);
				itemCopier.SetActive(true);
				listAfficheurThemeSelectionne.Add (itemCopier);
				itemCopier.GetComponent<PCA_AfficheurThemeAnimation>().init(inTheme,inNbQuestionTheme,clicSurThemeSelectionne);
                if(!listIdThemeActuellementSelectionne.Contains(inTheme.ID)){
				    listIdThemeActuellementSelectionne.Add(inTheme.ID);
                }
			}			
		}
	}

	// Quand un theme suggéré est cliqué =  déplacement du thème dans un autre scroll.
	private void clicSurThemeSuggere(ThemeEnLigne inTheme,int inNbQuestionDuTheme){
        FonctionDebug.Log("affiche theme selectionne");
		afficherThemeChoisi(inTheme,inNbQuestionDuTheme);
	}

	// Quand un theme selectionné est cliqué -> rajoute l'item sur la page.
	private void clicSurThemeSelectionne(ThemeEnLigne inTheme,int inNbQuestionDuTheme){
        // On sait aussi qu'il a été cliqué donc on le supprime de la liste des thèmes selectionné.
        if(listIdThemeActuellementSelectionne.Contains(inTheme.ID)){
            listIdThemeActuellementSelectionne.Remove(inTheme.ID);
        }
        FonctionDebug.Log("affiche theme suggere");
		afficherThemeSuggere(inTheme,inNbQuestionDuTheme);
	}
    
    public List<int> recupListIdThemeAnimation(){
        return listIdThemeActuellementSelectionne;
    }
    #endregion
}
