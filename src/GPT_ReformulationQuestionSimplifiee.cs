/*
 * Drives a panel that sends the text typed in choixCommandeGPT to OpenAI with a fixed quiz-expert
 * system prompt and stores the reformulated question. init shows the panel and records the editor
 * that will receive the result. The click handler then runs a coroutine that opens a loading
 * popup, awaits OperationApiOpenAI.lancerRequete and passes the parsed question and answer to
 * enregistrerModifQuestion. init must run before any click, because scriptEditionQuestion is only
 * set there.
 */
using UnityEngine;
using System.Collections;
using OpenAI;
using System.Collections.Generic;
using TMPro;

public class GPT_ReformulationQuestionSimplifiee: MonoBehaviour
{
    public GameObject ensembleVisible;

    public TMP_InputField choixCommandeGPT;


    private OperationApiOpenAI dialogAvecChatGPT;

    private GPT_EditionQuestionSimplifie scriptEditionQuestion;

    public DialogueModaleLauncher dialog;

    public PopupChargement popupChargement;


    void Awake()
    {
        // The panel starts hidden and only init shows it.
        ensembleVisible.SetActive(false);
    }

    void Start()
    {
  

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void init(GPT_EditionQuestionSimplifie inEditionQuestionSimplifie)
    {

        ensembleVisible.SetActive(true);
        scriptEditionQuestion = inEditionQuestionSimplifie;
        choixCommandeGPT.text = "";

    }

    public void clicReformulerQuestion()
    {
        StartCoroutine(reformulerQuestion());
    }


    private IEnumerator reformulerQuestion()
    {
        popupChargement.Open();

        // Waits one frame so the loading popup can be drawn before the request starts.
        yield return null;

        string tempPrompt = choixCommandeGPT.text;

        // The API component is added on the first request and reused for later clicks.
        if (dialogAvecChatGPT == null)
        {
            dialogAvecChatGPT = gameObject.AddComponent<OperationApiOpenAI>();
        }

        yield return StartCoroutine(dialogAvecChatGPT.lancerRequete(tempPrompt, "Tu es un expert en création de quiz ludiques destinés à des personnes âgées en maison de retraite. Tout ce que tu dis doit être vrai et vérifiable. ", "gpt-4o"));

        // A null result means the reply could not be turned into a question. In that case the raw
        // reply outReponse is shown and the panel stays open, so the user can edit the request and
        // retry.
        if (dialogAvecChatGPT.recupQuestionSimplifie() != null)
        {
            scriptEditionQuestion.enregistrerModifQuestion(dialogAvecChatGPT.recupQuestionSimplifie().question, dialogAvecChatGPT.recupQuestionSimplifie().bonneReponse);
            dialog.Open("Reformulation ok",
               () =>
               {
                   ensembleVisible.SetActive(false);
               },
               "OK");
        }
        else
        {
            dialog.Open("Probleme reformulation : " + dialogAvecChatGPT.outReponse,
              () =>
              {
              },
              "OK");
        }
        popupChargement.ClosePanel();
    }


}
