using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SignalerProblemeEnJeu
{
    public int ID = -1;
    public int idUtilisateur = -1;
    public int idAnimation = -1;
    public int idQuestion = -1;
    public string sceneOuverte = "";
    public string vPelradex = "-";
    public DateFiltre dateProbleme;
    public HeureFiltre heureProbleme;
    public string descriptionDuProbleme = "";
    public bool problemeTraite;

    public SignalerProblemeEnJeu()
    {
        idUtilisateur = -1;
        idAnimation = -1;
        idQuestion = -1;
        sceneOuverte = "";
        vPelradex = "-";
        dateProbleme = new DateFiltre();
        heureProbleme = new HeureFiltre();
        descriptionDuProbleme = "";
        problemeTraite = false;
    }

    public static SignalerProblemeEnJeu recupContexteProblemeEnJeu()
    {
        SignalerProblemeEnJeu monSignalementProbleme = new SignalerProblemeEnJeu();
        monSignalementProbleme.idUtilisateur = InfoEU.espaceUtilisateur.utilisateurActuel.ID;
        monSignalementProbleme.vPelradex = "Pelradex 9.13.8";

        if (ChargementEnJeu.utilisationAnimation != null)
        {
            monSignalementProbleme.idAnimation = ChargementEnJeu.utilisationAnimation.idAnimation;

            // On note la question dans le cas d'une ouverture des questions (signale pas un problème lors du retour à l'animation par ex)
            if(QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID != -1)
            {
                monSignalementProbleme.idQuestion = QuestionEnLigne.questionActuel.ID;
            // Dans les autres cas, mais seulement si qques choses a déjà été joué, on note le dernier index de question joué (cas particulier du BBJ)
            }else if(ChargementEnJeu.utilisationAnimation.listContenuJoue != null && 
                ChargementEnJeu.utilisationAnimation.listContenuJoue.Count > 0)
            {
                monSignalementProbleme.idQuestion = ChargementEnJeu.utilisationAnimation.listContenuJoue[ChargementEnJeu.utilisationAnimation.listContenuJoue.Count - 1];
            }
        }
        monSignalementProbleme.sceneOuverte = SceneControllerLauncher.getCurrentSceneName();
        monSignalementProbleme.dateProbleme = new DateFiltre();
        monSignalementProbleme.dateProbleme.mettreAaujourdhui(0d);
        monSignalementProbleme.heureProbleme = new HeureFiltre(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        monSignalementProbleme.descriptionDuProbleme = "";
        return monSignalementProbleme;
    }
}
