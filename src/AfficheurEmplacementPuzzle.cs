/*
 * One slot on the puzzle board. It keeps the background piece whose shape it outlines, the piece
 * currently dropped in it, its display size and the owning question. init draws the empty slot as
 * a tinted mask and stores the values that resetPiecePuzzle later reuses, so init must run before
 * any reset. Drops are passed to the question only outside answer review.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurEmplacementPuzzle : MonoBehaviour
{
    public Image imageMask;
    public RectTransform rectMask;
    public Color couleurMask1;
    public Color couleurMask2;
    public Image imagePuzzle;

    public ToutesFormesPiecesPuzzle toutesFormesPiecesPuzzle;

    private PiecePuzzle localPiecePuzzle;
    QuestionPuzzle scriptQuestionPuzzle;

    Vector2 localTailleAfficheur;

    /// <summary>
    /// The piece given to init, which sets the slot's shape and checkerboard colour; it is kept so
    /// a reset can redraw the empty slot.
    /// </summary>
    PiecePuzzle localFondPiecePuzzle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(QuestionPuzzle inQuestionPuzzle, PiecePuzzle inPiecePuzzle, Vector2 inTailleAfficheur)
    {
        scriptQuestionPuzzle = inQuestionPuzzle;
        localTailleAfficheur = inTailleAfficheur;
        localPiecePuzzle = null;
        localFondPiecePuzzle = inPiecePuzzle;
        imagePuzzle.sprite = null;
        imagePuzzle.color = Color.clear;

        PiecePuzzle.majMaskPiecePuzzle(toutesFormesPiecesPuzzle, localFondPiecePuzzle, inTailleAfficheur, rectMask, imageMask);

        // Checkerboard tint: when both offsets are even or both are odd the slot gets
        // couleurMask1, otherwise couleurMask2. For example (0,0) and (1,1) use colour 1, while
        // (1,0) uses colour 2.
        if ((inPiecePuzzle.offsetY%2==0 && inPiecePuzzle.offsetX % 2 == 0)|| (inPiecePuzzle.offsetY % 2 == 1 && inPiecePuzzle.offsetX % 2 == 1))
        {
            imageMask.color = couleurMask1;
        }
        else
        {
            imageMask.color = couleurMask2;
        }
    }

    public void relachementPiecePuzzle()
    { 
        // In review mode drops are ignored, so the board cannot change after answering.
        if(!Score.revoirLaQuestion)
        {
            FonctionDebug.Log("Relachement piece puzzle");
            scriptQuestionPuzzle.relachementPieceSurEmplacementPuzzle(this);
        }
    }

    public void afficherPiecePuzzle(PiecePuzzle inPiecePuzzle, Vector2 inTailleAfficheur)
    {
        // The stored piece is what recupPiecePuzzle returns when a drag starts from this slot;
        // drawing uses the piece passed in.
        localPiecePuzzle = fonctionGeneral.Clone<PiecePuzzle>(inPiecePuzzle);

        PiecePuzzle.majAffichagePiecePuzzle(toutesFormesPiecesPuzzle, inPiecePuzzle, inTailleAfficheur, rectMask, imageMask, imagePuzzle);
    }

    public PiecePuzzle recupPiecePuzzle()
    {
        return localPiecePuzzle;
    }

    /// <summary>
    /// Clears the placed piece, then calls init with the stored question, background piece and size
    /// to redraw the empty tinted mask.
    /// </summary>
    public void resetPiecePuzzle()
    {
        localPiecePuzzle = null;
        imagePuzzle.sprite = null;
        imagePuzzle.color = Color.clear;
        init(scriptQuestionPuzzle, localFondPiecePuzzle, localTailleAfficheur);
    }
}
