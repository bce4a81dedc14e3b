using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Un symbole de la palette du sudoku, a glisser (ou a choisir puis poser) sur une case de la
/// grille. flagSelectionne marque le symbole en cours de pose.
/// </summary>
public class AfficheurElementSudoku : MonoBehaviour
{
    public AfficheurChiffreSudoku afficheurChiffre;
    public GameObject flagSelectionne;

    public int localChiffreSudoku = -1;

    private Sudoku scriptSudoku;

    void Awake()
    {
        flagSelectionne.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(int inChiffre, Sudoku inScriptSudoku)
    {
        scriptSudoku = inScriptSudoku;
        localChiffreSudoku = inChiffre;
        afficheurChiffre.scriptSudoku = inScriptSudoku;
        afficheurChiffre.afficherChiffre(inChiffre);
        flagSelectionne.SetActive(false);
    }

    /// <summary>
    /// Choisit ce symbole, seul de la palette ; il est pose par le clic ou le lacher sur une case.
    /// </summary>
    public void pointerDown()
    {
        if (scriptSudoku == null || Score.revoirLaQuestion)
        {
            return;
        }
        for (int i = 0; i < scriptSudoku.listAfficheurElementSudoku.Count; i++)
        {
            scriptSudoku.listAfficheurElementSudoku[i].flagSelectionne.SetActive(false);
        }
        flagSelectionne.SetActive(true);
    }
}
