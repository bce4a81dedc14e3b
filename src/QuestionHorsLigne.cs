using System.Collections.Generic;
using UnityEngine;


//////////////////////////////////////////////////
///  Objet QuestionHorsLigne : 
///En Hors ligne les trois séquences de questions de la sequenceHL contiennent tous les blocs
///Le type de la question est determiné dans le bloc question
/// Date de la dernière modifs :18/01/2018
//////////////////////////////////////////////////


//objet nécessaire pour importer la banque de données de question offline des séquences
[System.Serializable]
public class QuestionHorsLigne
{
    public int ID;
    public DateFiltre date = new DateFiltre();//Garder les date pour référence dans le futur : linear jeu a date

    public List<BlocInfo>  blocQuestion; //question
    public List<BlocInfo> blocReponses;//reponses
    public List<BlocInfo> blocIndices;//Indice pour question type 3
    public List<BlocInfo> blocAstuce;//blocQuestion pour Aide de type 3 

    public int difficulte;
    public int tempsSeconde;

    public List<int> typeUsage;
    public int version;
    public List<string> filtreSensoriel;



    /// <summary>
    /// -1 means no karaoke hint is linked.
    /// </summary>
    public int idKaraokeAstuce = -1;

    public List<string> themes = null;

    /// <summary>
    /// Starts as an empty ParoleKaraoke rather than null; the karaoke scene also checks
    /// estUtilisable before using it.
    /// </summary>
    public ParoleKaraoke paroleKaraoke = new ParoleKaraoke();

    public QuestionHorsLigne()
    {
        ID = -1;
        blocQuestion = new List<BlocInfo>();
        blocReponses = new List<BlocInfo>();
        blocIndices = new List<BlocInfo>();
        blocAstuce = new List<BlocInfo>();
        difficulte = 0;
        tempsSeconde = 0;
        date = new DateFiltre();
        typeUsage = new List<int>();
        version = 0;
        filtreSensoriel = new List<string>();
        idKaraokeAstuce = -1;
        themes = new List<string>();
        paroleKaraoke = new ParoleKaraoke();
    }
}
