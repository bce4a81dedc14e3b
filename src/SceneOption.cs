using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options screen. State is passed in through static fields by chargementScene before the scene
/// loads, because the instance does not exist yet when the game asks for it.
/// </summary>
public class SceneOption : MonoBehaviour
{

    //***** VARIABLE *************************************
    //****************************************************

    //***** data  *********************

    //donnée des options
    static Option option;


    //scene a retourné
    static string nomSceneRetour;

    //***** graphique *****************

    //menu 1 :           le changement de la carte de france 
    public GameObject ensembleChoixCarteWimap;

    //menu 2 :          le nombre de tuile du memory
    public GameObject ensembleChoixNbTuileMemory;

    //menu 3 :          le niveau du melo mots
    public GameObject ensembleChoixNbSeparationMeloMots;

    //menu 4 :          le niveau des syllabes
    public GameObject ensembleChoixNbSeparationSyllabe;

    //menu 5 :          le niveau du puzzle
    public GameObject ensembleChoixNbSeparationPuzzle;

    //menu 6 :          le niveau du sudoku
    public GameObject ensembleChoixDifficulteSudoku;

    //menu 7 :          le niveau des mots caches
    public GameObject ensembleChoixDifficulteMotsCaches;

    //menu 8 :          le niveau des casse tete    
    public GameObject ensembleChoixDifficulteCasseTete;


    /// <summary>
    /// The loading popup set up in Awake is only removed at the end of init.
    /// </summary>
    public DispacheurVersionGraphique dispacheurVersionGraphique;


    //***** FONCTION **************************************
    //*****************************************************


    //***** START / QUIT ***********************

