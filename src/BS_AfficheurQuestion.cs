/*
 * Fills one row of the question list with the question's ID, its question and answer text, and the
 * name of its first usage type looked up in TypeUsage.listPrecharge.
 */
using UnityEngine;
using UnityEngine.UI;

public class BS_AfficheurQuestion : MonoBehaviour
{
    public Text idQuestion;
    public Text affichageQuestion;
    public Text affichageReponse;
    public Text typeUsageQuestion;

    private DialogueModaleLauncher dialog;
    private QuestionEnLigne localQuestion;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(QuestionEnLigne inQuestion, DialogueModaleLauncher inDialog)
    {
        dialog = inDialog;

        idQuestion.text = inQuestion.ID.ToString();
        affichageQuestion.text = inQuestion.recupQuestionTexte();
        affichageReponse.text = inQuestion.recupReponseTexte();
        // listTypeUsage needs at least one entry, and that ID must be found in
        // TypeUsage.listPrecharge, because .nom is read straight from the lookup result.
        typeUsageQuestion.text = TypeUsage.recupTypeUsageAvecId(inQuestion.listTypeUsage[0], TypeUsage.listPrecharge).nom;
    }


    public void clicQuestion()
    {

    }
}
