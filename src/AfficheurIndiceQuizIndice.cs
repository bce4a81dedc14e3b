/*
 * Sets up one clue card: the clue content goes into its block, and a mask button hides it. Clues
 * unlock strictly in index order, and the shared counter Score.petitJokerUtilise decides which
 * ones are already open.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurIndiceQuizIndice : MonoBehaviour
{
    public AfficheurBlocImageSon afficheurIndices;
    public GameObject boutonMasque;
    public Text texteMasque;
    private int indexIndice;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void init(DataBlock inDataBlocIndice, DiffuseurSonAppli diffuseurSon, int inIndexIndice)
    {
        indexIndice = inIndexIndice;
        afficheurIndices.afficherTexte(inDataBlocIndice, diffuseurSon, false, false, true, 0f, 0f, null, true);

        // Indices up to petitJokerUtilise start open, and review mode opens every card. For
        // example, with a counter of 0 only index 0 is open, and index 1 is masked as "Indice 2".
        if (indexIndice <= Score.petitJokerUtilise || Score.revoirLaQuestion)
        {
            boutonMasque.SetActive(false);
        }
        else
        {
            boutonMasque.SetActive(true);
            texteMasque.text = "Indice " + (indexIndice + 1).ToString();
        }
    }

    public void clicSurBoutonMasque()
    {
        // Only the next clue can open. With a counter of 0, index 1 opens and raises the counter
        // to 1, while index 2 does nothing until then.
        if (indexIndice <= Score.petitJokerUtilise + 1)
        {
            boutonMasque.SetActive(false);

            afficheurIndices.selectionDuSon(true);

            Score.petitJokerUtilise++;
        }
    }
}
