/*
 * Holds a question, its correct answer and its wrong answers, filled from a QuestionEnLigne by
 * sorting the answers on their selected flag.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class QuestionSimplifieAvecMauvaiseReponse 
{
    public string question = "";

    public string bonneReponse = "";

    public List<string> mauvaisesReponses = new List<string>();

    public QuestionSimplifieAvecMauvaiseReponse()
    {
        question = "";

        bonneReponse = "";

        mauvaisesReponses = new List<string>();
    }
    public QuestionSimplifieAvecMauvaiseReponse(QuestionEnLigne inQuestionEnLigne)
    {
        // Needs at least one question block, since the first entry is read without a check.
        question = inQuestionEnLigne.question[0].texte;
        mauvaisesReponses = new List<string>();

        // The last selected answer becomes the correct one, and every unselected answer is kept,
        // in order, as a wrong answer.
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
}
