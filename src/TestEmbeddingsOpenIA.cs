/*
 * A test component that, on start, asks for an embedding vector for each sentence of a fixed list,
 * one request after another. It prints each vector, then a similarity score for every pair of
 * sentences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestEmbeddingsOpenIA : MonoBehaviour
{
    private List<string> listTexteAvectoriser = new List<string>() { "Capitale d'europe.", "Paris est la capitale de la France.", "Les légumes sont bon pour la santé.", "La tour eiffel fait 300m de haut.", "La tour eiffel se situe à Paris.", "La courgette est un légume vert de 30cm de long en moyenne." };
    private OAI_GetEmbeddings scriptGetEmbeddings;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(recupEnsembleVecteur());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator recupEnsembleVecteur()
    {
        if (scriptGetEmbeddings == null)
        {
            scriptGetEmbeddings = gameObject.AddComponent<OAI_GetEmbeddings>();
        }
        List<List<float>> localListVector = new List<List<float>>();
        for (int j = 0; j < listTexteAvectoriser.Count; j++)
        {
            yield return StartCoroutine(scriptGetEmbeddings.requestEmbedding(listTexteAvectoriser[j]));
            print("Vecteur dans liste = " + FonctionTexte.convertirListeElementEnString<float>(scriptGetEmbeddings.outVector, "/"));
            // Results are stored in request order, so index j in localListVector matches sentence
            // j.
            localListVector.Add(FonctionGeneral.copieList<float>(scriptGetEmbeddings.outVector));
        }

        for (int j = 0; j < listTexteAvectoriser.Count; j++)
        {
            // i starts at j, so each pair is compared once and each sentence is also compared with
            // itself; with six sentences that makes 21 comparisons.
            for (int i = j; i < listTexteAvectoriser.Count; i++)
            {
                print("Compare : " + listTexteAvectoriser[j] + " / " + listTexteAvectoriser[i] + " / " + fonctionOAI.CompareEmbeddings(localListVector[j], localListVector[i]));
            }
        }
    }
}
