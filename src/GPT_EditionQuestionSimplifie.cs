/*
 * Edit panel for one simplified question, opened from either kind of question display, GPT or PCA.
 * An init overload records the display and copies its question into the two input fields.
 * Validation rebuilds the display through its init, while enregistrerModifQuestion only stores a
 * new question object in the display's localQuestion. The fact check sends the question and the
 * current animation's name as JSON to an assistant, opens any URL it returns, and offers to
 * replace the question when the assistant's version differs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GPT_EditionQuestionSimplifie : MonoBehaviour
{
    public GameObject ensembleVisible;
    public TMP_InputField IF_modifQuestion;
    public TMP_InputField IF_modifReponse;
    private GPT_AfficheurQuestionSimplifiee afficheurQuestionGPT;
    private PCA_AfficheurQuestionSimplifiee afficheurQuestionPCA;
    public QuestionSimplifiePourChatGPT questionSimplifiee;
    OperationApiOpenAI dialogAvecChatGPT;
    AssistantApiOpenAI dialogAvecAssistantOpenAI;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    // Start is called before the first frame update
    void Awake()
    {
        // Hidden until an init overload shows it.
        ensembleVisible.SetActive(false);
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(PCA_AfficheurQuestionSimplifiee inAfficheurQuestion)
    {
        this.afficheurQuestionPCA = inAfficheurQuestion;
        questionSimplifiee = inAfficheurQuestion.localQuestion;
        init();
    }

    public void init(GPT_AfficheurQuestionSimplifiee inAfficheurQuestion)
    {
        this.afficheurQuestionGPT = inAfficheurQuestion;
        questionSimplifiee = inAfficheurQuestion.localQuestion;
        init();
    }

    /// <summary>
    /// Shows the panel and copies the stored question into the fields, so editing starts from the
    /// display's current question.
    /// </summary>
    private void init()
    {
        ensembleVisible.SetActive(true);
        IF_modifQuestion.text = questionSimplifiee.question;
        IF_modifReponse.text = questionSimplifiee.bonneReponse;
    }

    /// <summary>
    /// Builds a new question from the fields and gives it to the init of each recorded display; the
    /// panel then closes.
    /// </summary>
    public void clicValiderModification()
    {
        if (afficheurQuestionGPT != null)
        {
            afficheurQuestionGPT.init(new QuestionSimplifiePourChatGPT(IF_modifQuestion.text, IF_modifReponse.text));
        }
        if (afficheurQuestionPCA != null)
        {
            afficheurQuestionPCA.init(new QuestionSimplifiePourChatGPT(IF_modifQuestion.text, IF_modifReponse.text));
        }
        ensembleVisible.SetActive(false);
    }

    /// <summary>
    /// The fields are filled first so that the panel shows the same text that gets stored.
    /// </summary>
    public void enregistrerModifQuestion(string inQuestion, string inReponse)
    {
        IF_modifQuestion.text = inQuestion;
        IF_modifReponse.text = inReponse;
        enregistrerModifQuestion();
    }

    public void enregistrerModifQuestion()
    {
        // A new object replaces the question rather than changing the old one, and it is assigned
        // to localQuestion of each recorded display.
        this.questionSimplifiee = new QuestionSimplifiePourChatGPT(IF_modifQuestion.text, IF_modifReponse.text);
        if (afficheurQuestionGPT != null)
        {
            afficheurQuestionGPT.localQuestion = questionSimplifiee;
        }
        if (afficheurQuestionPCA != null)
        {
            afficheurQuestionPCA.localQuestion = questionSimplifiee;
        }
    }

    /// <summary>
    /// The typed text is stored first so that the check works on what is currently in the fields.
    /// </summary>
    public void clicVerifieVeracite()
    {
        enregistrerModifQuestion();
        StartCoroutine(verifVeracite());
    }

    IEnumerator verifVeracite()
    {
        if (dialogAvecAssistantOpenAI == null)
        {
            dialogAvecAssistantOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();
        }
        popupChargement.Open("Chargement en cours...");
        yield return null;
        enregistrerModifQuestion();
        // The payload holds the question and the name of the animation currently in
        // InfoPCA.animationEnCoursDeCreation.
        string texteAenvoyerAchatGPT = JsonUtility.ToJson(new RequeteAssistantFactCheckingQuestion(this.questionSimplifiee, InfoPCA.animationEnCoursDeCreation.nom));
        yield return StartCoroutine(dialogAvecAssistantOpenAI.lancerRequeteAssistant(texteAenvoyerAchatGPT, "YOUR_ASSISTANT_ID", false));
        ReponseAssistantFactCheckingQuestion locaReponse = null;
        // If the reply can't be parsed, locaReponse is left null and the error dialog is shown. A
        // non-empty url is opened in the browser before any dialog appears.
        try
        {
            locaReponse = JsonUtility.FromJson<ReponseAssistantFactCheckingQuestion>(dialogAvecAssistantOpenAI.outMessageReponse);
            if (locaReponse.url != "")
            {
                Application.OpenURL(locaReponse.url);
            }
        }
        catch (System.Exception e)
        {
            locaReponse = null;
        }
        if (locaReponse != null)
        {
            // When the assistant returns a different question or answer, it is offered as a
            // replacement. Accepting goes through the two-argument enregistrerModifQuestion, which
            // updates both the fields and the recorded displays.
            if (locaReponse.question != this.questionSimplifiee.question || locaReponse.bonneReponse != this.questionSimplifiee.bonneReponse)
            {
                dialog.Open(locaReponse.question + " => " + locaReponse.bonneReponse + "\nVous pouvez vérifier sur le site qui vient de s'ouvrir.",
                () => { enregistrerModifQuestion(locaReponse.question, locaReponse.bonneReponse); }, "Remplacer la question",
                () => { }, "Annuler");
            }
            else
            {
                dialog.Open("La question est correct. Vous pouvez vérifier sur le site qui vient de s'ouvrir.",
                () => { }, "OK");
            }
        }
        else
        {
            dialog.Open("ERREUR recuperation reponse open AI", () => { }, "OK");
        }

        popupChargement.ClosePanel();
    }

    public void clicReformuler()
    {
        enregistrerModifQuestion();
    }
}
