/*
 * Holds one prompt/completion training pair; the constructor puts the user text in prompt and the
 * assistant text in completion.
 */
using UnityEngine;

[System.Serializable]
public class DonneeTrainingChatGPTbabbage 
{
    public string prompt = "";
    public string completion = "";

    public DonneeTrainingChatGPTbabbage(string inUser, string inAssistant)
    {
        prompt = inUser;
        completion = inAssistant;

    }
}
