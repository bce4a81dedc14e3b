using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Un mot deja propose dans "le mot le plus long", marque juste ou faux a la validation.
/// </summary>
public class AfficheurAnciennePropositionMotPLong : MonoBehaviour
{
    public Text affichageMot;
    public GameObject flagBonneReponse;
    public GameObject flagMauvaiseReponse;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(string inMot)
    {
        affichageMot.text = inMot;
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(false);
    }

    public void marquerCommeBonneReponse()
    {
        flagBonneReponse.SetActive(true);
        flagMauvaiseReponse.SetActive(false);
    }

    public void marquerCommeMauvaiseReponse()
    {
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(true);
    }
}
