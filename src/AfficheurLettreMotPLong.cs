using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une lettre tiree dans "le mot le plus long" ; utilisable une fois par mot en cours de saisie.
/// </summary>
public class AfficheurLettreMotPLong : MonoBehaviour
{
    public Text lettre;
    public Button bouton;
    public QuestionLeMotLePlusLong scriptQuestion;

    public bool isAvailable = true;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(string inLettre)
    {
        lettre.text = inLettre;
        setAvailable();
    }

    public void setAvailable()
    {
        isAvailable = true;
        if (bouton != null)
        {
            bouton.interactable = true;
        }
    }

    public void setUnavailable()
    {
        isAvailable = false;
        if (bouton != null)
        {
            bouton.interactable = false;
        }
    }

    public void clicLettre()
    {
        scriptQuestion.clicLettre(this);
    }
}
