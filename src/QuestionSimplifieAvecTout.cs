/*
 * Holds every simplified part of a question: text, correct answer, wrong answers, hint and
 * anecdote. The second constructor fills them from a QuestionEnLigne that may lack parts. Each
 * value is set only when its source list exists and its first entry is not null, so missing data
 * leaves empty values instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class QuestionSimplifieAvecTout
{
    public string question = "";

    public string bonneReponse = "";

    public List<string> mauvaisesReponses = new List<string>();

    public string indice = "";

    public string anecdote = "";


    public QuestionSimplifieAvecTout()
    {
        question = "";

        bonneReponse = "";

        mauvaisesReponses = new List<string>();

        indice = "";

        anecdote = "";
    }

    public QuestionSimplifieAvecTout(QuestionEnLigne inQuestionEnLigne)
    {
        // Everything is reset first, so any part absent from the source stays empty.
        question = "";
        bonneReponse = "";
        mauvaisesReponses = new List<string>();
        indice = "";
        anecdote = "";


        if (inQuestionEnLigne.question != null &&
             inQuestionEnLigne.question.Count > 0 &&
            inQuestionEnLigne.question[0] != null
            )
        {
            question = inQuestionEnLigne.question[0].texte;
        }

        if (inQuestionEnLigne.reponses != null && inQuestionEnLigne.reponses.Count > 0)
        {
            // The last selected answer becomes the correct one and every other answer goes to the
            // wrong list. The entries themselves must be non-null.
            for (int i = 0; i < inQuestionEnLigne.reponses.Count; i++)
            {
                if (inQuestionEnLigne.reponses[i].selectionne)
                {
                    bonneReponse = inQuestionEnLigne.reponses[i].texte;
                }
                else
                {
                    mauvaisesReponses.Add(inQuestionEnLigne.reponses[i].texte);
                }
            }
        }

        // Only the first hint and the first tip are used.
        if (inQuestionEnLigne.indices != null && inQuestionEnLigne.indices.Count > 0
            && inQuestionEnLigne.indices[0] !=null)
        {
            indice = inQuestionEnLigne.indices[0].texte;
        }

        if (inQuestionEnLigne.astuce != null && inQuestionEnLigne.astuce.Count > 0
            && inQuestionEnLigne.astuce[0] != null)
        {
            anecdote = inQuestionEnLigne.astuce[0].texte;
        }
    }

   
}
