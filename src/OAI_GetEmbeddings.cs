/*
 * Fetches an embedding vector for a text from the OpenAI embeddings endpoint and exposes it to
 * coroutines. requestEmbedding clears outVector, raises demandeEnCours and starts the async
 * demandeEmbedding, then yields every frame until that method lowers the flag. When the coroutine
 * ends, outVector holds the vector or is empty, and erreur reports the empty case.
 */
using OpenAI;
using System.Collections.Generic;
using UnityEngine;


public class OAI_GetEmbeddings : MonoBehaviour
{
    private OpenAIApi openAIApi = new OpenAIApi(OAI_Info.openIAapi_Key, OAI_Info.openIAapi_Organization);

    /// <summary>
    /// Shared between the coroutine and the async request: it is raised before the request starts
    /// and lowered at the end of demandeEmbedding, whether or not data arrived.
    /// </summary>
    bool demandeEnCours = false;

    // Start is called before the first frame update
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {

    }


    public List<float> outVector = new List<float>();

    /// <summary>
    /// Demande à ChatGPT d'avoir un embedding pour le texte donné en entrée
    /// </summary>
    /// <param name="inTexte"></param>
    public System.Collections.IEnumerator requestEmbedding(string inTexte)
    {
        outVector.Clear();

        // Empty text returns at once with outVector already cleared, so erreur then reports true.
        if (FonctionTexte.isTexteVide(inTexte))
        {
            print("Demande embedding pour texte vide...");
            yield break;
        }


        demandeEnCours = true;

        // Passes this component's own outVector, so the async method fills the same list the
        // coroutine reads afterwards.
        demandeEmbedding(inTexte,outVector);

        while (demandeEnCours)
        {
            yield return null;
        }

        if (outVector.Count == 0)
        {
            print("error recup vector");
        }
        else
        {
            print("recup vector : " + outVector.Count.ToString());
        }

    }


    public async void demandeEmbedding(string inTexte,List<float> outVector)
    {       

        outVector.Clear();

        var responseEmbedding = await openAIApi.CreateEmbeddings(new CreateEmbeddingsRequest()
        {
            User = "PelradexCreationAnimation",
            Model = "text-embedding-3-small",
            Input = inTexte
        });;

        if (responseEmbedding.Data != null && responseEmbedding.Data.Count > 0)
        {
            List<float> leEmbed = responseEmbedding.Data[0].Embedding;

            string toutText = "";
            for(int i=0; i < leEmbed.Count; i++)
            {
                toutText += leEmbed[i].ToString() + "/";
                outVector.Add(leEmbed[i]);
            }
        }
        else
        {
            print("Pas de reponse embeddings");
        }


        demandeEnCours = false;
        
    }

    /// <summary>
    /// True whenever the last request gave no values, and also before any request has run.
    /// </summary>
    public bool erreur()
    {
        return outVector.Count == 0;
    }

   
}
