/*
 * Runs a single open-ended question scene. Awake hides the result message and asks the graphics
 * dispatcher to keep its loading popup until loading ends. Start records the launch time and
 * starts initialisation only when a question is available. initialisation shows the question text,
 * waits for the graphic layout, sets up the answer field with revelerLaBonneReponse as its
 * callback, and in review mode shows the stored answer at once. It then loads the question media,
 * reports usage, removes the popup and records the load end time. Answers, including a pass, go
 * through revelerLaBonneReponse, which reveals all letters, sets the result message, updates the
 * score and reports usage again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestionOuverte : MonoBehaviour
{
    private int reponseDonnee = -1;

    public DiffuseurSonAppli diffuseurSonAppli;
    public AfficheurBlocImageSon afficheurQuestion;
    public AffichageQuestionOuverte3lignes reponseOuverte3Ligne;
    public GameObject messageApresReponse;
    public Text texteApresReponse;

    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    // Start is called before the first frame update
    void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        messageApresReponse.SetActive(false);
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        ReponseDonnee.memoTempsLancementQuestion();
        // Without a question to display, initialisation never runs and the loading popup is not
        // removed here.
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator initialisation()
    {
        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli,true,true,true,0f,0f,null,true);


        // Le delai pour la version d'affichage étendu (tablette) à besoin de s'appliquer avant de definir certainne position
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        if (QuestionEnLigne.questionActuel.reponses != null && QuestionEnLigne.questionActuel.reponses.Count > 0 && QuestionEnLigne.questionActuel.reponses[0] != null)
        {
            // The expected answer is uppercased and stripped of accents before it is given to the
            // answer field, so the comparison in revelerLaBonneReponse is against that form. No
            // letters start revealed.
            reponseOuverte3Ligne.init(this.revelerLaBonneReponse
                , fonctionGeneral.majusculeSansAccents(QuestionEnLigne.questionActuel.reponses[0].texte),dialog,null);

            // One frame lets the answer field finish setting up before a stored answer is revealed
            // in review mode.
            yield return null;
            if (Score.revoirLaQuestion)
            {
                revelerLaBonneReponse(Score.reponseTexte);
            }
        }
        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli,true,true,true,0f,0f,null,true));

        // The usage report runs on its own, so the popup is removed and timing recorded without
        // waiting for it.
        StartCoroutine(enregistrementUtilisation());
        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    public void clicBoutonPasser()
    {
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse."
                    , () =>
                    {
                        ReponseDonnee.memoPasserQuestion();
                        revelerLaBonneReponse("");
                    },
                    "Oui"
                    , () =>
                    {
                        //On fait rien
                    }, "Non");
    }

    /// <summary>
    /// Goes straight to the anecdote for the current question without recording an answer.
    /// </summary>
    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    /// <summary>
    /// Every letter is revealed whatever the outcome. The result is an exact string match against
    /// the normalised correct answer, so the response must already be uppercase without accents to
    /// count as right. A wrong answer and a pass differ only in the message shown; both update the
    /// score with true as the last argument.
    /// </summary>
    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        messageApresReponse.SetActive(true);
        reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(false);
        if (inReponseDonnee == reponseOuverte3Ligne.bonneReponseMajuscule)
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            Score.majScoreEquipeActuelle(true,0,inReponseDonnee,true);
        }
        else
        {
            if (inReponseDonnee != "")
            {
                texteApresReponse.text = "Dommage\u00A0! La réponse n'est pas \"" + inReponseDonnee + "\".";
            }
            else
            {
                texteApresReponse.text = "Dommage\u00A0!";
            }
            Score.majScoreEquipeActuelle(false,0, inReponseDonnee, true);
        }
        StartCoroutine(enregistrementUtilisation());
    }

    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur remonterUtilisationAnimationServeur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remonterUtilisationAnimationServeur.remonterUtilisationActuelle());

    }

}
