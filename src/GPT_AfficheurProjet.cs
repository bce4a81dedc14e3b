/*
 * List row for one project. init keeps the project and shows its theme name and the size of its
 * selected question list. clicOuvrir stores that project in a static field of the creation class
 * and then loads the creation scene.
 */
using TMPro;
using UnityEngine;

public class GPT_AfficheurProjet : MonoBehaviour
{
    public TMP_Text afficheurThematique;
    public TMP_Text afficheurNbQuestion;
    public ProjetAnimationSimplifiePourChatGPT localProjet;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(ProjetAnimationSimplifiePourChatGPT inProjet)
    {
        localProjet = inProjet;
        afficheurThematique.text = inProjet.nomAnimation;
        afficheurNbQuestion.text = inProjet.listQuestionsSelectionnee.Count.ToString();
    }

    public void clicOuvrir()
    {
        GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation = localProjet;
        SceneControllerLauncher.loadByName("GPT_CreationListeQuestionsSimplifiees");
    }
}
