/*
 * Holds a question, its correct answer, its wrong answers and a hint, filled from a
 * QuestionEnLigne. The constructor sorts the answers by their selected flag.
 */
using System.Collections.Generic;
using UnityEngine;



[System.Serializable]
public class QuestionSimplifieAvecIndice
{
    public string question = "";

    public string bonneReponse = "";

    public List<string> mauvaisesReponses = new List<string>();

    public string indice = "";


    public QuestionSimplifieAvecIndice()
    {
        question = "";

        bonneReponse = "";

        mauvaisesReponses = new List<string>();

        indice = "";
    }

    public QuestionSimplifieAvecIndice(QuestionEnLigne inQuestionEnLigne)
    {
        // Needs at least one question block and one hint block, since both first entries are read
        // without checks.
        question = inQuestionEnLigne.question[0].texte;
        mauvaisesReponses = new List<string>();

        // A selected answer becomes the correct one, and the last selected wins. Every other
        // answer goes to the wrong list in its original order.
        for (int i = 0; i < inQuestionEnLigne.reponses.Count; i++)
        {
            if(inQuestionEnLigne.reponses[i].selectionne)
            {
                bonneReponse = inQuestionEnLigne.reponses[i].texte;
            }
            else
            {
                mauvaisesReponses.Add(inQuestionEnLigne.reponses[i].texte);
            }
        }

        indice = inQuestionEnLigne.indices[0].texte;
    }
}
