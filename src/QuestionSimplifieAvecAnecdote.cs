/*
 * Holds a question, its correct answer and an anecdote, filled from a QuestionEnLigne.
 */
using UnityEngine;



[System.Serializable]
public class QuestionSimplifieAvecAnecdote 
{
    public string question = "";

    public string bonneReponse = "";

    public string anecdote = "";


    public QuestionSimplifieAvecAnecdote()
    {
        question = "";

        bonneReponse = "";

        anecdote = "";
    }

    public QuestionSimplifieAvecAnecdote(QuestionEnLigne inQuestionEnLigne)
    {
        // Needs at least one question block and one tip block, since both first entries are read
        // without checks.
        question = inQuestionEnLigne.question[0].texte;

        // When several answers are selected the last one wins; when none is, bonneReponse stays
        // empty.
        for (int i = 0; i < inQuestionEnLigne.reponses.Count; i++)
        {
            if(inQuestionEnLigne.reponses[i].selectionne)
            {
                bonneReponse = inQuestionEnLigne.reponses[i].texte;            
            }
        }

        anecdote = inQuestionEnLigne.astuce[0].texte;   
    }
}
