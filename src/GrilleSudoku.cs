using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class GrilleSudoku
{
    //nombre de fois que le sudoku va cherché à se construire si le sudoku est impossible.
    const int NB_MAX_CONSTRUCTION = 100;

    //niveaux de difficultées possibles
    public const int NIVEAU_FACILE = 0;
    public const int NIVEAU_MOYEN = 1;
    public const int NIVEAU_DIFFICILE = 2;

    //liste qui stock les chiffres placés dans la grille. Ne stock pas les cases mais juste les chiffres, le numéro de la liste correspondant dirctement à la case dans lequel se trouvera le chiffre.
    public static List<int> listChiffrePlace = new List<int>();

    //taille d'une case d'une aire (minigrille)
    public static int largeurCase = 3, hauteurCase = 3;

    //nombre de cases de la grille en longueur et hauteur
    public static int largeurGrille = 9, hauteurGrille = 9;

    //la grille actuelle est incomplette. Il faut essayer autre chose.
    static bool cancelCreation = false;
    //nombre de tentative effectué pour remplir une grille sudoku
    public static int nbConstruction = 1;

    public static int niveauDifficulte = NIVEAU_FACILE;


    public GrilleSudoku()
    {
        // The list is static, so creating any instance clears it for all users.
        listChiffrePlace = new List<int>();
    }

    public static int recupNbChiffre()
    {
        // Gives the grid width in all three levels: 2×2 = 4, 3×2 = 6, 3×3 = 9.
        return largeurCase * hauteurCase;
    }

    public static void construction()
    {
        //avant tout on réinitialise les variables
        if (niveauDifficulte == NIVEAU_FACILE)
        {
            largeurCase = 2; hauteurCase = 2;
            largeurGrille = 4; hauteurGrille = 4;
        }
        else if (niveauDifficulte == NIVEAU_MOYEN)
        {
            largeurCase = 3; hauteurCase = 2;
            largeurGrille = 6; hauteurGrille = 6;
        }
        else
        {
            largeurCase = 3; hauteurCase = 3;
            largeurGrille = 9; hauteurGrille = 9;
        }

        cancelCreation = false;
        listChiffrePlace.Clear();

        for (int numeroLigne = 0; numeroLigne < hauteurGrille && !cancelCreation; numeroLigne++)
        {
            constructionLigne(numeroLigne);
        }

        // A stuck grid is rebuilt from scratch through recursion until the attempt count reaches
        // NB_MAX_CONSTRUCTION.
        if (cancelCreation && nbConstruction < NB_MAX_CONSTRUCTION)
        {
            nbConstruction++;
            construction();
        }
        else
        {
            FonctionDebug.Log("Nb constructions necessaires : " + nbConstruction);
        }
    }

    static void constructionLigne(int inNumeroLigne)
    {
        //on vient créer la liste des chiffres potentiels dans la ligne actuelle. Pour chaque cases vide, on créer une liste des chiffres possibles.
        List<List<int>> chiffresPossibleDansCase = new List<List<int>>();
        for (int colone = 0; colone < largeurGrille; colone++)
        {
            //on vient ajouter une nouvelle liste de chiffre possible dans la case actuelle...
            chiffresPossibleDansCase.Add(new List<int>());
            int numeroCaseDansLigne = colone;
            int numeroCaseDansGrille = getCaseAvecPointer(colone + inNumeroLigne * largeurGrille);

            // Digits run from 0 to largeurGrille - 1, not from 1.
            for (int chiffre = 0; chiffre < largeurGrille; chiffre++)
            {
                // No row check is needed here, because each placed digit is removed from every
                // other candidate list in the row. The column test passes the column number, which
                // isDejaDansColone compares with pointer % largeurGrille.
                if (isDejaDansCase(numeroCaseDansGrille, chiffre) == -1 && isDejaDansColone(numeroCaseDansLigne, chiffre) == -1)
                {
                    chiffresPossibleDansCase[numeroCaseDansLigne].Add(chiffre);
                }
            }
        }

        //on lancer la boucle qui remet une chiffre par case jusqu'à ce qu'on remplisse toute la ligne.
        int nbBoucleControle = 0;
        int[] numeroChiffrePlaceDansCelluleActuel = new int[largeurGrille];
        //par défaut le chiffrePlaceDansCelluleActuel vaut -1 donc on vient initialiser le tableau à -1 partout.
        for (int i = 0; i < numeroChiffrePlaceDansCelluleActuel.Length; i++)
        {
            numeroChiffrePlaceDansCelluleActuel[i] = -1;
        }

        bool isCaseDansLigneRemplie = false;
        // Each pass places at most one digit or cancels, so a row normally ends within
        // largeurGrille passes. The 10000 limit is only a guard.
        while (isCaseDansLigneRemplie == false && nbBoucleControle < 10000 && !cancelCreation)
        {
            //première verif, si une case dans la ligne à une seule possibilité, mettre cette possibilité puis supprimer se chiffre dans les possibilité des autre case. Tant que c'est possible de faire sa, le faire.
            bool isChanged = false;
            for (int numeroCasePossibilite = 0; numeroCasePossibilite < chiffresPossibleDansCase.Count; numeroCasePossibilite++)
            {
                // A placed cell can keep other candidates in its list, so the -1 test stops it
                // from being filled a second time.
                if (chiffresPossibleDansCase[numeroCasePossibilite].Count == 1 && numeroChiffrePlaceDansCelluleActuel[numeroCasePossibilite] == -1)
                {
                    //on récupère le chiffre qui à juste une possibilité.
                    int chiffreAPlacer = chiffresPossibleDansCase[numeroCasePossibilite][0];
                    //on vient placer sa dans la case ciblé.
                    numeroChiffrePlaceDansCelluleActuel[numeroCasePossibilite] = chiffreAPlacer;
                    //on retire ensuite le chiffre dans tous les autres possibilités
                    for (int numeroCase = 0; numeroCase < chiffresPossibleDansCase.Count; numeroCase++)
                    {
                        chiffresPossibleDansCase[numeroCase].Remove(chiffreAPlacer);
                    }

                    isChanged = true;
                    // Restart the scan after every placement, since the removal may have left
                    // another cell with a single candidate.
                    break;
                }
            }

            if (!isChanged)
            {
                //seconde verif, placé un chiffre dans une case dans laquelle c'est possible. La case avec le moins de chiffre possible est prioritaire.
                int numeroCaseAvecMoinsDePossibiliteChiffre = -1;
                // Starts above any possible candidate count, so the first open cell with
                // candidates always wins.
                int nbChiffrePossibleMax = largeurGrille + 1;
                for (int numeroCasePossibilite = 0; numeroCasePossibilite < chiffresPossibleDansCase.Count; numeroCasePossibilite++)
                {
                    // An open cell with no candidates left is skipped here. If every open cell is
                    // in that state, the index stays -1 and the whole grid is cancelled.
                    if (numeroChiffrePlaceDansCelluleActuel[numeroCasePossibilite] == -1 && chiffresPossibleDansCase[numeroCasePossibilite].Count > 0 && chiffresPossibleDansCase[numeroCasePossibilite].Count < nbChiffrePossibleMax)
                    {
                        numeroCaseAvecMoinsDePossibiliteChiffre = numeroCasePossibilite;
                        nbChiffrePossibleMax = chiffresPossibleDansCase[numeroCasePossibilite].Count;
                    }
                }
                if (numeroCaseAvecMoinsDePossibiliteChiffre != -1)
                {
                    //maintenant que sa nous a donné la case avec le moins de chiffre possible, on vient mettre dans sa case un chiffre choisi aléatoirement.
                    if (chiffresPossibleDansCase[numeroCaseAvecMoinsDePossibiliteChiffre].Count > 0)
                    {
                        int chiffreAPlacer = chiffresPossibleDansCase[numeroCaseAvecMoinsDePossibiliteChiffre][UnityEngine.Random.Range(0, chiffresPossibleDansCase[numeroCaseAvecMoinsDePossibiliteChiffre].Count)];

                        numeroChiffrePlaceDansCelluleActuel[numeroCaseAvecMoinsDePossibiliteChiffre] = chiffreAPlacer;
                        //on retire ensuite le chiffre dans tous les autres possibilités
                        for (int numeroCase = 0; numeroCase < chiffresPossibleDansCase.Count; numeroCase++)
                        {
                            chiffresPossibleDansCase[numeroCase].Remove(chiffreAPlacer);
                        }
                    }
                    else
                    {
                        cancelCreation = true;
                    }
                }
                else
                {
                    //impossible de trouver d'autres chiffres pour la ligne. Obligé d'annuler toute la construction du sudoku...
                    FonctionDebug.Log("Impossible de trouver l'emplacement avec le moins de chiffre");
                    cancelCreation = true;
                }
            }

            //condition de fin de boucle. 
            isCaseDansLigneRemplie = true;
            for (int i = 0; i < numeroChiffrePlaceDansCelluleActuel.Length; i++)
            {
                if (numeroChiffrePlaceDansCelluleActuel[i] == -1)
                {
                    isCaseDansLigneRemplie = false;
                }

            }

            //une fois que la ligne est complété, on vient ajouter les chiffres placés dans la liste général.
            if (isCaseDansLigneRemplie || cancelCreation)
            {
                // A cancelled row is still appended, with -1 in the cells it never filled.
                for (int i = 0; i < numeroChiffrePlaceDansCelluleActuel.Length; i++)
                {
                    listChiffrePlace.Add(numeroChiffrePlaceDansCelluleActuel[i]);
                }
            }

            nbBoucleControle++;
        }

        if (nbBoucleControle >= 10000)
        {

            FonctionDebug.Log("Impossible de creer sudoku...");
            for (int i = 0; i < numeroChiffrePlaceDansCelluleActuel.Length; i++)
            {
                FonctionDebug.Log("" + numeroChiffrePlaceDansCelluleActuel[i]);
            }

            cancelCreation = true;
        }
    }



    /// <summary>
    /// Returns the index of the first matching placed digit in the box, or -1 if there is none.
    /// </summary>
    public static int isDejaDansCase(int inPointerCase, int inChiffreAtester)
    {
        for (int numeroChiffre = 0; numeroChiffre < listChiffrePlace.Count; numeroChiffre++)
        {
            if (getCaseAvecPointer(numeroChiffre) == inPointerCase && listChiffrePlace[numeroChiffre] == inChiffreAtester)
            {
                return numeroChiffre;
            }
        }

        return -1;
    }

    public static int getCaseAvecPointer(int inPointer)
    {
        // Maps a row-major pointer to its box index, numbered row by row. For 9×9, pointer 40 (row
        // 4, column 4): 40/9/3*9/3 = 3, plus 40%9/3 = 1, gives box 4. For 6×6 with 3×2 boxes,
        // pointer 20 (row 3, column 2): 20/6/2*6/3 = 2, plus 20%6/3 = 0, gives box 2. Operators
        // run left to right, so the band index is multiplied before dividing by largeurCase.
        return (inPointer / largeurGrille / hauteurCase * largeurGrille / largeurCase) + (inPointer % largeurGrille / largeurCase);
    }

    public static int isDejaDansLigne(int inPointerLigne, int inChiffreAtester)
    {
        for (int numeroChiffre = 0; numeroChiffre < listChiffrePlace.Count; numeroChiffre++)
        {
            if (getLigneVsPointer(numeroChiffre) == inPointerLigne && listChiffrePlace[numeroChiffre] == inChiffreAtester)
            {
                return numeroChiffre;
            }
        }

        return -1;
    }

    public static int getLigneVsPointer(int inPointer)
    {
        // Pointers are row-major. Pointer 40 on a 9×9 grid is row 4, column 4.
        return inPointer / largeurGrille;
    }
    public static int isDejaDansColone(int inPointerColone, int inChiffreAtester)
    {
        for (int numeroChiffre = 0; numeroChiffre < listChiffrePlace.Count; numeroChiffre++)
        {
            if (getColoneVsPointer(numeroChiffre) == inPointerColone && listChiffrePlace[numeroChiffre] == inChiffreAtester)
            {
                return numeroChiffre;
            }
        }

        return -1;
    }

    public static int getColoneVsPointer(int inPointer)
    {
        return inPointer % largeurGrille;
    }

    /// <summary>
    /// Looks for the digit in the given column and returns its pointer, or -1.
    /// </summary>
    public int recupPointerChiffreDansCase(int inChiffre, int inColone)
    {
        for (int numeroChiffre = 0; numeroChiffre < listChiffrePlace.Count; numeroChiffre++)
        {
            if (getColoneVsPointer(numeroChiffre) == inColone && listChiffrePlace[numeroChiffre] == inChiffre)
            {
                return numeroChiffre;
            }
        }

        return -1;
    }

    public static bool peuventEtreEnConflit(int inPointer1, int inPointer2)
    {
        // A cell never conflicts with itself. Otherwise two cells conflict when they share a row,
        // a column or a box.
        return (inPointer1 != inPointer2) && (getLigneVsPointer(inPointer1) == getLigneVsPointer(inPointer2) || getColoneVsPointer(inPointer1) == getColoneVsPointer(inPointer2) || getCaseAvecPointer(inPointer1) == getCaseAvecPointer(inPointer2));
    }
}
