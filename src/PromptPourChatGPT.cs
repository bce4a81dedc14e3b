using UnityEngine;



/// <summary>
/// Classe regroupant les messages préconçu pour fournir des informations pour ChatGPT
/// </summary>
public class PromptPourChatGPT
{

    /// <summary>
    /// Fixed text compared against replies; changing it changes what matches.
    /// </summary>
    public const string texteToutEstOK = "Tout est OK";



  
}
