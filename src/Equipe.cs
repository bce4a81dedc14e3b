using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Équipe qui joue une animation : son score et ses statistiques de jeu. Les équipes de la partie
/// sont dans listEquipe, pointeurEquipe désigne celle qui joue ; elles sont enregistrées avec
/// l'utilisation de l'animation (UtilisationAnimation.listEquipe).
/// </summary>
[Serializable]
public class Equipe
{
    public string nom;
    public int score;
    public int nombreBonneReponse;
    public int nombreTotalDeQuestion;
    public int bonneReponseAlaSuite;
    public int niveauActuelle;          // entre Score.niveauMin et Score.niveauMax
    public int nombreDeJoker5050;
    public int nombrePetitJoker;
    public int nombreIndiceVisionne;

    public List<string> motDonne;                 // mots déjà donnés (mot le plus long)
    public List<int> listAugmentationDeScore;     // points gagnés à chaque mot, le dernier à la fin

    // question tirée pour l'équipe, le temps de la jouer (Question n'est pas sérialisable)
    [NonSerialized]
    public Question questionActuelle;

    public static List<Equipe> listEquipe = new List<Equipe>();
    public static int pointeurEquipe = 0;
    public static bool afficherNom = false;    // le nom de l'équipe ne s'affiche qu'à plusieurs équipes

    public Equipe(string inNom)
    {
        nom = inNom;
        motDonne = new List<string>();
        listAugmentationDeScore = new List<int>();
        resetScore();
    }

    public void resetScore()
    {
        score = 0;
        nombreBonneReponse = 0;
        nombreTotalDeQuestion = 0;
        bonneReponseAlaSuite = 0;
        niveauActuelle = Score.niveauMin;
        nombreDeJoker5050 = 0;
        nombrePetitJoker = 0;
        nombreIndiceVisionne = 0;
        motDonne.Clear();
        listAugmentationDeScore.Clear();
        questionActuelle = null;
    }

    public string recupScoreNbPointsTexte()
    {
        if (score > 1)
        {
            return score.ToString() + " points";
        }
        return score.ToString() + " point";
    }

    /// <summary>
    /// Partie sans équipe : une seule équipe, qui joue toujours.
    /// </summary>
    public static void initModeSansEquipe()
    {
        listEquipe = new List<Equipe>();
        listEquipe.Add(new Equipe("Sans équipe"));
        pointeurEquipe = 0;
        defAfficherNom();
    }

    public static void pointerEquipeSuivante()
    {
        if (listEquipe.Count > 0)
        {
            pointeurEquipe = (pointeurEquipe + 1) % listEquipe.Count;
        }
    }

    public static void pointerEquipePrecedante()
    {
        if (listEquipe.Count > 0)
        {
            pointeurEquipe = (pointeurEquipe - 1 + listEquipe.Count) % listEquipe.Count;
        }
    }

    /// <summary>
    /// Copie de listEquipe rangée par score croissant (à score égal, l'ordre des équipes est gardé).
    /// </summary>
    public static List<Equipe> recupListEquipeCroissant()
    {
        List<Equipe> listCroissant = new List<Equipe>();
        for (int i = 0; i < listEquipe.Count; i++)
        {
            int position = listCroissant.Count;
            while (position > 0 && listCroissant[position - 1].score > listEquipe[i].score)
            {
                position--;
            }
            listCroissant.Insert(position, listEquipe[i]);
        }
        return listCroissant;
    }

    /// <summary>
    /// Les noms ne s'affichent que s'il y a plusieurs équipes (comme AfficheurEquipe).
    /// </summary>
    public static void defAfficherNom()
    {
        afficherNom = listEquipe.Count > 1;
        if (afficherNom)
        {
            FonctionDebug.Log("Equipe qui joue : " + listEquipe[pointeurEquipe].nom);
        }
    }
}
