/*
 * Wraps an OpenAIApi client for embeddings and chat completions, and provides static helpers that
 * pull JSON objects out of free-form ChatGPT replies. askChatGPT keeps the whole conversation in
 * listMessage, so each call resends every earlier user and assistant message. It stores the reply
 * text in reponseDonnee and the first question parsed from it in questionSimplifieeRecuperee. The
 * generic extractor scans a reply for JSON start markers, cuts each object at a closing pattern
 * and hands the slice to JsonUtility; the question variant presets markers for objects that open
 * with a question field.
 */
using OpenAI;
using System.Collections.Generic;
using UnityEngine;

public class OAI_DialogAvecChatGPT : MonoBehaviour
{
    /// <summary>
    /// Built from the OAI_Info constants when the component is created.
    /// </summary>
    private OpenAIApi openAIApi = new OpenAIApi(OAI_Info.openIAapi_Key, OAI_Info.openIAapi_Organization);

    /// <summary>
    /// Grows by one user message on each askChatGPT call and by one assistant message on each
    /// successful reply; nothing in this class clears it.
    /// </summary>
    private List<ChatMessage> listMessage = new List<ChatMessage>();

    public string reponseDonnee = "-";

    public QuestionSimplifiePourChatGPT questionSimplifieeRecuperee;


    private OperationApiOpenAI operationApiOpenAI;


    // Start is called before the first frame update
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Demande à ChatGPT d'avoir un embedding pour le texte donné en entrée
    /// </summary>
    /// <param name="inTexte"></param>
    public async void demandeEmbedding(string inTexte)
    {
        // async void: callers cannot await this request or observe its completion or errors.
        var responseEmbedding = await openAIApi.CreateEmbeddings(new CreateEmbeddingsRequest()
        {
            User = "",
            Model = "text-embedding-3-small",
            Input = inTexte
        }); ;

        if (responseEmbedding.Data != null && responseEmbedding.Data.Count > 0)
        {
            List<float> leEmbed = responseEmbedding.Data[0].Embedding;
        }
        else
        {
            print("Pas de reponse embeddingss");
        }
    }



    private async void askChatGPT(string inTexte, DialogueModaleLauncher dialog)
    {

        // Both results are cleared before the await, so callers never read values left over from
        // an earlier call. On failure reponseDonnee ends as an empty string.
        reponseDonnee = "-";
        questionSimplifieeRecuperee = null;
        
        var newMessage = new ChatMessage()
        {
            Content = inTexte,
            Role = "user"
        };

        // The user message joins the history before the request and stays there even when no reply
        // arrives.
        listMessage.Add(newMessage);


        var completionResponse = await openAIApi.CreateChatCompletion(new CreateChatCompletionRequest()
        {
            Messages = listMessage,
            Model = "gpt-4" // Change the model to your desired one
        });;


        if (completionResponse.Choices != null && completionResponse.Choices.Count > 0)
        {
            var message = completionResponse.Choices[0].Message;
            // Adding the assistant reply keeps user and assistant messages alternating for the
            // next request.
            listMessage.Add(message);


            Debug.Log(message.Content); // Use UnityEngine.Debug.Log
            reponseDonnee = message.Content;

            // Only the first parsed question is kept; any further ones in the reply are dropped.
            List<QuestionSimplifiePourChatGPT> laQuesSimplifiee = QuestionSimplifiePourChatGPT.recupListQuestionSimplifieApartirDeReponseChatGPT(reponseDonnee);
            if (laQuesSimplifiee.Count > 0)
            {
                questionSimplifieeRecuperee = laQuesSimplifiee[0];
            }
        }
        else
        {

            reponseDonnee = "";

            dialog.Open("Problème reponse chat GPT...",
            () =>
            {

            },
            "OK");

        }




    }



    /// <summary>
    /// Scans from each position in the reply. If the rest of the text starts with one of
    /// inDebutPossibleJSON, or with {" when that list is null, the method cuts at the first closing
    /// pattern and parses the slice; otherwise it moves on by one character. Non-null parse results
    /// are collected, and parse errors are logged and skipped. An empty, non-null marker list never
    /// matches, so the result is empty.
    /// </summary>
    public static List<T> recupListObjetApartirDeReponseChatGPT<T>(string inReponseChatGPT,List<string>inDebutPossibleJSON = null)
    {
        List<T> outListRetourJson = new List<T>();

        

        int indexDepart = 0;
        while (indexDepart < inReponseChatGPT.Length)
        {
            string debut = inReponseChatGPT.Substring(indexDepart);

         

            bool debutTrouve = false;
            if(inDebutPossibleJSON != null)
            {
                for (int i= 0; i < inDebutPossibleJSON.Count; i++)
                {
                    if (debut.StartsWith(inDebutPossibleJSON[i])){
                        debutTrouve = true;
                        break;
                    }
                }                
            }
            else
            {
                if (debut.StartsWith("{\""))
                {
                    debutTrouve = true;
                }
            }            

            if (debutTrouve)
            {                
                                
                int indexFin = 0;
                // For "} and for \n} the slice extends one character past the brace; for ]} it
                // ends at the brace. Example: in {"a":"b"} x the "} sits at index 7, so indexFin
                // becomes 10 and the slice includes the trailing space.
                for (indexFin = 0; indexFin < debut.Length; indexFin++)
                {
                    if (debut.Substring(indexFin).StartsWith("\"}")) {                        
                        indexFin += 3;
                        break;
                    }

                    else if (debut.Substring(indexFin).StartsWith("]}"))
                    {
                        indexFin += 2;
                        break;
                    }
                    else if (debut.Substring(indexFin).StartsWith("\n}"))
                    {
                        indexFin += 3;
                        break;
                    }
                }

              

                string json = "";
                // indexFin equals the text length when no closing pattern was found, and exceeds
                // it by one when "} ends the text. In both cases the whole remaining text is used.
                if(indexFin <= debut.Length)
                {
                    json = debut.Substring(0, indexFin);
                }
                else
                {
                    json = debut;
                }

                try
                {
                    FonctionDebug.Log("Essai dejson : " + json);
                    T temp = JsonUtility.FromJson<T>(json);
                    if(temp!= null)
                    {
                        outListRetourJson.Add(temp);
                    }                      
                }
                catch (System.Exception)
                {
                    FonctionDebug.Log("Probleme recup question : " + json);
                }

                // Jumps past the parsed slice, so any start marker inside an object already
                // handled is not tried again. Since indexFin is at least 1 here, the scan always
                // advances.
                indexDepart += indexFin;
            }
            else
            {
                indexDepart += 1;
            }
        }

        return outListRetourJson;
    }

    /// <summary>
    /// The markers accept an object opening directly with "question", or with a newline and one
    /// space before that key. Replies formatted any other way yield nothing.
    /// </summary>
    public static List<T> recupListQuestionApartirDeReponseChatGPT<T>(string inReponseChatGPT)
    {

        string texteTemoin = inReponseChatGPT;

        List<string> listDebutPossible = new List<string>();
        listDebutPossible.Add("{\"question\"");
        listDebutPossible.Add("{\n \"question\"");

        return recupListObjetApartirDeReponseChatGPT<T>(texteTemoin, listDebutPossible);
    }



}
