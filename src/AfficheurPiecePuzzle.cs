/*
 * A selectable piece in the puzzle tray. init stores a clone of the piece, hides the selection
 * flag and draws the piece at the given size. Pressing the piece asks the question to start a
 * drag. Releasing it shows the stored piece in the enlarged display.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurPiecePuzzle : MonoBehaviour
{
    public Image imageMask;
    public RectTransform rectMask;
    public Image imagePuzzle;
    public GameObject flagSelectionne;

    public ToutesFormesPiecesPuzzle toutesFormesPiecesPuzzle;

    /// <summary>
    /// Public so DragAndDropPiecePuzzle can read the piece when a drag begins from this tray entry.
    /// </summary>
    public PiecePuzzle localPiecePuzzle;
    QuestionPuzzle scriptQuestionPuzzle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(PiecePuzzle inPiecePuzzle, Vector2 inTailleAfficheur, QuestionPuzzle inScriptQuestionPuzzle)
    {
        scriptQuestionPuzzle = inScriptQuestionPuzzle;
        localPiecePuzzle = fonctionGeneral.Clone<PiecePuzzle>(inPiecePuzzle);
        flagSelectionne.SetActive(false);
        PiecePuzzle.majAffichagePiecePuzzle(toutesFormesPiecesPuzzle, inPiecePuzzle, inTailleAfficheur, rectMask, imageMask, imagePuzzle);
    }

    public void pointerDown()
    {
        FonctionDebug.Log("Clic sur piece puzzle");
        scriptQuestionPuzzle.clicDebutDragPiecePuzzle(this);
    }

    public void pointerUp()
    {
        // The enlarged view uses the stored clone, not the piece originally passed to init.
        scriptQuestionPuzzle.affichagePieceEnGrand.afficherPiecePuzzle(localPiecePuzzle);
    }
}
