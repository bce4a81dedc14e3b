/*
 * Moves a single floating copy of a piece under the pointer during drag and drop on the puzzle
 * canvas. A drag from the tray or from a board slot shows the floating display with that piece.
 * Each drag event moves it to the pointer position converted through the canvas. finDeDrag hides
 * it again. The begin and move steps do nothing in review mode. A drag from a slot also tells the
 * question that the slot's piece has been lifted.
 */
using UnityEngine;

public class DragAndDropPiecePuzzle : MonoBehaviour
{
    public Canvas canvas;
    public RectTransform rectTransformTuile;
    public AfficheurEmplacementPuzzle afficheurPiecePuzzleDrag;
    public QuestionPuzzle scriptQuestionPuzzle;

    private void Awake()
    {
        // The floating display stays hidden until a drag starts.
        afficheurPiecePuzzleDrag.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Nothing is shown when the tray entry or its piece is null.
    /// </summary>
    public void beginDragPiecePuzzle(AfficheurPiecePuzzle inAfficheurPiecePuzzle)
    {
        if (!Score.revoirLaQuestion)
        {
            PiecePuzzle localPiecePuzzle = null;
            if (inAfficheurPiecePuzzle != null)
            {
                localPiecePuzzle = inAfficheurPiecePuzzle.localPiecePuzzle;
            }

            if (localPiecePuzzle != null)
            {
                afficheurPiecePuzzleDrag.gameObject.SetActive(true);
                // The piece is drawn at the floating display's own rect size, so the dragged copy
                // matches that display and not the source.
                afficheurPiecePuzzleDrag.afficherPiecePuzzle(localPiecePuzzle, new Vector2(afficheurPiecePuzzleDrag.GetComponent<RectTransform>().rect.width, afficheurPiecePuzzleDrag.GetComponent<RectTransform>().rect.height));
            }
        }
    }

    public void beginDragEmplacementPuzzle(AfficheurEmplacementPuzzle inAfficheurEmplacementPuzzle)
    {
        if (!Score.revoirLaQuestion)
        {
            PiecePuzzle localPiecePuzzle = null;
            if (inAfficheurEmplacementPuzzle != null)
            {
                localPiecePuzzle = inAfficheurEmplacementPuzzle.recupPiecePuzzle();
            }

            if (localPiecePuzzle != null)
            {
                afficheurPiecePuzzleDrag.gameObject.SetActive(true);
                afficheurPiecePuzzleDrag.afficherPiecePuzzle(localPiecePuzzle, new Vector2(afficheurPiecePuzzleDrag.GetComponent<RectTransform>().rect.width, afficheurPiecePuzzleDrag.GetComponent<RectTransform>().rect.height));

            }
            // Called even when the slot is empty or null, so the question is told about every drag
            // started from a slot outside review mode.
            scriptQuestionPuzzle.debutDragPieceDansEmplacement(inAfficheurEmplacementPuzzle);
        }
    }

    public void drag()
    {
        FonctionDebug.Log("On drag");
        if (!Score.revoirLaQuestion)
        {
            Vector2 localPosition;
            // Converts the mouse screen point into the canvas's local space using the canvas
            // camera, then back to world space on the next line. This keeps the piece under the
            // pointer in both camera-space and overlay canvases.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPosition);
            afficheurPiecePuzzleDrag.transform.position = canvas.transform.TransformPoint(localPosition);
            FonctionDebug.Log("Position : " + localPosition.x + " / " + localPosition.y);
        }
    }

    public void finDeDrag()
    {
        // Hiding runs even in review mode, so a floating piece never stays visible after a drag
        // ends.
        afficheurPiecePuzzleDrag.gameObject.SetActive(false);
    }
}
