/*
 * Declares the JSON shapes for OpenAI chat messages, chat completion requests and their responses,
 * for use with JsonUtility, which maps public fields to keys of the same name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;
using OpenAI;



// RequeteAssistant
// ReponseRunThread 
// ReponseCompleteThread
// DataReponseThread
// ContentDataReponseThread
// TextContentDataReponseThread
// RunThread 
// ThreadAssistant
// MessageOpenAI
 

[Serializable]
public class MessageOpenAI
{
  public const string ROLE_FACT_CHECKEUR = "Vérificateur de faits avec sources";
  public const string ROLE_REDACTEUR_QUIZZ = "Tu es un expert en création de quiz ludiques destinés à des personnes âgées en maison de retraite. Tout ce que tu dis doit être vrai et vérifiable. ";
  public const string ROLE_CORRECTEUR_ORTHOGRAPHIQUE = "Correcteur/Relecteur";
  /// <summary>
  /// Only role and content are serialized; JsonUtility skips the const strings above, so they reach
  /// the model only if placed in content.
  /// </summary>
  public string role = "user";  // ou system
  public string content = ""; 

  public MessageOpenAI(string inPrompt)
  {
    content = inPrompt;
  }
}


[Serializable]
public class RequeteChatGPT 
{
    public string model = MODEL_GPT4o;
    public List<MessageOpenAI> messages = new List<MessageOpenAI>();
    public const string MODEL_GPT4_TURBO = "gpt-4-turbo";
    public const string MODEL_GPT4o = "gpt-4o";
    /// <summary>
    /// Doubles that are never set serialize as 0, so such a request sends temperature 0 and top_p
    /// 0.
    /// </summary>
    public double temperature;
    public double top_p;


}


[Serializable]
public class RequeteFineTuneModel
{
    public string model = "";
    public string prompt = "";
}



///////////////////////// Classes pour le formattage des reponses de ChatGPT
[Serializable]
public class ReponseOpenAI
{
    /// <summary>
    /// Mirrors choices[].message.content of a chat completion response.
    /// </summary>
    public List<ReponseChoiceOpenAI> choices;
}
[Serializable]
public class ReponseChoiceOpenAI
{
    public ReponseMessageOpenAI message;
}
[Serializable]
public class ReponseMessageOpenAI
{
    public string role = "";
    public string content = "";
}
