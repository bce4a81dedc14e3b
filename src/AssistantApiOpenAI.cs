/*
 * Sends a prompt to an OpenAI assistant through the Assistants v2 REST API and waits for the reply
 * inside Unity coroutines. The serializable classes mirror the JSON sent and received, with
 * JsonUtility matching public fields to keys of exactly the same name. lancerRequeteAssistant
 * creates a thread and a run in one request, then calls recupStatusRunThread repeatedly until the
 * run reports completed or 60 seconds pass, and then calls recupMessageFromThread. The three
 * coroutines share results only through the public fields, so a caller yields on
 * lancerRequeteAssistant and then reads outMessageReponse, where an empty string means no answer
 * was obtained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text;

[Serializable]
public class RequeteAssistant
{
 /// <summary>
 /// Serialized as the thread object of the create-thread-and-run body, so the request carries a
 /// messages array with the prompt.
 /// </summary>
 public List<MessageOpenAI> messages = new List<MessageOpenAI>();
}
/// <summary>
/// Holds only the two run keys that polling needs; JsonUtility ignores every other key in the
/// response, and a missing key leaves its field empty.
/// </summary>
[Serializable]
public class ReponseRunThread
{
    public string id = "";
    public string thread_id = "";
}
/// <summary>
/// Follows the path data[].content[].text.value of the thread's message list;
/// recupMessageFromThread reads only the first element at each level.
/// </summary>
[Serializable]
public class ReponseCompleteThread
{
    public List<DataReponseThread> data = new List<DataReponseThread>();
}
[Serializable]
public class DataReponseThread
{
    public List<ContentDataReponseThread> content = new List<ContentDataReponseThread>();
}

[Serializable]
public class ContentDataReponseThread
{
    public TextContentDataReponseThread text = new TextContentDataReponseThread();   
}


[Serializable]
public class TextContentDataReponseThread
{
    public string value = "";
}

/// <summary>
/// status is compared with STATUS_TERMINE; any other value, including a failed or cancelled run,
/// keeps the loop polling until the time limit.
/// </summary>
[Serializable]
public class RunThread
{
    public string status = "";
}

/// <summary>
/// Body of the create-thread-and-run request: the assistant that should answer plus the initial
/// thread messages.
/// </summary>
[Serializable]
public class ThreadAssistant
{
    public string assistant_id = "";
    public RequeteAssistant thread = new RequeteAssistant();
}
[Serializable]
public class ReponseAssistantIndice
{
    public string indice = "";
}

[Serializable]
public class ReponseAssistantAnecdote
{
    public string anecdote = "";
}
[Serializable]
public class ReponseAssistantRechercheThematique
{
    public List<string> listThematiques = new List<string>();
}


[Serializable]
public class ReponseAssistantMauvaiseReponse
{
    public List<string> mauvaisesReponses = new List<string>();
}

[Serializable]
public class ReponseAssistantLesIndices
{
    public List<string> indices = new List<string>();
}

[Serializable]
public class RequeteAssistantFactCheckingQuestion
{
    public string question = "";
    public string bonneReponse = "";
    public string thematique = "";

    /// <summary>
    /// Takes the question and its correct answer from the simplified question and pairs them with a
    /// theme that is passed separately.
    /// </summary>
    public RequeteAssistantFactCheckingQuestion(QuestionSimplifiePourChatGPT inQuestionSimplifie, string inThematique)
    {
        question = inQuestionSimplifie.question;
        bonneReponse = inQuestionSimplifie.bonneReponse;
        thematique = inThematique;
    }
}

[Serializable]
public class RequeteAssistantRechercheThematique
{
    public string question = "";
    public string bonneReponse = "";
    public List<string> thematiquesPossibles = new List<string>();

    /// <summary>
    /// The list of candidate themes goes through FonctionGeneral.copieList rather than being
    /// assigned directly.
    /// </summary>
    public RequeteAssistantRechercheThematique(QuestionSimplifiePourChatGPT inQuestionSimplifie, List<string> inThematiques)
    {
        question = inQuestionSimplifie.question;
        bonneReponse = inQuestionSimplifie.bonneReponse;
        thematiquesPossibles = FonctionGeneral.copieList(inThematiques);
    }
}

[Serializable]
public class ReponseAssistantFactCheckingQuestion
{
    public string question = "";
    public string bonneReponse = "";
    public string url = "";
}


[Serializable]
public class RequeteAssistantChercheurNouvellesQuestions 
{
    public int nbQuestions;
    public string thematiquePrincipale = "";
    public string thematiqueSecondaire = "";

    /// <summary>
    /// nbQuestions has no initializer, so it is 0 unless this constructor sets it.
    /// </summary>
    public RequeteAssistantChercheurNouvellesQuestions(string inThematiquePrincipale, string inThematiqueSecondaire, int inNombreQuestionsAgenerer)
    {
        thematiquePrincipale = inThematiquePrincipale;
        thematiqueSecondaire = inThematiqueSecondaire;
        nbQuestions = inNombreQuestionsAgenerer;
    }
}

[Serializable]
public class RequeteAssistantChercheurNouvellesQuestionsWimap
{
    public int nbQuestions;
    public string thematiquePrincipale = "";
    public string thematiqueSecondaire = "";
    public List<string> listReponsePossible = new List<string>();

    public RequeteAssistantChercheurNouvellesQuestionsWimap(string inThematiquePrincipale, string inThematiqueSecondaire, int inNombreQuestionsAgenerer, List<string> inListReponsePossible)
    {
        thematiquePrincipale = inThematiquePrincipale;
        thematiqueSecondaire = inThematiqueSecondaire;
        nbQuestions = inNombreQuestionsAgenerer;
        listReponsePossible = FonctionGeneral.copieList(inListReponsePossible);
    }
}

[Serializable]
public class RequeteAssistantChercheurNouvellesQuestionsIndice
{
    public int nbQuestions;
    public string thematiquePrincipale = "";
    public string thematiqueSecondaire = "";
    public List<string> listQuestionPossible = new List<string>();

    public RequeteAssistantChercheurNouvellesQuestionsIndice(string inThematiquePrincipale, string inThematiqueSecondaire, int inNombreQuestionsAgenerer, List<string> inListQuestionsPossibles)
    {
        thematiquePrincipale = inThematiquePrincipale;
        thematiqueSecondaire = inThematiqueSecondaire;
        nbQuestions = inNombreQuestionsAgenerer;
        listQuestionPossible = FonctionGeneral.copieList(inListQuestionsPossibles);
    }
}
[Serializable]
public class ReponseAssistantChercheurNouvellesQuestions
{
    public List<QuestionSimplifiePourChatGPT> listeQuestions = new List<QuestionSimplifiePourChatGPT>();
}


[Serializable]
public class RequeteAssistantFactCheckingTexte
{
    public string texte = "";

    public RequeteAssistantFactCheckingTexte(string intexte)
    {
        texte = intexte;
    }
}
[Serializable]
public class ReponseAssistantFactCheckingTexte
{
    public string texte = "";
    public string url = "";
}

public class AssistantApiOpenAI : MonoBehaviour
{
    /// <summary>
    /// Only this exact run status ends polling before the time limit.
    /// </summary>
    private const string STATUS_TERMINE = "completed";
    /// <summary>
    /// Seconds before polling gives up; with 0.5 s waits plus request time, that allows at most
    /// about 120 status checks.
    /// </summary>
    private const float MAX_TEMPS_REPONSE = 60.0f;
    // Redacteur indices quiz
    public const string ID_ASSISTANT_CORRECTEUR_ORTHOGRAPHIQUE = "YOUR_ASSISTANT_ID_CORRECTEUR_ORTHOGRAPHIQUE";
    public const string ID_ASSISTANT_REDACTION_INDICE_QCM = "YOUR_ASSISTANT_ID_REDACTION_INDICE_QCM";
    public const string ID_ASSISTANT_REDACTION_INDICE_AVANT_APRES = "YOUR_ASSISTANT_ID_REDACTION_INDICE_AVANT_APRES";
    public const string ID_ASSISTANT_REDACTION_INDICE_OUVERTE = "YOUR_ASSISTANT_ID_REDACTION_INDICE_OUVERTE";
    public const string ID_ASSISTANT_REDACTION_LES_INDICES = "YOUR_ASSISTANT_ID_REDACTION_LES_INDICES";
    // Redacteur kiosque
    public const string ID_ASSISTANT_REDACTION_ANECDOTE_INFORMATIVE = "YOUR_ASSISTANT_ID_REDACTION_ANECDOTE_INFORMATIVE";
    public const string ID_ASSISTANT_REDACTION_ANECDOTE_ORIGINALE = "YOUR_ASSISTANT_ID_REDACTION_ANECDOTE_ORIGINALE";
    public const string ID_ASSISTANT_REDACTION_ANECDOTE_HORS_SUJET = "YOUR_ASSISTANT_ID_REDACTION_ANECDOTE_HORS_SUJET";
    // Redacteur de mauvaises reponses
    public const string ID_ASSISTANT_REDACTION_MAUVAISE_REPONSE = "YOUR_ASSISTANT_ID_REDACTION_MAUVAISE_REPONSE";
    public const string ID_ASSISTANT_REDACTION_MAUVAISE_REPONSE_INTRUS = "YOUR_ASSISTANT_ID_REDACTION_MAUVAISE_REPONSE_INTRUS";
    // Verificateur de faits
    public const string ID_ASSISTANT_FACT_CHECKEUR_QUESTION = "YOUR_ASSISTANT_ID_FACT_CHECKEUR_QUESTION";
    public const string ID_ASSISTANT_FACT_CHECKEUR_TEXTE = "YOUR_ASSISTANT_ID_FACT_CHECKEUR_TEXTE";
    // Recherche thematique
    public const string ID_ASSISTANT_RECHERCHE_THEMATIQUE_QUESTION = "YOUR_ASSISTANT_ID_RECHERCHE_THEMATIQUE_QUESTION";
    // Chercheur nouvelles questions
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_QUIZ = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_QUIZ";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_AVANT_APRES = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_AVANT_APRES";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_MOTS_CROISES = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_MOTS_CROISES";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_WIMAP = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_WIMAP";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_INDICE = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_INDICE";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_ROULETTRE = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_ROULETTRE";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_MELOMOTS = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_MELOMOTS";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_ELIMINER_INTRUS = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_ELIMINER_INTRUS";
    public const string ID_ASSISTANT_CHERCHEUR_NOUVELLES_QUESTIONS_BOITE_A_MUSIQUE = "YOUR_ASSISTANT_ID_CHERCHEUR_NOUVELLES_QUESTIONS_BOITE_A_MUSIQUE";



    /// <summary>
    /// Results shared by the three coroutines; every call overwrites them, so requests must not
    /// overlap on one component.
    /// </summary>
    public string run_id = "";
    public string thread_id = "";
    /// <summary>
    /// Written only by recupStatusRunThread, and left as it was when that HTTP call fails.
    /// </summary>
    public string status_run_actuel = "";
    /// <summary>
    /// Text of the assistant's reply; stays empty until recupMessageFromThread parses a message.
    /// </summary>
    public string outMessageReponse = "";


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    /// <summary>
    /// Must be started with StartCoroutine on an active component, because it also starts nested
    /// coroutines on this MonoBehaviour. An empty prompt is only logged and leaves all result
    /// fields empty.
    /// </summary>
    public IEnumerator lancerRequeteAssistant(string inPrompt, string inAssitantID, bool inResetThread = false)
    {
        // Cleared first so that a failed or timed-out call leaves empty strings rather than the
        // previous request's values.
        run_id = ""; 
        thread_id = "";
        outMessageReponse = "";
        if (inPrompt != "") 
        {
            ThreadAssistant ChatGPTThread = new ThreadAssistant();
            ChatGPTThread.assistant_id = inAssitantID;
            // Sends a single message, and MessageOpenAI defaults its role to user.
            ChatGPTThread.thread.messages.Add(new MessageOpenAI(inPrompt));
            string jsonData = JsonUtility.ToJson(ChatGPTThread);
            Debug.Log("Sending JSON: " + jsonData);
            // The base address is concatenated directly, so it must end with a slash; this
            // endpoint creates the thread and starts the run together, returning the run object.
            using (UnityWebRequest www = new UnityWebRequest(InfoGeneral.adresseOpenAI + "v1/threads/runs", "POST"))
            {
              
                // The JSON is sent as raw UTF-8 bytes, with the content type set explicitly below.
                byte[] bodyRaw = new UTF8Encoding().GetBytes(jsonData);
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("Content-Type", "application/json");
                www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
                www.SetRequestHeader("OpenAI-Organization", "YOUR_OPENAI_ORGANIZATION_ID");
                // The Assistants endpoints use this header to select version 2 of the API.
                www.SetRequestHeader("OpenAI-Beta", "assistants=v2");
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log("Error: " + www.error);
                    Debug.Log("Response: " + www.downloadHandler.text);
                }
                else
                {
                    Debug.Log("requete ok !");
                    Debug.Log("Response: " + www.downloadHandler.text);
                    // A body that is not valid JSON makes FromJson throw; both IDs then stay empty
                    // and polling is skipped.
                    try
                    {
                        ReponseRunThread reponseJson = JsonUtility.FromJson<ReponseRunThread>(www.downloadHandler.text);
                        run_id = reponseJson.id;
                        thread_id = reponseJson.thread_id; 
                    }
                    catch (Exception)
                    {
                        run_id = "";
                        thread_id = "";
                    }  
                }
            }
            if (outMessageReponse == "") // si on a pas deja le resultat (le thread a ete deja trouve par exemple)
            {
                // Both IDs are needed to build the status and message URLs.
                if (run_id != "" && thread_id != "")
                {

                    // Time.time and WaitForSeconds both follow Time.timeScale, so the limit counts
                    // scaled game time and stops advancing while the time scale is 0.
                    float tempsDepart = Time.time; // tant que run_status n'est pas terminé ou jusqu'a X secondes
                    while (outMessageReponse == "" && Time.time < tempsDepart + MAX_TEMPS_REPONSE)
                    {

                        // Yielding on the nested coroutine waits until its request has finished,
                        // so status_run_actuel is up to date on the next line.
                        yield return StartCoroutine(recupStatusRunThread(thread_id, run_id));
                        if (status_run_actuel == STATUS_TERMINE)
                        {
                            // The loop ends after the messages are fetched even if parsing fails,
                            // so a parse error returns an empty reply instead of polling again.
                            yield return StartCoroutine(recupMessageFromThread(thread_id));  // fin de run completé et on a le resultat
                            break;
                        }
                        else
                        {
                            FonctionDebug.Log("Run thread pas terminé !");
                            // Pause between status checks; for example, a run that finishes after
                            // about 3 s is seen after roughly six checks, depending on request
                            // latency.
                            yield return new WaitForSeconds(0.5f);
                        }

                    }
                }
                else
                {
                    FonctionDebug.Log("Impossible de recuperer run_id et thread_id...");
                }
            }
           
            
        }
        else
        {
            FonctionDebug.Log("Erreur pas de texte");
        }
    }


    /// <summary>
    /// Fetches the run object for the given thread and run and keeps only its status field in
    /// status_run_actuel.
    /// </summary>
    public IEnumerator recupStatusRunThread(string inIdThread, string inIdRun)
    {
        using (UnityWebRequest www = new UnityWebRequest(InfoGeneral.adresseOpenAI + "v1/threads/" + inIdThread + "/runs/" + inIdRun, "GET"))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
            www.SetRequestHeader("OpenAI-Organization", "YOUR_OPENAI_ORGANIZATION_ID");
            www.SetRequestHeader("OpenAI-Beta", "assistants=v2");
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("Error: " + www.error);
                Debug.Log("Response: " + www.downloadHandler.text);
            }
            else
            {
                Debug.Log("requete ok !");
                Debug.Log("Response: " + www.downloadHandler.text);


                try
                {
                    // A status key that is missing from the response leaves the status empty, and
                    // an empty status counts as not finished.
                    RunThread reponseJson = JsonUtility.FromJson<RunThread>(www.downloadHandler.text);
                    status_run_actuel = reponseJson.status;
                    

                }
                catch (Exception)
                {
                    status_run_actuel = "";
                    FonctionDebug.Log("Erreur recup status run thread");

                }
            }
        }
    }

    /// <summary>
    /// Lists the messages of the thread and keeps the text of the first content part of the first
    /// listed message.
    /// </summary>
    public IEnumerator recupMessageFromThread(string inIdThread)
    {
        using (UnityWebRequest www = new UnityWebRequest(InfoGeneral.adresseOpenAI + "v1/threads/" + inIdThread + "/messages", "GET"))
        {
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("Authorization", "Bearer YOUR_OPENAI_API_KEY");
            www.SetRequestHeader("OpenAI-Organization", "YOUR_OPENAI_ORGANIZATION_ID");
            www.SetRequestHeader("OpenAI-Beta", "assistants=v2");
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log("Error: " + www.error);
                Debug.Log("Response: " + www.downloadHandler.text);
            }
            else
            {
                Debug.Log("requete ok !");
                Debug.Log("Response: " + www.downloadHandler.text);


                try
                {
                    ReponseCompleteThread reponseJson = JsonUtility.FromJson<ReponseCompleteThread>(www.downloadHandler.text);
                    // An empty data or content list throws here; the catch only logs it, so
                    // outMessageReponse stays empty.
                    outMessageReponse = reponseJson.data[0].content[0].text.value;
                    FonctionDebug.Log("outMessageReponse = " + outMessageReponse);

                }
                catch (Exception)
                {
                    
                    FonctionDebug.Log("Erreur recuperation reponse thread " + inIdThread);

                }
            }
        }
    }


  

  
}
