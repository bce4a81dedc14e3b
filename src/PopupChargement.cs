/*
 * Shows and hides a loading panel with a message; the Open overload without a parameter uses a
 * default text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupChargement : MonoBehaviour
{
    public Text texte;
    public GameObject popUp;

    public static bool fermetureAutorise;

    private void Awake()
    {
        // Hidden on Awake, so the panel appears only when a caller opens it.
        ClosePanel();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Open()
    {
        popUp.SetActive(true);
        texte.text = "Chargement en cours...";
    }

    public void Open(string inTexte)
    {
        popUp.SetActive(true);
        texte.text = inTexte;
    }

    public void ClosePanel()
    {
        popUp.SetActive(false);
    }
}
