/*
 * Builds one chat-format training example as a list of three role-tagged messages, always in the
 * order system, user, assistant. Each role carries one of the three constructor texts.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Classe spécifique au training de ChatGPT
/// </summary>
 [System.Serializable]
public class DonneeTrainingChatGPT
{
    // system = réglages
    // user = invite
    // assistant = modèle

    public List<MessageTrainingChatGPT> messages = new List<MessageTrainingChatGPT>();

    /// <summary>
    /// The order of the three Add calls fixes the message order. Each content is stored exactly as
    /// passed, including null or empty text, so callers must supply all three parts.
    /// </summary>
    public DonneeTrainingChatGPT(string inSystem, string inUser, string inAssistant)
    {
        MessageTrainingChatGPT leTempSys = new MessageTrainingChatGPT();
        leTempSys.role = "system";
        leTempSys.content = inSystem;
        messages.Add(leTempSys);

        MessageTrainingChatGPT leTempUser = new MessageTrainingChatGPT();
        leTempUser.role = "user";
        leTempUser.content = inUser;
        messages.Add(leTempUser);

        MessageTrainingChatGPT leTempAssist = new MessageTrainingChatGPT();
        leTempAssist.role = "assistant";
        leTempAssist.content = inAssistant;
        messages.Add(leTempAssist);




    }
}
