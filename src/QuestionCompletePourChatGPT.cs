/*
 * Carries a full quiz question for ChatGPT input or output: text, correct answer, wrong answers,
 * one hint and one anecdote. The second constructor fills every part from a QuestionEnLigne and
 * tolerates missing hints or tips.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Classe pour message entré/sortie chatGPT
/// </summary>
[System.Serializable]
public class QuestionCompletePourChatGPT 
{
    public string question = "";

    public string bonneReponse = "";

    public List<string> mauvaiseReponse = new List<string>();

    public string indice = "";

    public string anecdote = "";


    public QuestionCompletePourChatGPT()
    {
        question = "";

        bonneReponse = "";

        mauvaiseReponse = new List<string>();

        indice = "";

        anecdote = "";

    }


    public QuestionCompletePourChatGPT(QuestionEnLigne inQuestion)
    {
        question =  inQuestion.recupQuestionTexte();

        bonneReponse = inQuestion.retourneBonneReponseTexte();

        mauvaiseReponse = new List<string>();

        // Every answer whose text differs from the correct answer counts as wrong. A separate
        // entry with the same text as the correct answer is therefore never listed as wrong.
        for(int i = 0; i < inQuestion.reponses.Count; i++)
        {
            if(inQuestion.reponses[i].texte != bonneReponse)
            {
                mauvaiseReponse.Add(inQuestion.reponses[i].texte);
            }
        }

        indice = "";

        // Only the first hint and the first tip are taken; a null or empty list leaves the empty
        // string.
        if(inQuestion.indices != null && inQuestion.indices.Count > 0)
        {
            indice = inQuestion.indices[0].texte;
        }

        anecdote = "";

        if (inQuestion.astuce != null && inQuestion.astuce.Count > 0)
        {
            anecdote = inQuestion.astuce[0].texte;
        }

    }
}
