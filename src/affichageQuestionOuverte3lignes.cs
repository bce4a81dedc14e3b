/*
 * Shows an open answer as a grid of letter cells of at most three rows of sixteen, and lets the
 * player fill the hidden cells from a shared input system. Each frame, Update reads that input and
 * passes it to the typing and backspace methods, which move an edit pointer over the cells. The
 * pointer skips revealed cells and shows the validate button once it passes the last one. Jokers
 * and review mode reveal cells by hiding their cover. The static 50/50 list carries revealed
 * indices from one answer to the next. init must run before anything else, because every other
 * method indexes the cell list it builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script qui gere les reponses ouvertes affiché en 3 lignes
/// </summary>
public class AffichageQuestionOuverte3lignes : MonoBehaviour
{
    /// <summary>
    /// Reference panel whose local position and size are captured in Awake, so that
    /// clicFermerClavier can restore it after clicAfficherClavier has stretched it over
    /// rectTransformReponseOuverteAvecClavier.
    /// </summary>
    public GameObject reponseOuverteAvecLettre;
    private Vector3 positionInitialLettre;
    private float hauteurInitialLettre;
    private float largeurInitialLettre;
    public RectTransform rectTransformReponseOuverteAvecClavier;
    public GameObject supportLettre;
    /// <summary>
    /// Padding cell template, cloned to push letters onto the next row; like the letter template
    /// below, it is hidden in Awake and only its clones are shown.
    /// </summary>
    public GameObject afficheurVide;
    public GameObject afficheurLettre;
    public GameObject boutonJoker5050;
    public RectTransform rectTransformScrollReponseOuverte;
    public GridLayoutGroup gridLayoutGroupReponseOuverte;
    public SystemSaisiPartage systemSaisie;
    public GameObject boutonValider;
    /// <summary>
    /// One entry per displayed answer character, in answer order; every index stored in
    /// pointerLettreEnEdition or in the 50/50 lists refers to this list.
    /// </summary>
    public List<AffichageLettreQuestionOuverte> listLettresAffichees= new List<AffichageLettreQuestionOuverte>();
    /// <summary>
    /// Padding clones only; their count feeds the row calculation at the end of
    /// afficheReponseNonDecouverte.
    /// </summary>
    private List<GameObject> listAfficheurVide = new List<GameObject>();
    public float secondApresAnimationReponse;
    /// <summary>
    /// Compared character for character in isReponseBonne, so the expected answer must already be
    /// uppercase.
    /// </summary>
    public string bonneReponseMajuscule;
    /// <summary>
    /// Together with nbMaxLigne this caps the grid at 16 × 3 = 48 cells; answer characters past
    /// index 47 get no cell.
    /// </summary>
    public const int nbMaxLettreParLigne = 16;
    public const int nbMaxLigne = 3;

    /// <summary>
    /// Index of the cell being typed into; it can equal listLettresAffichees.Count, which means
    /// every hidden cell has been passed.
    /// </summary>
    private int pointerLettreEnEdition;

    /// <summary>
    /// la liste des lettres decouvertes pour ne pas redecouvrir les memes
    /// </summary>
    public static List<int> pointersLettresDecouvertesPar5050= new List<int>();

    /// <summary>
    /// When true, Update discards input while the keyboard panel is hidden, instead of typing into
    /// the cells.
    /// </summary>
    public bool desactiveClavierSiClavierCache;

    /// <summary>
    /// Row and column counts set while the cells are built and used for every later grid cell size
    /// computation.
    /// </summary>
    public int retourNbLigne;
    public int retourNbColone;

    /// <summary>
    /// Receives the player's concatenated answer when clicValider accepts it.
    /// </summary>
    private System.Action<string> actionApresReponse;
    private DialogueModaleLauncher dialog;

    private void Awake()
    {
        afficheurLettre.SetActive(false);
        afficheurVide.SetActive(false);
        systemSaisie.clicFermerClavier();
        // Position and size are read here, before any keyboard scaling, so these stored values
        // describe the closed layout.
        RectTransform rectReferenceTailleLettre = reponseOuverteAvecLettre.GetComponent<RectTransform>();
        positionInitialLettre = rectReferenceTailleLettre.localPosition;
        hauteurInitialLettre = rectReferenceTailleLettre.rect.width;
        largeurInitialLettre = rectReferenceTailleLettre.rect.height;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // In review mode, and when input is ignored for a hidden keyboard, pending commands are
        // reset every frame so that they cannot pile up and be typed later.
        if (!Score.revoirLaQuestion)
        {
            if (!desactiveClavierSiClavierCache || systemSaisie.ensembleVisible.activeSelf)
            {
                // A command is applied and then reset, otherwise the same letter would be typed
                // again on the next frame; the backspace flag is only looked at on frames with no
                // letter.
                if (systemSaisie.recuperationCommande() != "")
                {
                    receptionCommandeLettre(systemSaisie.recuperationCommande());
                    systemSaisie.resetCommande();
                }
                else if (systemSaisie.retourArriereSelectionne)
                {
                    retourEnArriere();
                    systemSaisie.retourArriereSelectionne = false;
                }
                // Enter always calls clicValider, which does nothing until every cell yields a
                // character.
                if (!Score.revoirLaQuestion && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter")))
                {
                    clicValider();
                }
            }
            else
                systemSaisie.resetCommande();
        }
        else
            systemSaisie.resetCommande();
    }

    /// <summary>
    /// Initialise le composant de réponse ouvertes
    /// </summary>
    /// <param name="inActionApresReponse">Action à effectuer apres avoir cliqué sur valide</param>
    /// <param name="inReponseMAJ">la reponse majuscule</param>
    /// <param name="inDialog">Dialog pour affichage joker non utilisable si montré</param>
    /// <param name="listPointerLettreDejaDecouverte">la listes des lettres deja decouverte</param>
    public void init(System.Action<string> inActionApresReponse, string inReponseMAJ, DialogueModaleLauncher inDialog, List<int> listPointerLettreDejaDecouverte = null)
    {
        // The callback and dialog are stored first, because the joker button made visible below
        // can use the dialog as soon as it is clicked.
        dialog = inDialog;
        actionApresReponse = inActionApresReponse;

        // Building the cells must come first, since every reveal call below looks up indices in
        // listLettresAffichees.
        afficheReponseNonDecouverte(inReponseMAJ);
        // In review mode every cell is shown without cursors and the keyboard stays closed.
        if(Score.revoirLaQuestion)
        {
            decouvreToutLesLettresNonDecouverte(false);
            systemSaisie.clicFermerClavier();
        }
        else
        {

            
            // With no 50/50 used in the current multiple set, the shared list is emptied;
            // otherwise the earlier picks are replayed on this new grid.
            if (Score.nbJoker5050multiple==0)
            {
                pointersLettresDecouvertesPar5050.Clear();
            }
            else
            {
                decouvreLesLettresSelectionnees(pointersLettresDecouvertesPar5050);
            }
            // The caller's own list of indices is replayed after the 50/50 list; out-of-range
            // indices are skipped inside decouvreLesLettresSelectionnees.
            if (listPointerLettreDejaDecouverte != null)
            {
                decouvreLesLettresSelectionnees(listPointerLettreDejaDecouverte);
            }
        }
        // The button state depends on how many cells are still hidden, so it is set only after all
        // reveals.
        activDesactivBouton5050();
        // Cell size uses retourNbLigne and retourNbColone, which are only valid once
        // afficheReponseNonDecouverte has run.
        gridLayoutGroupReponseOuverte.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollReponseOuverte, gridLayoutGroupReponseOuverte, retourNbLigne, retourNbColone, true);

        // The validate button stays hidden until allerProchaineLettre moves the pointer past the
        // last cell.
        boutonValider.SetActive(false);
        
    }

    /// <summary>
    /// Met toutes les lettres à la meme taille
    /// </summary>
    /// <returns></returns>
    private IEnumerator mettreToutesLesLettresALaMemeTaille()
    {
        // Waits one frame before reading and resizing the text components of the cells created in
        // the same frame.
        yield return null;
        List<Text> listText = new List<Text>();
        for(int i = 0; i < listLettresAffichees.Count; i++)
        {
            listText.Add(listLettresAffichees[i].afficheLettreReponse);
        }
        FonctionTexte.mettreListeTextAlaMemeTaille(listText, 0);
        // Falls back to 70 when no cell exists; otherwise the size shared after equalising, minus
        // 5, is applied to both texts of every cell.
        int tailleLettre = 70;
        if(listLettresAffichees.Count>0)
        {
            tailleLettre = listLettresAffichees[0].afficheLettreReponse.resizeTextMaxSize - 5;
        }
        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            listLettresAffichees[i].afficheLettreChoisie.resizeTextMaxSize = tailleLettre;
            listLettresAffichees[i].afficheLettreReponse.resizeTextMaxSize = tailleLettre;
        }
    }

    /// <summary>
    /// Affiche la reponse
    /// </summary>
    /// <param name="inReponseMaj">la reponse</param>
    private void afficheReponseNonDecouverte(string inReponseMaj)
    {
        // Counts letters and padding cells placed so far; the third-row padding at the end does
        // not update it.
        int nbLettreParLigneLocal = 0;
        bonneReponseMajuscule = inReponseMaj;
        nettoyageReponseAffichee();
        // Only pointer[0] and pointer[1] are used below, as character indices of the answer at
        // which padding is inserted.
        int[] pointer = fonctionGeneral.calculPointPassageXLigne(inReponseMaj, nbMaxLettreParLigne, nbMaxLigne);

        // Stops at 48 characters, so a longer answer displays only its first 48 characters.
        for (int i = 0; i < inReponseMaj.Length && i<nbMaxLettreParLigne* nbMaxLigne; i++)
        {
            nbLettreParLigneLocal++;
            GameObject newAfficheLettre = Instantiate(afficheurLettre,supportLettre.transform);
            newAfficheLettre.SetActive(true);
            listLettresAffichees.Add(newAfficheLettre.GetComponent<AffichageLettreQuestionOuverte>());
            listLettresAffichees[listLettresAffichees.Count-1].init(""+ inReponseMaj[i]);


            
            // When pointer[1] equals 48, this branch pads up to 32 cells; a 20-letter answer gets
            // 32 − 20 = 12 padding cells after character pointer[0], filling two rows. The loop
            // runs zero times once the answer has 32 or more characters.
            if (i == pointer[0] && pointer[1] == nbMaxLettreParLigne * nbMaxLigne)
            {
                retourNbLigne = 2;
                for (int j = 0; j < ((nbMaxLettreParLigne * (nbMaxLigne - 1)) - inReponseMaj.Length); j++)
                {
                    nbLettreParLigneLocal++;
                    GameObject newAfficheVide = Instantiate(afficheurVide, supportLettre.transform);
                    newAfficheVide.SetActive(true);
                    listAfficheurVide.Add(newAfficheVide);
                }
            }
            else if (i == pointer[0] && pointer[1] != nbMaxLettreParLigne * nbMaxLigne)
            {
                // Pads after pointer[0] with half of the expression; for example, pointer[0] = 10
                // and pointer[1] = 25 give (16 − 10 + 32 − 1 − 25) / 2 = 6 padding cells.
                for (int j = 0; j < ((nbMaxLettreParLigne - pointer[0] + nbMaxLettreParLigne * (nbMaxLigne - 1) - 1 - pointer[1]) / 2); j++)
                {
                    nbLettreParLigneLocal++;
                    GameObject newAfficheVide = Instantiate(afficheurVide, supportLettre.transform);
                    newAfficheVide.SetActive(true);
                    listAfficheurVide.Add(newAfficheVide);
                }
            }


            // Pads after pointer[1] so that the cells placed, plus the letters still to come, fill
            // 48 cells. With 40 letters and the 6 pads above, 26 + 6 = 32 cells are counted at i =
            // 25 and 14 letters remain, so 48 − 32 − 14 = 2 cells are added.
            if (i == pointer[1])
            {
                retourNbLigne = 3;
                FonctionDebug.Log("espace lettre : " + nbLettreParLigneLocal + "\nTailleReponse : " + inReponseMaj.Length + "\nPointerSautLigne : " + pointer[1]);
                for (int j = 0; j < ((nbMaxLettreParLigne * nbMaxLigne) - nbLettreParLigneLocal - (inReponseMaj.Length - 1 - pointer[1])); j++)
                {
                    GameObject newAfficheVide = Instantiate(afficheurVide, supportLettre.transform);
                    newAfficheVide.SetActive(true);
                    listAfficheurVide.Add(newAfficheVide);
                }
            }

        }


        // The retourNbLigne values set in the loop are overwritten here from the total cell count;
        // for example, 40 letters and 8 pads give (8 + 39) / 16 + 1 = 3 rows, and 20 letters with
        // 12 pads give 2.
        retourNbLigne = (listAfficheurVide.Count + inReponseMaj.Length - 1) / nbMaxLettreParLigne + 1;
        // Columns stay at 16 once the answer is longer than a row, so a 9-letter answer gets 9
        // columns.
        if(inReponseMaj.Length > nbMaxLettreParLigne)
        {
            retourNbColone = nbMaxLettreParLigne;
        }
        else
        {
            retourNbColone = inReponseMaj.Length;
        }

        // Runs as a coroutine because the resizing waits one frame.
        StartCoroutine(mettreToutesLesLettresALaMemeTaille());
    }

    /// <summary>
    /// Nettoyer les lettres affichees dans la carte
    /// </summary>
    private void nettoyageReponseAffichee()
    {

        // Destroys the clones of both lists and resets the edit pointer, so a new answer starts
        // from an empty grid at cell 0.
        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            Destroy(listLettresAffichees[i].gameObject);
        }
        listLettresAffichees.Clear();

        for (int i = 0; i < listAfficheurVide.Count; i++)
        {
            Destroy(listAfficheurVide[i]);
        }
        listAfficheurVide.Clear();

        pointerLettreEnEdition = 0;
    }

    /// <summary>
    /// clic pour valider la reponse
    /// </summary>
    public void clicValider()
    {
        // A revealed cell contributes its answer character and a hidden one its typed text, which
        // is empty until filled, so the length reaches the answer length only when every hidden
        // cell holds a letter.
        string reponseJoueur= recupReponseChoisi();
        if(reponseJoueur.Length>= bonneReponseMajuscule.Length)
        {
            // The keyboard is closed and the joker hidden before the callback, so the callback
            // sees the final layout.
            clicFermerClavier();
            boutonJoker5050.SetActive(false);
            actionApresReponse.Invoke(reponseJoueur);
        }
    }

    /// <summary>
    /// Recupere la reponse choisi
    /// </summary>
    /// <returns>La reponse choisi</returns>
    public string recupReponseChoisi()
    {
        string reponseJoueur = "";

        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            reponseJoueur += listLettresAffichees[i].recupLettre();
        }
        return reponseJoueur;
    }

    /// <summary>
    /// Comparer la reponse joueur avec la bonne reponse
    /// </summary>
    /// <param name="inReponseChoisie">la reponse en majuscule du joueur</param>
    /// <returns>vrai si la reponse est bonne</returns>
    public bool isReponseBonne(string inReponseChoisie)
    {
        // Plain string equality, so it is case-sensitive and needs the full uppercase answer.
        return inReponseChoisie == bonneReponseMajuscule;
    }



    /// <summary>
    /// découvrir toutes les lettres
    /// </summary>
    /// <param name="inMarquerLesLettresDecouvertes">affiche le curseur sur les lettres decouvertes</param>
    /// <returns>le nombre de lettres decouvertes</returns>
    public int decouvreToutLesLettresNonDecouverte(bool inMarquerLesLettresDecouvertes= false)
    {
        // Counts only cells that were still hidden; the cursor on each revealed cell follows
        // inMarquerLesLettresDecouvertes.
        int nbLettreDecouverte = 0;
        for(int i = 0; i < listLettresAffichees.Count; i++)
        {
            if(listLettresAffichees[i].cacheLettre.activeSelf)
            {
                listLettresAffichees[i].cacheLettre.SetActive(false) ;
                listLettresAffichees[i].curseur.SetActive(inMarquerLesLettresDecouvertes);
                nbLettreDecouverte++;
            }
        }
        // With nothing left to reveal, the 50/50 joker is hidden.
        boutonJoker5050.SetActive(false);
        return nbLettreDecouverte;
    }
    /// <summary>
    /// Aller à la prochaine lettre
    /// </summary>
    private void allerProchaineLettre()
    {
        // choisiLettre("") returns false on revealed cells, so the loop skips them; on the hidden
        // cell where it stops, it also clears that cell's typed text.
        while (pointerLettreEnEdition < listLettresAffichees.Count && !listLettresAffichees[pointerLettreEnEdition].choisiLettre(""))
        {
            pointerLettreEnEdition++;
        }
        // Outside the range, no cell gets the cursor and the validate button appears instead.
        if(pointerLettreEnEdition < listLettresAffichees.Count)
            listLettresAffichees[pointerLettreEnEdition].afficheCurseur();
        if (pointerLettreEnEdition >= listLettresAffichees.Count)
            boutonValider.SetActive(true);
        else
            boutonValider.SetActive(false);
    }

    /// <summary>
    /// Aller à la lettre d'avant
    /// </summary>
    public void retourEnArriere()
    {
        // Clears the cell under the pointer, if it exists, and steps back one cell before the loop
        // below skips revealed cells.
        if (pointerLettreEnEdition > 0)
        {
            if (pointerLettreEnEdition < listLettresAffichees.Count)
                listLettresAffichees[pointerLettreEnEdition].choisiLettre("");
            pointerLettreEnEdition--;
        }
        // Stops at index 0 or on a hidden cell. For example, with hidden cells 0, 1 and 3 and cell
        // 2 revealed, a pointer at 3 clears cell 3, moves to 2, skips it and stops at 1, so the
        // letter typed in cell 1 is erased.
        while(pointerLettreEnEdition>0 && !listLettresAffichees[pointerLettreEnEdition].choisiLettre(""))
        {
            pointerLettreEnEdition--;
        }
        // Places the cursor and updates the validate button for the cell reached; it does not move
        // the pointer again here, since that cell is already hidden.
        allerProchaineLettre();
    }

    /// <summary>
    /// reception d'une commande
    /// </summary>
    /// <param name="inCommande">la commande, soit une touche soit un retour en arriere</param>
    public void receptionCommandeLettre(string inCommande)
    {
        // Input is ignored once the pointer is past the last cell.
        if (pointerLettreEnEdition < listLettresAffichees.Count)
        {
            // Writes the command into the first hidden cell at or after the pointer; revealed
            // cells refuse it and are skipped.
            while (pointerLettreEnEdition < listLettresAffichees.Count && !listLettresAffichees[pointerLettreEnEdition].choisiLettre(inCommande))
            {
                pointerLettreEnEdition++;
            }
            // Moves past the cell just filled, so that allerProchaineLettre looks for the next
            // hidden one.
            pointerLettreEnEdition++;
            allerProchaineLettre();
        }
    }

    /// <summary>
    /// Efface la proposition du joueur
    /// </summary>
    public void effacerProposition()
    {
        // Each call erases at most one typed letter, and the answer length is at least the number
        // of cells, so this loop reaches the first cell.
        for (int i = 0; i < bonneReponseMajuscule.Length; i++)
        {
            retourEnArriere();
        }
    }

    /// <summary>
    /// Recupere le nombre de mot a decouvrir
    /// </summary>
    /// <returns>le nombre de mot a decouvrir</returns>
    public int nbMotAdecouvir()
    {
        // Counts runs of consecutive hidden cells; hidden, hidden, revealed, hidden gives 2.
        int nbMot = 0;
        bool motEnCours = false;
        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            if (listLettresAffichees[i].cacheLettre.activeSelf && !motEnCours)
            {
                nbMot += 1;
                motEnCours = true;
            }
            else if(!listLettresAffichees[i].cacheLettre.activeSelf & motEnCours)
                motEnCours = false;
        }
        return nbMot;
    }
    /// <summary>
    /// Utiliser le Joker de decouvrir un mot
    /// </summary>
    public void utiliserJokerDecouvrirUnMot()
    {
        int nbmot = nbMotAdecouvir();
        // The integer overload excludes the maximum, so the chosen run is 0 to nbmot − 1; with no
        // hidden cell the loop below changes nothing.
        int motADecouvir = Random.Range(0, nbmot);
        int motParcourue = 0;
        bool motAdecouvertTraite = false;
        bool motEnCoursParcourt = false;
        // With hidden, hidden, revealed, hidden, hidden and run 1 chosen, the first revealed cell
        // ends run 0 and raises motParcourue to 1, then cells 3 and 4 are revealed.
        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            // decouvre la lettre si on est dans le mot a decouvrir VS pas encore montrer
            if (motParcourue == motADecouvir && listLettresAffichees[i].cacheLettre.activeSelf)
            {
                listLettresAffichees[i].cacheLettre.SetActive(false);
                motAdecouvertTraite = true;
            }
            // permet de sortir de la boucle si on a déjà un mot decouvert
            else if (!listLettresAffichees[i].cacheLettre.activeSelf & motAdecouvertTraite)
            {
                // The first revealed cell after the chosen run has been uncovered ends the search.
                break;
            }
            // si on arrive a la fin du mot alors on passe au mot suivant
            else if (motEnCoursParcourt && !listLettresAffichees[i].cacheLettre.activeSelf)
            {
                motParcourue++;
                motEnCoursParcourt = false;
            }
            // si le mot d'avant est deja trouver
            else if (!motEnCoursParcourt && listLettresAffichees[i].cacheLettre.activeSelf)
            {
                motEnCoursParcourt = true;
            }
        }
        // Moves the edit pointer off any cell this joker revealed.
        allerProchaineLettre();
    }

    /// <summary>
    /// Permet de recuperer la liste des lettre a decouvrir
    /// </summary>
    /// <returns>la liste des lettre a decouvrir</returns>
    public List<string> recupLettresAdecouvrir()
    {
        // Returns the answer characters of hidden cells in grid order, with duplicates kept.
        List<string> lettresAdecouvrir = new List<string>();
        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            if (listLettresAffichees[i].cacheLettre.activeSelf)
            {
                lettresAdecouvrir.Add(listLettresAffichees[i].afficheLettreReponse.text);
            }
        }
        return lettresAdecouvrir;
    }

    /// <summary>
    /// decouvrir les lettre a decouvrir
    /// </summary>
    /// <param name="inLettre">la lettre a decouvrir</param>
    /// <param name="inMarqueLettre">affiche le curseur sur les lettres decouvertes</param>
    /// <returns>Le nombre de lettre trouvée</returns>
    public int decouvrirToutesLesLettres(string inLettre, bool inMarqueLettre = true)
    {
        int nbTrouvee = 0;

        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            // Uncovers every hidden cell showing that letter; the count says how many there were.
            if (listLettresAffichees[i].cacheLettre.activeSelf && listLettresAffichees[i].afficheLettreReponse.text.Equals(inLettre))
            {
                listLettresAffichees[i].cacheLettre.SetActive(false);
                if(inMarqueLettre)
                {
                    listLettresAffichees[i].curseur.SetActive(true);
                }
                nbTrouvee++;
            }
            else
            {
                // Every other cell loses its cursor, so only this call's reveals stay marked.
                listLettresAffichees[i].curseur.SetActive(false);
            }
        }
        return nbTrouvee;
    }

    /// <summary>
    /// Clic sur le bouton 50-50
    /// </summary>
    public void clicJoker5050()
    {
        // Score.clicJokerMultiple receives executerJokerMultiple as its callback, together with
        // the dialog stored in init.
        Score.clicJokerMultiple(executerJokerMultiple, dialog);
    }

    /// <summary>
    /// Execute le joker 50/50
    /// </summary>
    private void executerJokerMultiple()
    {
        // The button is recomputed because the reveal may leave one hidden cell or none.
        decouvrirLaMoitieDesLettres();
        activDesactivBouton5050();
    }
    private void activDesactivBouton5050()
    {
        // Hidden by default, shown only outside review mode when at least two cells are still
        // hidden.
        boutonJoker5050.SetActive(false);
        if (!Score.revoirLaQuestion && recupListPointerLettreNonDecouverte().Count > 1)
            boutonJoker5050.SetActive(true);

    }

    /// <summary>
    /// Indices of hidden cells in listLettresAffichees, ascending.
    /// </summary>
    private List<int> recupListPointerLettreNonDecouverte()
    {
        List<int> listPointer= new List<int>();
        for (int i = 0; i < listLettresAffichees.Count; i++)
        {
            if(listLettresAffichees[i].cacheLettre.activeSelf)
            {
                listPointer.Add(i);
            }
        }
        return listPointer;
    }
    /// <summary>
    /// Decouvrit la moitié des lettres
    /// </summary>
    public void decouvrirLaMoitieDesLettres()
    {
        List<int> listPointerLettreQuiReste = recupListPointerLettreNonDecouverte();
        int nbLettreInitial = listPointerLettreQuiReste.Count;
        // Draws random hidden cells until at most half remain; with 7 hidden, 7 / 2 = 3, so 4
        // cells are drawn.
        while (listPointerLettreQuiReste.Count> nbLettreInitial / 2)
        {
            int pointer = UnityEngine.Random.Range(0, listPointerLettreQuiReste.Count);
            // Picks are added to the static list, which keeps them for the next answer while the
            // multiple joker is active.
            pointersLettresDecouvertesPar5050.Add(listPointerLettreQuiReste[pointer]);
            listPointerLettreQuiReste.RemoveAt(pointer);

        }
        // Reveals every index in the static list, including picks from earlier calls.
        decouvreLesLettresSelectionnees(pointersLettresDecouvertesPar5050);
    }
    private void decouvreLesLettresSelectionnees(List<int> inListPointerLettre)
    {
        for (int i = 0; i < inListPointerLettre.Count; i++)
        {
            // Indices come from lists shared across answers of different lengths, so out-of-range
            // ones are skipped.
            if (inListPointerLettre[i] >= 0 && inListPointerLettre[i] < listLettresAffichees.Count)
                listLettresAffichees[inListPointerLettre[i]].cacheLettre.SetActive(false);
        }
    }



    /// <summary>
    /// Affichage du clavier de saisie
    /// </summary>
    public void clicAfficherClavier()
    {
        // Stretches the grid panel over the keyboard layout rectangle and recomputes cell sizes
        // for that area before showing the keyboard.
        FonctionGraphique.scaleObjetSurUnAutre(reponseOuverteAvecLettre, rectTransformReponseOuverteAvecClavier);
        gridLayoutGroupReponseOuverte.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollReponseOuverte, gridLayoutGroupReponseOuverte, retourNbLigne, retourNbColone, true);
        systemSaisie.clicAfficherClavier();
    }

    /// <summary>
    /// Fermer le clavier de saisie
    /// </summary>
    public void clicFermerClavier()
    {
        // Restores the position and size captured in Awake, then recomputes cell sizes for that
        // area.
        FonctionGraphique.scaleObjetAvecPositionLargeurHauteur(reponseOuverteAvecLettre, positionInitialLettre,  hauteurInitialLettre, largeurInitialLettre);
        gridLayoutGroupReponseOuverte.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollReponseOuverte, gridLayoutGroupReponseOuverte, retourNbLigne, retourNbColone, true);
        systemSaisie.clicFermerClavier();
    }
}
