/*
 * Shows one history entry as a picture tile. init stores the entry and the sound player and draws
 * its first question block. afficherMedia later loads that block's media in a coroutine. A click
 * opens the anecdote scene for the entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfficheurPictoHistoriqueLoto : MonoBehaviour
{

    public AfficheurBlocImageSon afficheurDataBloc;

    private QuestionEnLigne localQuestion;
    private DiffuseurSonAppli diffuseurSon;

    // Use this for initialization
    void Start ()
    {        
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void init(QuestionEnLigne inQuestion,DiffuseurSonAppli inDiffuseur)
    {
        localQuestion = inQuestion;
        diffuseurSon = inDiffuseur;
        afficheurDataBloc.afficherTexte(inQuestion.question[0], inDiffuseur, false, false, true,0, 0, null, true);
    }

    public IEnumerator afficherMedia()
    {
        yield return StartCoroutine(afficheurDataBloc.chargeBlocCoroutine(localQuestion.question[0], diffuseurSon, false, false, true, 0, 0, null,true));
    }

    public void clicSurPicto()
    {
        Anecdote.lancerSceneAnecdote(localQuestion, "HistoriqueLoto", false);
    }
}
