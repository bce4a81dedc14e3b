/*
 * Describes an animation project in serializable form for exchanges with ChatGPT. It stores its
 * ID, an inspiring animation ID, a name, a theme, and two lists of simplified questions: the
 * selected ones and the excluded ones.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ProjetAnimationSimplifiePourChatGPT 
{
    public int ID = -1;

    public int idAnimationInspiration = -1;

    public string nomAnimation = "";

    public string thematique = "";

    public List<QuestionSimplifiePourChatGPT> listQuestionsSelectionnee = new List<QuestionSimplifiePourChatGPT>();

    public List<QuestionSimplifiePourChatGPT> listQuestionsExclus = new List<QuestionSimplifiePourChatGPT>();


    public bool actif = true;

    /// <summary>
    /// Resets the same values as the field initializers; actif keeps its initial true.
    /// </summary>
    public ProjetAnimationSimplifiePourChatGPT()
    {
        ID = -1;
        thematique = "";
        nomAnimation = "";
        listQuestionsSelectionnee = new List<QuestionSimplifiePourChatGPT>();
        listQuestionsExclus = new List<QuestionSimplifiePourChatGPT>();
    }
}
