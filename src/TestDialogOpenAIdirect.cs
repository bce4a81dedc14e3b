using UnityEngine;

public class TestDialogOpenAIdirect : MonoBehaviour
{
	///	FONCTIONNE DONNER EN REQUETE DU JSON POUR TEST LES REQUETES AUX ASSISTANTS ETC ...
    void Start()
    {
        gameObject.AddComponent<OperationApiOpenAI>();

        AssistantApiOpenAI myAi = gameObject.AddComponent<AssistantApiOpenAI>();
        // The quiz question goes as JSON: question, correct answer, three wrong answers and a
        // hint, escaped for a C# string.
        StartCoroutine(myAi.lancerRequeteAssistant("{\"question\":\"D’après la légende que l'on raconte en France, où vivrait le père\\r Noël ?\",\"bonneReponse\":\"En Laponie\",\"mauvaisesReponses\":[\"En Russie\",\"Au Canada\",\"En Autriche\"],\"indice\":\"cercle polaire arctique\"}", "YOUR_ASSISTANT_ID",false));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
