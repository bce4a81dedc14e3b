/*
 * Serializable container holding a list of simplified questions, which starts out empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationSimplifiee
{
    public List<QuestionSimplifiePourChatGPT> listeQuestions = new List<QuestionSimplifiePourChatGPT>();

   public AnimationSimplifiee()
    {

    }
}
