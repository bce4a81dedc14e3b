/*
 * Sends one prompt to an OpenAI HTTP endpoint from a coroutine and leaves the outcome in two
 * public fields instead of returning it. Callers start lancerRequete (chat completions) or
 * lancerRequeteFineTuneModel (completions) with StartCoroutine, wait for it to finish, then read
 * erreur and outReponse. recupQuestionSimplifie parses outReponse, so it is meaningful only after
 * a request has finished. Both coroutines reset the shared fields when they start, so one
 * component should run one request at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

public class OperationApiOpenAI : MonoBehaviour
{


    /// <summary>
    /// Set to true only when the request fails at the network or HTTP level; an unparsable reply or
    /// an empty prompt leaves it false.
    /// </summary>
    public bool erreur;

    /// <summary>
    /// Content of the first choice of the last successful reply; empty on failure, on an empty
    /// prompt, or when the reply cannot be parsed.
    /// </summary>
    public string outReponse = "";

    /// <summary>
    /// Returns the first parsed question, or null when parsing outReponse yields an empty list or a
    /// null first entry.
    /// </summary>
    public QuestionSimplifiePourChatGPT recupQuestionSimplifie()
    {
        List<QuestionSimplifiePourChatGPT> listSimplefie = QuestionSimplifiePourChatGPT.recupListQuestionSimplifieApartirDeReponseChatGPT(outReponse);
        if (listSimplefie.Count > 0 && listSimplefie[0] != null)
        {
            return listSimplefie[0];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Posts inTexte as a single chat message to v1/chat/completions using inModel, which defaults
    /// to gpt-4o.
    /// </summary>
    public IEnumerator lancerRequete(string inTexte, string inRole, string inModel = "gpt-4o")
    {
        erreur = false;
        outReponse = "";
        // An empty prompt only logs and sends nothing, so by the fields alone it looks the same as
        // a reply that could not be parsed.
        if(inTexte != "")
        {
            MessageOpenAI mess = new MessageOpenAI(inTexte);

            RequeteChatGPT requete = new RequeteChatGPT();

            requete.messages.Add(mess);
            requete.model = inModel;


            string jsonString = JsonUtility.ToJson(requete);
            Debug.Log("Sending JSON: " + jsonString);

            using (var req = new UnityWebRequest(InfoGeneral.adresseOpenAI + "v1/chat/completions", "POST"))
            {
                byte[] jsonToSend = new UTF8Encoding().GetBytes(jsonString);

                req.uploadHandler = new UploadHandlerRaw(jsonToSend);
                req.downloadHandler = new DownloadHandlerBuffer();

                req.SetRequestHeader("Content-Type", "application/json");
                req.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
                req.SetRequestHeader("OpenAI-Organization", "YOUR_OPENAI_ORGANIZATION_ID");

                // Suspends the coroutine until the response arrives; erreur and outReponse are
                // final only after this point.
                yield return req.SendWebRequest();

                // Connection failures and 4xx/5xx statuses both count as errors.
                if (req.isNetworkError || req.isHttpError)
                {
                    Debug.Log("Error: " + req.error);
                    Debug.Log("Response: " + req.downloadHandler.text);
                    erreur = true;
                }
                else
                {
                    Debug.Log("requete ok !");
                    Debug.Log("Response: " + req.downloadHandler.text);

                    // Any exception while deserializing or reading choices[0], such as an empty
                    // choices array, is swallowed and leaves outReponse empty.
                    try
                    {
                        ReponseOpenAI resultat = JsonUtility.FromJson<ReponseOpenAI>(req.downloadHandler.text);

                        outReponse = resultat.choices[0].message.content;

                        FonctionDebug.Log("Reponse decryptee : " + outReponse);
                    }
                    catch(System.Exception)
                    {
                        outReponse = "";
                    }
                    
                }
            }
        }
        else
        {
            FonctionDebug.Log("Erreur pas de texte");
        }
    }


    /// <summary>
    /// Same flow as lancerRequete, but the body carries prompt and model and goes to
    /// v1/completions; the reply is still read through choices[0].message.content.
    /// </summary>
    public IEnumerator lancerRequeteFineTuneModel(string inPrompt, string inModel)
    {
        erreur = false;
        outReponse = "";
        if (inPrompt != "")
        {
            RequeteFineTuneModel requete = new RequeteFineTuneModel();

            requete.prompt = inPrompt;
            requete.model = inModel;

            string jsonString = JsonUtility.ToJson(requete);
            Debug.Log("Sending JSON: " + jsonString);

            using (var req = new UnityWebRequest(InfoGeneral.adresseOpenAI + "v1/completions", "POST"))
            {
                byte[] jsonToSend = new UTF8Encoding().GetBytes(jsonString);

                req.uploadHandler = new UploadHandlerRaw(jsonToSend);
                req.downloadHandler = new DownloadHandlerBuffer();

                req.SetRequestHeader("Content-Type", "application/json");
                req.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
                req.SetRequestHeader("OpenAI-Organization", "YOUR_OPENAI_ORGANIZATION_ID");

                yield return req.SendWebRequest();

                if (req.isNetworkError || req.isHttpError)
                {
                    Debug.Log("Error: " + req.error);
                    Debug.Log("Response: " + req.downloadHandler.text);
                    erreur = true;
                }
                else
                {
                    Debug.Log("requete ok !");
                    Debug.Log("Response: " + req.downloadHandler.text);

                    try
                    {
                        ReponseOpenAI resultat = JsonUtility.FromJson<ReponseOpenAI>(req.downloadHandler.text);

                        outReponse = resultat.choices[0].message.content;

                        FonctionDebug.Log("Reponse decryptee : " + outReponse);
                    }
                    catch(System.Exception)
                    {
                        outReponse = "";
                    }
                    
                }
            }
        }
        else
        {
            FonctionDebug.Log("Erreur pas de texte");
        }
    }
}
