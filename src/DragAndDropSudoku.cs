/*
 * Moves a floating copy of a sudoku digit under the pointer while the player drags one, starting
 * either from a digit element or from a grid cell that holds a choice. The begin and drag handlers
 * do nothing in question-review mode, and finDeDrag always hides the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragAndDropSudoku : MonoBehaviour
{
    public Canvas canvas;
    public AfficheurElementSudoku afficheurElementSudoku;
    public Sudoku scriptSudoku;

    void Awake()
    {
        afficheurElementSudoku.gameObject.SetActive(false);
    }

    void Start() { }
    void Update() { }



    /// <summary>
    /// Only shows the floating digit when the source holds one (not -1), but the joker is reset on
    /// every drag start outside review mode.
    /// </summary>
    public void beginDragElementSudoku(AfficheurElementSudoku inAfficheurElementSudoku)
    {
        FonctionDebug.Log("Begin drag");
        if(!Score.revoirLaQuestion)
        {
            int chiffreChoisi = inAfficheurElementSudoku.localChiffreSudoku;

            if (chiffreChoisi != -1)
            {
                FonctionDebug.Log("Activation chiffre : " + chiffreChoisi.ToString());
                inAfficheurElementSudoku.pointerDown();
                afficheurElementSudoku.gameObject.SetActive(true);
                afficheurElementSudoku.afficheurChiffre.afficherChiffre(chiffreChoisi);
            }

            scriptSudoku.resetJoker();

        }

    }

    /// <summary>
    /// The chosen digit is read only from a hidden cell; a null or revealed cell still reaches
    /// debutDragPieceDansEmplacement, with nothing shown.
    /// </summary>
    public void beginDragEmplacementSudoku(AfficheurEmplacementGrilleSudoku inAfficheurEmplacementGrilleSudoku)
    {
        if(!Score.revoirLaQuestion)
        {
            int chiffreChoisi = -1;
            if (inAfficheurEmplacementGrilleSudoku != null && inAfficheurEmplacementGrilleSudoku.afficheurChiffreChoisi.gameObject.activeSelf)
            {
                chiffreChoisi = inAfficheurEmplacementGrilleSudoku.afficheurChiffreChoisi.recupChoix();
            }
            if (chiffreChoisi != -1)
            {
                afficheurElementSudoku.gameObject.SetActive(true);
                afficheurElementSudoku.afficheurChiffre.afficherChiffre(chiffreChoisi);
            }
            scriptSudoku.debutDragPieceDansEmplacement(inAfficheurEmplacementGrilleSudoku);
        }

    }

    public void drag()
    {
        if(!Score.revoirLaQuestion)
        {
            Vector2 localPoint;
            // Converts the mouse position into the canvas's local space through its camera, then
            // back to world space, so the copy follows the pointer under any canvas scale.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
            afficheurElementSudoku.transform.position = canvas.transform.TransformPoint(localPoint);
        }
    }

    /// <summary>
    /// Not gated by review mode, so a drag begun before review always gets its copy hidden.
    /// </summary>
    public void finDeDrag()
    {
        afficheurElementSudoku.gameObject.SetActive(false);
    }
}
