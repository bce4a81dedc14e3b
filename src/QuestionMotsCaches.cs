/*
 * Runs a word-search puzzle scene: it picks a question (or a fixed word list when enTest is set),
 * draws up to a difficulty-dependent number of words that fit the grid, and hides them left to
 * right or top to bottom in a square grid of random letters. Start chooses the difficulty and the
 * question, then affichageDeLaQuestion calls recupMotsAutiliser and creationGrilleLettre before it
 * instantiates one display per kept word and per cell, because the displays depend on which words
 * were actually placed. The grid is a flat row-major list of one-letter strings, with index = row
 * × side + column, and placement, selection checking and the joker all read it that way. Player
 * clicks are checked by clicLettreGrille, and a match, the joker or passing all lead to the same
 * end-of-grid handling. A print path rearranges the screen and captures screenshots of the grid in
 * two colour styles, each with and without the answers.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class QuestionMotsCaches : MonoBehaviour
{
    /// <summary>
    /// Same text as the literal scene name that clicSurSuivant reloads.
    /// </summary>
    public const string nomScene = "QuestionMotsCaches";
    public GameObject labelJeuImprimer;
    /// <summary>
    /// One display per kept word, created in the same order as listMotsActuelUtilises, so an index
    /// in one list addresses the same word in the other; clicLettreGrille, the joker and the end
    /// check all rely on this alignment.
    /// </summary>
    private List<AfficheurMotMotsCaches> listAfficheurMots = new List<AfficheurMotMotsCaches>();
    public Text affichageThematique;
    public GameObject afficheurMotAtrouver;
    public GameObject supportAfficheurMotAtrouver;
    public RectTransform rectTransformScrollMotAtrouver;
    public GridLayoutGroup gridLayoutGroupMotAtrouver;

    public GameObject boutonRepereGrille;
    public GameObject objetRepereGrille;
    /// <summary>
    /// Reference labels: the first side entries are column headers, then one label per grid row, in
    /// the order affichageDeLaQuestion creates them; updateAffichageRepere labels them by that
    /// position.
    /// </summary>
    private List<Text> listRepereGrille = new List<Text>();
    /// <summary>
    /// Column header letters, indexed by column; its 22 characters cover the largest grid side of
    /// 12.
    /// </summary>
    private string repereLettre = "ABCDEFGHIJKLMNOPQRSTUV";
    /// <summary>
    /// Toggled by clicAfficherRepereGrille; false leaves every reference label blank.
    /// </summary>
    private bool afficherRepere = false;
    public GameObject afficheurLettre;
    public GameObject supportAfficheurLettre;
    public RectTransform rectTransformScrollGrilleLettre;
    public GridLayoutGroup gridLayoutGroupGrilleLettre;
    /// <summary>
    /// One display per grid cell, at the same index as listStringLettresGrille.
    /// </summary>
    private List<AfficheurLettreMotsCaches> listAfficheurLettre = new List<AfficheurLettreMotsCaches>();
    /// <summary>
    /// Side × side, set by creationGrilleLettre; it bounds the start-index searches and their
    /// attempt count.
    /// </summary>
    private int nbLettreAafficher;
    /// <summary>
    /// Index 0 to 2 into the two tables below. It is static, so it keeps its value across scene
    /// reloads, and Start overwrites it only when one of the three difficulty modes is active.
    /// </summary>
    public static int niveauDifficulteChoisi = 0;
    /// <summary>
    /// Target word count per difficulty; fewer words are used when the question lacks enough
    /// distinct, non-empty words that fit, or when a word cannot be placed.
    /// </summary>
    public static int[] nbMotsVsNiveauDifficulte = { 2, 5, 8 };
    /// <summary>
    /// Grid side per difficulty; a word longer than the side is never kept. Example: difficulty 1
    /// gives an 8 × 8 grid of 64 cells.
    /// </summary>
    public static int[] tailleGrilleVsNiveauDifficulte = { 5, 8, 12 };


    public GameObject ensemblePasserAquestionSuivante;
    public Text texteApresQuestion;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public DialogueModaleLauncher dialog;
    public GameObject fondSpecialImpression;

    private QuestionEnLigne questionAafficher;

    /// <summary>
    /// Separator between the words in the question text.
    /// </summary>
    private const string separationMots = "/";
    /// <summary>
    /// All candidate words split from the question, before filtering and random selection.
    /// </summary>
    private string[] tableauMotsAtrouver; //mots à chercher
    private const string texteNbMotDecouvert = "Les mots que vous avez découvert sont : ";
    private List<string> listMotDecouvert = new List<string>();

    /// <summary>
    /// Position in listIdContenusDispo of the last random draw.
    /// </summary>
    private int localPointerQuestion;
    /// <summary>
    /// Pool of question IDs for the current sequence; it is filled only when empty, and each drawn
    /// or displayed ID is removed from it.
    /// </summary>
    public List<int> listIdContenusDispo = new List<int>();


    //pour creation grille de lettre
    private const int nbTentativePourRetrouverMotMAX = 5000;
    /// <summary>
    /// Filler letter pool: a letter is drawn by uniform index, so a letter repeated more often here
    /// appears more often in the filler.
    /// </summary>
    private const string lettresPossibles = "AAAAAAAAEEEEEEEEEEEEEEEIIIIIIIIOOOOOOUUUUUYBBCCCCDDDDFFGGHJKLLLLLMMMMNNNNNNPPQRRRRRRRSSSSSSSSTTTTTTTVVWXZ";
    /// <summary>
    /// Grid contents as one-letter strings in row-major order: cell (row, column) sits at row ×
    /// side + column.
    /// </summary>
    private List<string> listStringLettresGrille = new List<string>();
    /// <summary>
    /// Cells written by placed words. A later word may reuse a locked cell only if it holds the
    /// same letter; a crossing cell is added twice, which Contains tolerates.
    /// </summary>
    private List<int> listPointerLettreNonModifiable = new List<int>(); // liste des indexs a ne pas modifier

    /// <summary>
    /// Words kept for this grid, uppercase without accents once recupMotsAutiliser finishes; this
    /// is the form compared with the player's selections.
    /// </summary>
    private List<string> listMotsActuelUtilises = new List<string>();
    /// <summary>
    /// Words already credited by clicLettreGrille, so the same word cannot be credited twice.
    /// </summary>
    private List<string> listMotsTrouves = new List<string>();
    /// <summary>
    /// Original spelling of each kept word, index-aligned with listMotsActuelUtilises and used for
    /// the printable word list; both lists lose the same entry when a word cannot be placed.
    /// </summary>
    private List<string> listMotsActuelUtilisesMinuscules = new List<string>();//utilisé apres image généré

    public ObjetMiseAuxCouleursGazette scriptModifCouleur;


    //générateur d'image sudoku
    public GameObject boutonGenererImageSudoku;
    public GameObject partieMotsAdeplacer;
    public RectTransform emplacementMotsImprimable;
    public GameObject partieLettresAdeplacer;
    public RectTransform emplacementLettresImprimable;
    /// <summary>
    /// Static counter appended to screenshot names so each print in a session writes new files.
    /// </summary>
    private static int numeroImage = 0;
    public Text affichageMotsAtrouverImpimable;

    /// <summary>
    /// Folder under InfoGeneral.repertoireLauncher; genererImageAvecCorrection and the final
    /// message build the same path from a literal.
    /// </summary>
    private const string nomDossierMotsCaches = "/MotsCaches";

    /// <summary>
    /// Created on first use by enregistrementUtilisation and reused afterwards.
    /// </summary>
    private RemonterUtilisationAnimationServeur scriptEnregistrement;

    /// <summary>
    /// When true, Start skips options and question loading, forces difficulty 1 and uses a fixed
    /// list of eight words; it is static and starts true.
    /// </summary>
    public static bool enTest = true;

    void Awake()
    {
        // Templates and print-only elements start hidden; each clone made from a template is
        // activated on its own, and the print elements are shown only by imprimerImagesMotsCaches.
        fondSpecialImpression.SetActive(false);
        afficheurMotAtrouver.SetActive(false);
        ensemblePasserAquestionSuivante.SetActive(false);
        afficheurLettre.SetActive(false);
        affichageMotsAtrouverImpimable.gameObject.SetActive(false);
        labelJeuImprimer.SetActive(false);
        objetRepereGrille.SetActive(false);
        Score.revoirLaQuestion = false;
        // Keeps the loading popup up; affichageDeLaQuestion removes it with retirerPopupChargement
        // once the grid is built.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        if (!enTest)
        {

            Option optionVariante = Option.recupOptionVsQuestionActuelle();

            // When a variant must be chosen first (and navigation mode 3 is not active), the
            // option scene is loaded instead, and no grid is built in this scene.
            if (optionVariante != null && optionVariante.doitEtreChoisie && !ModeApplication.isNavigation(3))
            {
                SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), optionVariante);
            }
            else
            {
                // Only the first active mode counts; with none active, the static difficulty from
                // the previous run is kept.
                if (Option.isModeActive(21))
                {
                    niveauDifficulteChoisi = 0;
                }
                else
                  if (Option.isModeActive(22))
                {
                    niveauDifficulteChoisi = 1;
                }
                else
                   if (Option.isModeActive(23))
                {
                    niveauDifficulteChoisi = 2;
                }

                //on passe par le quizzeo
                if (QuestionEnLigne.questionActuel == null && AnimationAutomate.animationActuellementUtilisee != null)
                {
                    // The pool is filled only when empty; duplicate IDs in the sequence are
                    // skipped.
                    if (listIdContenusDispo.Count == 0)
                    {
                        //ajout des questions à  rechercher

                        for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.Count; i++)
                        {
                            if (!listIdContenusDispo.Contains(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i]))
                            {
                                listIdContenusDispo.Add(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions[i]);
                            }
                        }
                    }

                    // Random draw without replacement. An ID that does not resolve leaves
                    // questionActuel null, so the loop draws again until a question is found or
                    // the pool is empty.
                    while (QuestionEnLigne.questionActuel == null && listIdContenusDispo.Count > 0)
                    {

                        localPointerQuestion = UnityEngine.Random.Range(0, listIdContenusDispo.Count);
                        QuestionEnLigne.questionActuel = QuestionEnLigne.recupQuestionDansListVsID(listIdContenusDispo[localPointerQuestion], QuestionEnLigne.listQuestionPreCharge);
                        listIdContenusDispo.RemoveAt(localPointerQuestion);
                    }
                }


                if (QuestionEnLigne.questionActuel != null)
                {


                    // A question chosen elsewhere is also removed from the pool so it is not drawn
                    // again.
                    if (listIdContenusDispo.Contains(QuestionEnLigne.questionActuel.ID))
                    {
                        listIdContenusDispo.Remove(QuestionEnLigne.questionActuel.ID);
                    }
                    questionAafficher = QuestionEnLigne.questionActuel;
                    StartCoroutine(affichageDeLaQuestion());
                }


            }

            // The image generation button is shown only in that application mode.
            if(AccesAppli.estDevPelradex())
            {
                boutonGenererImageSudoku.SetActive(true);
            }else
                boutonGenererImageSudoku.SetActive(false);

        }
        else
        {
            // Test mode: the print button is always available and no question object is used.
            boutonGenererImageSudoku.SetActive(true);
            niveauDifficulteChoisi = 1;
            StartCoroutine(affichageDeLaQuestion());
        }


    }



    /// <summary>
    /// Builds the whole screen. Layout cell sizes are computed one frame after the objects are
    /// created, so the layout sees the new children before anything is measured.
    /// </summary>
    private IEnumerator affichageDeLaQuestion()
    {

        // Reset so a failed question read never leaves a previous word list in place.
        tableauMotsAtrouver = new string[0];

        if (!enTest)
        {
            // The theme comes from the text of the first answer; it is blank when there is none.
            if (questionAafficher.reponses != null && questionAafficher.reponses.Count > 0 && questionAafficher.reponses[0] != null)
            {
                affichageThematique.text = "Thème : " + questionAafficher.reponses[0].texte;
            }
            else
            {
                affichageThematique.text = "";

            }
        }
        else
        {
            affichageThematique.text = "";

        }


        // Order matters: creationGrilleLettre may drop words from listMotsActuelUtilises, so the
        // word displays built below cover only placed words.
        recupMotsAutiliser();
        creationGrilleLettre();

        // The graphic version must be ready before any display is instantiated.
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());



        //creation affichage des mot a trouver
        listAfficheurMots.Clear();

        // One display per placed word; its colour handler is registered so later restyling, such
        // as for printing, reaches it.
        for (int i = 0; i < listMotsActuelUtilises.Count; i++)
        {
            GameObject nouvelObjet = Instantiate(afficheurMotAtrouver, supportAfficheurMotAtrouver.transform);
            nouvelObjet.SetActive(true);
            listAfficheurMots.Add(nouvelObjet.GetComponent<AfficheurMotMotsCaches>());
            listAfficheurMots[listAfficheurMots.Count - 1].init(listMotsActuelUtilises[i]);
            scriptModifCouleur.listObjetsModifCouleur.Add(nouvelObjet.GetComponent<SousObjetMiseAuxCouleursGazette>());
        }

        //attendre la fin de l'actualisation pour calculer la taille des cellule
        yield return null;

        // Cell size is fitted to the number of words in the scroll area.
        gridLayoutGroupMotAtrouver.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollMotAtrouver, gridLayoutGroupMotAtrouver, listMotsActuelUtilises.Count, false);




        //////////////////////  AFFICHAGE GRILLE ///////////////////////////

        //affichage repere grille
        for (int o = 0; o < tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi]; o++)
        {
            // Column headers: side labels created before the first cell.
            GameObject nouvelObjetRepere = Instantiate(objetRepereGrille, supportAfficheurLettre.transform);
            nouvelObjetRepere.SetActive(true);
            listRepereGrille.Add(nouvelObjetRepere.GetComponent<Text>());
        }


        //creation affichage des lettres de la grille
        listAfficheurLettre.Clear();

        for (int i = 0; i < listStringLettresGrille.Count; i++)
        {
            // A row label is inserted before the first cell of each row; with side 5 this happens
            // at i = 0, 5, 10, 15 and 20.
            if (i % tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] == 0)
            {
                GameObject nouvelObjetRepere = Instantiate(objetRepereGrille, supportAfficheurLettre.transform);
                nouvelObjetRepere.SetActive(true);
                listRepereGrille.Add(nouvelObjetRepere.GetComponent<Text>());
            }


            GameObject nouvelObjet = Instantiate(afficheurLettre, supportAfficheurLettre.transform);
            nouvelObjet.SetActive(true);
            listAfficheurLettre.Add(nouvelObjet.GetComponent<AfficheurLettreMotsCaches>());
            // The second argument tells the cell whether it belongs to a placed word, that is,
            // whether its index is locked.
            listAfficheurLettre[listAfficheurLettre.Count - 1].init(listStringLettresGrille[i], listPointerLettreNonModifiable.Contains(i), this);
            scriptModifCouleur.listObjetsModifCouleur.Add(nouvelObjet.GetComponent<SousObjetMiseAuxCouleursGazette>());
        }


        // Labels stay blank unless afficherRepere is on.
        updateAffichageRepere();


        // Each row holds side cells plus one reference label column.
        gridLayoutGroupGrilleLettre.constraintCount = tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + 1; //+1 car automatiaue

        yield return null;

        // Sized for (side + 1) × (side + 1) slots, such as 36 for side 5.
        gridLayoutGroupGrilleLettre.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollGrilleLettre, gridLayoutGroupGrilleLettre, (tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + 1) * (tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + 1), true);



        //////////////////////  FIN AFFICHAGE GRILLE ///////////////////////////


        listMotDecouvert.Clear();

        // Runs after the word displays exist so their texts share one size.
        mettreTousLesMotsAlaMemeTaille();


        // Usage is reported only once the grid is displayed, and then the loading popup is
        // removed.
        StartCoroutine(enregistrementUtilisation());
        dispacheurVersionGraphique.retirerPopupChargement();



    }

    public void clicAfficherRepereGrille()
    {
        // Flips the state and relabels every reference label.
        afficherRepere = !afficherRepere;
        updateAffichageRepere();
    }

    private void updateAffichageRepere()
    {
        // Example for side 5: there are ten labels; indices 0 to 4 show A to E, and indices 5 to 9
        // show (i % 5) + 1, that is 1 to 5.
        for (int i = 0; i < listRepereGrille.Count; i++)
        {
            if (afficherRepere)
            {
                if (i < tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi])
                {
                    listRepereGrille[i].text = repereLettre[i].ToString();
                }
                else
                {
                    listRepereGrille[i].text = (i%tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi]+1).ToString();
                }
            }
            else
            {
                listRepereGrille[i].text = "";
            }

        }
    }




    private void recupMotsAutiliser()
    {
        if (!enTest)
        {

            // A trailing separator is removed first so the split does not end with an empty entry;
            // the change is written back into the question object.
            if (questionAafficher.question[0].texte.EndsWith(separationMots))
            {
                //on supprime le dernier caractère
                questionAafficher.question[0].texte = questionAafficher.question[0].texte.Remove(questionAafficher.question[0].texte.Length - 1, 1);
            }
            // "/" has no special meaning in a regular expression, so this is a plain split on
            // slashes.
            tableauMotsAtrouver = Regex.Split(questionAafficher.question[0].texte, separationMots);
        }
        else
        {
            tableauMotsAtrouver = new string[8] { "cassoulet", "parmentier", "lasagne", "ratatouille", "Hamburge", "pates", "riz","Risotto"};
        }


        int localMaxNbMots = nbMotsVsNiveauDifficulte[niveauDifficulteChoisi];


        listMotsActuelUtilises.Clear();
        List<int> listPointerQuestionDisponible = new List<int>();

        for (int i = 0; i < tableauMotsAtrouver.Length; i++)
        {
            listPointerQuestionDisponible.Add(i);
        }


        // Draws without replacement until the target count is reached or every candidate has been
        // tried. Duplicates, empty strings and words longer than the grid side are skipped; for
        // example, at difficulty 0 (side 5), "parmentier" (10 letters) is never kept.
        while (listMotsActuelUtilises.Count < localMaxNbMots && listPointerQuestionDisponible.Count > 0)
        {
            int pointerMotTiree = listPointerQuestionDisponible[UnityEngine.Random.Range(0, listPointerQuestionDisponible.Count)];
            string localMot = tableauMotsAtrouver[pointerMotTiree];
            listPointerQuestionDisponible.Remove(pointerMotTiree);

            if (!listMotsActuelUtilises.Contains(localMot) && localMot != "" && localMot.Length <= tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi])
            {
                listMotsActuelUtilises.Add(localMot);
            }
        }

        // Logged whenever every candidate was consumed, even when the last draw completed the
        // count.
        if (listPointerQuestionDisponible.Count == 0)
        {
            FonctionDebug.Log("Probleme : impossible de trouver un nombre de mot suffisant (" + listMotsActuelUtilises.Count.ToString() + ")");
        }

        //mettre les mots en majuscule sans accents

        for (int i = 0; i < listMotsActuelUtilises.Count; i++)
        {
            // The original form is stored at the same index before the entry is converted, which
            // keeps the two lists aligned.
            listMotsActuelUtilisesMinuscules.Add(listMotsActuelUtilises[i]);//sauvegarde mot minuscule avecc accent
            //mot majuscule sans accents
            listMotsActuelUtilises[i] = fonctionGeneral.majusculeSansAccents(listMotsActuelUtilises[i]);
        }

    }

    private void creationGrilleLettre()
    {
        // Example: side 8 gives 64 cells.
        nbLettreAafficher = tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi];


        // A fresh lock list, so placements from an earlier build cannot constrain this one.
        listPointerLettreNonModifiable = new List<int>();

        //creation d'une copie
        List<string> localListMotDispo = new List<string>();
        for (int i = 0; i < listMotsActuelUtilises.Count; i++)
        {
            localListMotDispo.Add(listMotsActuelUtilises[i]);
        }



        // Every cell gets a filler letter first; placed words overwrite their cells afterwards.
        listStringLettresGrille.Clear();

        //complétation par suite d lettre aléatoire
        for (int i = 0; i < nbLettreAafficher; i++)
        {

            listStringLettresGrille.Add(lettresPossibles[UnityEngine.Random.Range(0, lettresPossibles.Length)].ToString());
        }


        // Words are placed in list order, each against the locks left by the words before it.
        for (int i = 0; i < listMotsActuelUtilises.Count; i++)
        {
            string localMotActuelle = listMotsActuelUtilises[i];

            bool placementCroiseHorizontale = false;
            bool placementCroiseVerticale = false;

            // Both directions are searched for every word, even when only one is used.
            int indexdepartHorizontalSurLaGrille = trouverIndexDepartHorizontale(localMotActuelle, out placementCroiseHorizontale);
            int indexdepartVerticalSurLaGrille = trouverIndexDepartVerticale(localMotActuelle, out placementCroiseVerticale);



            // When neither direction fits, the word is removed from both aligned lists and i is
            // stepped back so the word that moved into this index is not skipped.
            if (indexdepartHorizontalSurLaGrille == -1 && indexdepartVerticalSurLaGrille == -1)
            {
                FonctionDebug.Log("Impossible de placer le mot " + localMotActuelle);
                listMotsActuelUtilises.RemoveAt(i);
                listMotsActuelUtilisesMinuscules.RemoveAt(i);
                i--;
            }
            else
            {
                // A single valid direction is used as is; otherwise a direction that crosses an
                // existing word wins, and when both or neither cross, Random.Range(0, 2) returns 0
                // or 1 to choose.
                if (indexdepartHorizontalSurLaGrille == -1)
                {
                    placerMotVerticalement(indexdepartVerticalSurLaGrille, localMotActuelle);
                }
                else
                    if (indexdepartVerticalSurLaGrille == -1)
                {
                    placerMotHorizontalement(indexdepartHorizontalSurLaGrille, localMotActuelle);
                }
                else if (placementCroiseHorizontale && !placementCroiseVerticale)
                {
                    placerMotHorizontalement(indexdepartHorizontalSurLaGrille, localMotActuelle);
                }
                else if (!placementCroiseHorizontale && placementCroiseVerticale)
                {
                    placerMotVerticalement(indexdepartVerticalSurLaGrille, localMotActuelle);
                }
                else
                {//tirage au sort
                    if (Random.Range(0, 2) == 0)
                    {

                        placerMotHorizontalement(indexdepartHorizontalSurLaGrille, localMotActuelle);
                    }
                    else
                    {
                        placerMotVerticalement(indexdepartVerticalSurLaGrille, localMotActuelle);

                    }

                }

            }
        }


    }

    /// <summary>
    /// Returns a start index for writing the word left to right, or -1 when none fits. A start that
    /// shares at least one locked cell holding the same letter is returned as soon as it is found,
    /// with outCroise true; otherwise the last consistent start seen is returned, with outCroise
    /// false.
    /// </summary>
    private int trouverIndexDepartHorizontale(string inMot, out bool outCroise)
    {

        FonctionDebug.Log(inMot + " tentative placement horizonatale");

        int tailleDuCote = tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi];



        List<int> listPotentielIndexDepart = new List<int>();


        for (int j = 0; j < nbLettreAafficher; j++)
        {
            listPotentielIndexDepart.Add(j);
        }


        //supression des indexs trop proche du bord pour écrire le mot en entier
        for (int j = 0; j < nbLettreAafficher; j++)
        {
            // A start is kept only if the word ends before the right edge: with side 5 and a
            // four-letter word, columns 0 and 1 pass (0 + 4 and 1 + 4 ≤ 5), while column 2 fails
            // (2 + 4 = 6).
            if (j % tailleDuCote + inMot.Length > tailleDuCote)
            {
                listPotentielIndexDepart.Remove(j);
            }
        }

        FonctionDebug.Log("apres retrait index trop proche bord reste : " + listPotentielIndexDepart.Count);

        int idToReturn = -1;//index avec placement seul
        int idCroiseToReturn = -1;//index avec placement en croisé

        int nbTentative = 0;
        // At most nbLettreAafficher random draws. Conflicting starts are removed, while consistent
        // starts that do not cross stay in the list and may be drawn again.
        while (listPotentielIndexDepart.Count > 0 && idCroiseToReturn == -1 && nbTentative < nbLettreAafficher)
        {
            nbTentative++;
            bool tousLesMemesApresLecroise = true;
            bool auMoinsUnLettreEnCommun = false;
            int indexPourletirageTmp = Random.Range(0, listPotentielIndexDepart.Count);
            for (int i = 0; i < inMot.Length; i++)
            {
                // A locked cell holding a different letter rejects this start; unlocked cells
                // never conflict because they still hold filler.
                if (listPointerLettreNonModifiable.Contains(i + listPotentielIndexDepart[indexPourletirageTmp]))
                {
                    if (listStringLettresGrille[i + listPotentielIndexDepart[indexPourletirageTmp]] != inMot[i].ToString())
                    {
                        tousLesMemesApresLecroise = false;
                        break;
                    }
                }
                // Only locked cells whose letter matches count as a crossing.
                if (listPointerLettreNonModifiable.Contains(i + listPotentielIndexDepart[indexPourletirageTmp]))
                {
                    if (listStringLettresGrille[i + listPotentielIndexDepart[indexPourletirageTmp]] == inMot[i].ToString())
                    {
                        auMoinsUnLettreEnCommun = true;
                    }

                }




            }
            if (tousLesMemesApresLecroise)
            {
                // Remembered as the fallback in case no crossing start is found.
                idToReturn = listPotentielIndexDepart[indexPourletirageTmp];

                if (auMoinsUnLettreEnCommun)
                {
                    idCroiseToReturn = listPotentielIndexDepart[indexPourletirageTmp];
                    break;
                }
            }
            else
            {
                listPotentielIndexDepart.RemoveAt(indexPourletirageTmp);
            }
        }


        if (idCroiseToReturn != -1)
        {
            outCroise = true;
            return idCroiseToReturn;
        }
        else
        {
            outCroise = false;
            return idToReturn;
        }




    }
    /// <summary>
    /// Same search as trouverIndexDepartHorizontale, except each letter is one row below the
    /// previous one.
    /// </summary>
    private int trouverIndexDepartVerticale(string inMot, out bool outCroise)
    {

        FonctionDebug.Log(inMot + " tentative placement verticale");

        int tailleDuCote = tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi];



        List<int> listPotentielIndexDepart = new List<int>();


        for (int j = 0; j < nbLettreAafficher; j++)
        {
            listPotentielIndexDepart.Add(j);
        }


        //supression des indexs trop proche du bord pour écrire le mot en entier
        for (int j = 0; j < nbLettreAafficher; j++)
        {
            // j / side is the row; with side 5 and a three-letter word, rows 0 to 2 pass and row 3
            // fails (3 + 3 = 6).
            if (j / tailleDuCote + inMot.Length > tailleDuCote)
            {
                listPotentielIndexDepart.Remove(j);
            }
        }

        FonctionDebug.Log("apres retrait index trop proche bord reste : " + listPotentielIndexDepart.Count);

        int idToReturn = -1;//index avec placement seul
        int idCroiseToReturn = -1;//index avec placement en croisé

        int nbTentative = 0;
        while (listPotentielIndexDepart.Count > 0 && idCroiseToReturn == -1 && nbTentative < nbLettreAafficher)
        {
            nbTentative++;
            bool tousLesMemesApresLecroise = true;
            bool auMoinsUnLettreEnCommun = false;
            int indexPourletirageTmp = Random.Range(0, listPotentielIndexDepart.Count);
            for (int i = 0; i < inMot.Length; i++)
            {
                // Letter i sits at start + i × side, one row down per letter.
                if (listPointerLettreNonModifiable.Contains(i * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + listPotentielIndexDepart[indexPourletirageTmp]))
                {
                    if (listStringLettresGrille[i * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + listPotentielIndexDepart[indexPourletirageTmp]] != inMot[i].ToString())
                    {
                        tousLesMemesApresLecroise = false;
                        break;
                    }
                }
                if (listPointerLettreNonModifiable.Contains(i * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + listPotentielIndexDepart[indexPourletirageTmp]))
                {
                    if (listStringLettresGrille[i * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + listPotentielIndexDepart[indexPourletirageTmp]] == inMot[i].ToString())
                    {
                        auMoinsUnLettreEnCommun = true;
                    }

                }




            }
            if (tousLesMemesApresLecroise)
            {
                idToReturn = listPotentielIndexDepart[indexPourletirageTmp];

                if (auMoinsUnLettreEnCommun)
                {
                    idCroiseToReturn = listPotentielIndexDepart[indexPourletirageTmp];
                    break;
                }
            }
            else
            {
                listPotentielIndexDepart.RemoveAt(indexPourletirageTmp);
            }
        }


        if (idCroiseToReturn != -1)
        {
            outCroise = true;
            return idCroiseToReturn;
        }
        else
        {
            outCroise = false;
            return idToReturn;
        }


    }



    /// <summary>
    /// Overwrites the filler and locks each cell. The start must come from
    /// trouverIndexDepartHorizontale, which keeps the whole word in one row.
    /// </summary>
    private void placerMotHorizontalement(int inIndexDepart, string inMot)
    {

        FonctionDebug.Log("ECRIT " + inMot + " horizontalement sur index " + inIndexDepart);

        for (int j = 0; j < inMot.Length; j++)
        {

            listStringLettresGrille[j + inIndexDepart] = inMot[j].ToString();
            listPointerLettreNonModifiable.Add(j + inIndexDepart);
        }
    }
    private void placerMotVerticalement(int inIndexDepart, string inMot)
    {

        FonctionDebug.Log("ECRIT " + inMot + " veticalement sur index " + inIndexDepart);



        for (int j = 0; j < inMot.Length; j++)
        {
            // Letter j goes j rows below the start cell.
            listStringLettresGrille[j * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + inIndexDepart] = inMot[j].ToString();

            listPointerLettreNonModifiable.Add(j * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] + inIndexDepart);
        }
    }

    /// <summary>
    /// Shows or hides the answers on every cell; only the print path uses it.
    /// </summary>
    private void decouvrirGrille(bool inDecouvrir)
    {
        for (int i = 0; i < listAfficheurLettre.Count; i++)
        {
            if (inDecouvrir)
            {
                listAfficheurLettre[i].montrerLettreReponse();
            }
            else
            {
                listAfficheurLettre[i].cacherLettreReponse();
            }
        }
    }


    /// <summary>
    /// Button entry point for the print path.
    /// </summary>
    public void clicImprimerImage()
    {
        StartCoroutine(imprimerImagesMotsCaches());
    }

    /// <summary>
    /// Gives every word label the same text size.
    /// </summary>
    private void mettreTousLesMotsAlaMemeTaille()
    {
        List<Text> listLocal = new List<Text>();
        for (int i = 0; i < listAfficheurMots.Count; i++)
        {
            listLocal.Add(listAfficheurMots[i].texteMot);
        }
        FonctionTexte.mettreListeTextAlaMemeTaille(listLocal, 0);
    }

    /// <summary>
    /// Switches the screen to a print layout, then captures four screenshots: two colour styles
    /// from scriptModifCouleur, each without and then with the answers.
    /// </summary>
    IEnumerator imprimerImagesMotsCaches()
    {
        //mode impression
        labelJeuImprimer.SetActive(true);
        fondSpecialImpression.SetActive(true);
        affichageMotsAtrouverImpimable.gameObject.SetActive(true);
        labelJeuImprimer.SetActive(true);
        boutonRepereGrille.SetActive(false);

        // The reference labels are hidden because the printed grid has no label column.
        for (int i = 0; i < listRepereGrille.Count; i++)
        {
            listRepereGrille[i].gameObject.SetActive(false);
        }


        // Without the label column, the grid has exactly side columns.
        gridLayoutGroupGrilleLettre.constraintCount = tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi];

        // Comma-separated list of the original spellings, such as "riz, pates", with no trailing
        // comma.
        string localMotAchercherStack = "";
        for (int i = 0; i < listMotsActuelUtilisesMinuscules.Count; i++)
        {
            localMotAchercherStack += listMotsActuelUtilisesMinuscules[i];
            if (i < listMotsActuelUtilisesMinuscules.Count - 1)
            {
                localMotAchercherStack += ", ";
            }
        }

        affichageMotsAtrouverImpimable.text = localMotAchercherStack;


        //changement de l'emplacement des parties de la grille

        FonctionGraphique.scaleObjetSurUnAutre(partieMotsAdeplacer, emplacementMotsImprimable);

        //scale lettres

        FonctionGraphique.scaleObjetSurUnAutre(partieLettresAdeplacer.gameObject, emplacementLettresImprimable);


        // One frame lets the moved parts lay out before the cell sizes are recomputed, and a
        // second frame comes before the text sizes are equalised.
        yield return null;

        gridLayoutGroupMotAtrouver.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollMotAtrouver, gridLayoutGroupMotAtrouver, listMotsActuelUtilises.Count, false);
        // Here the grid is sized on its cell count alone, since the labels are hidden.
        gridLayoutGroupGrilleLettre.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollGrilleLettre, gridLayoutGroupGrilleLettre, listAfficheurLettre.Count, true);

        yield return null;

        mettreTousLesMotsAlaMemeTaille();




        //mettre sur la page Image sur le pc
        numeroImage++;
        // Creates the output folder on first use.
        if (!Directory.Exists(InfoGeneral.repertoireLauncher + nomDossierMotsCaches))
        {
            Directory.CreateDirectory(InfoGeneral.repertoireLauncher + nomDossierMotsCaches);
        }


        // The buttons are hidden so they do not appear in the screenshots.
        boutonGenererImageSudoku.SetActive(false);
        ensemblePasserAquestionSuivante.SetActive(false);

        scriptModifCouleur.mettreAuxCouleursOblera();
        yield return StartCoroutine(genererImageAvecCorrection("motsCachesOblera"));

        // The first capture pass ends with the answers shown, so they are hidden again before the
        // second style.
        decouvrirGrille(false);
        //image gazette
        scriptModifCouleur.mettreAuxCouleursGazettePelradex();

        yield return StartCoroutine(genererImageAvecCorrection("motsCachesPelradex"));


        ensemblePasserAquestionSuivante.SetActive(true);

        // The panel shown after the captures reports the output folder.
        texteApresQuestion.text = "Images crees dans " + InfoGeneral.repertoireLauncher + " /MotsCaches";
    }

    /// <summary>
    /// ScreenCapture.CaptureScreenshot writes its file at the end of the frame, so the yield after
    /// each call lets the plain capture finish before the answers are revealed. The second argument
    /// is a size multiplier of 1, and the grid is left showing its answers.
    /// </summary>
    IEnumerator genererImageAvecCorrection(string inNomImage)
    {
        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/MotsCaches/" + inNomImage + numeroImage + ".jpg", 1);
        yield return null;
        decouvrirGrille(true);//mode decouverte

        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/MotsCaches/" + inNomImage + numeroImage + "correction.jpg", 1);
        yield return null;

    }

    /////////////////////// bouton
    public void clicPasser()
    {
        // The player must confirm; cancelling does nothing.
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous allez révéler la bonne réponse.", () => affichagePasserQuestion(), () => { return; });
    }

    /// <summary>
    /// Clears the selection and reveals every cell that is part of an answer, then shows the
    /// next-question panel and reports usage, as happens when the grid is completed.
    /// </summary>
    private void affichagePasserQuestion()
    {
        clicReinitialiseLettreSelectionne();
        ensemblePasserAquestionSuivante.SetActive(true);
        texteApresQuestion.text = "Dommage !";

        for (int i = 0; i < listAfficheurLettre.Count; i++)
        {
            listAfficheurLettre[i].flagSelectionne.SetActive(false);
            if (listAfficheurLettre[i].estUneReponse)
            {
                listAfficheurLettre[i].flagLettreDecouverte.SetActive(true);
            }
        }

        Score.revoirLaQuestion = true;

        StartCoroutine(enregistrementUtilisation());
    }

    /// <summary>
    /// Counts the played content and saves, then clears questionActuel so Start draws a new
    /// question when this same scene reloads.
    /// </summary>
    public void clicSurSuivant()
    {

        ChargementEnJeu.utilisationAnimation.nbContenuJoue++;
        ChargementEnJeu.majHeureEtEnregistrementStat();
        QuestionEnLigne.questionActuel = null;//definir la prochaine question a afficher

        //recharge la page Quizz scene
        SceneControllerLauncher.loadByName("QuestionMotsCaches");
    }

    /// <summary>
    /// The reporting component is added only once and reused on later calls.
    /// </summary>
    private IEnumerator enregistrementUtilisation()
    {
        if (scriptEnregistrement == null)
        {
            scriptEnregistrement = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        }
        yield return StartCoroutine(scriptEnregistrement.remonterUtilisationActuelle());

    }

    /// <summary>
    /// Checks the selection after each click. Selected cells are gathered in grid order, so a word
    /// is always read left to right or top to bottom. The first two cells fix the step (1 for
    /// horizontal, side for vertical), and each further cell must follow it; with side 8, cells 10,
    /// 11 and 12 read horizontally, cells 3, 11 and 19 vertically, and cells 10 and 12 are
    /// rejected.
    /// </summary>
    public void clicLettreGrille()
    {
        FonctionDebug.Log("clic lettre");
        //on test si horizontale ou verticale
        List<int> listIndexSelectionne = new List<int>();
        for (int i = 0; i < listAfficheurLettre.Count; i++)
        {
            if (listAfficheurLettre[i].flagSelectionne.activeSelf)
            {
                listIndexSelectionne.Add(i);
            }
        }

        int typeAlignement = 0; //0 = aucun, 1 = horizontal, 2 = vertical

        string localStringChoisi = "";
        // With fewer than two selected cells the alignment stays 0 and nothing happens.
        if (listIndexSelectionne.Count >= 2)
        {
            localStringChoisi = listAfficheurLettre[listIndexSelectionne[0]].textAffiche.text + listAfficheurLettre[listIndexSelectionne[1]].textAffiche.text;

            FonctionDebug.Log("2 premieres lettres : " + localStringChoisi);

            if (listIndexSelectionne[1] == listIndexSelectionne[0] + 1)
            {
                typeAlignement = 1;
            }
            else if (listIndexSelectionne[1] == listIndexSelectionne[0] + tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi])
            {
                typeAlignement = 2;
            }
            else
            {
                typeAlignement = 0;
            }
        }
        if (typeAlignement != 0)
        {
            for (int i = 2; i < listIndexSelectionne.Count; i++)
            {
                localStringChoisi += listAfficheurLettre[listIndexSelectionne[i]].textAffiche.text;

                if (typeAlignement == 1 && listIndexSelectionne[i] == listIndexSelectionne[i - 1] + 1)
                {
                    FonctionDebug.Log("Mot horizontal : " + localStringChoisi);
                    typeAlignement = 1;//inutile mais memoire human
                }
                else if (typeAlignement == 2 && listIndexSelectionne[i] == listIndexSelectionne[i - 1] + tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi])
                {
                    FonctionDebug.Log("Mot vertical : " + localStringChoisi);
                    typeAlignement = 2;//inutile mais memoire human
                }
                else
                {
                    typeAlignement = 0;
                    break;
                }
            }

        }

        // The selection is compared with the uppercase, accent-free forms, and a word already in
        // listMotsTrouves is ignored.
        if (typeAlignement != 0 && listMotsActuelUtilises.Contains(localStringChoisi) && !listMotsTrouves.Contains(localStringChoisi))
        {


            listMotsTrouves.Add(localStringChoisi);
            //enlever selection et écrire decroté rouge.
            for (int i = 0; i < listIndexSelectionne.Count; i++)
            {
                listAfficheurLettre[listIndexSelectionne[i]].flagSelectionne.SetActive(false);
                listAfficheurLettre[listIndexSelectionne[i]].flagLettreDecouverte.SetActive(true);
            }
            // The word's index in listMotsActuelUtilises is also its display index, so the right
            // label is grayed.
            listAfficheurMots[listMotsActuelUtilises.IndexOf(localStringChoisi)].cacheMotDejaTrouve.SetActive(true);


            dialog.Open("Félicitation ! Vous avez trouvé le mot " + localStringChoisi, () => { return; }, "OK");

            // Checked after each match, in case this was the last word.
            lanceFinDeJeuSiMotDecouvert();
        }


    }

    /// <summary>
    /// Clears only the selection; letters already found keep their flags.
    /// </summary>
    public void clicReinitialiseLettreSelectionne()
    {
        FonctionDebug.Log("clic poubelle");

        for (int i = 0; i < listAfficheurLettre.Count; i++)
        {
            listAfficheurLettre[i].flagSelectionne.SetActive(false);
        }




    }

    /// <summary>
    /// The grid counts as complete when every word display is grayed, whether by a match or by the
    /// joker.
    /// </summary>
    private void lanceFinDeJeuSiMotDecouvert()
    {
        bool tousLess = true;
        for (int i = 0; i < listAfficheurMots.Count; i++)
        {
            if (!listAfficheurMots[i].cacheMotDejaTrouve.activeSelf)
            {
                tousLess = false;
            }
        }

        if (tousLess)
        {
            messageGrilleTermine();
        }
    }

    /// <summary>
    /// Shared end of a completed grid: clears the selection, shows the next-question panel, sets
    /// Score.revoirLaQuestion and reports usage.
    /// </summary>
    private void messageGrilleTermine()
    {
        clicReinitialiseLettreSelectionne();
        ensemblePasserAquestionSuivante.SetActive(true);
        texteApresQuestion.text = "Félicitation ! Vous avez trouvé tous les mots !";

        Score.revoirLaQuestion = true;

        StartCoroutine(enregistrementUtilisation());

    }

    /// <summary>
    /// Reveals the first word not yet grayed by scanning the cells in grid order; from each cell
    /// holding the word's first letter, it tries horizontally and then vertically. When every word
    /// is already found, nothing is revealed.
    /// </summary>
    public void clicJokerDecrouvrirMot()
    {
        clicReinitialiseLettreSelectionne();
        FonctionDebug.Log("clic joker");

        string localMotTrouver = "";
        int localIdMotDansTableau = -1;
        for (int i = 0; i < listAfficheurMots.Count; i++)
        {
            if (!listAfficheurMots[i].cacheMotDejaTrouve.activeSelf)
            {
                localMotTrouver = listMotsActuelUtilises[i];
                localIdMotDansTableau = i;
                break;
            }
        }

        List<int> listIndexTrouvees = new List<int>();
        string lettreTrouvees = "";

        if (localMotTrouver != "")
        {
            for (int i = 0; i < listAfficheurLettre.Count; i++)
            {
                if (localMotTrouver[0].ToString() == listAfficheurLettre[i].textAffiche.text)
                {

                    // Each candidate start begins with its own fresh index list and letter string.
                    listIndexTrouvees.Clear();
                    listIndexTrouvees.Add(i);
                    lettreTrouvees = listAfficheurLettre[i].textAffiche.text;



                    //test horizontalement
                    for (int j = 1; j < tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi]; j++)
                    {
                        // Horizontal check: the index is recorded before the row test, and
                        // reaching column 0 means the word would wrap onto the next row, so this
                        // start fails. Example with side 5, start 3 and three letters: j = 2
                        // reaches cell 5, 5 % 5 = 0, so it is rejected.
                        if (j < localMotTrouver.Length && i + j < listAfficheurLettre.Count)
                        {
                            listIndexTrouvees.Add(i + j);

                            if ((i + j) % tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] == 0)
                            {
                                lettreTrouvees = "";//changmeent de ligne non accepté
                                break;
                            }


                            if (localMotTrouver[j].ToString() == listAfficheurLettre[i + j].textAffiche.text)
                            {
                                lettreTrouvees += listAfficheurLettre[i + j].textAffiche.text;
                            }
                            else
                            {
                                lettreTrouvees = "";
                                break;
                            }

                            // The loop stops as soon as the whole word is matched.
                            if (lettreTrouvees == localMotTrouver)
                            {
                                break;//stop boucle j
                            }
                        }
                    }

                    //test horizontal ok
                    if (lettreTrouvees == localMotTrouver)
                    {
                        for (int j = 0; j < listIndexTrouvees.Count; j++)
                        {
                            listAfficheurLettre[listIndexTrouvees[j]].flagLettreDecouverte.SetActive(true);
                        }

                        // Grays the word in the list, which is what the end check counts.
                        listAfficheurMots[localIdMotDansTableau].cacheMotDejaTrouve.SetActive(true);//grisé le mot dans la liste
                        break;//stop boucle i
                    }





                    //test vertical
                    listIndexTrouvees.Clear();
                    // Vertical check from the same start, restarting from its first letter.
                    listIndexTrouvees.Add(i);
                    lettreTrouvees = listAfficheurLettre[i].textAffiche.text;


                    for (int j = 1; j < localMotTrouver.Length; j++)
                    {
                        // Steps one row (side cells) per letter; near the bottom edge the
                        // remaining letters are skipped, so the string stays incomplete and this
                        // start fails.
                        if (i + j * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi] < listAfficheurLettre.Count)
                        {
                            listIndexTrouvees.Add(i + j * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi]);

                            if (localMotTrouver[j].ToString() == listAfficheurLettre[i + j * tailleGrilleVsNiveauDifficulte[niveauDifficulteChoisi]].textAffiche.text)
                            {
                                lettreTrouvees += localMotTrouver[j].ToString();
                                FonctionDebug.Log("Recomposition : " + lettreTrouvees);
                            }
                            else
                            {
                                lettreTrouvees = "";
                                break;
                            }

                            if (lettreTrouvees == localMotTrouver)
                            {
                                break;//stop boucle j
                            }
                        }
                    }

                    //test vertical ok
                    if (lettreTrouvees == localMotTrouver)
                    {
                        for (int j = 0; j < listIndexTrouvees.Count; j++)
                        {
                            listAfficheurLettre[listIndexTrouvees[j]].flagLettreDecouverte.SetActive(true);
                        }

                        listAfficheurMots[localIdMotDansTableau].cacheMotDejaTrouve.SetActive(true);//grisé le mot dans la liste
                        break;//stop boucle i
                    }




                }
            }
        }




        // Runs whether or not a word was revealed, so revealing the last word ends the grid.
        lanceFinDeJeuSiMotDecouvert();
    }
}
