/*
 * Shows the team whose turn it is, its score when scoring is active, and how many questions remain
 * before the next question. When the current usage type has no score, Start skips this screen and
 * launches the current question immediately. Awake adds a test team when none exists, so the
 * indexed reads in initialisation always have an entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnonceEquipe : MonoBehaviour
{
    public Text affichageNomEquipe;
    public Text affichageScore;
    public Text affichageNombreQuestionRestante;

    private void Awake()
    {
        if (Equipe.listEquipe.Count == 0)
        {
            Equipe.listEquipe.Add(new Equipe("Equipe Test"));
            Equipe.pointeurEquipe = 0;
        }
    }
    // Use this for initialization
    void Start()
    {
        if (TypeUsage.typeUsageActuel == null
            || TypeUsage.typeUsageActuel.avecScore)
        {
            initialisation();
        }else{
            ChargementEnJeu.lancerQuestion(QuestionEnLigne.questionActuel);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void initialisation()
    {
        // Equipe.pointeurEquipe must be a valid index into the shared team list.
        affichageNomEquipe.text = Equipe.listEquipe[Equipe.pointeurEquipe].nom;
        if(Score.isScoreActif()){
            affichageScore.text = "Score : " + Equipe.listEquipe[Equipe.pointeurEquipe].recupScoreNbPointsTexte();
        }else{
            affichageScore.text = "";
        }
        affichageNombreQuestionRestante.text = "Nombre de questions restantes : " + ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count;
    }

    public void clicSurSuivant()
    {
        ChargementEnJeu.lancerQuestion(QuestionEnLigne.questionActuel);
    }
}
