using System.Collections.Generic;
using UnityEngine;
using System;



//////////////////////////////////////////////////
/// Objet Animation hors ligne
/// - ID, idFormulaire, nom, nomIcone, description, imageModule, nomFormulaire, nomEditeur, dureeMin, dureeMax, difficulte, dateFiltre, filtreSensoriel, listThemes, type
/// - fichierExe, fichierSecondaireExe, repertoirePJ
/// - gratuite (payant ou non : false = payant | true = gratuit)
//////////////////////////////////////////////////

[System.Serializable]
public class AnimationHorsLigne
{
    public int ID;
    public int idFormulaire = -1;//id de l'animation utilisée par le formulaire
    public string nom;
    public string description;
    public string nomIcone;

    public string imageModule; //image previsualisation jeu

    public string nomFormulaire; // nom grandes catégories
    public string nomEditeur; // organisme

    public int dureeMin;
    public int dureeMax;
    public int difficulte;

    public DateFiltre dateFiltre;

    public float noteGlobale;

    public List<string> filtreSensoriel;
    public List<string> listThemes;


    public List<SequenceHorsLigne> listSequences;
    public List<QuestionHorsLigne> listKaraoke;

    public string fichierExe; //chemin d'accès au .exe
    public string fichierSecondaireExe = "";
    public string repertoirePJ;
    public string instructionImpression = "";
    public string lienPDFenLigne = "";

    public bool gratuite;
    public int type;

    /// <summary>
    /// Every list and string is initialised, so loaded or new objects never hold null collections;
    /// -1 marks an ID that is not set.
    /// </summary>
    public AnimationHorsLigne()
    {
        ID = -1;
        idFormulaire = -1;
        nom = "";

        description = "";
        nomIcone = "";

        imageModule = "";

        nomFormulaire = "";
        nomEditeur = "";

        dureeMin = 0;
        dureeMax = 0;

        difficulte = 0;

        dateFiltre = new DateFiltre();

        noteGlobale = 0.0f;

        filtreSensoriel = new List<string>();
        listThemes = new List<string>();

        listSequences = new List<SequenceHorsLigne>();
        listKaraoke = new List<QuestionHorsLigne>();

        fichierExe = "";
        fichierSecondaireExe = "";
        repertoirePJ = "";
        instructionImpression = "";
        lienPDFenLigne = "";

        gratuite = false;
        type = 0;
    }

    /// <summary>
    /// Counts only the questions inside the sequences; listKaraoke is not included. With no
    /// sequences the count is 0.
    /// </summary>
    public int recupNbContenusAnimation()
    {
        int nbContent = 0;

        //sequence
        for(int i = 0; i < listSequences.Count; i++)
        {

            nbContent += listSequences[i].listQuestions.Count;
        }

        return nbContent;
    }



}
