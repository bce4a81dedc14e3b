/*
 * Pairs an integer ID with an embedding vector and ranks a list of such pairs by similarity to a
 * query vector. The ranking method scores every entry once through fonctionOAI.CompareEmbeddings.
 * It then repeatedly takes the highest score whose ID is not yet chosen, which builds a list of
 * IDs from most to least similar.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EmbeddingAvecId
{

    public int ID = -1;

    public List<float> embedding = new List<float>();


    public EmbeddingAvecId()
    {
        ID = -1;

        embedding = new List<float>();
    }

    public EmbeddingAvecId(int inID, List<float> inListFloat)
    {
        ID = inID;

        embedding = FonctionGeneral.copieList(inListFloat);
       
    }


    /// <summary>
    /// Returns at most inLimitNbEmbeddings IDs, and never more than the list holds; a null query
    /// gives an empty list. Example: scores [0.2, 0.9, 0.5] for IDs [7, 3, 5] with limit 2 give [3,
    /// 5].
    /// </summary>
    public static List<int> recupListIdCorrespondanceDecroissante(List<float> inEmbeddingAcomparer, List<EmbeddingAvecId> inListEmbedding,int inLimitNbEmbeddings)
    {
        List<float> tempEcart = new List<float>();

        if (inEmbeddingAcomparer != null)
        {
            for (int i = 0; i < inListEmbedding.Count; i++)
            {
                tempEcart.Add(fonctionOAI.CompareEmbeddings(inEmbeddingAcomparer, inListEmbedding[i].embedding));
            }

            List<int> toutIdDecroissant = new List<int>();
            while (toutIdDecroissant.Count < inLimitNbEmbeddings && toutIdDecroissant.Count < inListEmbedding.Count)
            {
                float plusFort = 0;
                int idPlusFort = -1;

                for (int i = 0; i < tempEcart.Count; i++)
                {
                    // Only scores strictly above 0 can win, so entries scored 0 (null,
                    // unequal-length or zero vectors) are never returned. An ID that was already
                    // picked is skipped, so duplicate IDs appear once, and the first of equal top
                    // scores wins.
                    if (tempEcart[i] > plusFort && !toutIdDecroissant.Contains(inListEmbedding[i].ID))
                    {
                        plusFort = tempEcart[i];
                        idPlusFort = inListEmbedding[i].ID;

                    }
                }

                // Nothing left above 0, or a best entry whose ID is -1, ends the ranking before
                // the limit is reached.
                if (idPlusFort == -1)
                    break;

                toutIdDecroissant.Add(idPlusFort);
            }

            return toutIdDecroissant;
        }
        else
        {
            return new List<int>();
        }

    }

    public static List<int> listIdDonneeImageDejaDansPinecone = new List<int>();


}
