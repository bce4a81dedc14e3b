/*
 * Test component whose Start runs transfertToutesQuestionTypeUsage with type usage 3, while the
 * other coroutines are not started here. Each coroutine adds new PineconeOperations or database
 * reading components to the same GameObject and waits on their coroutines. They cover similarity
 * queries with the vector from recupFakeVector against test indexes, an upsert of that vector
 * under ID 2, and upserts of question anecdotes for one question or for every publicly moderated
 * question of a type usage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestPinecone : MonoBehaviour {
    
    // Start is called before the first frame update
    void Start() {
        StartCoroutine(transfertToutesQuestionTypeUsage(3));
    }

    // Update is called once per frame
    void Update() {
    }


    IEnumerator rechercheSimililariteVecteurBiblioImage()
    {
        PineconeOperations pineconeOP = this.gameObject.AddComponent<PineconeOperations>();
        // Asks for 5 neighbours of the vector and passes null as the last argument, while the
        // anecdote query passes the list {2, 4}.
        yield return StartCoroutine(pineconeOP.QuerySimilarVectors(PineconeOperations.recupFakeVector(), 5, PineconeOperations.adresseIndexImageTest, null));
    }
    
    IEnumerator rechercheSimililariteVecteurAnecdoteQuestion() {
        PineconeOperations pineconeOP = this.gameObject.AddComponent<PineconeOperations>();
        yield return StartCoroutine(pineconeOP.QuerySimilarVectors(PineconeOperations.recupFakeVector(), 5, PineconeOperations.adresseIndexQuestionTest, new List<int>{ 2, 4 }));
    }
    
    IEnumerator transferVecteurToPinecone(int inIdVecteur)
    {
        // The record is built with ID 2 and the vector from recupFakeVector before the upsert
        // coroutine runs.
        PineconeOperations pineconeOP = this.gameObject.AddComponent<PineconeOperations>();
        EmbeddingAvecId embAvecId = new EmbeddingAvecId();
        embAvecId.ID = 2;
        embAvecId.embedding = PineconeOperations.recupFakeVector();
        yield return StartCoroutine(pineconeOP.UpsertEmbeddingCoroutine(embAvecId));
    }
    
    IEnumerator testTansfertQuestionVector(int inIDQuestion)
    {
        LectureListBDD objLectureListQuestionAafficherBdd = this.gameObject.AddComponent<LectureListBDD>();

        // Reads the questions table for this ID, and the first returned JSON string is parsed as
        // the question.
        yield return objLectureListQuestionAafficherBdd.lancerLecture("questions", inIDQuestion.ToString(), false, "");

        // recup inQuestion
        QuestionEnLigne laQuestion = null;

        try
        {
            // Any exception while parsing leaves laQuestion null, so nothing is upserted.
            laQuestion = JsonUtility.FromJson<QuestionEnLigne>(objLectureListQuestionAafficherBdd.recupTableauJson()[0]);
            

        }
        catch (System.Exception e)
        {
            Debug.Log("Erreur recup question" + e);
            laQuestion = null;
        }

        if (laQuestion != null)
        {
            // The log reads astuce[0], so the question needs at least one anecdote block here.
            FonctionDebug.Log("Creation embedding : " + laQuestion.astuce[0].texte);

            PineconeOperations pineconeOP = this.gameObject.AddComponent<PineconeOperations>();

            yield return StartCoroutine(pineconeOP.upsertAnecdoteQuestion(laQuestion));

            // The component's erreur flag is read after the coroutine ends to report the outcome.
            if (!pineconeOP.erreur)
            {
                print("Upsert anecdote question ok...");
            }

        }
    }

    IEnumerator transfertToutesQuestionTypeUsage(int inIdTypeUsage)
    {
        LectureBDD objLectureQuestionBdd = this.gameObject.AddComponent<LectureBDD>();

        // Reads the whole questions table and then turns its JSON strings into a list; an
        // exception leaves the list null, and nothing is sent.
        yield return objLectureQuestionBdd.lancerLecture("questions", false, "");



        // Enregistre question
        List<QuestionEnLigne> allQuestionBDD = null;

        try
        {
            allQuestionBDD = FonctionGeneral.recupListObjetApartirJson<QuestionEnLigne>(objLectureQuestionBdd.recupTableauJson());


        }
        catch (System.Exception e)
        {
            Debug.Log("Erreur recup question" + e);
            allQuestionBDD = null;
        }

        if (allQuestionBDD != null)
        {
            print("Chargement " + allQuestionBDD.Count.ToString() + " question ok");

            // One PineconeOperations component serves every upsert, so erreur reflects the
            // question sent most recently.
            PineconeOperations pineconeOP = this.gameObject.AddComponent<PineconeOperations>();
            for (int q = 0; q < allQuestionBDD.Count; q++)
            {
                // Only questions for which estModererPublic returns true and whose first type
                // usage equals the argument are sent, one at a time, each waited on before the
                // next.
                if (allQuestionBDD[q].estModererPublic() && (allQuestionBDD[q].listTypeUsage[0] == inIdTypeUsage))
                {
                    yield return StartCoroutine(pineconeOP.upsertAnecdoteQuestion(allQuestionBDD[q]));

                    if (!pineconeOP.erreur)
                    {
                        print("Upsert question " + allQuestionBDD[q].ID.ToString() +" ok");
                    }
                    else
                    {
                        print("Erreur upsert question " + allQuestionBDD[q].ID.ToString());
                    }
                }
            }
        }
    }
}
