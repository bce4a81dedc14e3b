/*
 * Runs a crossword question scene. Words and clues come from the current animation sequence's
 * questions, or from a single question being created when no animation is active. The first load
 * generates the grid and replays already-played words, then reloads the scene. Later loads redraw
 * the existing grid. Clicking a clue number opens that clue as an open-ended question. The answer
 * result, a full or partial (50/50) letter reveal, is written back into the grid before the scene
 * is reloaded. State that must survive these reloads is kept in static fields here and in
 * LetterListViewMCroise and GridGenerateMCroise.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestionMotsCroises : MonoBehaviour
{
    /// <summary>
    /// GridWordNumber is set to the number of placed words after each generation, and GridWordFound
    /// is reset to 0 there. initialisation compares the two to detect a finished grid.
    /// </summary>
    public static int GridWordNumber = 0, GridWordFound = 0;
    /// <summary>
    /// Clue number text of the question in progress; "" means none. It is static so that after a
    /// scene reload initialisation can reopen the same clue.
    /// </summary>
    public static string indexEnCours = "";
    /// <summary>
    /// Revealed cells as "x-y" strings. Cleared only when a fresh grid is generated, so entries
    /// pile up across reloads of the same grid.
    /// </summary>
    public static List<string> listPositionLettreDejaDecouverte = new List<string>();

    public DiffuseurSonAppli diffuseurSonAppli;
    public LetterListViewMCroise letterListView;
    GridGenerateMCroise gridGeneration;
    
    public GameObject ensembleVisibleQuestion;
    public GameObject popupChargementQuestion;
    public AfficheurBlocImageSon afficheurQuestion;
    public AffichageQuestionOuverte3lignes reponseOuverte3Ligne;
    public GameObject boutonRetourQuestion;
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
        ensembleVisibleQuestion.SetActive(false);
        popupChargementQuestion.SetActive(false);
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }
    private void Start()
    {
        // Starts only when the current sequence pointer is in range and its sequence exists.
        // Otherwise it falls back to the question being created, which gives a one-word grid.
        if(AnimationAutomate.animationActuellementUtilisee!=null && AnimationAutomate.pointerSequenceActuelle < AnimationAutomate.animationActuellementUtilisee.listSequences.Count && AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle] != null)
        {
            StartCoroutine(initialisation());
        }
        else
        { 
            if(InfoPCA.questionEnCreation!=null)
            {
                StartCoroutine(initialisation());
            }
            else
            {
                FonctionDebug.Log("Impossible de lancer la sequence " + AnimationAutomate.pointerSequenceActuelle.ToString());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator initialisation()
    {
        // Waits for the graphic layout to finish before drawing, since grid cells are placed from
        // the final layout.
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());
        // A grid already drawn in an earlier load of this scene is redrawn from saved state.
        // Otherwise a new grid is generated and the scene is reloaded to show it.
        if (LetterListViewMCroise.dejaDessine)
        {
            letterListView.dessineGrilleDejaExistante();
        }
        else
        {
            listPositionLettreDejaDecouverte.Clear();
            generateGrid(false);

            // Words whose questions were already played in this animation use are revealed again
            // in full on the new grid.
            if(ChargementEnJeu.utilisationAnimation!=null && ChargementEnJeu.utilisationAnimation.listContenuJoue.Count>0)
            {
                for(int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count; i++)
                {
                    if(ChargementEnJeu.utilisationAnimation.listContenuJoue.Contains(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i]))
                    {
                        QuestionEnLigne inQuestionLiee = QuestionEnLigne.recupQuestionDansListVsID(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i], QuestionEnLigne.listQuestionPreCharge);
                        decouvrirMotDansGrille(fonctionGeneral.majusculeSansAccents(inQuestionLiee.reponses[0].texte));
                    }
                }
            }

            SceneControllerLauncher.loadByName("QuestionMotsCroises");
        }
        // Expected word count is the number of questions in the current sequence, or 1 for the
        // single question being created. A different count means the generator could not place
        // every word.
        int nombreMotsAttendus = AnimationAutomate.animationActuellementUtilisee != null ? AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count : 1;
        if (LetterListViewMCroise.wordsInGrid.Count != nombreMotsAttendus)
        {
            // Recovery route after a failed grid: several sequences leads to sequence choice, one
            // sequence leads back to the game home, and no animation quits back to the host
            // application.
            if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 1)
            {
                dialog.Open("La grille n'a pas pu être générée correctement, l'animation va être relancée.", () => { 
                SceneControllerLauncher.loadByName("ChoixSequence"); }, "OK");
            }
            else
            {
                if (AnimationAutomate.animationActuellementUtilisee != null)
                {
                    dialog.Open("La grille n'a pas pu être générée correctement, l'animation va être relancée.", () => {
                        SceneControllerLauncher.loadByName("AccueilJeu"); }, "OK");
                }
                else
                {
                    dialog.Open("La grille n'a pas pu être générée correctement, l'animation va être relancée.", () => {
                        dialog.Open("Retour à l'application Pelradex en cours...");
                        fonctionGeneral.QuitterJeuEnCours(); }, "OK");
                }

                
            }
        }
        // In review mode the question opens with no revealed-letter hints and the stored answer is
        // shown at once. Otherwise a clue left open before the reload is reopened.
        if (Score.revoirLaQuestion)
        {
            yield return StartCoroutine(afficherLaQuestionOuverte(null));
            revelerLaBonneReponse(Score.reponseTexte);
        }
        else
        {
            if(indexEnCours!="")
            {
                affichageQuestionIndexEnCours();
            }
        }

        if (GridWordFound >= GridWordNumber)
        {
            FonctionDebug.Log("Fin de la grille");
        }

       // Usage is reported on every load, and the loading popup is removed without waiting for
       // that report.
       StartCoroutine(enregistrementUtilisation());
       dispacheurVersionGraphique.retirerPopupChargement();
    }

    /// <summary>
    /// Finds the clue whose answer equals inRep, then scans the 14 by 30 view grid for the cell
    /// showing that clue number. The word's first letter sits one cell after it, to the right or
    /// below depending on the stored direction. With no pointer list the whole word is revealed and
    /// recorded as found. With a list only those letter indices are revealed and the word is not
    /// recorded. It stops after the first matching number cell.
    /// </summary>
    private void decouvrirMotDansGrille(string inRep, List<int> inListPointerLettre5050 = null)
    {
        if(inListPointerLettre5050 ==null)
        {
            LetterListViewMCroise.listMotsDejaDecouverts.Add(inRep);
        }
        foreach (KeyValuePair<string, string> eachWord in LetterListViewMCroise.wordsInGrid)
        {
            if (eachWord.Value == inRep)
            {
                for (int i = 0; i < 14; i++)
                {
                    for (int j = 0; j < 30; j++)
                    {
                        if (LetterListViewMCroise.grid[i, j].Number.text == eachWord.Key)
                        {
                            // Any direction other than HORIZONTAL is treated as vertical.
                            switch (GridGenerateMCroise.positionDirectionMots[new PositionMCroise(i, j)])
                            {
                                case PositionMCroise.dir.HORIZONTAL:
                                    revealHorizontal(i, j + 1, inListPointerLettre5050);
                                    break;
                                default:
                                    revealVertical(i + 1, j, inListPointerLettre5050);
                                    break;
                            }
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks right from the word's first cell until the '\n' marker in the generator grid. x -
    /// localX is the letter's index in the word: starting at x=5 with pointers {0,2}, cells 5 and 7
    /// are revealed. Each revealed cell is added as "x-y".
    /// </summary>
    private void revealHorizontal(int y, int x, List<int> inListPointerLettre5050 = null)
    {
        int localX = x;
        while (GridGenerateMCroise.grid[y, x] != '\n')
        {
            if (inListPointerLettre5050 == null || inListPointerLettre5050.Contains(x - localX))
            {
                LetterListViewMCroise.grid[y, x].Letter.gameObject.SetActive(true);
                listPositionLettreDejaDecouverte.Add(x.ToString() + "-" + y.ToString());
            }
            x++;
        }
    }

    /// <summary>
    /// Same walk as revealHorizontal, going down the rows; y - localY is the letter index checked
    /// against the pointer list.
    /// </summary>
    private void revealVertical(int y, int x, List<int> inListPointerLettre5050 = null)
    {
        int localY = y;
        while (GridGenerateMCroise.grid[y, x] != '\n')
        {
            if (inListPointerLettre5050 == null || inListPointerLettre5050.Contains(y - localY))
            {
                LetterListViewMCroise.grid[y, x].Letter.gameObject.SetActive(true);
                listPositionLettreDejaDecouverte.Add(x.ToString() + "-" + y.ToString());
            }
            y++;
        }
    }

    /// <summary>
    /// With exist false a new generator is created. With exist true, gridGeneration must already be
    /// set by an earlier call on this instance. The static word and direction tables are cleared
    /// before words are added, so no words from an earlier grid remain.
    /// </summary>
    public void generateGrid(bool exist)
    {
        if (!exist)
        {
            gridGeneration = new GridGenerateMCroise();
        }
        GridGenerateMCroise.positionDirectionMots.Clear();
        GridGenerateMCroise.words.Clear();

        List<wordandclueMCroise> list = recupMotsGrilleApartirDeSequenceAnimation();
        gridGeneration.addWord(list);
        gridGeneration.generateGrid();
        // Counts placed words from the direction table, so words the generator could not place are
        // not included.
        GridWordNumber = GridGenerateMCroise.positionDirectionMots.Count;
        GridWordFound = 0;
        drawGrid(exist);
    }

    void drawGrid(bool exist)
    {
        letterListView.init(exist);
    }

    /// <summary>
    /// Question IDs not found among the preloaded questions are skipped, which can make the list
    /// shorter than the sequence.
    /// </summary>
    List<wordandclueMCroise> recupMotsGrilleApartirDeSequenceAnimation()
    {
        List<wordandclueMCroise> localList = new List<wordandclueMCroise>();

        if (AnimationAutomate.animationActuellementUtilisee != null)
        {
            for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count; i++)
            {
                QuestionEnLigne inQuestionLiee = QuestionEnLigne.recupQuestionDansListVsID(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i], QuestionEnLigne.listQuestionPreCharge);
                if (inQuestionLiee != null)
                {
                    wordandclueMCroise localWordAndClue = new wordandclueMCroise(inQuestionLiee);
                    localList.Add(localWordAndClue);
                }
            }
        }
        else
        {
            if(InfoPCA.questionEnCreation != null)
            {
                localList.Add(new wordandclueMCroise(InfoPCA.questionEnCreation));
            }
        }

        return localList;
    }

    /// <summary>
    /// The clue number is taken from the clicked label's text and must match a key in
    /// LetterListViewMCroise.wordsInGrid.
    /// </summary>
    public void clicIndex(Text inNumberIndex)
    {
        indexEnCours = inNumberIndex.text;
        affichageQuestionIndexEnCours();
    }

    /// <summary>
    /// Looks up the answer stored for the current clue number, then finds the generator word whose
    /// text, uppercased and stripped of accents, matches it. That word's question becomes the
    /// current question and opens with the letters already revealed for this clue. If the number is
    /// unknown, nothing matches and nothing is shown.
    /// </summary>
    private void affichageQuestionIndexEnCours()
    {
        string tmpSolution = "";

        LetterListViewMCroise.wordsInGrid.TryGetValue(indexEnCours, out tmpSolution);
        for (int i = 0; i < GridGenerateMCroise.words.Count; i++)
        {
            if(tmpSolution == fonctionGeneral.majusculeSansAccents(GridGenerateMCroise.words[i].word))
            {
                FonctionDebug.Log("Question : "+ GridGenerateMCroise.words[i].localQuestion.question[0].texte+ "\nReponse : " + GridGenerateMCroise.words[i].localQuestion.reponses[0].texte);
                QuestionEnLigne.questionActuel = GridGenerateMCroise.words[i].localQuestion;
                List<int> listPointerLettreDecouverte = new List<int>();
                LetterListViewMCroise.dicoPointerLettreDecouverteVsIndex.TryGetValue(indexEnCours, out listPointerLettreDecouverte);
                if (listPointerLettreDecouverte != null)
                {
                    FonctionDebug.Log(listPointerLettreDecouverte.Count.ToString() + " lettres deja decouvertes");
                }
                StartCoroutine(afficherLaQuestionOuverte(listPointerLettreDecouverte));
                return;
            }
        }
    }

    /// <summary>
    /// Shows the panel with a loading popup and resets the answer timing. It renders the question
    /// text and sets up the answer field with revelerLaBonneReponse as its callback. After one
    /// frame it hides the popup, then waits for the question media before recording the load end
    /// time.
    /// </summary>
    IEnumerator afficherLaQuestionOuverte(List<int> inListPointerLettreDecouverte = null)
    {
        ensembleVisibleQuestion.SetActive(true);
        popupChargementQuestion.SetActive(true);
        ReponseDonnee.resetTempData();
        ReponseDonnee.memoTempsLancementQuestion();

        if(QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli,true,true,false,0f,0f,null,true);

        if (QuestionEnLigne.questionActuel.reponses != null && QuestionEnLigne.questionActuel.reponses.Count > 0 && QuestionEnLigne.questionActuel.reponses[0] != null)
        {
            reponseOuverte3Ligne.init(this.revelerLaBonneReponse
                , fonctionGeneral.majusculeSansAccents(QuestionEnLigne.questionActuel.reponses[0].texte), dialog, inListPointerLettreDecouverte);
            // One frame lets the answer field lay itself out before the popup is hidden.
            yield return null;
        }

        popupChargementQuestion.SetActive(false);

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli,true,true,false,0f,0f,null,true));

        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    /// <summary>
    /// Before leaving a clue unanswered, letters revealed by 50/50 are copied into the grid. Then
    /// the pending clue and answer memo are cleared and the scene reloads onto the grid.
    /// </summary>
    public void clicRetour()
    {
        if (AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050.Count > 0)
        {
            string localString = "";
            for (int i = 0; i < AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050.Count; i++)
            {
                localString += AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050[i].ToString() + ",";
            }
            FonctionDebug.Log("Decouvre lettre : " + localString);
            decouvrirMotDansGrille(reponseOuverte3Ligne.bonneReponseMajuscule, AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050);
        }
        indexEnCours = "";
        Score.resetMemoReponse();
        AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050.Clear();
        SceneControllerLauncher.loadByName("QuestionMotsCroises");
    }

    /// <summary>
    /// On confirmation the skip is recorded and the answer is revealed with an empty response,
    /// which revelerLaBonneReponse treats as a pass.
    /// </summary>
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
    /// A correct answer or an empty response (a pass) goes to the anecdote. A wrong answer clears
    /// the memo and stays on this question scene.
    /// </summary>
    public void clicSuivantApresReponse()
    {
        indexEnCours = "";
        if (Score.bonneReponse || Score.reponseTexte == "")
        {
            Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
        }
        else
        {
            Score.resetMemoReponse();
            ChargementEnJeu.resterContinuerSurMemeQuestion("QuestionMotsCroises");
        }
    }

    /// <summary>
    /// Three outcomes. A correct answer reveals the whole word. A wrong typed answer reveals only
    /// the letters uncovered by 50/50. A pass (empty response) reveals every letter in the answer
    /// field and the whole word. Score is updated with the response text in each case, and usage is
    /// reported afterwards.
    /// </summary>
    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        messageApresReponse.SetActive(true);
        boutonRetourQuestion.SetActive(false);
        // Correctness is judged by the answer field's own check, not by comparing strings here.
        if (reponseOuverte3Ligne.isReponseBonne(inReponseDonnee))
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            // The typed response is passed as the word, so the grid lookup relies on it matching
            // the stored answer text.
            decouvrirMotDansGrille(inReponseDonnee);
            Score.majScoreEquipeActuelle(true,0,inReponseDonnee,true);
        }
        else
        {
            // 50/50 letters are applied before scoring so they stay visible on the grid after a
            // wrong answer.
            if (AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050.Count > 0) {
                string localString = "";
                for(int i = 0; i< AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050.Count; i++)
                {
                    localString += AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050[i].ToString()+",";
                }
                FonctionDebug.Log("Decouvre lettre : " + localString);
                decouvrirMotDansGrille(reponseOuverte3Ligne.bonneReponseMajuscule, AffichageQuestionOuverte3lignes.pointersLettresDecouvertesPar5050);
            }
            if (inReponseDonnee!="") {
                texteApresReponse.text = "Dommage\u00A0! La réponse n'est pas \"" + inReponseDonnee + "\".";
                Score.majScoreEquipeActuelle(false, 0, inReponseDonnee, false);
            }
            else
            {
                texteApresReponse.text = "Dommage\u00A0!";
                reponseOuverte3Ligne.decouvreToutLesLettresNonDecouverte(false);
                decouvrirMotDansGrille(reponseOuverte3Ligne.bonneReponseMajuscule);
                Score.majScoreEquipeActuelle(false, 0,"", true);
            }
        }
        StartCoroutine(enregistrementUtilisation());
    }

    /// <summary>
    /// Each call attaches a new reporting component to this object and waits for its report
    /// coroutine.
    /// </summary>
    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur remonterUtilisationAnimationServeur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remonterUtilisationAnimationServeur.remonterUtilisationActuelle());

    }
}
