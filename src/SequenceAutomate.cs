using System;
using System.Collections.Generic;
using UnityEngine;

/* SequenceAutomate
 * Permet de définir une séquence de jeu utilisée par l'automate de jeu.
 * Un fois chargé, la liste des questions sont stockée dans un objets de la classe InfoQuestionEnLigne. Ainsi un séquence de
 * jeu peut avoir dans une partie une longeur donnée de X manches (questions). Mais inversement, une manche peut reprendre une question déjà jouée mais avec un style différent.
 */
[Serializable]
public class SequenceAutomate{

	public int idImageBibli = -1;

	public string nom;
	public string description;
	public string lienImage;
	public List<int> listQuestions;
	public int tempsHestime; //en minute estimé

	public DateFiltre dateMin;
	public DateFiltre dateMax;
	public List<int> listThemes;
	public List<string> listSceneAzapper=new List<string>();

	public SequenceAutomate(){
		nom = "Nouvelle sequence";
		description = "Nouvelle sequence";
		lienImage = "";
		idImageBibli = -1;
		listQuestions = new List<int>();
		tempsHestime = 0;

		dateMin = new DateFiltre();
		dateMax = new DateFiltre();
		listThemes = new List<int>();
		listSceneAzapper = new List<string>();
	}

	public SequenceAutomate(Sequence inSequence)
	{
		nom = inSequence.nomDefaut;
		description = inSequence.description;
		lienImage = "";
		idImageBibli = -1;
		listQuestions = new List<int>();
		tempsHestime = inSequence.nbQuestion;
		dateMin = inSequence.dateMin;
		dateMax = inSequence.dateMax;
		listThemes = inSequence.listThemes;
		listSceneAzapper = inSequence.listSceneAzapper; //Attention, ItemLocationAmorce ajoute manuellement la scene à récupérer !
	}


	/// <summary>
	/// Permet de récupérer les questions disponibles dans la séquence
	/// </summary>
	/// <returns>List of QuestionEnLigne</returns>
	public List<QuestionEnLigne> recupQuestionRestanteDeLaSequence(){		
		List<QuestionEnLigne> listQuestionDispo=new List<QuestionEnLigne>();
		for(int i=0; i<listQuestions.Count; i++){
			if(!ChargementEnJeu.utilisationAnimation.listContenuJoue.Contains(listQuestions[i])){
				QuestionEnLigne item=QuestionEnLigne.recupQuestionDansListVsID(listQuestions[i],QuestionEnLigne.listQuestionPreCharge);
				if(item!=null)
					listQuestionDispo.Add(item);
			}
		}
		return listQuestionDispo;
	}
}
