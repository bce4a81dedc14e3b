/*
 * Runs a Sudoku scene in Unity: it builds a grid from the static GrilleSudoku data, creates one
 * cell view per placed digit plus marker labels, shows about half of the cells as givens, and lets
 * the player drag palette elements onto hidden cells. Start launches init, which loads the symbols
 * (question blocks, or the digits in test mode), sets the difficulty and calls
 * affichageGrilleSudoku. That method picks the givens and hands off to corrigerTouteLaGrille,
 * which reloads the scene if the step-by-step solver cannot fill the grid from those givens. Drops
 * and the joker recompute conflict flags and test for the end of the game. Finishing, passing and
 * each successful build report usage through enregistrementUtilisation, and a separate path saves
 * four screenshots of the grid for print.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using UnityEngine.Events;
using static GrilleSudoku;

public class Sudoku : MonoBehaviour
{
    public const string nomScene = "Sudoku";
    public GameObject afficheurChiffreSudoku = null;
    public GameObject supportAfficheurChiffreSudoku = null;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public GameObject boutonRepereGrille;
    public GameObject objetRepereGrille;
    /// <summary>
    /// Marker labels created in affichageGrilleSudoku: first recupNbChiffre() header labels, then
    /// one label before each row of cells. updateAffichageRepere fills their text.
    /// </summary>
    List<Text> listRepereGrille = new List<Text>();
    private bool afficherRepere = false;
    /// <summary>
    /// Header label i takes the i-th letter, so column 0 reads A and column 1 reads B.
    /// </summary>
    string repereLettre = "ABCDEFGHIJKLMNOPQRSTUV";
    public GameObject supportAfficheurPicto = null;
    public GameObject afficheurPicto = null;
    /// <summary>
    /// One loaded question block per remaining question. Its sprite or its text becomes one symbol
    /// used for the digits.
    /// </summary>
    private List<AfficheurBlocImageSon> listAfficheurBlocQuestion = new List<AfficheurBlocImageSon>();
    /// <summary>
    /// A block with an image contributes its sprite here. A block without one contributes its plain
    /// text to listTexteVariable instead.
    /// </summary>
    public List<Sprite> listSpriteVariable = null;
    public List<string> listTexteVariable = null;
    public GameObject boutonPasser;
    public GameObject boutonGenererImageSudoku;
    public Text texteJoker;
    public GameObject boutonJoker;
    public Text texteApresReponse;
    public GameObject ensembleTextApresReponse;
    public DialogueModaleLauncher dialog = null;
    public PopupChargement popupChargement;
    [Header("Oblera")]
    public RectTransform emplacementGrilleOblera;
    public GameObject fondOblera;
    public GameObject ensembleAfficheurPictoAtrouver;
    public GameObject afficheurPictoAtrouver;
    public GameObject supportAfficheurPictoAtrouver;
    /// <summary>
    /// Recolours the grid cells. Every cell's SousObjetMiseAuxCouleursGazette is registered in
    /// affichageGrilleSudoku, so a colour switch reaches all of them.
    /// </summary>
    public ObjetMiseAuxCouleursGazette scriptMiseEnCouleursGazette;
    [Header("Affichage Element")]
    public GameObject afficheurElementSudoku = null;
    public GameObject supportAfficheurElementSudoku = null;
    public RectTransform rectTransformScrollElementSudoku = null;
    public GridLayoutGroup gridLayoutGroupElementSudoku = null;
    /// <summary>
    /// Visual that follows a drag. It is sized to one grid cell after layout and hidden again on
    /// release.
    /// </summary>
    public GameObject afficheurElementDrag = null;

    private const string nomDossierGrilleSudoku = "/GrilleSudoku";
    /// <summary>
    /// 0.5 is the share of cells given at the start. It also sets the per-line cap in
    /// tropDeChiffreDejaDecouvert and appears in the screenshot file names as "50pct".
    /// </summary>
    private const float pctChiffreAdecouvrir = 50.0f / 100.0f;

    public DispacheurVersionGraphique dispacheurVersionGraphique;

    /// <summary>
    /// Built in the same order as listChiffrePlace, so index i here is grid pointer i everywhere
    /// else.
    /// </summary>
    public List<AfficheurEmplacementGrilleSudoku> listAfficheurEmplacementChiffreGrille = new List<AfficheurEmplacementGrilleSudoku>();
    /// <summary>
    /// Palette element i stands for digit index i. An element counts as selected while its
    /// flagSelectionne is active.
    /// </summary>
    public List<AfficheurElementSudoku> listAfficheurElementSudoku = new List<AfficheurElementSudoku>();
    /// <summary>
    /// Pointers of the starting givens. reinitialiserLaGrilleDeDepart uses them to restore the
    /// start state after the solver check and after the screenshots. Each entry is added only when
    /// its cell was still hidden, so the list holds no duplicates.
    /// </summary>
    private List<int> listChiffreDecouvertDebase = new List<int>();
    /// <summary>
    /// Added to this GameObject on the first report and reused afterwards.
    /// </summary>
    private RemonterUtilisationAnimationServeur scriptEnregistrement;

    public static GrilleSudoku grilleSudokuActuelle = new GrilleSudoku();

    /// <summary>
    /// Static counter, so successive image generations in one run get distinct file names even
    /// across scene reloads.
    /// </summary>
    private static int numeroGrilleSudoku = 0;
    /// <summary>
    /// While true, init skips the animation and question loading, uses the digits 1..n as symbols
    /// and always builds at difficulty 2.
    /// </summary>
    public static bool enTest = true;
    /// <summary>
    /// Reset on each scene load and set when the print images are requested.
    /// </summary>
    public static bool impressionGazette = false;
    /// <summary>
    /// The templates are hidden so that only their clones, each activated after Instantiate, take
    /// part in the layouts. The image button is first shown only to dev accounts.
    /// </summary>
    private void Awake()
    {
        impressionGazette = false;
        Score.revoirLaQuestion = false;
        afficheurChiffreSudoku.SetActive(false);
        afficheurPictoAtrouver.SetActive(false);
        ensembleAfficheurPictoAtrouver.SetActive(false);
        boutonPasser.SetActive(true);
        fondOblera.SetActive(false);
        afficheurElementSudoku.SetActive(false);
        ensembleTextApresReponse.SetActive(false);
        objetRepereGrille.SetActive(false);

        if (AccesAppli.estDevPelradex())
        {
            boutonGenererImageSudoku.SetActive(true);
        }
        else
        {
            boutonGenererImageSudoku.SetActive(false);
        }

        // Keeps the loading popup up until init removes it with retirerPopupChargement.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }
    void Start()
    {        
        StartCoroutine(init());        
    }
    /// <summary>
    /// True as soon as any palette element has its selection flag active.
    /// </summary>
    public bool isElementSelectionne()
    {
        for(int i=0; i < listAfficheurElementSudoku.Count; i++)
        {
            if(listAfficheurElementSudoku[i].flagSelectionne.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first cell whose selection highlight is active, or -1 when there is none.
    /// </summary>
    public int recupIndexEmplacementSelectionne()
    {
        for(int i=0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            if(listAfficheurEmplacementChiffreGrille[i].afficheSelectionne.activeSelf)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Runs as a coroutine because block loading and layout sizing must wait across frames. The
    /// palette and the joker are set up after the grid on both paths.
    /// </summary>
    IEnumerator init()
    {
        // Resets the construction counter before GrilleSudoku.construction runs.
        GrilleSudoku.nbConstruction = 0;
        if (!enTest)
        {
            //le dispacheur de queRejouer me gere auto la duree sur l'ecran
            if (AnimationAutomate.animationActuellementUtilisee != null)
            {
                // Blocks are loaded one at a time, because each yield waits for that load. The
                // blocks therefore end up in question order.
                for (int i = 0; i < ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count; i++)
                {
                    GameObject afficheurVariable = Instantiate(afficheurPicto, supportAfficheurPicto.transform);
                    listAfficheurBlocQuestion.Add(afficheurVariable.GetComponent<AfficheurBlocImageSon>());
                    yield return StartCoroutine(listAfficheurBlocQuestion[listAfficheurBlocQuestion.Count - 1]
                       .chargeBlocCoroutine(ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].question[0], null, true, true));
                }
                listSpriteVariable.Clear();
                for (int i = 0; i < listAfficheurBlocQuestion.Count; i++)
                {
                    if (listAfficheurBlocQuestion[i].image.sprite != null)
                    {
                        listSpriteVariable.Add(listAfficheurBlocQuestion[i].image.sprite);
                    }
                    else
                    {
                        listTexteVariable.Add(listAfficheurBlocQuestion[i].textSansImage.text);
                    }
                }
            }
            else
            {
                // Without an animation there is nothing to load. The dialog quits the game when
                // closed, and the coroutine stops before any grid is built.
                dialog.Open("Impossible de charger l'animation...", () =>
                {
                    fonctionGeneral.QuitterJeuEnCours();
                });
                yield break;
            }

            Option optionActive = Option.recupOptionVsQuestionActuelle();
            // An option that must be chosen first reloads the current scene through SceneOption
            // instead of building a grid. The code after this if/else still runs.
            if (optionActive != null && optionActive.doitEtreChoisie && !ModeApplication.isNavigation(3))
            {
                SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), optionActive);
            }
            else
            {
                // SudokuFacile maps to difficulty 0, SudokuMoyen to 1, and anything else to 2.
                if (Option.isModeActive((int)Option.modeEnum.SudokuFacile))
                {
                    GrilleSudoku.niveauDifficulte = 0;
                }
                else if (Option.isModeActive((int)Option.modeEnum.SudokuMoyen))
                {
                    FonctionDebug.Log("Lancement mode moyen sudoku");
                    GrilleSudoku.niveauDifficulte = 1;
                }
                else
                {
                    GrilleSudoku.niveauDifficulte = 2;
                }
                GrilleSudoku.construction();
                // StartCoroutine runs affichageGrilleSudoku up to its first yield before
                // returning. The cells and givens therefore already exist when the palette is
                // built below, and the layout sizing and solver check finish on later frames.
                StartCoroutine(affichageGrilleSudoku());
            }

            // This choice overrides the dev-based one made in Awake.
            if (AccesAppli.estAdminPelradex())
            {
                boutonGenererImageSudoku.SetActive(true);
            }
            else
            {
                boutonGenererImageSudoku.SetActive(false);
            }
        }
        else
        {
            listSpriteVariable.Clear();
            boutonGenererImageSudoku.SetActive(true);
            GrilleSudoku.niveauDifficulte = 2;
            GrilleSudoku.construction();
            // In test mode the symbols are plain numbers. For recupNbChiffre() = 9 they are "1" to
            // "9".
            for (int i = 0; i < recupNbChiffre(); i++)
            {
                listTexteVariable.Add((i + 1).ToString());
            }
            yield return StartCoroutine(affichageGrilleSudoku());
        }
        // One palette element per digit, each initialised with its digit index and this scene.
        for (int i = 0; i < recupNbChiffre(); i++)
        {
            GameObject afficheurElementSudokuVariable = Instantiate(afficheurElementSudoku, supportAfficheurElementSudoku.transform);
            afficheurElementSudokuVariable.SetActive(true);
            listAfficheurElementSudoku.Add(afficheurElementSudokuVariable.GetComponent<AfficheurElementSudoku>());
            listAfficheurElementSudoku[listAfficheurElementSudoku.Count - 1].init(i, this);
        }
        gridLayoutGroupElementSudoku.constraintCount = largeurCase;
        // A frame is waited so the layout exists before the cell size is computed from the scroll
        // rectangle.
        yield return null;
        gridLayoutGroupElementSudoku.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollElementSudoku, gridLayoutGroupElementSudoku, recupNbChiffre(), true);
        yield return null;
        // Clears selections, recomputes conflict flags and hides the joker text before the popup
        // is removed.
        resetJoker();
        yield return null;
        yield return null;
        dispacheurVersionGraphique.retirerPopupChargement();
    }   
    private void Update()
    {
    }
    /// <summary>
    /// Labels below recupNbChiffre() are the header and get letters. Later labels get (i % n) + 1.
    /// With n = 9, label 9 reads "1" and label 10 reads "2". The labels are blanked rather than
    /// deactivated, so they keep their layout slots.
    /// </summary>
    private void updateAffichageRepere()
    {
        for(int i=0; i < listRepereGrille.Count; i++)
        {
            if(afficherRepere)
            {
                if(i < recupNbChiffre())
                {
                    listRepereGrille[i].text = repereLettre[i].ToString();
                }
                else
                {
                    listRepereGrille[i].text = ((i % recupNbChiffre())+1).ToString();
                }
            }
            else
            {
                listRepereGrille[i].text = "";
            }
        }        
    }
    IEnumerator affichageGrilleSudoku()
    {
        // The givens list is rebuilt from scratch on each display.
        listChiffreDecouvertDebase.Clear();
        for(int i=0; i < recupNbChiffre(); i++)
        {
            GameObject repereVariable = Instantiate(objetRepereGrille, supportAfficheurChiffreSudoku.transform);
            repereVariable.SetActive(true);
            listRepereGrille.Add(repereVariable.GetComponent<Text>());
        }
        for (int i=0; i < listChiffrePlace.Count; i++)
        {
            // A row marker is inserted before every cell whose pointer is a multiple of
            // recupNbChiffre().
            if(i % recupNbChiffre() == 0)
            {
                GameObject repereVariable = Instantiate(objetRepereGrille, supportAfficheurChiffreSudoku.transform);
                repereVariable.SetActive(true);
                listRepereGrille.Add(repereVariable.GetComponent<Text>());
            }
            GameObject afficheurChiffreSudokuVariable = Instantiate(afficheurChiffreSudoku,supportAfficheurChiffreSudoku.transform);
            afficheurChiffreSudokuVariable.SetActive(true);
            listAfficheurEmplacementChiffreGrille.Add(afficheurChiffreSudokuVariable.GetComponent<AfficheurEmplacementGrilleSudoku>());
            listAfficheurEmplacementChiffreGrille[listAfficheurEmplacementChiffreGrille.Count - 1].init(listChiffrePlace[i],i);
            scriptMiseEnCouleursGazette.listObjetsModifCouleur.Add(afficheurChiffreSudokuVariable.GetComponent<SousObjetMiseAuxCouleursGazette>());
        }
        updateAffichageRepere();
        // Target number of givens, truncated. For 81 cells, 81 × 0.5 = 40.5 becomes 40.
        int nbChiffreADecouvrir = (int)(listAfficheurEmplacementChiffreGrille.Count * pctChiffreAdecouvrir);
        int nbChiffreDejaDecouvert = 0;
        for (int iParLigne= 0; iParLigne < listChiffrePlace.Count; iParLigne++)
        {
            //j'assure le fait qu'il n'y ai pas de carre de 2X2 carre
            if (iParLigne % largeurGrille < largeurGrille-1 && iParLigne < listChiffrePlace.Count - largeurGrille)
            {
                // j walks the cells to the right on the same row and stops when its column wraps
                // to 0. With a width of 9 and iParLigne = 3, j runs from 4 to 8.
                for (int j = iParLigne + 1; j % largeurGrille > iParLigne % largeurGrille; j++)
                {
                    int chiffre1 = listChiffrePlace[iParLigne];
                    int chiffre2 = listChiffrePlace[j];
                    // Each digit is looked up in the other cell's column. The two results share a
                    // row below iParLigne, and the four cells pair up inside two boxes, so the
                    // four corners form a rectangle whose two digits could be swapped without
                    // breaking any row, column or box.
                    int pointerChiffre1DansUnAutreCaseSurLaMemeLigne = grilleSudokuActuelle.recupPointerChiffreDansCase(chiffre1, GrilleSudoku.getColoneVsPointer(j));
                    int pointerChiffre2DansUnAutreCaseSurLaMemeLigne = grilleSudokuActuelle.recupPointerChiffreDansCase(chiffre2, GrilleSudoku.getColoneVsPointer(iParLigne));
                    //si les cases en dessous de ces chiffres sont egalement sur la meme ligne
                    if (GrilleSudoku.getLigneVsPointer(pointerChiffre1DansUnAutreCaseSurLaMemeLigne) ==
                        GrilleSudoku.getLigneVsPointer(pointerChiffre2DansUnAutreCaseSurLaMemeLigne) &&
                        GrilleSudoku.getLigneVsPointer(pointerChiffre1DansUnAutreCaseSurLaMemeLigne) > GrilleSudoku.getLigneVsPointer(iParLigne))
                    {
                        if ((GrilleSudoku.getCaseAvecPointer(iParLigne) == GrilleSudoku.getCaseAvecPointer(j) && GrilleSudoku.getCaseAvecPointer(pointerChiffre1DansUnAutreCaseSurLaMemeLigne) == GrilleSudoku.getCaseAvecPointer(pointerChiffre2DansUnAutreCaseSurLaMemeLigne))
                         || (GrilleSudoku.getCaseAvecPointer(iParLigne) == GrilleSudoku.getCaseAvecPointer(pointerChiffre2DansUnAutreCaseSurLaMemeLigne) && GrilleSudoku.getCaseAvecPointer(j) == GrilleSudoku.getCaseAvecPointer(pointerChiffre1DansUnAutreCaseSurLaMemeLigne)))
                        {
                            // Only a rectangle with all four corners still hidden is open, so one
                            // rectangle reveals at most one corner.
                            if (listAfficheurEmplacementChiffreGrille[iParLigne].isChiffreCache() && 
                                listAfficheurEmplacementChiffreGrille[j].isChiffreCache() && 
                                listAfficheurEmplacementChiffreGrille[pointerChiffre1DansUnAutreCaseSurLaMemeLigne].isChiffreCache() && 
                                listAfficheurEmplacementChiffreGrille[pointerChiffre2DansUnAutreCaseSurLaMemeLigne].isChiffreCache())
                            {
                                // Random.Range with integers excludes the upper bound, so 0 to 3
                                // picks one of the four corners evenly.
                                int choixRandom = Random.Range(0, 4);
                                if (choixRandom == 0)
                                {
                                    listChiffreDecouvertDebase.Add(iParLigne);
                                    listAfficheurEmplacementChiffreGrille[iParLigne].decouvrirChiffre();
                                }
                                else if (choixRandom == 1)
                                {
                                    listChiffreDecouvertDebase.Add(j);
                                    listAfficheurEmplacementChiffreGrille[j].decouvrirChiffre();
                                }
                                else if (choixRandom == 2)
                                {
                                    listChiffreDecouvertDebase.Add(pointerChiffre1DansUnAutreCaseSurLaMemeLigne);
                                    listAfficheurEmplacementChiffreGrille[pointerChiffre1DansUnAutreCaseSurLaMemeLigne].decouvrirChiffre();
                                }
                                else
                                {
                                    listChiffreDecouvertDebase.Add(pointerChiffre2DansUnAutreCaseSurLaMemeLigne);
                                    listAfficheurEmplacementChiffreGrille[pointerChiffre2DansUnAutreCaseSurLaMemeLigne].decouvrirChiffre();
                                }
                                // These reveals count toward the target. If this pass alone
                                // reaches it, the random fill below adds nothing.
                                nbChiffreDejaDecouvert++;
                            }
                        }
                    }
                }
            }
        }

        // The random fill keeps drawing until the target is reached. It accepts a cell only if it
        // is hidden and not refused by tropDeChiffreDejaDecouvert.
        while (nbChiffreDejaDecouvert < nbChiffreADecouvrir) {
            int randomPointer = Random.Range(0, listAfficheurEmplacementChiffreGrille.Count);
            if (listAfficheurEmplacementChiffreGrille[randomPointer].isChiffreCache() && !tropDeChiffreDejaDecouvert(randomPointer))
            {
                listAfficheurEmplacementChiffreGrille[randomPointer].decouvrirChiffre();
                listChiffreDecouvertDebase.Add(randomPointer);
                nbChiffreDejaDecouvert++;
            }
        }
        // One extra column holds the row markers. A width of 9 lays out (9 + 1) × (9 + 1) = 100
        // slots.
        gridLayoutGroup.constraintCount = largeurGrille + 1;
        yield return null;
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup,(largeurGrille + 1) * (largeurGrille + 1), true);
        afficheurElementDrag.GetComponent<RectTransform>().sizeDelta = gridLayoutGroup.cellSize;
        yield return null;
        // Checks whether the chosen givens let the grid be deduced in full.
        StartCoroutine(corrigerTouteLaGrille());
    }
    public void resetEmplacementSelectionne()
    {
        for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            
            listAfficheurEmplacementChiffreGrille[i].afficheSelectionne.SetActive(false);
        }
    }
    /// <summary>
    /// The solver steps are capped at hauteurGrille × largeurGrille. If the givens plus the deduced
    /// cells fall short of every cell, the scene is reloaded for a new grid. For example, 40 givens
    /// plus 30 deduced cells is 70, which is under 81, so the scene reloads.
    /// </summary>
    IEnumerator corrigerTouteLaGrille()
    {
        int nbElementDecouvert = 0;
        while (decouvrirProchainElementGrille() && nbElementDecouvert < hauteurGrille*largeurGrille)
        {
            nbElementDecouvert++;
        }

        if(listChiffreDecouvertDebase.Count + nbElementDecouvert < largeurGrille * hauteurGrille)
        {
            SceneControllerLauncher.loadByName("Sudoku");
            yield break;
        }

        // The solver marked the cells it reached, so the grid is put back to its givens before
        // play. Usage is reported on each successful build.
        reinitialiserLaGrilleDeDepart();
        StartCoroutine(enregistrementUtilisation());
    }
    /// <summary>
    /// Hides every cell, then shows only the starting givens again.
    /// </summary>
    private void reinitialiserLaGrilleDeDepart()
    {
        for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            listAfficheurEmplacementChiffreGrille[i].cacherChiffre();
        }
        for (int i = 0; i < listChiffreDecouvertDebase.Count; i++)
        {
            listAfficheurEmplacementChiffreGrille[listChiffreDecouvertDebase[i]].decouvrirChiffre();
        }
    }
    /// <summary>
    /// Asks detectionProchaineChiffreDecouvrable for the next deducible cell and passes the flag
    /// through. On success it hides that cell's chosen display and highlights the cell. Both the
    /// solver check and the joker use this method.
    /// </summary>
    public bool decouvrirProchainElementGrille(bool inDecouvrirSeulementSiPasDeBonneReponse = false)
    {
        int pointerProchainChiffreDecouvert = AfficheurEmplacementGrilleSudoku.detectionProchaineChiffreDecouvrable(listAfficheurEmplacementChiffreGrille, inDecouvrirSeulementSiPasDeBonneReponse);
        if (pointerProchainChiffreDecouvert != -1)
        {
            listAfficheurEmplacementChiffreGrille[pointerProchainChiffreDecouvert].afficheurChiffreChoisi.gameObject.SetActive(false);
            listAfficheurEmplacementChiffreGrille[pointerProchainChiffreDecouvert].afficheSelectionne.gameObject.SetActive(true);
            return true;
        }
        return false;
    }
    public void clicGenererImageGrilleSudoku()
    {
        impressionGazette = true;
        StartCoroutine(genererImagesSudoku());
    }

    /// <summary>
    /// Switches the screen to print layout and saves four images in turn: the Oblera puzzle, its
    /// solution, the Pelradex puzzle and its solution. A frame is waited before each capture so the
    /// changes are drawn, and after it so the capture finishes before the next change.
    /// </summary>
    IEnumerator genererImagesSudoku()
    {
        if (!Directory.Exists(InfoGeneral.repertoireLauncher + nomDossierGrilleSudoku))
        {
            Directory.CreateDirectory(InfoGeneral.repertoireLauncher + nomDossierGrilleSudoku);
        }
        boutonGenererImageSudoku.SetActive(false);
        fondOblera.SetActive(true);
        boutonPasser.SetActive(false);
        FonctionGraphique.scaleObjetSurUnAutre(rectTransformScroll.gameObject, emplacementGrilleOblera);
        numeroGrilleSudoku++;
        boutonRepereGrille.SetActive(false);
        // The markers are deactivated just below, so they drop out of the layout and the grid
        // needs exactly largeurGrille columns.
        gridLayoutGroup.constraintCount = largeurGrille;
        for (int i = 0; i < listRepereGrille.Count; i++)
        {
            listRepereGrille[i].gameObject.SetActive(false);
        }
        ensembleTextApresReponse.SetActive(false);
        yield return null;
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, listAfficheurEmplacementChiffreGrille.Count, true);
        // The legend reads listSpriteVariable[i] for every digit, so it expects at least
        // recupNbChiffre() sprites.
        if (listSpriteVariable.Count > 0)
        {
            ensembleAfficheurPictoAtrouver.SetActive(true);
            for (int i = 0; i < recupNbChiffre(); i++)
            {
                GameObject afficheurPictoVariable = Instantiate(afficheurPictoAtrouver, supportAfficheurPictoAtrouver.transform);
                afficheurPictoVariable.SetActive(true);
                afficheurPictoVariable.GetComponent<Image>().sprite = listSpriteVariable[i];
            }
        }
        else
        {
            ensembleAfficheurPictoAtrouver.SetActive(false);
        }
        scriptMiseEnCouleursGazette.mettreAuxCouleursOblera();
        yield return null;

        //Impression Oblera Masquée (d'abord codé, ya un bug avec FND_CaptureCamera
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/GrilleSudoku/grilleOblera" + numeroGrilleSudoku.ToString() + "_" + (pctChiffreAdecouvrir * 100).ToString() + "pct.jpg", 1);
        yield return null;        
        // decouvrirGrille also shows its "Dommage" text. That text is hidden again right away so
        // it does not appear in the capture.
        decouvrirGrille();
        ensembleTextApresReponse.SetActive(false);
        yield return null;

        //Oblera Correction
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/GrilleSudoku/grilleOblera" + numeroGrilleSudoku.ToString() + "_" + (pctChiffreAdecouvrir * 100).ToString() + "pctCorrection.jpg", 1);
        yield return null;
        
        //Impression Pelradex à vide
        reinitialiserLaGrilleDeDepart();
        scriptMiseEnCouleursGazette.mettreAuxCouleursGazettePelradex();
        ensembleTextApresReponse.SetActive(false);
        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/GrilleSudoku/grillePelradex" + numeroGrilleSudoku.ToString() + "_" + (pctChiffreAdecouvrir * 100).ToString() + "pct.jpg", 1);
        yield return null;

        //Impression de la correction Pelradex
        decouvrirGrille();
        ensembleTextApresReponse.SetActive(false);
        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/GrilleSudoku/grillePelradex" + numeroGrilleSudoku.ToString() + "_" + (pctChiffreAdecouvrir * 100).ToString() + "pctCorrection.jpg", 1);
        yield return null;
        ensembleTextApresReponse.SetActive(true);
        texteApresReponse.text = "Grille enregistrée !";
    }
    public void clicPasser()
    {
        // Confirming reveals the whole grid. Cancelling only closes the dialog.
        dialog.Open("Êtes-vous sûr de vouloir passer cette grille\u00A0?",
            () =>
            {
                decouvrirGrille();
            },
            "Passer",
            () =>//on ne fait aucun disable
            {
            },
            "Annuler");
    }
    public void clicAfficherRepereGrille()
    {
        afficherRepere = !afficherRepere;
        updateAffichageRepere();
    }
    /// <summary>
    /// Reveals every hidden cell with a colour change and marks the question for review. This
    /// blocks further drags and ends the game, and usage is reported.
    /// </summary>
    private void decouvrirGrille()
    {
        for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            if (listAfficheurEmplacementChiffreGrille[i].isChiffreCache())
            {
                listAfficheurEmplacementChiffreGrille[i].decouvrirChiffreEtChangerCouleur();
            }
        }
        Score.revoirLaQuestion = true;
        boutonPasser.SetActive(false);
        ensembleTextApresReponse.SetActive(true);
        texteApresReponse.text = "Dommage\u00A0!";
        resetJoker();
        StartCoroutine(enregistrementUtilisation());
    }
    public void clicSuivant()
    {
        // Reloading the scene runs init again, so a new grid is built.
        SceneControllerLauncher.loadByName("Sudoku");
    }
    /// <summary>
    /// First clears every player choice that differs from the correct one. Only when there were
    /// none does it reveal the next deducible cell and test for the end. For example, 3 wrong cells
    /// give the plural message with "3".
    /// </summary>
    public void clicBoutonJoker()
    {
        resetJoker();
        texteJoker.gameObject.SetActive(true);
        int nbConflitResolu = 0;
        for(int i=0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            if (listAfficheurEmplacementChiffreGrille[i].afficheurChiffreChoisi.gameObject.activeSelf)
            {
                if (listAfficheurEmplacementChiffreGrille[i].afficheurChiffreChoisi.recupChoix() != -1 && listAfficheurEmplacementChiffreGrille[i].afficheurChiffreChoisi.recupChoix() != listAfficheurEmplacementChiffreGrille[i].afficheurChiffreCorrect.recupChoix())
                {
                    listAfficheurEmplacementChiffreGrille[i].afficheurChiffreChoisi.resetChoix();
                    nbConflitResolu++;
                }
            }
        }
        if(nbConflitResolu > 0)
        {
            affichageConflit();
            if(nbConflitResolu == 1 )
            {
                texteJoker.text = "1 élément était mal placé, il a été retiré.";
            }
            else
            {
                texteJoker.text = nbConflitResolu.ToString() + " éléments étaient mal placés, ils ont été retirés.";
            }
        }
        else
        {
            decouvrirProchainElementGrille(true);
            texteJoker.text = "1 élément vient d'être ajouté à la grille.";
            checkSiFinPartie();
        }
    }
    /// <summary>
    /// Clears cell highlights, recomputes conflict flags and hides the joker text.
    /// </summary>
    public void resetJoker()
    {
        resetEmplacementSelectionne();
        affichageConflit();
        texteJoker.gameObject.SetActive(false);
        texteJoker.text = "";
    }
    private bool tropDeChiffreDejaDecouvert(int inPointerTeste)
    {
        // The cap is the same for rows, columns, boxes and equal digits. With a width of 9,
        // (int)(9 × 0.5) + 1 = 5, so a candidate is refused once six shown cells share any of
        // these with it. The candidate itself is hidden and is never counted.
        int nbChiffreMaxParLigne = (int)(largeurGrille * (pctChiffreAdecouvrir))+1;
        int nbChiffreDejaDecouvertPLigne = 0;
        int nbChiffreDejaDecouvertPColonne = 0;
        int nbChiffreDejaDecouvertPCase = 0;
        int nbChiffreEgalDejaDecouvert = 0;
        for (int j=0; j < listAfficheurEmplacementChiffreGrille.Count; j++)
        {
            if(getLigneVsPointer(inPointerTeste) == getLigneVsPointer(j) && !listAfficheurEmplacementChiffreGrille[j].isChiffreCache())
            {
                nbChiffreDejaDecouvertPLigne++;
                if(nbChiffreDejaDecouvertPLigne > nbChiffreMaxParLigne) {
                    return true;
                }
            }
            if (getColoneVsPointer(inPointerTeste) == getColoneVsPointer(j) && !listAfficheurEmplacementChiffreGrille[j].isChiffreCache())
            {
                nbChiffreDejaDecouvertPColonne++;
                if (nbChiffreDejaDecouvertPColonne > nbChiffreMaxParLigne)
                {
                    return true;
                }
            }
            if(getCaseAvecPointer(inPointerTeste) == getCaseAvecPointer(j) && !listAfficheurEmplacementChiffreGrille[j].isChiffreCache())
            {
                nbChiffreDejaDecouvertPCase++;
                if (nbChiffreDejaDecouvertPCase > nbChiffreMaxParLigne)
                {
                    return true;
                }
            }
            if (!listAfficheurEmplacementChiffreGrille[j].isChiffreCache() && listChiffrePlace[inPointerTeste] == listChiffrePlace[j])
            {
                nbChiffreEgalDejaDecouvert++;
                if(nbChiffreEgalDejaDecouvert > nbChiffreMaxParLigne)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Ignored once the grid is finished or passed. Dragging from a filled cell picks its piece
    /// back up: the matching palette element becomes selected and the cell is emptied.
    /// </summary>
    public void debutDragPieceDansEmplacement(AfficheurEmplacementGrilleSudoku inAfficheurEmplacementGrilleSudoku)
    {
        if (!Score.revoirLaQuestion)
        {
            resetJoker();
            for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
            {
                if (listAfficheurEmplacementChiffreGrille[i].afficheSelectionne.activeSelf)
                {
                    listAfficheurEmplacementChiffreGrille[i].afficheSelectionne.SetActive(false);
                }
            }
            
            int chiffreDejaSelectionne = inAfficheurEmplacementGrilleSudoku.recupChiffreChoisi();
            if (chiffreDejaSelectionne != -1)
            {
                int choixActuel = inAfficheurEmplacementGrilleSudoku.afficheurChiffreChoisi.recupChoix();
                listAfficheurElementSudoku[chiffreDejaSelectionne].flagSelectionne.SetActive(true);
                inAfficheurEmplacementGrilleSudoku.afficheurChiffreChoisi.resetChoix();
            }

        }
    }
    /// <summary>
    /// The old choice is read before anything changes. A selected palette element fills the cell.
    /// Without one, a filled cell is emptied, and an empty cell shows a prompt. Conflicts are then
    /// recomputed before the end test.
    /// </summary>
    public void relachementElementSurEmplacement(AfficheurEmplacementGrilleSudoku inEmplacementPuzzle)
    {
        resetJoker();
        AfficheurElementSudoku elementDragRelache = null;
        int pointerEventuel = -1;
        int ancienChiffreChoisi = inEmplacementPuzzle.recupChiffreChoisi();
        // If several elements were flagged, the last one found wins.
        for (int i = 0; i < listAfficheurElementSudoku.Count; i++)
        {
            if (listAfficheurElementSudoku[i].flagSelectionne.activeSelf)
            {
                pointerEventuel = i;
                elementDragRelache = listAfficheurElementSudoku[i];
            }
        }

        if(pointerEventuel != -1)
        {
            inEmplacementPuzzle.modifierChiffreChoisi(pointerEventuel);
            elementDragRelache.flagSelectionne.SetActive(false);
        }
        else if(ancienChiffreChoisi != -1)
        {
            inEmplacementPuzzle.afficheurChiffreChoisi.resetChoix();
        }
        else
        {
            dialog.Open("Veuillez sélectionner élément gauche.",()=> { }) ;
        }
        affichageConflit();
        checkSiFinPartie();
        afficheurElementDrag.SetActive(false);
    }
    /// <summary>
    /// On completion it hides the joker, shows the congratulation text, blocks further drags and
    /// reports usage.
    /// </summary>
    private void checkSiFinPartie()
    {
        if (grilleSudokuTermine())
        {
            boutonJoker.SetActive(false);
            texteJoker.gameObject.SetActive(false);
            ensembleTextApresReponse.SetActive(true);
            texteApresReponse.text = "Félicitations\u00A0! Vous avez terminé cette grille\u00A0!";
            Score.revoirLaQuestion = true;
            StartCoroutine(enregistrementUtilisation());
        }
    }
    /// <summary>
    /// Cells whose chosen display is inactive are skipped. Every other cell needs a choice and no
    /// conflict flag. This relies on the flags being current, so callers run affichageConflit,
    /// directly or through resetJoker, first.
    /// </summary>
    private bool grilleSudokuTermine()
    {
        for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            if (listAfficheurEmplacementChiffreGrille[i].afficheurChiffreChoisi.gameObject.activeSelf)
            {
                if (listAfficheurEmplacementChiffreGrille[i].afficheurChiffreChoisi.recupChoix() != -1 && !listAfficheurEmplacementChiffreGrille[i].afficheConflit.activeSelf)
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }
        }
        return true;

    }
    /// <summary>
    /// Clears all conflict flags and highlights, then compares every cell that has a player choice
    /// with every cell that peuventEtreEnConflit accepts for it. Both cells of an equal pair are
    /// flagged. With 81 cells this is up to 6561 checks.
    /// </summary>
    private void affichageConflit()
    {
        for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            listAfficheurEmplacementChiffreGrille[i].afficheConflit.SetActive(false);
            listAfficheurEmplacementChiffreGrille[i].afficheSelectionne.gameObject.SetActive(false);
        }
        for (int i = 0; i < listAfficheurEmplacementChiffreGrille.Count; i++)
        {
            if (listAfficheurEmplacementChiffreGrille[i].recupChiffreChoisi() != -1)
            {
                for (int j = 0; j < listAfficheurEmplacementChiffreGrille.Count; j++)
                {
                    if (peuventEtreEnConflit(i, j))
                    {
                        if (listAfficheurEmplacementChiffreGrille[i].recupChiffre() == listAfficheurEmplacementChiffreGrille[j].recupChiffre())
                        {
                            listAfficheurEmplacementChiffreGrille[i].afficheConflit.SetActive(true);
                            listAfficheurEmplacementChiffreGrille[j].afficheConflit.SetActive(true);
                        }

                    }
                }
            }            
        }
    }
    #region AWIWIE

    /// <summary>
    /// Adds the reporting component once, then waits for the current usage to be sent. A grid
    /// reports once when built and again when finished or passed.
    /// </summary>
    IEnumerator enregistrementUtilisation()
    {
        if (scriptEnregistrement == null)
        {
            scriptEnregistrement = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        }
        yield return StartCoroutine(scriptEnregistrement.remonterUtilisationActuelle());
    }
    #endregion
}
