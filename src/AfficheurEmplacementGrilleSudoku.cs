/*
 * Represents one cell of the sudoku grid: a correct digit underneath and a "chosen" digit overlay
 * on top, where an active overlay means the cell is still hidden. After the grid calls init,
 * clicks and drops on the cell are passed to the shared Sudoku script, which then writes the
 * player's choice back through modifierChiffreChoisi. The static
 * detectionProchaineChiffreDecouvrable looks at a whole list of these cells to pick the next
 * hidden cell whose digit can be deduced. Revealing a cell means turning its overlay off, so the
 * correct digit shows through.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
public class AfficheurEmplacementGrilleSudoku : MonoBehaviour
{

    #region Variables Prefabs
    /// <summary>
    /// The correct digit is always drawn; the chosen-digit overlay covers it while the cell is
    /// hidden and holds the player's answer.
    /// </summary>
    public AfficheurChiffreSudoku afficheurChiffreCorrect;
    public AfficheurChiffreSudoku afficheurChiffreChoisi;

    public GameObject bordDroite;
    public GameObject bordGauche;
    public GameObject bordHaut;
    public GameObject bordBas;

    public ObjetMiseAuxCouleursGazette scriptCouleurGazette;//changement de couleur des chiffres

    public GameObject afficheSelectionne;
    public GameObject afficheConflit;

    //variables liées à la logique
    public Sudoku scriptQuestionSudoku;    //variables sauvegardant les infos de la question partagé entre afficheurChiffre script
    public Color couleurChiffreDecouvert;
    #endregion
    #region variablesLocales
    /// <summary>
    /// Both stay -1 until init gives the cell its position and solution digit.
    /// </summary>
    int localIndex = -1;
    int localChiffre = -1;
    #endregion
    void Awake()
    {
        afficheSelectionne.SetActive(false);
        afficheConflit.SetActive(false);
        afficheurChiffreChoisi.gameObject.SetActive(false);
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// Shows the solution digit, then turns the overlay on so the cell starts hidden, and draws the
    /// box borders from the new index.
    /// </summary>
    public void init(int inChiffre, int inIndex)
    {
        afficheSelectionne.SetActive(false);

        localChiffre = inChiffre;
        localIndex = inIndex;
        afficheurChiffreCorrect.afficherChiffre(inChiffre);

        cacherChiffre();
        affichageBord();
    }

    public void choixChiffre()
    {
       
    }

    #region Buttons Functions
    /// <summary>
    /// Clicks do nothing on a revealed cell; on a hidden one they clear an existing choice, drop
    /// the selected digit, or select this cell, in that order of priority.
    /// </summary>
    public void clicSurEmplacement()
    {
       
        if (afficheurChiffreChoisi.gameObject.activeSelf)
        {
            if (afficheurChiffreChoisi.recupChoix() != -1)
            {       //si l'emplacement a deja un chiffre
                afficheurChiffreChoisi.resetChoix();
                scriptQuestionSudoku.resetJoker();

            }
            else if (scriptQuestionSudoku.isElementSelectionne())
            { //si on laché un chiffre sur l'emplacement

                relachementElementSudoku();

            }
            else
            {
                // The shared selection is cleared first, and only then does this cell show its own
                // highlight.
                scriptQuestionSudoku.resetEmplacementSelectionne();
                afficheSelectionne.SetActive(true);
            }
        }
    }
    #endregion

    public void updateAffichageChiffre()
    {
        afficheurChiffreCorrect.updateChiffreImprimable();
    }

    /// <summary>
    /// Ignored once the cell is revealed, so a revealed cell never shows a chosen digit.
    /// </summary>
    public void modifierChiffreChoisi(int inChiffre)
    {
        if (afficheurChiffreChoisi.gameObject.activeSelf)
        {
            afficheurChiffreChoisi.afficherChiffre(inChiffre);
        }
    }

    /// <summary>
    /// All four borders are switched off first, so calling this again after the index changes
    /// leaves no stale edges.
    /// </summary>
    private void affichageBord()
    {
        bordDroite.SetActive(false);
        bordGauche.SetActive(false);
        bordHaut.SetActive(false);
        bordBas.SetActive(false);

        // Assuming largeurCase = 3, index 12 gives 12 % 3 = 0 and a left border, and index 14
        // gives 2 and a right border.
        if (localIndex % GrilleSudoku.largeurCase == 0)
        {
            bordGauche.SetActive(true);
        }
        if (localIndex % GrilleSudoku.largeurCase == GrilleSudoku.largeurCase - 1)
        {
            bordDroite.SetActive(true);
        }
        // With hauteurCase = 3, top borders go on rows 0, 3 and 6 and bottom borders on rows 2, 5
        // and 8; only three bands of rows are tested.
        if (GrilleSudoku.getLigneVsPointer(localIndex) == 0 || GrilleSudoku.getLigneVsPointer(localIndex) == GrilleSudoku.hauteurCase || GrilleSudoku.getLigneVsPointer(localIndex) == GrilleSudoku.hauteurCase * 2)
        {
            bordHaut.SetActive(true);
        }
        if (GrilleSudoku.getLigneVsPointer(localIndex) == GrilleSudoku.hauteurCase - 1 || GrilleSudoku.getLigneVsPointer(localIndex) == GrilleSudoku.hauteurCase * 2 - 1 || GrilleSudoku.getLigneVsPointer(localIndex) == GrilleSudoku.hauteurCase * 3 - 1)
        {
            bordBas.SetActive(true);
        }

    }

    #region showHideEmplacement
    /// <summary>
    /// True while the overlay is active, meaning the player still has to find this cell.
    /// </summary>
    public bool isChiffreCache()
    {
        return afficheurChiffreChoisi.gameObject.activeSelf;
    }

    public void cacherChiffre()
    {
        afficheurChiffreChoisi.gameObject.SetActive(true);
    }

    public void decouvrirChiffre()
    {
        afficheurChiffreChoisi.gameObject.SetActive(false);
    }

    /// <summary>
    /// In gazette print mode the revealed digit takes colour 6 of the gazette palette; otherwise it
    /// uses couleurChiffreDecouvert.
    /// </summary>
    public void decouvrirChiffreEtChangerCouleur()
    {
        if (Sudoku.impressionGazette)
        {
            afficheurChiffreCorrect.texteChiffre.color = scriptCouleurGazette.getCouleur(6);

        }
        else
        {
            afficheurChiffreCorrect.texteChiffre.color = couleurChiffreDecouvert;
        }
        afficheurChiffreChoisi.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the list index of a hidden cell whose digit follows from the revealed cells, or -1
    /// if none does. It first tries naked singles (one candidate left), then hidden singles (a
    /// candidate no neighbour shares). With the flag set, only cells whose chosen digit differs
    /// from the correct one are considered.
    /// </summary>
    public static int detectionProchaineChiffreDecouvrable(List<AfficheurEmplacementGrilleSudoku> inListAfficheurChiffreGrille, bool inDecouvrirSeulementSiPasDeBonneReponse = false)
    {
        // Candidate values run from 0 to hauteurCase*largeurCase - 1, e.g. 0 to 8 for 3x3 boxes.
        int indexChiffre = -1; int conteneurGrille = GrilleSudoku.hauteurCase*GrilleSudoku.largeurCase;
        List<int> listConteneurDecouverte = new List<int>();
        for (int i = 0; i < inListAfficheurChiffreGrille.Count; i++)
        {
            if (inListAfficheurChiffreGrille[i].afficheurChiffreChoisi.gameObject.activeSelf)
            {
                if (!inDecouvrirSeulementSiPasDeBonneReponse||inListAfficheurChiffreGrille[i].afficheurChiffreChoisi.recupChoix()!= inListAfficheurChiffreGrille[i].afficheurChiffreCorrect.recupChoix())
                {
                    listConteneurDecouverte.Add(i);
                }
            }
        }
      
        //update de la liste des chiffres possibles
        List<List<int>> listPossibilityDaffichageGrille = new List<List<int>>();
        for (int pointer = 0; pointer < inListAfficheurChiffreGrille.Count; pointer++)
        {
            listPossibilityDaffichageGrille.Add(new List<int>());
            if (listConteneurDecouverte.Contains(pointer))
            {
                // Revealed cells and filtered-out cells keep an empty candidate list, which also
                // keeps them out of the second pass.
                for (int j = 0; j < conteneurGrille; j++)
                {
                    listPossibilityDaffichageGrille[pointer].Add(j);    //ajoute les chiffres possibles à la liste id emplacement
                }

                //compare avec les autres emplacement de la grille
                for (int i = 0; i < listPossibilityDaffichageGrille[pointer].Count; i++)
                {
                    // Check ligne/colone/case
                    int pointerLigne = GrilleSudoku.isDejaDansLigne(GrilleSudoku.getLigneVsPointer(pointer), listPossibilityDaffichageGrille[pointer][i]);
                    int pointerColone = GrilleSudoku.isDejaDansColone(GrilleSudoku.getColoneVsPointer(pointer), listPossibilityDaffichageGrille[pointer][i]);
                    int pointerCase = GrilleSudoku.isDejaDansCase(GrilleSudoku.getCaseAvecPointer(pointer), listPossibilityDaffichageGrille[pointer][i]);
                    // If any lookup returns -1, the error is logged and the candidate is kept,
                    // because the else-if chain never reaches the removal branch.
                    if (pointerLigne == -1)
                    {
                        FonctionDebug.Log("Impossible de trouver le chiffre " + listPossibilityDaffichageGrille[pointer][i].ToString() + " dans la ligne " + GrilleSudoku.getLigneVsPointer(pointer).ToString());
                    }
                    else if (pointerColone == -1)
                    {
                        FonctionDebug.Log("Impossible de trouver le chiffre " + listPossibilityDaffichageGrille[pointer][i].ToString() + " dans la colone " + GrilleSudoku.getColoneVsPointer(pointer).ToString());
                    }
                    else if (pointerCase == -1)
                    {
                        FonctionDebug.Log("Impossible de trouver le chiffre " + listPossibilityDaffichageGrille[pointer][i].ToString() + " dans la case " + GrilleSudoku.getCaseAvecPointer(pointer).ToString());
                    }
                    //supprime la possibiliter si une case découverte de la ligne, colone ou case contient ce chiffre
                    else if (!inListAfficheurChiffreGrille[pointerLigne].afficheurChiffreChoisi.gameObject.activeSelf ||
                        !inListAfficheurChiffreGrille[pointerColone].afficheurChiffreChoisi.gameObject.activeSelf ||
                        !inListAfficheurChiffreGrille[pointerCase].afficheurChiffreChoisi.gameObject.activeSelf)
                    {
                        // A candidate is dropped when a revealed cell in the same row, column or
                        // box already holds it; i-- keeps the loop from skipping the next entry
                        // after RemoveAt.
                        listPossibilityDaffichageGrille[pointer].RemoveAt(i); i--;
                    }
                }

                // The first cell left with a single candidate is returned at once, so cells later
                // in the list are never checked in this pass.
                if (listPossibilityDaffichageGrille[pointer].Count == 1)
                {
                    return pointer; //si il n'y a plus qu'une seule possibilité, alors affiche le chiffre 
                }
            }//fin emplacement est bien une emplacement decouvert
        }


        //boucle pour la seconde methode, utiliser les emplacements gris pour enlever des possibilités dans les listes a chiffre choisi
        bool isListThePossibility = false;
        // Second pass: a candidate of cell i that appears in no other candidate list of its row,
        // column or box can only go in cell i.
        for (int i = 0; i < inListAfficheurChiffreGrille.Count; i++)
        {
            if (inListAfficheurChiffreGrille[i].afficheurChiffreChoisi.gameObject.activeSelf)
            {
                for (int j = 0; j < listPossibilityDaffichageGrille[i].Count; j++)
                {
                    isListThePossibility = false;
                    for (int k = 0; k < inListAfficheurChiffreGrille.Count; k++)
                    {
                        if (i != k)
                        {
                            // A neighbour is any other cell that shares the box, column or row;
                            // its candidate list is empty unless it is a hidden cell still being
                            // considered.
                            if (GrilleSudoku.getCaseAvecPointer(i) == GrilleSudoku.getCaseAvecPointer(k)
                                || GrilleSudoku.getColoneVsPointer(i) == GrilleSudoku.getColoneVsPointer(k)
                                || GrilleSudoku.getLigneVsPointer(i) == GrilleSudoku.getLigneVsPointer(k))
                            {
                                //check si chiffre est dans la liste de l'element
                                if (listPossibilityDaffichageGrille[k].Contains(listPossibilityDaffichageGrille[i][j]))
                                {
                                    isListThePossibility = true;
                                    break;
                                }
                            }
                        }//fin check sur l'indice i
                    }// fin boucle sur les element d'une grille sudoku 
                    // For example, if 4 is a candidate of cell i and no neighbour lists 4, cell i
                    // is returned even if it has other candidates.
                    if (!isListThePossibility)
                    {
                        return i;
                    }
                }

            }

        }


        return indexChiffre;
    }
    #endregion

    /// <summary>
    /// Drops are ignored in question-review mode; otherwise the shared Sudoku script handles
    /// placing the selected digit on this cell.
    /// </summary>
    public void relachementElementSudoku()
    {
        if(!Score.revoirLaQuestion)
        {
            FonctionDebug.Log("Relachement chiffre sudoku");
            scriptQuestionSudoku.relachementElementSurEmplacement(this);
        }
    }

    /// <summary>
    /// Gives -1 for a revealed cell, so only the player's answers on hidden cells are read.
    /// </summary>
    public int recupChiffreChoisi()
    {
      
        if (afficheurChiffreChoisi.gameObject.activeSelf)
        {
            return afficheurChiffreChoisi.recupChoix();
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Unlike recupChiffreChoisi, a revealed cell gives its correct digit, so this reads the digit
    /// currently visible.
    /// </summary>
    public int recupChiffre()
    {
        if (afficheurChiffreChoisi.gameObject.activeSelf)
        {
            return afficheurChiffreChoisi.recupChoix();
        }
        else
        {
            return afficheurChiffreCorrect.recupChoix();
        }
       
    }

}
