using UnityEngine;
using UnityEngine.UI;

public class OM_GererPelradexFamille : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void clicTransfertDesQuestions()
    {
        SceneControllerLauncher.loadByName("OM_TransfertQuestionsPelradexFamille");
    }
}
