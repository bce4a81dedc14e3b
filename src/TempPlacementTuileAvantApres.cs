/*
 * A placeholder copy of the tile to place, moved among the timeline tiles to show a candidate
 * slot. Clicking it, or releasing a drag while it is active, sends its slot to QuestionAvantApres
 * for confirmation. In review mode it hides itself and ignores clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TempPlacementTuileAvantApres : MonoBehaviour
{
    public AfficheurBlocImageSon afficheurBloc;

    public int positionTuile = -1;
    public GameObject fondJoker5050;

    private QuestionAvantApres scriptAvantApres;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void init(AfficheurBlocImageSon inAfficheurTuileAplacer, QuestionAvantApres inQuestionAvantApres)
    {
        scriptAvantApres = inQuestionAvantApres;
        afficheurBloc.dupliquerAutreAfficheurBloc(inAfficheurTuileAplacer);
    }

    public void placement(int inPositionTuile)
    {
        if (Score.revoirLaQuestion)
        {
            gameObject.SetActive(false);
            return;
        }
        // The sibling index is the slot plus one; for example, slot 2 becomes sibling 3.
        transform.SetSiblingIndex(inPositionTuile + 1);
        positionTuile = inPositionTuile;
        // The 50/50 background shows within one slot of pointerDebutZone5050affichee + 1, the gap
        // between the two marked tiles. For example, a zone start of 2 marks tiles 2 and 3, so
        // slots 2, 3 and 4 get the background.
        if (Score.joker5050utilise && Mathf.Abs((QuestionAvantApres.pointerDebutZone5050affichee + 1) - inPositionTuile) <= 1)
        {
            fondJoker5050.SetActive(true);
        }
        else
        {
            fondJoker5050.SetActive(false);
        }
    }

    public void clicSurLaTuile()
    {
        if (!Score.revoirLaQuestion)
        {
            scriptAvantApres.clicPlacementTuileReponse(positionTuile);
        }
    }

    public void sortieDePointer()
    {
        FonctionDebug.Log(positionTuile + " sortie");
        // Hiding is deferred to the next frame and skipped when already hidden or in review mode.
        if (!Score.revoirLaQuestion && gameObject.activeSelf)
        {
            StartCoroutine(desactiverTempTuileSurProchaineFrame());
        }
    }

    IEnumerator desactiverTempTuileSurProchaineFrame()
    {
        yield return null;
        gameObject.SetActive(false);
    }
}
