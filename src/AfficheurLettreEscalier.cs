/*
 * Shows one letter of a word with a cover object that can hide it. init sets the letter and
 * whether it starts covered. Later calls uncover it or cover it again, and each of those calls
 * recolors the text from the shared color script.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurLettreEscalier : MonoBehaviour
{
    public Text textLettre;
    public GameObject cacheLettre;
    public ObjetMiseAuxCouleursGazette scriptCouleurGazette;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inLettre, bool inDecouvrir)
    {
        textLettre.text = inLettre;

        if (inDecouvrir)
        {
            cacheLettre.SetActive(false);
        }
        else
        {
            cacheLettre.SetActive(true);
        }
    }

    public void decouvrirLettre()
    {
        // The color changes only when the letter was still covered, so a second reveal on the same
        // letter does nothing.
        if (cacheLettre.activeSelf)
        {
            cacheLettre.SetActive(false);
            textLettre.color = scriptCouleurGazette.getCouleur(ObjetMiseAuxCouleursGazette.numGazette.couleur2);
        }
    }

    public void recouvrirLettre()
    {
        cacheLettre.SetActive(true);
        textLettre.color = scriptCouleurGazette.getCouleur(ObjetMiseAuxCouleursGazette.numGazette.couleurCache1);
    }
}
