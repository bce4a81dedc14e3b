/*
 * Builds the 14 by 30 crossword on screen from GridGenerateMCroise.grid and positionDirectionMots,
 * with one template box per cell. init starts a fresh grid: it empties the shared static
 * collections, numbers each word start in row-major order and stores each word under its number in
 * wordsInGrid. dessineGrilleDejaExistante rebuilds the boxes for a grid already in play, keeping
 * wordsInGrid and recording which letters of each word were found. Both then crop the view to the
 * used cells and size those cells to fit. Other classes read the static fields, as
 * LetterBoxMCroise.setNumber does.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class LetterListViewMCroise : MonoBehaviour
{
    public GameObject Button_Template; // Template for each entry in the list.
    public GridLayoutGroup gridLayoutGroup;

    /// <summary>
    /// Maps a word number as text ("1", "2", ...) to the word read after its index cell. Only init
    /// fills it.
    /// </summary>
    public static Dictionary<string, string> wordsInGrid = new Dictionary<string, string>();

    /// <summary>
    /// Offsets count from the word's first letter, not from the index cell.
    /// </summary>
    public static Dictionary<string, List<int>> dicoPointerLettreDecouverteVsIndex = new Dictionary<string, List<int>>(); // ("positionMotDansGrille", liste indexLettreDejaDecouverte) 
    /// <summary>
    /// Indexed by row, then column. After a full build every cell holds a box, which
    /// scaleScrollView relies on.
    /// </summary>
    public static LetterBoxMCroise[,] grid = new LetterBoxMCroise[14, 30]; //14* 30
    public static List<string> listMotsDejaDecouverts = new List<string>();

    public static Vector3 positionGrille;
    public static Vector3 scaleGrille;

    private static float heightScroll = 0.0f, widthScroll = 0.0f, sizeBox = 0.0f;

    public static bool dejaDessine = false;

    void Awake()
    {
        Button_Template.SetActive(false);
    }

    /// <summary>
    /// Reads rightward until column 30, a 0 cell or '\n'. Callers pass x + 1 because letters start
    /// right of the index cell: an index at (2,4) with letters in columns 5 to 8 and 0 in column 9
    /// gives a four-letter word.
    /// </summary>
    string getWordHorizontal(int y, int x)
    {
        string ret = "";
        while (x < 30 && GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
        {
            ret += GridGenerateMCroise.grid[y, x];
            x++;
        }
        return ret;
    }

    /// <summary>
    /// Discovered letters are keyed as "column-row". For a word whose first letter is in column 5,
    /// the entry "7-2" adds offset 2.
    /// </summary>
    List<int> recupListPointerLettresDecouvertesHorizontal(int y, int x)
    {
        int xbase = x;
        List<int> l = new List<int>();
        while (x < 30 && GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
        {
            if (QuestionMotsCroises.listPositionLettreDejaDecouverte.Contains(x + "-" + y))
            {
                FonctionDebug.Log("Lettre " + x + "-" + y + " decouverte");
                FonctionDebug.Log("index " + (x - xbase).ToString() + " ajoute");
                l.Add(x - xbase);
            }
            x++;
        }
        return l;
    }

    /// <summary>
    /// Same scan as getWordHorizontal, but moving downward and stopping at row 14.
    /// </summary>
    string getWordVertical(int y, int x)
    {
        string ret = "";
        while (y < 14 && GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
        {
            ret += GridGenerateMCroise.grid[y, x];
            y++;
        }
        return ret;
    }

    List<int> recupListPointerLettresDecouvertesVertical(int y, int x)
    {
        int ybase = y;
        List<int> l = new List<int>();
        while (y < 14 && GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
        {
            if (QuestionMotsCroises.listPositionLettreDejaDecouverte.Contains(x + "-" + y))
            {
                l.Add(y - ybase);
            }
            y++;
        }
        return l;
    }


    /// <summary>
    /// Scans from the cell after the start in the given direction and returns the cell just before
    /// the first 0 or '\n'. NONE gives null.
    /// </summary>
    PositionMCroise getLastLetter(int y, int x, PositionMCroise.dir direct)
    {
        PositionMCroise lastLetter = null;
        if (direct == PositionMCroise.dir.HORIZONTAL)
        {
            x += 1;
            while (GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
            {
                x += 1;
            }
            lastLetter = new PositionMCroise(y, x - 1);
        }

        else if (direct == PositionMCroise.dir.VERTICAL)
        {
            y += 1;
            while (GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
            {
                y += 1;
            }
            lastLetter = new PositionMCroise(y - 1, x);
        }

        return lastLetter;
    }

    /// <summary>
    /// Walks each word start to its last letter. Starting two cells past the index cell takes the
    /// word to have at least two letters; the walk then steps on while the next cell holds a
    /// letter.
    /// </summary>
    void setBack()
    {
        foreach (KeyValuePair<PositionMCroise, PositionMCroise.dir> entry in GridGenerateMCroise.positionDirectionMots)
        {
            int y, x;
            if (entry.Value == PositionMCroise.dir.HORIZONTAL)
            {
                x = entry.Key.pos_x + 2; //on veut acceder a la derniere lettre
                y = entry.Key.pos_y;

                while (GridGenerateMCroise.grid[y, x + 1] != '\n' && GridGenerateMCroise.grid[y, x + 1] != 0)
                {
                    x += 1;
                }
            }

            else if (entry.Value == PositionMCroise.dir.VERTICAL)
            {
                x = entry.Key.pos_x;
                y = entry.Key.pos_y + 2; //on veut acceder a la derniere lettre


                while (GridGenerateMCroise.grid[y + 1, x] != '\n' && GridGenerateMCroise.grid[y + 1, x] != 0)
                {
                    y += 1;
                }
            }
        }
    }

    void Start()
    {
    }


    /// <summary>
    /// Destroys the box objects but leaves the array references, which the next build overwrites
    /// cell by cell.
    /// </summary>
    public void clearGrid()
    {
        for (int y = 0; y < 14; y++)
        {
            for (int x = 0; x < 30; x++)
            {
                if (grid[y, x] != null)
                {
                    Destroy(grid[y, x].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Also clears QuestionMotsCroises.listPositionLettreDejaDecouverte, so a fresh grid starts
    /// with nothing discovered. dejaDessine is set first, so it is true even if the build stops
    /// early.
    /// </summary>
    public void init(bool exist)
    {
        dejaDessine = true;


        listMotsDejaDecouverts.Clear();
        wordsInGrid.Clear();
        dicoPointerLettreDecouverteVsIndex.Clear();
        QuestionMotsCroises.listPositionLettreDejaDecouverte.Clear();


        if (exist) //si on veut redessiner sans fermer la grille, exist sera true, dans ce cas il faut delete les gameObjects de la scene instancie
        {
            clearGrid();
        }

        // dessineGrilleDejaExistante uses the same row-major numbering, which lets setNumber find
        // each word in wordsInGrid under the same key.
        int number = 1;
        for (int y = 0; y < 14; y++)
        {
            for (int x = 0; x < 30; x++)
            {
                GameObject button = null;
                try
                {
                    button = Instantiate(Button_Template, Button_Template.transform.parent);
                }
                catch (ArgumentException e)
                {
                    FonctionDebug.Log(e.Message);
                    return;
                }

                button.SetActive(true);


                LetterBoxMCroise letterBox = button.GetComponent<LetterBoxMCroise>();

                PositionMCroise pos = new PositionMCroise(y, x);
                bool isBeginWord = false;
                if (GridGenerateMCroise.positionDirectionMots.ContainsKey(pos))
                {
                    letterBox.setType(LetterBoxMCroise.letterType.INDEX);
                    // Here setNumber runs before this number's word is added to the just-cleared
                    // wordsInGrid, so the index is left active and clickable.
                    letterBox.setNumber(number.ToString());
                    if (GridGenerateMCroise.positionDirectionMots[pos] == PositionMCroise.dir.HORIZONTAL)
                    {
                        letterBox.setDirection(LetterBoxMCroise.indexDir.RIGHT);
                        wordsInGrid.Add(number.ToString(), getWordHorizontal(y, x + 1)); //On place le mot dans un dico
                    }
                    else if (GridGenerateMCroise.positionDirectionMots[pos] == PositionMCroise.dir.VERTICAL)
                    {
                        letterBox.setDirection(LetterBoxMCroise.indexDir.BOT);
                        wordsInGrid.Add(number.ToString(), getWordVertical(y + 1, x)); //On place le mot dans un dico
                    }
                    isBeginWord = true;
                    number++;
                }


                // A cell holding a character becomes LETTER even if it was just set up as an
                // index. Only empty cells that start no word become VOID.
                if (GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
                {
                    letterBox.setType(LetterBoxMCroise.letterType.LETTER);
                    letterBox.setText(GridGenerateMCroise.grid[y, x].ToString());
                }
                else
                {
                    if (!isBeginWord)
                    {
                        letterBox.setType(LetterBoxMCroise.letterType.VOID);
                    }
                }

                grid[y, x] = letterBox;
            }
        }

        scaleScrollView();
        setBack();
    }

    /// <summary>
    /// Finds the bounding box of INDEX and LETTER cells, with xMax and yMax made exclusive, and
    /// hides every cell outside it. For example, used columns 3 to 10 give xMin 3, xMax 11 and
    /// width 8, which becomes the layout's column count.
    /// </summary>
    private void scaleScrollView()
    {
        int xMin = 30, xMax = 0, yMin = 14, yMax = 0;
        int x, y;
        //on regarde la longueur de la grille
        //longueur en case
        for (y = 0; y < 14; y++)
        {
            for (x = 0; x < 30; x++)
            {
                if (grid[y, x].type == LetterBoxMCroise.letterType.INDEX || grid[y, x].type == LetterBoxMCroise.letterType.LETTER)
                {
                    if (x < xMin) xMin = x;
                    if (x > xMax) xMax = x;
                    if (y < yMin) yMin = y;
                    if (y > yMax) yMax = y;
                }
            }
        }
        xMax += 1;
        yMax += 1;
        int width = xMax - xMin;
        int height = yMax - yMin;

        for (y = 0; y < 14; y++)
        {
            for (x = 0; x < 30; x++)
            {
                if (x < xMin || x >= xMax || y < yMin || y >= yMax)
                {
                    grid[y, x].gameObject.SetActive(false);
                }
            }
        }

        //appel de la fonction qui calcul longueur Case* longueurCase = taille de la vue
        gridLayoutGroup.constraintCount = width;
        // Cell size comes from the view's RectTransform and the cropped row and column counts.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(gameObject.GetComponent<RectTransform>(), gridLayoutGroup, height, width, true);
    }

    /// <summary>
    /// Neither clears wordsInGrid nor destroys existing boxes. setNumber therefore still finds each
    /// word from the last init and hides indexes of words already found.
    /// </summary>
    public void dessineGrilleDejaExistante()
    {
        dicoPointerLettreDecouverteVsIndex.Clear();

        int number = 1;
        for (int y = 0; y < 14; y++)
        {
            for (int x = 0; x < 30; x++)
            {
                GameObject button = null;
                try
                {
                    button = Instantiate(Button_Template, Button_Template.transform.parent);
                }
                catch (ArgumentException e)
                {
                    FonctionDebug.Log(e.Message);
                    return;
                }
                button.SetActive(true);

                LetterBoxMCroise letterBox = button.GetComponent<LetterBoxMCroise>();
                bool isBeginWord = false;
                PositionMCroise pos = new PositionMCroise(y, x);
                if (GridGenerateMCroise.positionDirectionMots.ContainsKey(pos))
                {
                    letterBox.setType(LetterBoxMCroise.letterType.INDEX);
                    letterBox.setNumber(number.ToString());
                    if (GridGenerateMCroise.positionDirectionMots[pos] == PositionMCroise.dir.HORIZONTAL)
                    {
                        letterBox.setDirection(LetterBoxMCroise.indexDir.RIGHT);
                        dicoPointerLettreDecouverteVsIndex.Add(number.ToString(), recupListPointerLettresDecouvertesHorizontal(y, x + 1));

                    }
                    else if (GridGenerateMCroise.positionDirectionMots[pos] == PositionMCroise.dir.VERTICAL)
                    {
                        letterBox.setDirection(LetterBoxMCroise.indexDir.BOT);
                        dicoPointerLettreDecouverteVsIndex.Add(number.ToString(), recupListPointerLettresDecouvertesVertical(y + 1, x));

                    }
                    isBeginWord = true;
                    number++;
                }

                if (GridGenerateMCroise.grid[y, x] != 0 && GridGenerateMCroise.grid[y, x] != '\n')
                {
                    letterBox.setType(LetterBoxMCroise.letterType.LETTER);
                    letterBox.setText(GridGenerateMCroise.grid[y, x].ToString());
                    // setText hid the uppercase letter, so letters already discovered are shown
                    // again here.
                    if (QuestionMotsCroises.listPositionLettreDejaDecouverte.Contains(x + "-" + y))
                    {
                        letterBox.Letter.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (!isBeginWord)
                    {
                        letterBox.setType(LetterBoxMCroise.letterType.VOID);
                    }
                }

                grid[y, x] = letterBox;
            }
        }

        scaleScrollView();
        setBack();
    }



    void Update()
    {
    }
}
