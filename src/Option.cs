/*
 * Tracks which game modes the player has picked and which option screen belongs to each question
 * scene, all in static state shared across scenes. The option table pairs a question scene name
 * with a button label and a doitEtreChoisie flag. addMode keeps at most one mode per game family
 * in listModeUtilise by removing that family's other ids before appending the new one, and
 * isModeActive reads the list back. resetTousLesModesJeuEnCours clears the list and sets every
 * flag to true. recupOptionVsQuestionActuelle resolves the current question to a scene name, from
 * the form override or else the first usage type, then looks it up in the table by exact name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each instance is one row of the option table; the mode lists and lookups are static and belong
/// to no instance.
/// </summary>
public class Option
{
    //****************************************
    //***** SATIC **************************
    //***************************************

    public static Option[] tableauOption = {
        new Option("QuestionWimap",             "Changer la carte de france",           true),
        new Option("QuestionMemory",            "Modifier la difficulté",               true),
        new Option("QuestionRoulettre",         "Activer/desactiver la roue",           false),
        new Option("QuestionMeloMots",          "Modifier la difficulté",               true),
        new Option("QuestionSyllabe",           "Modifier la difficulté",               true),
        new Option("QuestionPuzzle",            "Modifier la difficulté",               true),
        new Option("Sudoku",                    "Modifier la difficulté",               true),
        new Option("QuestionMotsCaches",        "Modifier la difficulté",               true),
        new Option("QuestionCasseTeteChiffre",  "Modifier la difficulté",               true)
    };

    /// <summary>
    /// Selected mode ids. addMode checks Contains before adding, so an id appears at most once;
    /// being static, the list keeps its content across scene loads until it is reset.
    /// </summary>
    public static List<int> listModeUtilise = new List<int>();



    //**** id Mode ***********
    public const int MODE_SANS_SCORE = 0;


    /// <summary>
    /// The two map choices form one family in addMode, so only one of them can be active at a time.
    /// </summary>
    public const int MODE_WIMAP_ANCIENNE_CARTE_FRANCE = 1;
    public const int MODE_WIMAP_NOUVELLE_CARTE_FRANCE = 2;

    /// <summary>
    /// Résidant, professionnel and DLP form one exclusive family in addMode.
    /// </summary>
    public const int MODE_JUKEBOX_RESIDANT = 3;
    public const int MODE_JUKEBOX_PROFESSIONNEL = 4;
    public const int MODE_JUKEBOX_DLP = 5;
    /// <summary>
    /// This id is not in the jukebox family in addMode, so it is appended without removing anything
    /// and can be active alongside one of the three modes above.
    /// </summary>
    public const int MODE_JUKEBOX_KARAOKE_AUTOMATIQUE = 6;

    /// <summary>
    /// The pair count in these names matches the nbPaire value set by SceneOption for each choice:
    /// 4, 6 or 9.
    /// </summary>
    public const int MODE_MEMORY_4_PAIRES = 7;
    public const int MODE_MEMORY_6_PAIRES = 8;
    public const int MODE_MEMORY_9_PAIRES = 9;

    /// <summary>
    /// No branch of addMode covers this id, so adding it never removes another mode.
    /// </summary>
    public const int MODE_ROULETTRE_SANS_ROUE = 10;

    public const int MODE_MELO_MOTS_FACILE = 11;
    public const int MODE_MELO_MOTS_MOYEN = 12;
    public const int MODE_MELO_MOTS_DIFFICILE = 13;
    /// <summary>
    /// Automatique belongs to the same family as the three levels, so choosing it replaces facile,
    /// moyen or difficile, and the reverse.
    /// </summary>
    public const int MODE_MELO_MOTS_AUTOMATIQUE = 14;

    public const int MODE_SYLLABE_FACILE = 15;
    public const int MODE_SYLLABE_MOYEN = 16;
    public const int MODE_SYLLABE_DIFFICILE = 17;

    public const int MODE_PUZZLE_FACILE = 18;
    public const int MODE_PUZZLE_MOYEN = 19;
    public const int MODE_PUZZLE_DIFFICILE = 20;
    /// <summary>
    /// These are aliases with the same values (18, 19, 20), so addMode and isModeActive treat
    /// either name identically.
    /// </summary>
    public const int MODE_FACILE_18_PUZZLE = MODE_PUZZLE_FACILE;
    public const int MODE_MOYEN_19_PUZZLE = MODE_PUZZLE_MOYEN;
    public const int MODE_DIFFICILE_20_PUZZLE = MODE_PUZZLE_DIFFICILE;


    public const int MODE_MOTS_CACHES_FACILE = 21;
    public const int MODE_MOTS_CACHES_MOYEN = 22;
    public const int MODE_MOTS_CACHES_DIFFICILE = 23;

    public const int MODE_CASSE_TETE_CHIFFRE_FACILE = 24;
    public const int MODE_CASSE_TETE_CHIFFRE_MOYEN = 25;
    public const int MODE_CASSE_TETE_CHIFFRE_DIFFICILE = 26;

    public const int MODE_SUDOKU_CHIFFRE_FACILE = 27;
    public const int MODE_SUDOKU_CHIFFRE_MOYEN = 28;
    public const int MODE_SUDOKU_CHIFFRE_DIFFICILE = 29;
    /// <summary>
    /// Only facile and moyen have enum names; casting either member to int gives 27 or 28.
    /// </summary>
    public enum modeEnum { SudokuFacile = MODE_SUDOKU_CHIFFRE_FACILE, SudokuMoyen = MODE_SUDOKU_CHIFFRE_MOYEN }




    //***** MODE *******************************
    //******************************************


    //**** variable ******************


    public bool doitEtreChoisie;

    /// <summary>
    /// Matched by exact, case-sensitive equality in recupOptionVsNomScene.
    /// </summary>
    public string sceneQuestion = "";
    public string texteSurBoutonOption = "";

    

    public Option(string inSceneQuestion, string inTexteSurBoutonOption, bool inDoitEtreChoisie)
    {
        sceneQuestion = inSceneQuestion;
        texteSurBoutonOption = inTexteSurBoutonOption;

        // The roulette entry starts with false, but resetTousLesModesJeuEnCours later sets every
        // entry, including this one, to true.
        doitEtreChoisie = inDoitEtreChoisie;
    }


    //**** fonction ******************

    //ajoute le mode
    public static void addMode(int inNouveauModeSelectionne)
    {
        //si pas déja un mode
        if (!listModeUtilise.Contains(inNouveauModeSelectionne))
        {
            List<string> listAvoirOption = new List<string>();

            //est un mode wimap
            if (inNouveauModeSelectionne == MODE_WIMAP_ANCIENNE_CARTE_FRANCE || inNouveauModeSelectionne == MODE_WIMAP_NOUVELLE_CARTE_FRANCE)
            {
                //retire les deux mode
                removeMode(MODE_WIMAP_NOUVELLE_CARTE_FRANCE);
                // Both ids are removed before the new one is appended; for example, with the list
                // {1}, addMode(2) removes 1 and the list becomes {2}.
                removeMode(MODE_WIMAP_ANCIENNE_CARTE_FRANCE);

                //donne l'option
                listAvoirOption.Add(QuestionWimap.nomScene);
            }

            //est un mode Jukebox
            else if(inNouveauModeSelectionne == MODE_JUKEBOX_RESIDANT || inNouveauModeSelectionne == MODE_JUKEBOX_PROFESSIONNEL || inNouveauModeSelectionne == MODE_JUKEBOX_DLP)
            {
                //retire les mode
                removeMode(MODE_JUKEBOX_RESIDANT);
                removeMode(MODE_JUKEBOX_PROFESSIONNEL);
                removeMode(MODE_JUKEBOX_DLP);
            }

            //est un mode Memory
            else if (inNouveauModeSelectionne == MODE_MEMORY_4_PAIRES || inNouveauModeSelectionne == MODE_MEMORY_6_PAIRES || inNouveauModeSelectionne == MODE_MEMORY_9_PAIRES)
            {
                //retire les mode
                removeMode(MODE_MEMORY_4_PAIRES);
                removeMode(MODE_MEMORY_6_PAIRES);
                removeMode(MODE_MEMORY_9_PAIRES);

                //donne l'option
                listAvoirOption.Add(QuestionMemory.nomScene);
            }

            //est un mode Melo Mots
            else if (inNouveauModeSelectionne == MODE_MELO_MOTS_AUTOMATIQUE || inNouveauModeSelectionne == MODE_MELO_MOTS_FACILE || inNouveauModeSelectionne == MODE_MELO_MOTS_MOYEN || inNouveauModeSelectionne == MODE_MELO_MOTS_DIFFICILE)
            {
                //retire les mode
                removeMode(MODE_MELO_MOTS_AUTOMATIQUE);
                removeMode(MODE_MELO_MOTS_FACILE);
                removeMode(MODE_MELO_MOTS_MOYEN);
                removeMode(MODE_MELO_MOTS_DIFFICILE);

                //donne l'option
                listAvoirOption.Add(QuestionMeloMots.nomScene);

            }

            //est un mode SYLLABE
            else if (inNouveauModeSelectionne == MODE_SYLLABE_FACILE || inNouveauModeSelectionne == MODE_SYLLABE_MOYEN || inNouveauModeSelectionne == MODE_SYLLABE_DIFFICILE)
            {
                //retire les mode
                removeMode(MODE_SYLLABE_FACILE);
                removeMode(MODE_SYLLABE_MOYEN);
                removeMode(MODE_SYLLABE_DIFFICILE);

                //donne l'option
                listAvoirOption.Add(QuestionSyllabe.nomScene);
            }

            //est un mode PUZZLE
            else if (inNouveauModeSelectionne == MODE_PUZZLE_FACILE || inNouveauModeSelectionne == MODE_PUZZLE_MOYEN || inNouveauModeSelectionne == MODE_PUZZLE_DIFFICILE)
            {
                //retire les mode
                removeMode(MODE_PUZZLE_FACILE);
                removeMode(MODE_PUZZLE_MOYEN);
                removeMode(MODE_PUZZLE_DIFFICILE);

                //donne l'option
                listAvoirOption.Add(QuestionPuzzle.nomScene);
            }

            //est un mode Casse tete chiffre
            else if (inNouveauModeSelectionne == MODE_CASSE_TETE_CHIFFRE_FACILE || inNouveauModeSelectionne == MODE_CASSE_TETE_CHIFFRE_MOYEN || inNouveauModeSelectionne == MODE_CASSE_TETE_CHIFFRE_DIFFICILE)
            {
                //retire les mode
                FonctionDebug.Log("retrait ancien mode casse tete");
                removeMode(MODE_CASSE_TETE_CHIFFRE_FACILE);
                removeMode(MODE_CASSE_TETE_CHIFFRE_MOYEN);
                removeMode(MODE_CASSE_TETE_CHIFFRE_DIFFICILE);

                //donne l'option
                listAvoirOption.Add("QuestionCasseTeteChiffre");
            }

            //est un mode sudoku
            else if (inNouveauModeSelectionne == MODE_SUDOKU_CHIFFRE_FACILE || inNouveauModeSelectionne == MODE_SUDOKU_CHIFFRE_MOYEN || inNouveauModeSelectionne == MODE_SUDOKU_CHIFFRE_DIFFICILE)
            {
                //retire les mode
                FonctionDebug.Log("retrait ancien mode sudoku");
                removeMode(MODE_SUDOKU_CHIFFRE_FACILE);
                removeMode(MODE_SUDOKU_CHIFFRE_MOYEN);
                removeMode(MODE_SUDOKU_CHIFFRE_DIFFICILE);

                //donne l'option
                listAvoirOption.Add(Sudoku.nomScene);
            }

            //est un mode mots caches
            else if (inNouveauModeSelectionne == MODE_MOTS_CACHES_FACILE || inNouveauModeSelectionne == MODE_MOTS_CACHES_MOYEN || inNouveauModeSelectionne == MODE_MOTS_CACHES_DIFFICILE)
            {
                //retire les mode
                removeMode(MODE_MOTS_CACHES_FACILE);
                removeMode(MODE_MOTS_CACHES_MOYEN);
                removeMode(MODE_MOTS_CACHES_DIFFICILE);

                //donne l'option
                listAvoirOption.Add(QuestionMotsCaches.nomScene);
            }
            // Runs for any id not already present. Ids outside every family (0, 6, 10) are added
            // with nothing removed, and re-adding an id already present leaves the list and its
            // order unchanged.
            listModeUtilise.Add(inNouveauModeSelectionne);
        }
    }

    //retire le mode
    public static void removeMode(int inMode)
    {
        // addMode never stores duplicates, so removing the first occurrence clears the id
        // completely.
        if (listModeUtilise.Contains(inMode))
        {
            listModeUtilise.Remove(inMode);
        }
    }

    //si le mode existe dans la liste
    public static bool isModeActive(int inNavigation)
    {
        // Despite the parameter name, this expects a mode id such as MODE_PUZZLE_MOYEN.
        return listModeUtilise.Contains(inNavigation);
    }

    /// <summary>
    /// Puts everything back to the start state: every option must be chosen again and no mode is
    /// active.
    /// </summary>
    public static void resetTousLesModesJeuEnCours()
    {
        for (int i = 0; i < tableauOption.Length; i++)
        {
            // Overrides the per-entry starting values given in the table.
            tableauOption[i].doitEtreChoisie = true;
        }
        // After this, isModeActive returns false for every id until addMode is called again.
        listModeUtilise.Clear();
    }


    //***** FONCTION OPTION ****************
    //**************************************

    public static Option recupOptionVsQuestionActuelle()
    {
        //seulement si une question est en cours
        if (QuestionEnLigne.questionActuel != null)
        {
            // May return null, which is checked before the override is read.
            FormulaireJeu inFormulaireJeuActuel = FormulaireJeu.recupFormulaireActuel();

            //c'est un type usage fonctionnant avec le formulaire et avec un "mode option a gérer"
            if (inFormulaireJeuActuel!= null && inFormulaireJeuActuel.sceneAppliALancerOverride != "")
            {
                // A non-empty override wins even when the question also has usage types.
                return recupOptionVsTypeUsage(inFormulaireJeuActuel.sceneAppliALancerOverride);
            }

            //c'est un type usage n'ayant par de formulaire
            TypeUsage inTypeUsageRecup = TypeUsage.recupTypeUsageAvecId(QuestionEnLigne.questionActuel.listTypeUsage[0], TypeUsage.listPrecharge);
            // The lookup can fail, in which case the method falls through to null.
            if (inTypeUsageRecup != null)
            {
                // Uses the scene of the first usage type only; any other entries in listTypeUsage
                // are ignored.
                return recupOptionVsTypeUsage(inTypeUsageRecup.sceneAppliALancer);
            }
        }

        // Reached when there is no current question, or when neither the override nor a usage type
        // yields a matching option.
        return null;       
    }

    //recup option vs un type usage
    public static Option recupOptionVsTypeUsage(string inSceneAlancer)
    {
        //option ?
        if (inSceneAlancer != "")
        {
            // An empty scene name returns null straight away without scanning the table.
            return recupOptionVsNomScene(inSceneAlancer);
        }
        return null;
    }

    //recup option vs un nom scene
    public static Option recupOptionVsNomScene(string inNomSceneTypeUsage)
    {
        // Linear scan over the nine entries; the first entry whose name matches is returned.
        for(int i = 0; i < tableauOption.Length; i++)
        {
            if(tableauOption[i].sceneQuestion == inNomSceneTypeUsage)
            {
                return tableauOption[i];
            }
        }

        // No entry's sceneQuestion equals the given name, so that scene has no option screen.
        return null;
    }
}
