using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Client of the vector index (Pinecone): stores embeddings under the id of what they describe
/// (vectors/upsert) and finds the ids nearest to a vector (query). The payloads are the classes of
/// Pinecone.cs. After a call, erreur tells whether it failed and listIDrecupere holds the ids found,
/// most similar first.
/// </summary>
public class PineconeOperations : MonoBehaviour
{
    // Addresses of the indexes, settings that a run can point elsewhere.
    public static string adresseIndexImage = "https://image-captions-index.example";
    public static string adresseIndexQuestion = "https://questions-index.vectors.example";
    public static string adresseIndexImageTest = "https://image-index.vectors.example";
    public static string adresseIndexQuestionTest = "https://question-index.vectors.example";
    public static string cleApi = "";

    // size of the vectors of the embedding model (text-embedding-3-small)
    public const int TAILLE_VECTEUR = 1536;

    public bool erreur = false;
    public List<int> listIDrecupere = new List<int>();

    private OAI_GetEmbeddings scriptRecupVecteur;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stores the embedding of an image caption in the image index, under the image's ID.
    /// </summary>
    public IEnumerator UpsertEmbeddingCoroutine(EmbeddingAvecId inEmbedding)
    {
        UpsertData donnees = new UpsertData();
        donnees.vectors = new VectorEntry[] { new VectorEntry() { id = inEmbedding.ID.ToString(), values = inEmbedding.embedding } };
        yield return StartCoroutine(envoiRequete(adresseIndexImage + "/vectors/upsert", JsonUtility.ToJson(donnees)));
    }

    /// <summary>
    /// Stores the embedding of the question's anecdote (its first tip) in the question index, with
    /// the question's first usage type as metadata so queries can filter on it.
    /// </summary>
    public IEnumerator upsertAnecdoteQuestion(QuestionEnLigne inQuestion)
    {
        erreur = true;
        if (inQuestion.astuce.Count == 0 || inQuestion.listTypeUsage.Count == 0)
        {
            FonctionDebug.Log("Question " + inQuestion.ID.ToString() + " sans anecdote ou sans type d'usage");
            yield break;
        }
        yield return StartCoroutine(recupVecteur(inQuestion.astuce[0].texte));
        if (scriptRecupVecteur.erreur())
        {
            yield break;
        }
        UpsertDataWithType donnees = new UpsertDataWithType();
        donnees.vectors = new VectorEntryWithType[] { new VectorEntryWithType() {
            id = inQuestion.ID.ToString(),
            metadata = new metadataType() { type = inQuestion.listTypeUsage[0] },
            values = FonctionGeneral.copieList(scriptRecupVecteur.outVector) } };
        yield return StartCoroutine(envoiRequete(adresseIndexQuestion + "/vectors/upsert", JsonUtility.ToJson(donnees)));
    }

    /// <summary>
    /// Asks the index inAdresseIndex for the inTopK ids nearest to inVecteur. With inListTypeUsage
    /// (neither null nor empty) only vectors whose type is in the list are kept.
    /// </summary>
    public IEnumerator QuerySimilarVectors(List<float> inVecteur, int inTopK, string inAdresseIndex, List<int> inListTypeUsage)
    {
        listIDrecupere = new List<int>();
        QueryData requete = new QueryData();
        requete.@namespace = "";
        requete.topK = inTopK;
        requete.includeValues = false;
        requete.includeMetadata = false;
        requete.vector = inVecteur;
        string json = JsonUtility.ToJson(requete);
        if (inListTypeUsage != null && inListTypeUsage.Count > 0)
        {
            json = json.Substring(0, json.LastIndexOf('}')) + ",\"filter\":{\"type\":{\"$in\":[" + string.Join(",", inListTypeUsage) + "]}}}";
        }
        yield return StartCoroutine(envoiRequete(inAdresseIndex + "/query", json));
        if (erreur)
        {
            yield break;
        }
        try
        {
            QueryResponse reponse = JsonUtility.FromJson<QueryResponse>(retourIndex);
            for (int i = 0; reponse.matches != null && i < reponse.matches.Length; i++)
            {
                listIDrecupere.Add(reponse.matches[i].id);
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log("ERREUR lecture reponse index : " + e.Message);
            erreur = true;
        }
    }

    /// <summary>
    /// Same as QuerySimilarVectors for the embedding of inTexte.
    /// </summary>
    public IEnumerator QuerySimilarVectorsWithTexte(string inTexte, int inTopK, string inAdresseIndex, List<int> inListTypeUsage)
    {
        listIDrecupere = new List<int>();
        erreur = true;
        yield return StartCoroutine(recupVecteur(inTexte));
        if (scriptRecupVecteur.erreur())
        {
            yield break;
        }
        yield return StartCoroutine(QuerySimilarVectors(FonctionGeneral.copieList(scriptRecupVecteur.outVector), inTopK, inAdresseIndex, inListTypeUsage));
    }

    /// <summary>
    /// A random vector of the size of the model's, to try the index without asking for an
    /// embedding.
    /// </summary>
    public static List<float> recupFakeVector()
    {
        System.Random hasard = new System.Random();
        List<float> vecteur = new List<float>();
        for (int i = 0; i < TAILLE_VECTEUR; i++)
        {
            vecteur.Add((float)(hasard.NextDouble() * 2 - 1));
        }
        return vecteur;
    }

    //---------------------------

    private string retourIndex = "";

    private IEnumerator recupVecteur(string inTexte)
    {
        if (scriptRecupVecteur == null)
        {
            scriptRecupVecteur = this.gameObject.AddComponent<OAI_GetEmbeddings>();
        }
        yield return StartCoroutine(scriptRecupVecteur.requestEmbedding(inTexte));
    }

    private IEnumerator envoiRequete(string inUrl, string inJson)
    {
        erreur = false;
        retourIndex = "";
        using (UnityWebRequest www = new UnityWebRequest(inUrl, "POST"))
        {
            www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(inJson));
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/json");
            www.SetRequestHeader("Api-Key", cleApi);
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                FonctionDebug.Log("ERREUR index " + inUrl + " : " + www.error);
                erreur = true;
            }
            else
            {
                retourIndex = www.downloadHandler.text;
            }
        }
    }
}
