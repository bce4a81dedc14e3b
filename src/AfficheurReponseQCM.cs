/*
 * Displays one answer choice of a multiple-choice question and switches its overlay objects to
 * show a selected, correct, wrong or disabled state. It is set up either at once by init or by the
 * chargementMedia coroutine. Both render the DataBlock through afficheurBloc, hide every overlay,
 * and keep the block, the answer index and a callback. A click covers every displayer in the
 * shared static list with its reponseNonSelectionnee overlay except the clicked one, then reports
 * the stored index through the callback, so init or chargementMedia must run before any click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AfficheurReponseQCM : MonoBehaviour
{
    public GameObject blocAction;
    public GameObject flagBonneReponse;
    public GameObject flagMauvaiseReponse;
    public GameObject flagDesactive;
    public GameObject reponseNonSelectionnee; // Cadenassé
    public AfficheurBlocImageSon afficheurBloc;

    /// <summary>
    /// Static list shared by every instance; clicReponse walks it to cover all registered answers
    /// before uncovering the clicked one.
    /// </summary>
    public static List<AfficheurReponseQCM> listAfficheurReponseQCM = new List<AfficheurReponseQCM>();

    /// <summary>
    /// Stays -1 until init or chargementMedia stores the answer's index, which clicReponse passes
    /// to the callback.
    /// </summary>
    private int localNumReponse = -1;
    private DataBlock localDataBloc;
    
    Action<int> localReponseDansQuestionQCM;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(DataBlock inDataBloc, int inNumReponse, Action<int> inReponseDansQuestionQCM, DiffuseurSonAppli inDiffuseurSon) // On a besoin de DiffuseurSon pour demander à jouer les médias
    {
        afficheurBloc.afficherTexte(inDataBloc, inDiffuseurSon, false, false, true, 0f, 0f, null, true);
        blocAction.SetActive(false);
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(false);
        reponseNonSelectionnee.SetActive(false);
        flagDesactive.SetActive(false);

        localDataBloc = inDataBloc;
        localNumReponse = inNumReponse;
        localReponseDansQuestionQCM = inReponseDansQuestionQCM;
    }

    public System.Collections.IEnumerator chargementMedia(DataBlock inDataBloc, int inNumReponse, Action<int> inReponseDansQuestionQCM, DiffuseurSonAppli inDiffuseurSon) // On a besoin de DiffuseurSon pour demander à jouer les médias
    {
        // The overlays are reset and the state stored only after this yield returns, i.e. once the
        // block's media loading coroutine has finished.
        yield return StartCoroutine(afficheurBloc.chargeBlocCoroutine(inDataBloc, inDiffuseurSon, false, false, true, 0f, 0f, null, true));
        blocAction.SetActive(false);
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(false);
        reponseNonSelectionnee.SetActive(false);
        flagDesactive.SetActive(false);

        localDataBloc = inDataBloc;
        localNumReponse = inNumReponse;
        localReponseDansQuestionQCM = inReponseDansQuestionQCM;
    }

    public void desactiver()
    {
        flagDesactive.SetActive(true);
        blocAction.SetActive(true);
        reponseNonSelectionnee.SetActive(false);
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(false);
    }

    public void marquerCommeRepondu()
    {
        blocAction.SetActive(true);
        reponseNonSelectionnee.SetActive(false);
        flagDesactive.SetActive(false);

        // A null block goes to the else branch and leaves both result flags hidden; only a block
        // flagged selectionne shows the good-answer flag.
        if (localDataBloc != null && localDataBloc.selectionne)
        {
            flagBonneReponse.SetActive(true);
            flagMauvaiseReponse.SetActive(false);
        }
        else
        {
            flagBonneReponse.SetActive(false);
            flagMauvaiseReponse.SetActive(false);
        }
    }

    public void marquerMauvaiseReponse()
    {
        // Only the two result flags change; blocAction and the other overlays keep what earlier
        // calls set, so after marquerCommeRepondu this turns a shown good flag into the wrong
        // flag.
        flagBonneReponse.SetActive(false);
        flagMauvaiseReponse.SetActive(true);
    }

    public void clicReponse()
    {
        for (int compt = 0; compt < listAfficheurReponseQCM.Count; compt++)
        {
            listAfficheurReponseQCM[compt].reponseNonSelectionnee.SetActive(true);
        }
        // Done after the loop so the clicked displayer, which the loop also covered if it is in
        // the list, ends up uncovered.
        reponseNonSelectionnee.SetActive(false);

        // Calling the delegate throws if no callback was stored yet.
        localReponseDansQuestionQCM(localNumReponse);
    }
}
