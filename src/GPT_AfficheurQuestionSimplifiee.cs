/*
 * Row showing one simplified question and its right answer. init stores the question. The delete
 * and add buttons pass that stored question to the creation screen script, and the rephrase button
 * hands this whole row to the question editor.
 */
using TMPro;
using UnityEngine;

public class GPT_AfficheurQuestionSimplifiee : MonoBehaviour
{
    public TMP_Text afficheurQuestion;
    public TMP_Text afficheurReponse;
    public GameObject flagInfoVerifie;

    /// <summary>
    /// Set only by init, and every button handler uses it, so init must run before any click.
    /// </summary>
    public QuestionSimplifiePourChatGPT localQuestion;
    public GPT_CreationListeQuestionsSimplifiees scriptCreationAnimation;
    public GPT_EditionQuestionSimplifie editeurQuestionSimplifie;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(QuestionSimplifiePourChatGPT inQuestionSimplifiee)
    {
        localQuestion = inQuestionSimplifiee;
        afficheurQuestion.text = inQuestionSimplifiee.question;
        afficheurReponse.text = inQuestionSimplifiee.bonneReponse;
    }

    public void clicSupprimerQuestion()
    {
        scriptCreationAnimation.clicRejeterQuestion(localQuestion);
    }

    public void clicAjouterQuestion()
    {
        scriptCreationAnimation.clicAjouterQuestion(localQuestion);
    }

    public void clicReformuler()
    {
        editeurQuestionSimplifie.init(this);
    }
}
