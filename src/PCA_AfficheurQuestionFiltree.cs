/*
 * Shows one question of the filtered list with its question and answer text. majQuestion must run
 * first, since the add button passes the stored question to the creation script's
 * clicAjouterQuestionDansAnimation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PCA_AfficheurQuestionFiltree : MonoBehaviour
{
    public QuestionEnLigne question;
    public Text afficheurQuestion;
    public Text afficheurReponse;
    
    PCA_CreationAnimation scriptCreationAnimation;

    private void Awake()
    {
        
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void majQuestion(QuestionEnLigne inQuestion, PCA_CreationAnimation inScriptCreationAnimation)
    {
        question = inQuestion;
        scriptCreationAnimation = inScriptCreationAnimation;
        afficheurQuestion.text = inQuestion.recupQuestionTexte();
        afficheurReponse.text = inQuestion.recupReponseTexte();
    }

    public void clicAjouterQuestion()
    {
        scriptCreationAnimation.clicAjouterQuestionDansAnimation(question);
    }
}
