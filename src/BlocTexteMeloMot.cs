/*
 * Shows one clickable word with its number. A click, unless the block is blocked, hands the word
 * to the question script and then blocks the block.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlocTexteMeloMot : MonoBehaviour
{
    public Text texteAffiche;

    public GameObject objetNumero;
    public Text numeroAffiche;

    public GameObject bloquageReponseDesactive;

    private QuestionMeloMots scriptQuestion;

    public void init(QuestionMeloMots inscriptQuestionMeloMots, int inNum, string inTexte, bool inCouleur1)
    {
        scriptQuestion = inscriptQuestionMeloMots;
        texteAffiche.text = inTexte;
        numeroAffiche.text = inNum.ToString();
        activer(true);
    }

    public void clicAjouterTexte()
    {
        if(!bloquageReponseDesactive.activeSelf)
        {
            scriptQuestion.clicAjouterTexte(texteAffiche.text);
            activer(false);
        }
        
    }

    public void activer(bool inActiver)
    {
        // The blocking overlay's active state is the disabled flag that clicAjouterTexte checks,
        // and the number is shown only while the block is enabled.
        bloquageReponseDesactive.SetActive(!inActiver);
        objetNumero.SetActive(inActiver);
    }
}
