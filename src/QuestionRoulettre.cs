/*
 * Runs an open-answer question where the player guesses one letter or proposes the whole answer,
 * and then moves on to the wheel scene or the anecdote. State shared with the wheel lives in
 * static fields: RoueRoulettre.lettreDecouverte holds the letter picked, "-" for a full
 * proposition or "" for none, and nbLettreDecouverte holds how many letters were revealed.
 * lettreDejaUtilisees is static too, and on each load initialisation replays those letters on the
 * answer grid and disables them on both keyboards. afficherMessageApresReponse turns the shared
 * state into the result text, and clicPasserAlaRoue uses it and Score to pick the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuestionRoulettre : MonoBehaviour
{
    public DiffuseurSonAppli diffuseurSonAppli;

    public Text afficheurQuestion;
    public AffichageQuestionOuverte3lignes reponseOuverte3Ligne;

    public GameObject ensembleChoix1Lettre;
    public SystemSaisiPartage systemSaisiChoix1Lettre;

    public GameObject messageApresReponse;
    public Text texteApresReponse;

    public GameObject boutonJoker;

    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;

    public DialogueModaleLauncher dialog;

    private int reponseDonnee = -1;
    /// <summary>
    /// Letters already chosen or removed by the joker; it is static, so it outlives a scene reload
    /// of this question.
    /// </summary>
    public static List<string> lettreDejaUtilisees = new List<string>();

    void Awake()
    {
        // Clears the static list of image-and-sound displays so tiles from an earlier scene are
        // not kept.
        AfficheurLeaderBoardGeneral.afficherLeScoreMax = false;
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        messageApresReponse.SetActive(false);
        ensembleChoix1Lettre.SetActive(false);
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {

        // Nothing is set up when there is no question to show.
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            ReponseDonnee.memoTempsLancementQuestion();
            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Polls the one-letter keyboard each frame while it is open; a non-empty command is taken
        // as the chosen letter.
        if(ensembleChoix1Lettre.activeSelf && systemSaisiChoix1Lettre.recuperationCommande() != "")
        {
            clicDecouvrirToutesLesLettres(systemSaisiChoix1Lettre.recuperationCommande());
        }
    }

    IEnumerator initialisation()
    {

        if ( QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurQuestion.text = QuestionEnLigne.questionActuel.question[0].texte;
        }

        //on vérifie que le script d'affichage a fini avant d'utiliser les scripts de l'animation
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        // The answer grid is only built when a first answer exists; otherwise the screen skips
        // straight to the usage report.
        if (QuestionEnLigne.questionActuel.reponses != null && QuestionEnLigne.questionActuel.reponses.Count > 0 && QuestionEnLigne.questionActuel.reponses[0] != null)
        {
            // The expected answer is passed in upper case without accents, so propositions are
            // compared in that form.
            reponseOuverte3Ligne.init(clicValiderProposition, fonctionGeneral.majusculeSansAccents(QuestionEnLigne.questionActuel.reponses[0].texte), dialog);
            yield return null;
            //on refait visuellement les lettres déjà cliqué
            for (int i = 0; i < lettreDejaUtilisees.Count; i++)
            {
                // Replays each letter already used on the fresh grid, one frame after init, so a
                // reloaded scene shows the same revealed letters.
                reponseOuverte3Ligne.decouvrirToutesLesLettres(lettreDejaUtilisees[i], false);
            }
            // The keyboard is closed at the start so the player first sees the choice buttons.
            reponseOuverte3Ligne.desactiveClavierSiClavierCache = true;
            reponseOuverte3Ligne.clicFermerClavier();

            //on retire le clique sur les lettres deja utilisees
            retirerLeCliqueSurLettresDejaUtilisees();

            //on verifie si on doit passer en mode resultat
            if (RoueRoulettre.lettreDecouverte != "" || Score.revoirLaQuestion)
            {
                // A letter or proposition already recorded, or review mode, means the question was
                // already answered, so the result message is shown again.
                afficherMessageApresReponse();
            }

            // The joker button stays hidden once Score records the joker as used.
            boutonJoker.SetActive(!Score.joker5050utilise);
        }

        // Started without waiting, so the popup is removed without waiting for the report to
        // finish.
        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    /// <summary>
    /// Opens the one-letter keyboard; Update then reads its command.
    /// </summary>
    public void clicChoix1Lettre()
    {
        ensembleChoix1Lettre.SetActive(true);
        systemSaisiChoix1Lettre.clicAfficherClavier();
    }

    public void clicFaireUneProposition()
    {
        reponseOuverte3Ligne.clicAfficherClavier();
    }

    /// <summary>
    /// Asks for confirmation before passing; on yes the skip is recorded and passerLaQuestion runs.
    /// </summary>
    public void clicPasserLaQuestion()
    {
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.", () =>
        {
            ReponseDonnee.memoPasserQuestion();
            passerLaQuestion();
        }, "Oui", () => { }, "Annuler");
    }

    /// <summary>
    /// Reveals every missing letter and sets review mode, so the next clicPasserAlaRoue goes
    /// straight to the anecdote.
    /// </summary>
    private void passerLaQuestion()
    {
        //on découvre les lettres manquantes
        reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(false);
        // Empty means no letter was chosen, which afficherMessageApresReponse reads as no guess.
        RoueRoulettre.lettreDecouverte = "";
        Score.revoirLaQuestion = true;
        ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
        afficherMessageApresReponse();
    }

    /// <summary>
    /// Picks the next scene from review mode, score mode and the letters still hidden; the attempt
    /// counter goes up in every case.
    /// </summary>
    public void clicPasserAlaRoue()
    {
        ReponseDonnee.incNBTentativeQuestionActuelle();

        //si on a deja vu le resultat, on va direct en anecdote
        if (Score.revoirLaQuestion)
        {
            // Already answered or passed: go straight to the anecdote.
            Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
        }
        else if (!Score.modeScoreSelectionne && reponseOuverte3Ligne.recupLettresAdecouvrir().Count <= 0)
        {
            //s'il n'y a rien a decouvrir, on met la reponse en brut, et on envoie directement a l'anectode
            Score.revoirLaQuestion = true;
            // Outside score mode with nothing left to reveal, the question counts as done: the
            // answer is recorded and the content marked as played.
            ReponseDonnee.memoReponse();
            ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
            Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "QuestionRoulettre", true);
        }
        else if (RoueRoulettre.nbLettreDecouverte <= 0 || !Score.modeScoreSelectionne)
        {
            //s'il n'y a pas de lettres decouvertes
            RoueRoulettre.nbLettreDecouverte = 0;
            RoueRoulettre.lettreDecouverte = "";
            // No letter found, or not in score mode, so there are no wheel points to win: the
            // shared values are reset and the same question is loaded again.
            ChargementEnJeu.resterContinuerSurMemeQuestion("QuestionRoulettre");
        }
        else
        {
            //on demarre la roulette
            RoueRoulettre.passerAlastuce = false;
            // With nothing left to reveal, passerAlastuce tells the wheel to go to the anecdote
            // after scoring instead of coming back here.
            if (reponseOuverte3Ligne.recupLettresAdecouvrir().Count <= 0)
            {
                //s'il n'y a plus de lettres a decouvrir,on indique que l'on va passer en mode resulat
                RoueRoulettre.passerAlastuce = true;
            }
            SceneControllerLauncher.loadByName("RoueRoulettre");
        }
    }

    /// <summary>
    /// Callback for a chosen letter: stores it as used and as the shared last letter, reveals each
    /// occurrence and keeps the count for the wheel.
    /// </summary>
    public void clicDecouvrirToutesLesLettres(string inLettre)
    {
        reponseOuverte3Ligne.effacerProposition();
        lettreDejaUtilisees.Add(inLettre);
        RoueRoulettre.lettreDecouverte = inLettre;
        // The count returned becomes the multiplier for the wheel points; for example, 3 letters
        // found on a 100 slot give 300.
        RoueRoulettre.nbLettreDecouverte = reponseOuverte3Ligne.decouvrirToutesLesLettres(inLettre, true);
        afficherMessageApresReponse();
    }

    /// <summary>
    /// Callback for a full proposition; "-" marks that the shared state comes from a proposition
    /// and not from a single letter.
    /// </summary>
    public void clicValiderProposition(string inReponseDonnee)
    {
        RoueRoulettre.lettreDecouverte = "-";
        Score.reponseTexte = inReponseDonnee;
        // Exact match with the expected answer, already in upper case without accents; a right
        // guess counts each still-hidden letter as found.
        if (inReponseDonnee == reponseOuverte3Ligne.bonneReponseMajuscule)
        {
            //on a trouver la reponse, on affiche la réponses
            RoueRoulettre.nbLettreDecouverte = reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(true);
        } else
        {
            // A wrong proposition wins no letters, so nothing is multiplied on the wheel.
            RoueRoulettre.nbLettreDecouverte = 0;
        }
        afficherMessageApresReponse();
    }

    /// <summary>
    /// Closes both keyboards and writes the result from the shared state.
    /// </summary>
    private void afficherMessageApresReponse()
    {
        ensembleChoix1Lettre.SetActive(false);
        reponseOuverte3Ligne.clicFermerClavier();
        messageApresReponse.SetActive(true);
        if (RoueRoulettre.nbLettreDecouverte > 0)
        {
            // For example 2 letters found for E gives "Félicitations ! Vous avez découvert 2
            // lettres E"; the plural s is added only above 1.
            texteApresReponse.text = "Félicitations ! Vous avez découvert " + RoueRoulettre.nbLettreDecouverte.ToString() + " lettre";
            if (RoueRoulettre.nbLettreDecouverte > 1)
            {
                texteApresReponse.text += "s";
            }
            // A proposition shows no letter and reveals the remaining letters on the grid.
            if (RoueRoulettre.lettreDecouverte != "-")
            {
                texteApresReponse.text += " " + RoueRoulettre.lettreDecouverte;
            }
            else
            {
                reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(true);
            }
        }
        else
        {
            // With no letter found, review mode comes first, then no guess, then a wrong
            // proposition, then a letter absent from the answer.
            if (Score.revoirLaQuestion)
            {
                texteApresReponse.text = "Félicitations !";
            }
            else if (RoueRoulettre.lettreDecouverte == "")
            {
                texteApresReponse.text = "Dommage\u00a0!";
            }
            else if (RoueRoulettre.lettreDecouverte == "-")
            {
                texteApresReponse.text = "Dommage\u00a0! La réponse n'est pas \"" + Score.reponseTexte + "\".";
            }
            else
            {
                texteApresReponse.text = "Dommage\u00a0! La lettre " + RoueRoulettre.lettreDecouverte + " n'est pas dans la réponse.";
            }
        }
    }

    public void clicJoker()
    {
        Score.clicJoker5050(executerJoker5050, dialog);
    }

    /// <summary>
    /// The joker here reveals nothing: it adds each letter from lettrePossible that is not in the
    /// answer to the used list, skipping ones already there, and then disables them all.
    /// </summary>
    private void executerJoker5050()
    {
        for(int i = 0; i < AffichageLettreQuestionOuverte.lettrePossible.Length; i++)
        {
            string lLettre = AffichageLettreQuestionOuverte.lettrePossible[i].ToString();
            if(!reponseOuverte3Ligne.bonneReponseMajuscule.Contains(lLettre) && !lettreDejaUtilisees.Contains(lLettre))
            {
                lettreDejaUtilisees.Add(lLettre);
            }
        }

        boutonJoker.SetActive(false);
        retirerLeCliqueSurLettresDejaUtilisees();
    }

    /// <summary>
    /// Applies the used list to both the one-letter keyboard and the proposition keyboard so
    /// neither offers those letters.
    /// </summary>
    private void retirerLeCliqueSurLettresDejaUtilisees()
    {
        systemSaisiChoix1Lettre.desactiverListeLettres(lettreDejaUtilisees);
        reponseOuverte3Ligne.systemSaisie.desactiverListeLettres(lettreDejaUtilisees);
    }

    /// <summary>
    /// A new reporting component is added on each call, so each report runs on its own instance.
    /// </summary>
    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur liRemonterUtilisationAnimationServeur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(liRemonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }

}
