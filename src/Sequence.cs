using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Sequence
{

    /// <summary>
    /// Cette classe définit une séquence de jeu. Une séquence de jeu correspond au contenu d'une unité, c'est à dire soit:
    /// - un quizz
    /// - un melomots
    /// - un wimap
    /// - une boite à musique
    /// - une grille
    /// - un wivycross
    /// </summary>

    public const int ID_SEQUENCE_QUIZZ_PELRADEX = 1;
    public const int ID_SEQUENCE_QUIZZ_ACTU = 42;
    public const int ID_SEQUENCE_QUIZZ_CLIENT = 53;

    public const int ID_SEQUENCE_WIMAP_FRANCE = 4;
    public const int ID_SEQUENCE_WIMAP_EUROPE = 6;
    public const int ID_SEQUENCE_MELO_MOTS = 7;
    public const int ID_SEQUENCE_BOITE_A_MUSIQUE_PELRADEX = 8;
    public const int ID_SEQUENCE_BOITE_A_MUSIQUE_CLIENT = 54;
    public const int ID_SEQUENCE_GRILLE = 10;
    public const int ID_SEQUENCE_MOTS_CROISES_PELRADEX = 14;
    public const int ID_SEQUENCE_MOTS_CROISES_CLIENT = 15;
    public const int ID_SEQUENCE_WIMAP_MONDE = 17;
    public const int ID_SEQUENCE_AVANT_APRES = 18;
    public const int ID_SEQUENCE_LES_INDICES = 23;
    public const int ID_SEQUENCE_L_INTRUS = 26;

    public const int ID_SEQUENCE_ROULETTRE = 34;

    public int ID;
    public List<int> typesUsages;
    public List<int> typesQuestions;
    public List<int> typesReponses;
    public List<int> typesAstuces;
    public List<int> typesIndices;
    public int nbIndiceMin;
    public string nomDefaut;
    public bool choixDuNom;
    public string description;
    public string lienImage;
    public int nbQuestion;
    public int proportionTempsJeu; //De 1 à 5 : 1-> jeu court ; 5-> jeu très long -> défini en fonction de la présence d'image de la durée de la musique et du temps de la vidéo
    public int ratioMinuteQuestion; //De 1 à 5 : si utilisation temps => temps par question
    public int choixDifficulte; //De 1 à 5
    public bool offrirChoixDate;
    public bool dateSimple;
    public DateFiltre dateMin;
    public DateFiltre dateMax;
    //thèmes
    public List<int> listThemes;
    //pour l'automate
    public List<string> listSceneAzapper; //pour piloter l'automate d'accès au contenu
    public int version;
    public int nbReedition;
    public bool facultatif;
    public bool actif;

    public Sequence()
    {
        ID = -1;
        typesUsages = new List<int>();
        typesQuestions = new List<int>();
        typesReponses = new List<int>();
        typesAstuces = new List<int>();
        typesIndices = new List<int>();
        nbIndiceMin=0;
        nomDefaut = "";
        choixDuNom=true;
        description = "";
        lienImage = "";
        nbQuestion = 0;
        proportionTempsJeu = 0;
        ratioMinuteQuestion = 2; //par défaut : 2 minutes par question
        choixDifficulte = 0;
        offrirChoixDate = false;
        dateSimple = true;
        dateMin = new DateFiltre();
        dateMax = new DateFiltre();
        //thèmes
        listThemes = new List<int>();
        //pour l'automate
        listSceneAzapper = new List<string>();
        version = 0;
        nbReedition = 0; //défini le nombre de moyen pour l'utilisateur pour réediter la séquence (ne peut qu'augmenter) -> 0 = pas de limite
        facultatif = false;
        actif = true;
    }

    public bool estUneSequenceQuizz(){
        return (ID == ID_SEQUENCE_QUIZZ_PELRADEX || ID == ID_SEQUENCE_QUIZZ_CLIENT || ID == ID_SEQUENCE_QUIZZ_ACTU);
    }

    public bool estUneSequenceMotsCroises()
    {
        return (ID == ID_SEQUENCE_GRILLE || ID == ID_SEQUENCE_MOTS_CROISES_CLIENT || ID == ID_SEQUENCE_MOTS_CROISES_PELRADEX);
    }

    public bool estUneSequenceWimap()
    {
        return (ID == ID_SEQUENCE_WIMAP_FRANCE || ID == ID_SEQUENCE_WIMAP_EUROPE || ID == ID_SEQUENCE_WIMAP_MONDE);
    }

    public static Sequence recupSequenceAvecId(int inId, List<Sequence> inListSequence)
    {
        for (int i = 0; i < inListSequence.Count; i++)
        {
            if (inListSequence[i].ID == inId)
                return inListSequence[i];
        }
        return null;
    }

}
