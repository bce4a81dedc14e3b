/*
 * Shows one simplified question and its right answer as a row, keeping the object it came from;
 * init must be called before the buttons are used. The delete and add buttons pass that object to
 * the list script's reject and add handlers, and the rephrase button opens the editor on this row.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;




public class PCA_AfficheurQuestionSimplifiee : MonoBehaviour
{
    public TMP_Text afficheurQuestion;
    public TMP_Text afficheurReponse;
    public QuestionSimplifiePourChatGPT localQuestion;
    public PCA_AjoutQuestionSimplifieAvecChatGPT scriptListQuestionSimplifie;
    public GPT_EditionQuestionSimplifie editeurQuestionSimplifie;
    public GameObject flagInfoVerifie;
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

        // The texts are copied once here, so later changes to the question object are not shown
        // until init is called again.
        afficheurQuestion.text = inQuestionSimplifiee.question;
        afficheurReponse.text = inQuestionSimplifiee.bonneReponse;
    }

    public void clicSupprimerQuestion()
    {
        scriptListQuestionSimplifie.clicRejeterQuestion(localQuestion);
    }
    public void clicAjouterQuestion()
    {
        scriptListQuestionSimplifie.clicAjouterQuestion(localQuestion);
    }

    public void clicReformuler()
    {
        editeurQuestionSimplifie.init(this);
    }
}
