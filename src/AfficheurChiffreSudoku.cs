using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Un symbole de la grille de sudoku : l'image de la question quand la grille est en images, son
/// texte sinon. recupChoix rend le symbole affiche, -1 quand la case est vide.
/// </summary>
public class AfficheurChiffreSudoku : MonoBehaviour
{
    public Text texteChiffre;
    public Image imageChiffre;
    public Sudoku scriptSudoku;

    private int chiffreAffiche = -1;

    void Start()
    {
    }

    void Update()
    {
    }

    public void afficherChiffre(int inChiffre)
    {
        chiffreAffiche = inChiffre;
        updateChiffreImprimable();
    }

    public int recupChoix()
    {
        return chiffreAffiche;
    }

    public void resetChoix()
    {
        chiffreAffiche = -1;
        updateChiffreImprimable();
    }

    /// <summary>
    /// Redessine le symbole avec les listes de symboles actuelles du sudoku (images puis textes).
    /// </summary>
    public void updateChiffreImprimable()
    {
        Sprite sprite = null;
        string texte = "";
        if (chiffreAffiche >= 0)
        {
            if (scriptSudoku != null && scriptSudoku.listSpriteVariable != null && chiffreAffiche < scriptSudoku.listSpriteVariable.Count)
            {
                sprite = scriptSudoku.listSpriteVariable[chiffreAffiche];
            }
            else if (scriptSudoku != null && scriptSudoku.listTexteVariable != null && chiffreAffiche < scriptSudoku.listTexteVariable.Count)
            {
                texte = scriptSudoku.listTexteVariable[chiffreAffiche];
            }
            else
            {
                texte = (chiffreAffiche + 1).ToString();
            }
        }

        texteChiffre.text = texte;
        texteChiffre.gameObject.SetActive(sprite == null);
        if (imageChiffre != null)
        {
            imageChiffre.sprite = sprite;
            imageChiffre.gameObject.SetActive(sprite != null);
        }
    }
}
