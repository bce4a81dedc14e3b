using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class sceneBug : MonoBehaviour
{
    public static string messageErreur = "";

    public Text affichageExplication;

    // Start is called before the first frame update
    void Start()
    {
        affichageExplication.text = messageErreur;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicQuitterLeJeu()
    {
        Application.Quit();
    }

    /// <summary>
    /// The static message is set before the load, so the new scene's Start can read it.
    /// </summary>
    public static void lancerErreurMajeur(string inErreur)
    {
        messageErreur = inErreur;
        SceneControllerLauncher.loadByName("sceneBug");
    }
}
