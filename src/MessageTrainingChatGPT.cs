using UnityEngine;



/// <summary>
/// Informations d'un message pour l'entraînement d'un ChatGPT
/// </summary>
[System.Serializable]
public class MessageTrainingChatGPT 
{
    /// <summary>
    /// Expected values are "system", "user" or "assistant".
    /// </summary>
    public string role = "";

    public string content = "";
}