    //a l'awake, on eteint tous les systemes de jeux
    private void Awake()
    {
        // All panels start hidden so that only the panel matching the option is shown in init.
        ensembleChoixCarteWimap.SetActive(false);
        ensembleChoixNbTuileMemory.SetActive(false);
        ensembleChoixNbSeparationMeloMots.SetActive(false);
        ensembleChoixNbSeparationSyllabe.SetActive(false);
        ensembleChoixNbSeparationPuzzle.SetActive(false);
        ensembleChoixDifficulteSudoku.SetActive(false);
        ensembleChoixDifficulteMotsCaches.SetActive(false);
        ensembleChoixDifficulteCasseTete.SetActive(false);


        
        // Must be requested in Awake, before Start calls init, which clears it with
        // retirerPopupChargement.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs after Awake of every object in the scene, so the panels are already hidden here.
        init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //init des différents graphisme
    public void init()
    {
        //si option
        if (option != null)
        {
           // Exactly one panel is turned on, matched by scene name. If no name matches, every
           // panel stays hidden and the user can only leave with the skip button.
           FonctionDebug.Log("Scene option : " + option.sceneQuestion);
            //retrouve le bon mode de jeu
            if (option.sceneQuestion == QuestionWimap.nomScene)
            {
                ensembleChoixCarteWimap.SetActive(true);
            }
            else if (option.sceneQuestion == QuestionMemory.nomScene)
            {
                ensembleChoixNbTuileMemory.SetActive(true);
            }
            else if (option.sceneQuestion == QuestionMeloMots.nomScene)
            {
                ensembleChoixNbSeparationMeloMots.SetActive(true);

            }
            else if (option.sceneQuestion == QuestionSyllabe.nomScene)
            {
                ensembleChoixNbSeparationSyllabe.SetActive(true);
            }
            else if (option.sceneQuestion == QuestionPuzzle.nomScene)
            {
                ensembleChoixNbSeparationPuzzle.SetActive(true);
            }
            else if (option.sceneQuestion == Sudoku.nomScene)
            {
                ensembleChoixDifficulteSudoku.SetActive(true);
            }
            else if (option.sceneQuestion == QuestionMotsCaches.nomScene)
            {
                ensembleChoixDifficulteMotsCaches.SetActive(true);
            }
            else if (option.sceneQuestion == QuestionCasseTeteChiffre.nomScene)
            {
                ensembleChoixDifficulteCasseTete.SetActive(true);
            }
        }

        //pas d'option
        else
        {
            // With no option the screen goes straight back. A null nomSceneRetour is not equal to
            // "" and is still passed to loadByName.
            if(nomSceneRetour != "")
            {
                SceneControllerLauncher.loadByName(nomSceneRetour);
            }
            else
            {
                FonctionDebug.Log("pas d'option et pas de scene retour");
            }

          
        }

        //fin du chargement de la scene
        dispacheurVersionGraphique.retirerPopupChargement();

    }


    //***** FONCTION ***************************

    //chargement de l'option
    public static void chargementScene(string inSceneRetour, Option inOption)
    {
        // The statics must be set before the scene loads, because init reads them in Start.
        nomSceneRetour = inSceneRetour;
        option = inOption;
        // The option is marked as chosen before any choice is made. Returning with
        // clicBoutonPasser therefore also stops the screen from being shown again until the next
        // reset.
        inOption.doitEtreChoisie = false;

        // The scene name must match the scene that contains this component.
        SceneControllerLauncher.loadByName("SceneOption");
    }

    //****************************************
    //***** CLIC BOUTTON *********************
    //****************************************
    //clic sur retour
    public void clicBoutonPasser()
    {
        // Returns without calling addMode, so the game keeps whatever modes were set before.
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }
    //8 choix possibles

    #region Choix wimap carte
    //wimap ancienne carte
    public void clicWimapAnciennesRegion()
    {
        Option.addMode(Option.MODE_WIMAP_ANCIENNE_CARTE_FRANCE);
        // 0 goes with the old-map mode and 1 with the new-map mode. The two must stay in step with
        // the mode ids.
        QuestionWimap.carteChoisi = 0;


        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //wimap nouvelle carte
    public void clicWimapNouvelleRegion()
    {
        Option.addMode(Option.MODE_WIMAP_NOUVELLE_CARTE_FRANCE);
        QuestionWimap.carteChoisi = 1;


        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion

    #region Choix memory

    //facile
    public void clicMemoryFacile()
    {
        // The memory data is reset before the mode and pair count change, so the new size does not
        // reuse old data.
        QuestionMemory.resetData();
        Option.addMode(Option.MODE_MEMORY_4_PAIRES);
        // Must match the id: 4 goes with MODE_MEMORY_4_PAIRES, 6 with MODE_MEMORY_6_PAIRES and 9
        // with MODE_MEMORY_9_PAIRES.
        QuestionMemory.nbPaire = 4;

        
        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //moyen
    public void clicMemoryMoyen()
    {
        QuestionMemory.resetData();
        Option.addMode(Option.MODE_MEMORY_6_PAIRES);
        QuestionMemory.nbPaire = 6;

        
        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //difficle
    public void clicMemoryDifficile()
    {
        QuestionMemory.resetData();
        Option.addMode(Option.MODE_MEMORY_9_PAIRES);
        QuestionMemory.nbPaire = 9;
        
        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion

    #region Choix mélo mots
    //mode facile
    public void clicMeloMotsFacile()
    {
        // The three manual levels reset this joker counter to 0. The automatic choice below does
        // not touch it.
        Score.nbJoker5050multiple = 0;
        Option.addMode(Option.MODE_MELO_MOTS_FACILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //mode moyen
    public void clicMeloMotsMoyen()
    {
        Score.nbJoker5050multiple = 0;
        Option.addMode(Option.MODE_MELO_MOTS_MOYEN);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //mode difficile
    public void clicMeloMotsDifficile()
    {
        Score.nbJoker5050multiple = 0;
        Option.addMode(Option.MODE_MELO_MOTS_DIFFICILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //mode automatique
    public void clicMeloMotsAutomatique()
    {
        // No counter reset here, unlike the three manual levels.
        Option.addMode(Option.MODE_MELO_MOTS_AUTOMATIQUE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion

    #region Choix des syllabes

    //symbole
    public void clicSyllabeFacile()
    {
        Option.addMode(Option.MODE_SYLLABE_FACILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //Lettre
    public void clicSyllabeMoyen()
    {
        Option.addMode(Option.MODE_SYLLABE_MOYEN);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //3
    public void clicSyllabeDifficile()
    {
        Option.addMode(Option.MODE_SYLLABE_DIFFICILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion

    #region Choix puzzle

    //facile
    public void clicPuzzleFacile()
    {
        Option.addMode(Option.MODE_PUZZLE_FACILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //moyen
    public void clicPuzzleMoyen()
    {
        Option.addMode(Option.MODE_PUZZLE_MOYEN);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //difficile
    public void clicPuzzleDifficile()
    {
        Option.addMode(Option.MODE_PUZZLE_DIFFICILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion

    #region Choix Sudoku

    //facile
    public void clicSudokuFacile()
    {
        Option.addMode(Option.MODE_SUDOKU_CHIFFRE_FACILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //moyen
    public void clicSudokuMoyen()
    {
        Option.addMode(Option.MODE_SUDOKU_CHIFFRE_MOYEN);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //difficile
    public void clicSudokuDifficile()
    {
        Option.addMode(Option.MODE_SUDOKU_CHIFFRE_DIFFICILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion

    #region Choix Mots caches

    //facile
    public void clicMotsCachesFacile()
    {
        Option.addMode(Option.MODE_MOTS_CACHES_FACILE);
        

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //moyen
    public void clicMotsCachesMoyen()
    {
        Option.addMode(Option.MODE_MOTS_CACHES_MOYEN);
       

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //difficile
    public void clicMotsCachesDifficile()
    {
        Option.addMode(Option.MODE_MOTS_CACHES_DIFFICILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion


    #region Choix casse tete chiffre

    //facile
    public void clicCasseTeteFacile()
    {
        Option.addMode(Option.MODE_CASSE_TETE_CHIFFRE_FACILE);


        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //moyen
    public void clicCasseTeteMoyen()
    {
        Option.addMode(Option.MODE_CASSE_TETE_CHIFFRE_MOYEN);


        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    //difficile
    public void clicCasseTeteDifficile()
    {
        Option.addMode(Option.MODE_CASSE_TETE_CHIFFRE_DIFFICILE);

        //scene le retour
        SceneControllerLauncher.loadByName(nomSceneRetour);
    }

    #endregion
}
