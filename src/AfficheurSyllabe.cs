/*
 * Shows one syllable as a clickable tile and passes clicks to the QuestionSyllabe given in init,
 * which must run before any click, since clicSurSyllabe reads the stored script.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurSyllabe : MonoBehaviour
{
    public Text textAffiche;
    public GameObject verrouSelectionne;
    public GameObject flagUtilise;

    private QuestionSyllabe scriptQuestion;

    // Start is called before the first frame update
    void Start()
    {
        verrouSelectionne.SetActive(false);
        flagUtilise.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init(string inSyllabe, QuestionSyllabe inScriptQuestion)
    {
        scriptQuestion = inScriptQuestion;
        textAffiche.text = inSyllabe;
    }

    public void clicSurSyllabe()
    {
        // Ignores the click once this tile is flagged as used or the next-question panel is
        // showing, so each tile reports to the question at most once.
        if (!scriptQuestion.ensemblePasserAquestionSuivante.activeSelf && !flagUtilise.activeSelf)
        {
            flagUtilise.SetActive(true);
            scriptQuestion.clicSurSyllabe(textAffiche.text,this);
        }
    }
}
