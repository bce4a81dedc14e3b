/*
 * Button that shows one clue of the current question, picked by numeroIndice. Awake hides the
 * button when the question has no clue at that index. A click goes through Score.clicIndice with
 * the modal dialog when one is found; otherwise it calls executerAffichageIndice directly, which
 * records the joker and hands the clue to the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoutonIndice : MonoBehaviour
{
    public AfficheurIndice afficheurIndice;
    public int numeroIndice;
    bool boutonDejaClique = false;
    public DialogueModaleLauncher dialog;
    private void Awake()
    {
        if (QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.indices != null && QuestionEnLigne.questionActuel.indices.Count > numeroIndice)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (dialog == null)
        {
            // With no dialog set in the inspector, the first object tagged DialogModale is used;
            // if there is none, clicks skip the dialog step.
            GameObject[] allObjects = GameObject.FindGameObjectsWithTag("DialogModale");
            if (allObjects.Length > 0)
            {
                dialog = allObjects[0].GetComponent<DialogueModaleLauncher>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicBoutonIndice()
    {
        if (afficheurIndice != null)
        {
            if (dialog != null)
            {
                Score.clicIndice(executerAffichageIndice, dialog);
            }
            else
            {
                executerAffichageIndice();
            }
        }
    }

    void executerAffichageIndice()
    {
        // Joker use is recorded only outside review mode and only on this button's first click.
        // The bounds check keeps numeroIndice inside the joker array.
        if (Score.revoirLaQuestion == false)
        {
            if (boutonDejaClique == false)
            {
                if (numeroIndice < Score.jokerIndicesUtilises.Length)
                {
                    Score.jokerIndicesUtilises[numeroIndice] = true;
                }
            }
            boutonDejaClique = true;
        }
        if (QuestionEnLigne.questionActuel != null)
        {
            if (QuestionEnLigne.questionActuel.indices != null && QuestionEnLigne.questionActuel.indices.Count > numeroIndice)
            {
                afficheurIndice.mettreAlecran(QuestionEnLigne.questionActuel.indices[numeroIndice]);
            }
        }
    }
}
