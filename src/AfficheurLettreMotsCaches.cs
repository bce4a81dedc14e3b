/*
 * Displays one letter cell of a hidden-words grid. init writes the same letter into three texts
 * and hides every overlay. montrerLaLettreReponse highlights the cell only if it belongs to an
 * answer. A click toggles the selection flag and notifies the owning QuestionMotsCaches, except
 * while a question is being reviewed.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;


public class AfficheurLettreMotsCaches : MonoBehaviour
{
    public Text textAffiche;

    private QuestionMotsCaches scriptQuestion;

    public GameObject blocReponse;
    public GameObject flagSelectionne;
    public Text textFlagSelectionne;
    public GameObject flagLettreDecouverte;
    public Text textFlagLettreDecouverte;

    public bool estUneReponse;


    void Start()
    {
       
    }

    void Update()
    {
       
    }

    /// <summary>
    /// Must run before any click, because clicSurLaLettre calls into the scriptQuestion stored
    /// here.
    /// </summary>
    public void init(string inLettre, bool inEstReponse, QuestionMotsCaches inScriptQuestion)
    {
        scriptQuestion = inScriptQuestion;
        estUneReponse = inEstReponse;
        textAffiche.text = inLettre;
        textFlagSelectionne.text = inLettre;
        textFlagLettreDecouverte.text = inLettre;

        blocReponse.SetActive(false);
        flagLettreDecouverte.SetActive(false);
        flagSelectionne.SetActive(false);
    }

    public void montrerLettreReponse()
    {
        if (estUneReponse)
        {
            blocReponse.SetActive(true);
            textAffiche.color = Color.white;
        }

        // Under colour scheme 1 the text insets are adjusted, whether or not the cell is part of
        // an answer.
        if (ObjetMiseAuxCouleursGazette.typeCouleurActuelle == 1)
        {
            FonctionGraphique.SetLeftRightTopBottom(textAffiche.GetComponent<RectTransform>(), 3.2f, 2.8f, 5.2f, 0.8f);
        }
    }

    public void cacherLettreReponse()
    {
        blocReponse.SetActive(false);
    }

    public void clicSurLaLettre()
    {
        if (Score.revoirLaQuestion == false)
        {
            // This toggles rather than sets, so a second click deselects the cell; the question
            // script is told in both cases.
            flagSelectionne.SetActive(!flagSelectionne.activeSelf);
            scriptQuestion.clicLettreGrille();
        }
      
    }

 
}
