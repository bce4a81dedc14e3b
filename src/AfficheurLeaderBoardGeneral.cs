/*
 * Fills one team row of the general leaderboard. The labels and whether to show a maximum score
 * come from static fields shared by every row, so they must be set before init, and
 * initLeaderBoard restores them. The caller passes the best score among all teams so each row can
 * flag itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;


public class AfficheurLeaderBoardGeneral : MonoBehaviour
{
    public Text afficheNomEquipe;
    public Text afficheLabelNbBonneReponse;
    public Text afficheNbBonneReponse;
    public Text afficheLabelNbJokerUtilise;
    public Text afficheNbJokerUilise;
    public Text afficheScore;
    public Text afficheScoreMax;
    public GameObject fondScoreSansMax;
    public Text afficheScoreSansMax;
    public GameObject meilleurEquipe;

    public const string texteLabelNbBonneReponseParDefaut = "Nombre de bonnes réponses";
    public const string texteLabelNbJokerUtiliseParDefaut = "Jokers utilisés";

    public static string texteLabelNbBonneReponse = "Nombre de bonnes réponses";
    public static string texteLabelNbJokerUtilise = "Jokers utilisés";
    public static bool afficherLeScoreMax = true;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void initLeaderBoard()
    {
        texteLabelNbBonneReponse = texteLabelNbBonneReponseParDefaut;
        texteLabelNbJokerUtilise = texteLabelNbJokerUtiliseParDefaut;
        afficherLeScoreMax = true; ;
    }

    public void init(Equipe inEquipe, int inScoreMax)
    {
        afficheNomEquipe.text = inEquipe.nom;
        afficheNbBonneReponse.text = inEquipe.nombreBonneReponse.ToString();
        // Jokers used is the sum of the three counters, e.g. 2 fifty-fifty, 1 hint viewed and 0
        // small jokers shows 3.
        afficheNbJokerUilise.text = (inEquipe.nombreDeJoker5050 + inEquipe.nombreIndiceVisionne + inEquipe.nombrePetitJoker).ToString();
        afficheLabelNbBonneReponse.text = texteLabelNbBonneReponse;
        afficheLabelNbJokerUtilise.text = texteLabelNbJokerUtilise;
        afficheScore.text = inEquipe.score.ToString();
        // Hidden first so a reused row starts in the layout with a maximum; only the branch
        // without a maximum shows it again.
        fondScoreSansMax.SetActive(false);
        if (inEquipe.nombreTotalDeQuestion >0 && afficherLeScoreMax)
        {
            // Each question is worth 100 here, so 8 questions shows 800.
            afficheScoreMax.text = (inEquipe.nombreTotalDeQuestion * 100).ToString();
        }
        else
        {
            // With the alternate field assigned, the score moves there and both normal texts are
            // blanked; otherwise the maximum reads "-".
            if (afficheScoreSansMax != null)
            {
                afficheScore.text = "";
                afficheScoreMax.text = "";
                afficheScoreSansMax.text = inEquipe.score.ToString();
                fondScoreSansMax.SetActive(true);
            }
            else
            {
                afficheScoreMax.text = "-";
            }
            
        }

        // A best score of 0 flags nobody, and teams tied at the best score are all flagged.
        if (inScoreMax != 0 && inEquipe.score == inScoreMax)
        {
            meilleurEquipe.SetActive(true);
        }
        else
        {
            meilleurEquipe.SetActive(false);
        }

    }
}
