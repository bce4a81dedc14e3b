/*
 * Collects loading errors for online questions in one static list shared across the program,
 * keeping one entry per question ID that gathers all its messages. Callers record errors with
 * ajouterErreur, query them with isErreur, recupNbQuestionNonCharge or isErreurSurQuestion, and
 * empty the list with reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ErreurChargementQuestion
{
    public QuestionEnLigne question;
    public List<string> erreurs;

    public ErreurChargementQuestion(QuestionEnLigne inQuestionEnLigne, string inErreur)
    {
        question = inQuestionEnLigne;
        erreurs = new List<string>();
        erreurs.Add(inErreur);
    }

    /// <summary>
    /// Appends without checking, so a repeated message is stored twice.
    /// </summary>
    public void majProbleme(string inErreur)
    {
        erreurs.Add(inErreur);
    }

    public static void reset()
    {
        listTelechargementActuelle.Clear();
    }

    /// <summary>
    /// The question's ID is read before the search, so it must not be null; entries whose question
    /// is null never match.
    /// </summary>
    public static void ajouterErreur(QuestionEnLigne inQuestionEnLigne,string inErreur)
    {
        for (int i = 0; i < listTelechargementActuelle.Count; i++)
        {
            if (listTelechargementActuelle[i].question != null && listTelechargementActuelle[i].question.ID == inQuestionEnLigne.ID)
            {
                listTelechargementActuelle[i].majProbleme(inErreur);
                return;
            }
        }

        listTelechargementActuelle.Add(new ErreurChargementQuestion(inQuestionEnLigne, inErreur));
    }

    private static List<ErreurChargementQuestion> listTelechargementActuelle= new List<ErreurChargementQuestion>();

    public static bool isErreur()
    {
        return listTelechargementActuelle.Count > 0;
    }

    /// <summary>
    /// Counts entries, not messages: two errors on question 5 and one on question 7 give 2.
    /// </summary>
    public static int recupNbQuestionNonCharge()
    {
        return listTelechargementActuelle.Count;
    }

    public static bool isErreurSurQuestion(QuestionEnLigne inQuestion)
    {
        return isErreurSurQuestion(inQuestion.ID);
    }

    public static bool isErreurSurQuestion(int inIdQuestion)
    {
        for (int i = 0; i < listTelechargementActuelle.Count; i++)
        {
            if (listTelechargementActuelle[i].question != null && listTelechargementActuelle[i].question.ID == inIdQuestion)
            {
                return true;
            }
        }
        return false;
    }

}
