/*
 * Scores how alike two embedding vectors are by cosine similarity, the measure EmbeddingAvecId
 * uses to rank stored vectors.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
///  Classe regroupant les fonctions avec ChatGPT
/// </summary>
public class fonctionOAI
{
    /// <summary>
    /// Returns dot(a,b) divided by |a|·|b|, a value from -1 to 1. Null, unequal-length or all-zero
    /// vectors log an error and return 0. Example: [1,0] and [1,1] give 1 / (1 × 1.414), about
    /// 0.707.
    /// </summary>
    public static float CosineSimilarity(List<float> vec1, List<float> vec2)
    {
        if (vec1 == null || vec2 == null || vec1.Count != vec2.Count)
        {
            Debug.LogError("Vectors are null or their lengths are not equal.");
            return 0;
        }

        float dotProduct = 0;
        float denominatorA = 0;
        float denominatorB = 0;

        // A single pass builds the dot product and both squared lengths together.
        for (int i = 0; i < vec1.Count; i++)
        {
            dotProduct += vec1[i] * vec2[i];
            denominatorA += vec1[i] * vec1[i];
            denominatorB += vec2[i] * vec2[i];
        }

        denominatorA = Mathf.Sqrt(denominatorA);
        denominatorB = Mathf.Sqrt(denominatorB);

        if (denominatorA == 0 || denominatorB == 0)
        {
            Debug.LogError("One or both vectors are zero vectors.");
            return 0;
        }

        float CosineSimilarity = dotProduct / (denominatorA * denominatorB);

        return CosineSimilarity;

    }


    /// <summary>
    /// Null embeddings return 0 directly, without the error log that CosineSimilarity would write.
    /// </summary>
    public static float CompareEmbeddings(List<float> embedding1, List<float> embedding2)
    {
        if (embedding1 != null && embedding2 != null)
        {
            return CosineSimilarity(embedding1, embedding2);
        }
        else
        {
            return 0;
            // Handle the case where embeddings are null
        }
    }



}
