/*
 * Runs a multiple-choice question screen: it shows the question block, copies a hidden template
 * once per answer, then waits for the player to validate a choice, skip, or use the 50/50 joker.
 * The static tile list is cleared in Awake and filled in answer order, so tile i matches answer i;
 * the joker and the reveal both index tiles and answers with the same number. Loading runs in one
 * coroutine that shows text first, sizes and equalizes the layout, then loads media block by
 * block. Every outcome goes through revelerLaBonneReponse, which updates Score and sends a usage
 * report.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestionQCM : MonoBehaviour
{
    public DiffuseurSonAppli diffuseurSonAppli;

    public AfficheurBlocImageSon afficheurQuestion;

    public GameObject boutonJoker5050;
    public GameObject afficheurReponse;
    public GameObject supportAfficheurReponse;
    public RectTransform rectTransformScrollReponse;
    public GridLayoutGroup gridLayoutGroupReponse;

    public GameObject messageApresReponse;
    public Text texteApresReponse;
    public GameObject boutonValidation;

    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;

    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Index of the answer the player last clicked; -1 means no answer is currently chosen.
    /// </summary>
    private int reponseDonnee = -1;

    void Awake()
    {
        // Both lists are static, so they are emptied here to drop tiles left over from an earlier
        // scene before this screen adds its own.
        AfficheurReponseQCM.listAfficheurReponseQCM.Clear();
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        // The answer object is only a template for Instantiate, so it stays hidden and is never
        // shown itself.
        afficheurReponse.SetActive(false);
        messageApresReponse.SetActive(false);
        boutonValidation.SetActive(false);
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        // Nothing is built when there is no question to show, so the screen stays in its hidden
        // initial state.
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            ReponseDonnee.memoTempsLancementQuestion();
            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator initialisation()
    {
        // True if at least one answer has a sound; passed to the question display so it can take
        // answer sounds into account.
        bool localSonDansReponse = false;

        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            if (QuestionEnLigne.questionActuel.reponses[i].sonDispo())
            {
                localSonDansReponse = true;
            }
        }

        // Shows only the question text first; its images and sounds load later, in
        // chargeBlocCoroutine.
        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, localSonDansReponse);
        }

        //on vérifie que le script d'affichage a fini avant d'utiliser les scripts de l'animation
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        //on en prepare les reponses
        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            // Each copy is parented under the answer container and activated, since the template
            // it comes from is hidden.
            GameObject lReponse = Instantiate(afficheurReponse, supportAfficheurReponse.transform);
            lReponse.SetActive(true);

            AfficheurReponseQCM.listAfficheurReponseQCM.Add(lReponse.GetComponent<AfficheurReponseQCM>());
            // The tile gets its answer index and clicReponse as callback, so a click reports that
            // index back to this screen.
            AfficheurReponseQCM.listAfficheurReponseQCM[AfficheurReponseQCM.listAfficheurReponseQCM.Count - 1].init(QuestionEnLigne.questionActuel.reponses[i], i, clicReponse, diffuseurSonAppli);
        }
        // Waits one frame so the new tiles exist in the layout before the cell size is computed
        // from their count.
        yield return null;

        //on aplique la taille a toutes les reponses
        gridLayoutGroupReponse.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollReponse, gridLayoutGroupReponse, AfficheurReponseQCM.listAfficheurReponseQCM.Count, false);
        // Waits another frame for the new cell size to apply before all texts are set to one
        // shared font size.
        yield return null;

        //besoin de tout les memes tailles de police
        AfficheurBlocImageSon.mettreToutLesTextesAlaMemeTaille();

        // In review mode the stored answer is revealed at once instead of waiting for a click.
        if (Score.revoirLaQuestion)
        {
            revelerLaBonneReponse(Score.reponsePointer);
        }

        // The joker needs at least three answers: with two, removing all but one wrong answer
        // would remove nothing.
        if (!Score.revoirLaQuestion && AfficheurReponseQCM.listAfficheurReponseQCM.Count > 2)
        {
            boutonJoker5050.SetActive(true);
        } else
        {
            boutonJoker5050.SetActive(false);
        }
        //on charge le reste des blocs
        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            // Media load after the popup's wait, in sequence: first the question block, then each
            // answer in order.
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, localSonDansReponse));
        }

        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            //chargement des images et sons pour les reponses            
            yield return StartCoroutine(AfficheurReponseQCM.listAfficheurReponseQCM[i].afficheurBloc.chargeBlocCoroutine(QuestionEnLigne.questionActuel.reponses[i], diffuseurSonAppli, false, false, true));
        }
        yield return null;

        // Started without waiting, so the popup is removed without waiting for the report to
        // finish.
        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    /// <summary>
    /// Score.clicJoker5050 receives executerJoker5050 as the action to run and the dialog to ask
    /// through; with two answers or fewer the button is just hidden.
    /// </summary>
    public void clicJoker5050()
    {
        if (AfficheurReponseQCM.listAfficheurReponseQCM.Count > 2)
        {
            Score.clicJoker5050(executerJoker5050, dialog);
        } else
        {
            boutonJoker5050.SetActive(false);
        }
    }

    /// <summary>
    /// Disables every wrong answer but one, chosen at random. With 4 answers and 1 correct, the
    /// list holds 3 wrong indices and the loop removes 2, leaving the correct answer and one wrong
    /// one.
    /// </summary>
    private void executerJoker5050()
    {
        List<int> lePasBonnesReponse = new List<int>();
        int lNum_temp = 0;
        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            if (!QuestionEnLigne.questionActuel.reponses[i].selectionne)
            {
                lePasBonnesReponse.Add(i);
            }
        }
        // Each pass disables a random remaining wrong answer and drops it from the list, stopping
        // when one is left.
        while (lePasBonnesReponse.Count > 1) {
            lNum_temp = Random.Range(0, lePasBonnesReponse.Count);
            AfficheurReponseQCM.listAfficheurReponseQCM[lePasBonnesReponse[lNum_temp]].desactiver();
            lePasBonnesReponse.RemoveAt(lNum_temp);
        }
        // The chosen answer may just have been disabled, so the choice and the validate button are
        // reset.
        reponseDonnee = -1;
        boutonValidation.SetActive(false);
        boutonJoker5050.SetActive(false);
    }

    /// <summary>
    /// Callback from an answer tile: stores its index and shows the validate button, so validating
    /// is only possible after a click.
    /// </summary>
    public void clicReponse(int inNumReponse)
    {
        boutonValidation.SetActive(true);
        reponseDonnee = inNumReponse;
    }

    public void clicBoutonValider()
    {
        revelerLaBonneReponse(reponseDonnee);
    }

    /// <summary>
    /// Asks for confirmation; on yes the skip is recorded and the answer is revealed with -1, the
    /// value for no answer.
    /// </summary>
    public void clicBoutonPasser()
    {
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.", () =>
        {
            ReponseDonnee.memoPasserQuestion();
            revelerLaBonneReponse(-1);
        }, "Oui", () => { }, "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    /// <summary>
    /// Shows the result for the given answer index; -1 means skipped. The correct answer is the one
    /// with selectionne set.
    /// </summary>
    public void revelerLaBonneReponse(int inReponseDonnee)
    {
        messageApresReponse.SetActive(true);
        boutonJoker5050.SetActive(false);

        // Every tile is marked as answered whatever the outcome.
        for (int i = 0; i < AfficheurReponseQCM.listAfficheurReponseQCM.Count; i++)
        {            
            AfficheurReponseQCM.listAfficheurReponseQCM[i].marquerCommeRepondu();
        }

        // Correct only if the index is in range and its answer has selectionne; -1 or any
        // out-of-range index counts as wrong.
        if (inReponseDonnee >= 0 && inReponseDonnee < QuestionEnLigne.questionActuel.reponses.Count && QuestionEnLigne.questionActuel.reponses[inReponseDonnee].selectionne)
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00a0!";

            Score.majScoreEquipeActuelle(true, inReponseDonnee);
        } else
        {
            // A skip (negative index) gets the shorter message, with no wrong answer named.
            if (inReponseDonnee >= 0)
            {
                texteApresReponse.text = "Dommage\u00a0! Ce n'est pas la bonne réponse\u00a0!";
            } else
            {
                texteApresReponse.text = "Dommage\u00a0!";
            }

            // Only a real, in-range choice has a tile to mark as wrong.
            if (inReponseDonnee >= 0 && inReponseDonnee < AfficheurReponseQCM.listAfficheurReponseQCM.Count)
            {
                AfficheurReponseQCM.listAfficheurReponseQCM[inReponseDonnee].marquerMauvaiseReponse();
            }
            // The score is updated on failure too, with the given index, -1 included.
            Score.majScoreEquipeActuelle(false, inReponseDonnee);
        }

        // Second report of the session, after the one started at the end of loading.
        StartCoroutine(enregistrementUtilisation());
    }

    IEnumerator enregistrementUtilisation()
    {
        // A new reporting component is added on each call, so each report runs on its own
        // instance.
        RemonterUtilisationAnimationServeur liRemonterUtilisationAnimationServeur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(liRemonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }
}
