/*
 * Runs the puzzle question scene: it loads the question image, cuts it into pieces, shows the
 * shuffled pieces in one grid and empty slots in another, and lets the player drag pieces into
 * slots. Start may redirect to an option scene. Otherwise initialisation sets the grid size from
 * the active difficulty mode, loads the question media, and builds piece displayers and one slot
 * per piece in PiecePuzzle.listPiecePuzzle order, so index i of each list belongs to piece number
 * i. Selection is carried by each piece displayer's flagSelectionne: dropping on a slot moves the
 * selected piece in, hides its displayer and shows again any piece it replaced. The answer is
 * right when slot i holds piece i; validating, skipping and revealing update the score and report
 * usage to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionPuzzle : MonoBehaviour
{
    public const string nomScene = "QuestionPuzzle";
    public DiffuseurSonAppli diffuseurSonAppli;

    public AfficheurBlocImageSon afficheurQuestion;

    public AffichagePleinEcran affichagePleinEcran;
    public AffichagePiecePuzzleGrand affichagePieceEnGrand;
    public GameObject afficheurPiecePuzzleDrag;
    public GameObject boutonRevoirLimage;
    public Text texteBoutonRevoirLimage;
    public GameObject boutonValider;
    public GameObject messageApresReponse;
    public Text texteApresReponse;

    public DispacheurVersionGraphique dispacheurVersionGraphique;

    private List<AfficheurPiecePuzzle> listAfficheurPiecePuzzle = new List<AfficheurPiecePuzzle>();
    private List<AfficheurEmplacementPuzzle> listAfficheurEmplacementPuzzle = new List<AfficheurEmplacementPuzzle>();
    public GameObject afficheurPiecePuzzle;
    public GameObject supportAfficheurPiecePuzzle;
    public RectTransform rectTransformScrollPiecePuzzle;
    public GridLayoutGroup gridLayoutGroupPiecePuzzle;
    public GameObject afficheurEmplacementPuzzle;
    public GameObject supportAfficheurEmplacementPuzzle;
    public RectTransform rectTransformScrollEmplacementPuzzle;
    public GridLayoutGroup gridLayoutGroupEmplacementPuzzle;

    public ToutesFormesPiecesPuzzle toutesFormesPiecePuzzle;

    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Side length of the grid for each difficulty: 2, 3 and 4 give 4, 9 and 16 pieces, matching
    /// the shape lists picked in initialisation.
    /// </summary>
    public const int NIVEAU_DECOMPOSITION_FACILE = 2;
    public const int NIVEAU_DECOMPOSITION_MOYEN = 3;
    public const int NIVEAU_DECOMPOSITION_DIFFICILE = 4;

    /// <summary>
    /// Static so PiecePuzzle can read the grid size while placing piece images; the value lasts
    /// across scene loads until initialisation sets it again.
    /// </summary>
    public static int nbDecompostionChoisi = NIVEAU_DECOMPOSITION_FACILE;
    public static List<int> listPointerRegionAdesactiver = new List<int>();

    public bool confirmationEnCours;

    void Awake()
    {
        afficheurPiecePuzzle.SetActive(false);
        afficheurEmplacementPuzzle.SetActive(false);
        confirmationEnCours = false;
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        messageApresReponse.SetActive(false);
        boutonValider.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Use this for initialization
    void Start()
    {
        Option localOption = Option.recupOptionVsQuestionActuelle();
        // An option that must be chosen sends the player to the option scene with this scene's
        // name, and no puzzle is built, unless isNavigation(3) is true.
        if (localOption != null && localOption.doitEtreChoisie && !ModeApplication.isNavigation(3)) // Navigation des options
        {
            SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), localOption);
            return;
        }
        // The puzzle is built only when ChargementEnJeu confirms there is a question to show.
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator initialisation()
    {
        // Clears the statics left by an earlier puzzle before the new pieces are made.
        PiecePuzzle.resetDonneesStatics();
        Score.revoirLaQuestion = false;

        if (Option.isModeActive(Option.MODE_FACILE_18_PUZZLE))
        {
            nbDecompostionChoisi = NIVEAU_DECOMPOSITION_FACILE;
            // Each mode points the active shape list at the set for its piece count; with no mode
            // active the grid is 2 but listFormesPiecesPuzzle keeps whatever it already held.
            toutesFormesPiecePuzzle.listFormesPiecesPuzzle = toutesFormesPiecePuzzle.listFormesPiecesPuzzle4pieces;
        }
        else if (Option.isModeActive(Option.MODE_MOYEN_19_PUZZLE))
        {
            nbDecompostionChoisi = NIVEAU_DECOMPOSITION_MOYEN;
            toutesFormesPiecePuzzle.listFormesPiecesPuzzle = toutesFormesPiecePuzzle.listFormesPiecesPuzzle9pieces;
        }
        else if (Option.isModeActive(Option.MODE_DIFFICILE_20_PUZZLE))
        {
            nbDecompostionChoisi = NIVEAU_DECOMPOSITION_DIFFICILE;
            toutesFormesPiecePuzzle.listFormesPiecesPuzzle = toutesFormesPiecePuzzle.listFormesPiecesPuzzle16pieces;
        }
        else
        {
            nbDecompostionChoisi = NIVEAU_DECOMPOSITION_FACILE;
        }

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            // Waits for the first question block to load so that afficheurQuestion.image holds the
            // sprite read just below.
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true));
        }

        // Started without waiting, so usage reporting runs alongside the rest of setup.
        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();

        PiecePuzzle.imagePuzzleAffiche = afficheurQuestion.image.sprite;
        PiecePuzzle.decompositionImageEnPiecePuzzle(PiecePuzzle.imagePuzzleAffiche, nbDecompostionChoisi);

        // Cells are first sized to fit four elements in the scroll view, then adjusted to the
        // image's aspect; the vertical spacing is the cell height times pctDecalageY.
        gridLayoutGroupPiecePuzzle.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollPiecePuzzle, gridLayoutGroupPiecePuzzle, 4, false);
        gridLayoutGroupPiecePuzzle.cellSize = FonctionGraphique.resizeCadrePourPreserveAspectImage(PiecePuzzle.imagePuzzleAffiche, gridLayoutGroupPiecePuzzle.cellSize);
        gridLayoutGroupPiecePuzzle.spacing = new Vector2(0, gridLayoutGroupPiecePuzzle.cellSize.y * toutesFormesPiecePuzzle.pctDecalageY);

        // Displayers are added in piece order, so index i of listAfficheurPiecePuzzle is piece i;
        // lookups by numero further down rely on this.
        for (int localCompt = 0; localCompt < PiecePuzzle.listPiecePuzzle.Count; localCompt++)
        {
            affichagePiecePuzzle(PiecePuzzle.listPiecePuzzle[localCompt]);
        }

        for (int localCompt = 0; localCompt < listAfficheurPiecePuzzle.Count; localCompt++)
        {
            // Moves each displayer in turn to a random sibling index (the int Random.Range
            // excludes the upper bound); this reorders the layout only, never the list.
            listAfficheurPiecePuzzle[localCompt].transform.SetSiblingIndex(UnityEngine.Random.Range(0, listAfficheurPiecePuzzle.Count));
        }


        // The slot grid gets n columns and room for n*n cells, e.g. 9 cells in 3 columns at the
        // medium level; the drag preview takes the same cell size.
        gridLayoutGroupEmplacementPuzzle.constraintCount = nbDecompostionChoisi;
        gridLayoutGroupEmplacementPuzzle.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollEmplacementPuzzle, gridLayoutGroupEmplacementPuzzle, (nbDecompostionChoisi * nbDecompostionChoisi), false);
        gridLayoutGroupEmplacementPuzzle.cellSize = FonctionGraphique.resizeCadrePourPreserveAspectImage(PiecePuzzle.imagePuzzleAffiche, gridLayoutGroupEmplacementPuzzle.cellSize);
        afficheurPiecePuzzleDrag.GetComponent<RectTransform>().sizeDelta = gridLayoutGroupEmplacementPuzzle.cellSize;

        // Slots are created in piece order, so slot i expects piece i, which reponseBonne checks.
        for (int localCompt = 0; localCompt < PiecePuzzle.listPiecePuzzle.Count; localCompt++)
        {
            affichageEmplacementPuzzle(PiecePuzzle.listPiecePuzzle[localCompt], gridLayoutGroupEmplacementPuzzle.cellSize);
        }

        clicVoirImageGrandEcran();
    }

    private void affichagePiecePuzzle(PiecePuzzle inPiecePuzzle)
    {
        GameObject localObjetAfficheurPiecePuzzle = Instantiate(afficheurPiecePuzzle, supportAfficheurPiecePuzzle.transform);
        localObjetAfficheurPiecePuzzle.SetActive(true);
        listAfficheurPiecePuzzle.Add(localObjetAfficheurPiecePuzzle.GetComponent<AfficheurPiecePuzzle>());
        listAfficheurPiecePuzzle[listAfficheurPiecePuzzle.Count - 1].init(inPiecePuzzle, gridLayoutGroupPiecePuzzle.cellSize, this);
    }

    private void affichageEmplacementPuzzle(PiecePuzzle inPiecePuzzle, Vector2 inTailleEmplacement)
    {
        GameObject localObjetAfficheurEmplacementPuzzle = Instantiate(afficheurEmplacementPuzzle, supportAfficheurEmplacementPuzzle.transform);
        localObjetAfficheurEmplacementPuzzle.SetActive(true);
        listAfficheurEmplacementPuzzle.Add(localObjetAfficheurEmplacementPuzzle.GetComponent<AfficheurEmplacementPuzzle>());
        listAfficheurEmplacementPuzzle[listAfficheurEmplacementPuzzle.Count - 1].init(this, inPiecePuzzle, inTailleEmplacement);
    }

    public void clicVoirImageGrandEcran()
    {
        // Shows the first question block full screen, which requires question to hold at least one
        // block.
        affichagePleinEcran.afficherImagePuzzle(QuestionEnLigne.questionActuel.question[0]);
    }

    /// <summary>
    /// Marks only the displayer whose piece number matches and clears the flag on every other, so
    /// at most one is flagged; the drop handler finds the selection through this flag.
    /// </summary>
    public void clicDebutDragPiecePuzzle(AfficheurPiecePuzzle inPiecePuzzle)
    {
        for (int compt = 0; compt < listAfficheurPiecePuzzle.Count; compt++)
        {
            if (listAfficheurPiecePuzzle[compt].localPiecePuzzle.numero == inPiecePuzzle.localPiecePuzzle.numero)
            {
                listAfficheurPiecePuzzle[compt].flagSelectionne.SetActive(true);
            }
            else
            {
                listAfficheurPiecePuzzle[compt].flagSelectionne.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears any selection; then, if the slot holds a piece, empties the slot and shows that
    /// piece's displayer again as selected, so a piece dragged out of a slot becomes the current
    /// selection.
    /// </summary>
    public void debutDragPieceDansEmplacement(AfficheurEmplacementPuzzle inAfficheurEmplacementPuzzle)
    {
        for (int compt = 0; compt < listAfficheurPiecePuzzle.Count; compt++)
        {
            if (listAfficheurPiecePuzzle[compt].gameObject.activeSelf && listAfficheurPiecePuzzle[compt].flagSelectionne.activeSelf)
            {
                listAfficheurPiecePuzzle[compt].flagSelectionne.SetActive(false);
            }
        }
        PiecePuzzle localPiecePuzzle = inAfficheurEmplacementPuzzle.recupPiecePuzzle();
        if (localPiecePuzzle != null)
        {
            inAfficheurEmplacementPuzzle.resetPiecePuzzle();
            // Indexed by numero, which relies on list order matching piece numbers.
            listAfficheurPiecePuzzle[localPiecePuzzle.numero].gameObject.SetActive(true);
            listAfficheurPiecePuzzle[localPiecePuzzle.numero].flagSelectionne.SetActive(true);
        }
    }

    public void relachementPieceSurEmplacementPuzzle(AfficheurEmplacementPuzzle inEmplacementPuzzle)
    {
        AfficheurPiecePuzzle localAfficheurPiecePuzzle = null;
        // Read before the drop so the piece that was in the slot can be returned to the piece
        // grid.
        PiecePuzzle localPiecePuzzleAvant = inEmplacementPuzzle.recupPiecePuzzle();

        for (int compt = 0; compt < listAfficheurPiecePuzzle.Count; compt++)
        {
            // Only visible displayers count, since placed pieces are hidden; if several were
            // flagged, the last one found would win.
            if (listAfficheurPiecePuzzle[compt].gameObject.activeSelf && listAfficheurPiecePuzzle[compt].flagSelectionne.activeSelf)
            {
                localAfficheurPiecePuzzle = listAfficheurPiecePuzzle[compt];
            }
        }

        // A selected piece replaces the slot's content and the old piece reappears in the grid;
        // with no selection, an occupied slot is emptied and its piece returned, and an empty slot
        // brings up a prompt.
        if (localAfficheurPiecePuzzle != null)
        {
            if (localPiecePuzzleAvant != null)
            {
                listAfficheurPiecePuzzle[localPiecePuzzleAvant.numero].gameObject.SetActive(true);
            }
            inEmplacementPuzzle.afficherPiecePuzzle(localAfficheurPiecePuzzle.localPiecePuzzle, gridLayoutGroupEmplacementPuzzle.cellSize);
            localAfficheurPiecePuzzle.flagSelectionne.SetActive(false);
            localAfficheurPiecePuzzle.gameObject.SetActive(false);
        }
        else
        {
            if (localPiecePuzzleAvant != null)
            {
                inEmplacementPuzzle.resetPiecePuzzle();
                listAfficheurPiecePuzzle[localPiecePuzzleAvant.numero].gameObject.SetActive(true);
            }
            else
            {
                dialog.Open("Veuillez sélectionner une pièce puzzle.", () => {});
            }
        }
        // The validate button shows only once every slot holds a piece.
        if (puzzleTermine())
        {
            boutonValider.SetActive(true);
        }
        else
        {
            boutonValider.SetActive(false);
        }
        // The drag preview is hidden after every drop, in each case.
        afficheurPiecePuzzleDrag.SetActive(false);
    }

    public void clicPasserQuestion()
    {

        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous allez révéler la bonne réponse.",    
            () => // oui
        {
            // Skipping counts as a wrong answer for the current team before the solution is shown.
            Score.majScoreEquipeActuelle(false, 0, "", true);
            revelerLaBonneReponse();
        },
           "Oui", () => // non
        {
           },
            "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    public void clicRententerPuzzle()
    {
        SceneControllerLauncher.loadByName("QuestionPuzzle");
    }

    /// <summary>
    /// The score changes only when every slot is filled; usage is reported in either case.
    /// </summary>
    public void clicValiderReponse()
    {
        if (puzzleTermine())
        {
            messageApresReponse.SetActive(true);
            // reponseBonne runs only after puzzleTermine is true, so no slot is empty when it
            // reads numero.
            if (reponseBonne())
            {
                texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
                Score.majScoreEquipeActuelle(true, 0, "", true);
            }
            else
            {
                texteApresReponse.text = "Dommage\u00A0! Ce n'est pas la bonne réponse\u00A0!";
                Score.majScoreEquipeActuelle(false, 0, "", true);
            }
        }

        StartCoroutine(enregistrementUtilisation());
    }

    public void clicVoirLaBonneReponse()
    {
        revelerLaBonneReponse();
    }

    private void revelerLaBonneReponse()
    {
        // A result message already shown by validation is kept; the default text is set only when
        // none is showing.
        if (!messageApresReponse.activeSelf)
        {
            messageApresReponse.SetActive(true);
            texteApresReponse.text = "Dommage\u00A0!";
        }

        // Puts piece i in slot i, the solved layout, without touching the piece grid.
        for (int compt = 0; compt < listAfficheurEmplacementPuzzle.Count; compt++)
        {
            if (compt < PiecePuzzle.listPiecePuzzle.Count)
            {
                listAfficheurEmplacementPuzzle[compt].afficherPiecePuzzle(PiecePuzzle.listPiecePuzzle[compt], gridLayoutGroupEmplacementPuzzle.cellSize);
            }
        }

        StartCoroutine(enregistrementUtilisation());
    }

    /// <summary>
    /// Returns false at the first empty slot; with no slots at all it returns true.
    /// </summary>
    private bool puzzleTermine()
    {
        for (int compt = 0; compt < listAfficheurEmplacementPuzzle.Count; compt++)
        {
            if (listAfficheurEmplacementPuzzle[compt].recupPiecePuzzle() == null)
            {
                return false;
            }
        }
        return true;
    }

    private bool reponseBonne()
    {
        // With n = 2, slots holding pieces 0, 1, 3, 2 fail at slot 2 because numero 3 is not 2.
        for (int compt = 0; compt < listAfficheurEmplacementPuzzle.Count; compt++)
        {
            if (listAfficheurEmplacementPuzzle[compt].recupPiecePuzzle().numero != compt)
            {
                return false;
            }
        }
        return true;
    }

    IEnumerator enregistrementUtilisation()
    {
        // Each call adds a new RemonterUtilisationAnimationServeur component to this object, so
        // each report gets its own component.
        RemonterUtilisationAnimationServeur localRemonterUtilisation = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(localRemonterUtilisation.remonterUtilisationActuelle());
    }
}
