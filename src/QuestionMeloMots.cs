/*
 * Runs a sentence-reordering question. The answer sentence loses its trailing punctuation and its
 * first letter is lowercased. It is then split into words and grouped into 4, 6 or 8 text blocks
 * by difficulty, which are shown shuffled. Each clicked block is appended to the chosen sentence
 * and pushed on precedantChoix so clicRetour can undo it. The joker pre-places blocks from the
 * start of the correct order, counted in a static field that outlives the scene.
 * revelerLaBonneReponse compares the chosen text with the prepared sentence and updates the score.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
 
public class QuestionMeloMots : MonoBehaviour
{
    public const string nomScene = "QuestionMeloMots";
    public GameObject boutonJoker5050;
    public Text afficheurPhrase;
    public GameObject blocTexte;
    public GameObject supportBlocAplacer;
    public RectTransform rectTransformScrollReponse;
    public GridLayoutGroup gridLayoutGroupReponse;
    public GameObject messageApresReponse;
    public Text texteApresReponse;
    public GameObject boutonValidation;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    private int reponseDonnee = -1;
    private char[] espace = new char[] { ' ' };
    private string phraseChoisi = "";
    private string phraseAdecomposer;
    private List<string> tabMots = new List<string>();
    private char[] charPonctuation = new char[] {'?','.','!',';', ':' };
    /// <summary>
    /// Block counts for difficulty levels 1 to 3, indexed by level minus one.
    /// </summary>
    private int[] nbDecoupeVsDifficulte = new int[] {4, 6, 8 };
    /// <summary>
    /// Blocks in correct order; each ends with a space because every word is appended with a
    /// trailing space.
    /// </summary>
    private string[] tabBloc;
    /// <summary>
    /// Blocks chosen so far, in click order; used as an undo stack.
    /// </summary>
    private List<string> precedantChoix = new List<string>();
    private List<BlocTexteMeloMot> listBlocTexte = new List<BlocTexteMeloMot>();
    private const int nbDecoupeParDefaut = 6;
    /// <summary>
    /// Static, so the number of blocks revealed by jokers survives reloading this scene.
    /// </summary>
    private static int nbBlocDecouvertParJoker5050 = 0;
    void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        messageApresReponse.SetActive(false);
        boutonValidation.SetActive(false);
        blocTexte.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    private void Start()
    {
        ReponseDonnee.memoTempsLancementQuestion();

        Option optionActive = Option.recupOptionVsQuestionActuelle();
        // When an option must be chosen first (outside navigation mode 3), the option scene is
        // loaded instead of the question.
        if (optionActive != null && optionActive.doitEtreChoisie == true && !ModeApplication.isNavigation(3))
        {
            SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), optionActive);
        }
        else if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            // Becomes the reference answer: decomposerPhrase reshapes it, and
            // revelerLaBonneReponse checks the chosen text against it.
            phraseAdecomposer = FonctionTexte.recupTexteSansEspaceALaFin(QuestionEnLigne.questionActuel.question[0].texte);
            afficheurPhrase.text = "";
            phraseChoisi = "";

            StartCoroutine(initialisation());
        }
    }

    private void Update()
    {
    }

    IEnumerator initialisation()
    {
        // Blocks are computed before waiting for the graphics version and displayed after it.
        decomposerPhrase();
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());
        afficherBloc();

        // Column count by block count: 2 or 4 give 2 columns; 3, 5 or 6 give 3; anything else (for
        // example 1, 7 or 8) gives 4.
        if (listBlocTexte.Count == 2 || listBlocTexte.Count == 4)
        {
            gridLayoutGroupReponse.constraintCount = 2;
        }
        else if (listBlocTexte.Count == 3 || listBlocTexte.Count == 5 || listBlocTexte.Count == 6)
        {
            gridLayoutGroupReponse.constraintCount = 3;
        }
        else
        {
            gridLayoutGroupReponse.constraintCount = 4;
        }
        gridLayoutGroupReponse.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollReponse, gridLayoutGroupReponse, listBlocTexte.Count, false);

        // On review the stored answer is revealed at once and the joker is hidden.
        if (Score.revoirLaQuestion == true)
        {
            revelerLaBonneReponse(Score.reponseTexte);
            boutonJoker5050.SetActive(false);
        }
        else if (Score.nbJoker5050multiple == 0)
        {
            // With no joker count in Score the static count is cleared; otherwise the blocks
            // already revealed are placed again.
            nbBlocDecouvertParJoker5050 = 0;
        }
        else
        {
            afficherTexteDecouvertJoker();
        }

        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    void decomposerPhrase()
    {
        string lettre = "";
        // Needs at least two characters, since the last two are read below.
        char premierCharactere = phraseAdecomposer[0];
        char lastCharactere = phraseAdecomposer[phraseAdecomposer.Length - 1];
        char secondeLastCharactere = phraseAdecomposer[phraseAdecomposer.Length - 2];

        //On efface le dernier caractere s'il est present dans le tableau de ponctuation
        if (lastCharactere == ' ' && Array.IndexOf(charPonctuation, secondeLastCharactere) != -1)
        {
            // Example: "Il pleut ?" ends with a space after '?', so both are removed, giving "Il
            // pleut"; "Il pleut." loses only the dot.
            phraseAdecomposer = phraseAdecomposer.Remove(phraseAdecomposer.Length - 2);
        }
        else if (Array.IndexOf(charPonctuation, lastCharactere) != -1)
        {
            phraseAdecomposer = phraseAdecomposer.Remove(phraseAdecomposer.Length - 1);
        }

        //On efface le premier charactere pour le faire passer en minuscule
        phraseAdecomposer = phraseAdecomposer.Remove(0, 1);
        // premierCharactere was read before any removal, so it is always the original first
        // character; "Il pleut" becomes "il pleut".
        lettre = premierCharactere.ToString().ToLowerInvariant();
        phraseAdecomposer = phraseAdecomposer.Insert(0, lettre);

        int i = 0;
        // Repeated spaces produce empty entries, which the loop below skips.
        string[] phraseSplit = phraseAdecomposer.Split(espace); //On split la phrase afin d'en séparer les mots
        tabMots.Clear();

        for (int f = 0; f < phraseSplit.Length; f++) // on insere les mots non vides dans un tab des mots à afficher
        {
            if (phraseSplit[f].Length > 0) // on évite de prendre en compte les mots vides
            {
                tabMots.Add(phraseSplit[f]);
            }
        }

        // Priority: an explicit easy/medium/hard option, then the question's difficulty level 1 to
        // 3, otherwise 6 blocks.
        int nbDecoupeAFaire = nbDecoupeParDefaut;
        if (Option.isModeActive(11)) //Mode facile coché
        {
            nbDecoupeAFaire = nbDecoupeVsDifficulte[0];
        }
        else if (Option.isModeActive(12))//Mode moyen coché
        {
            nbDecoupeAFaire = nbDecoupeVsDifficulte[1];
        }
        else if (Option.isModeActive(13))//Mode difficile coché
        {
            nbDecoupeAFaire = nbDecoupeVsDifficulte[2];
        }
        else if (QuestionEnLigne.questionActuel.niveau_de_difficulte - 1 >= 0 && QuestionEnLigne.questionActuel.niveau_de_difficulte - 1 < nbDecoupeVsDifficulte.Length)
        {
            nbDecoupeAFaire = nbDecoupeVsDifficulte[QuestionEnLigne.questionActuel.niveau_de_difficulte - 1];
        }
        
        // There are never more blocks than words, so each block can receive at least one word.
        if (nbDecoupeAFaire > tabMots.Count)
        {
            nbDecoupeAFaire = tabMots.Count;
        }
        tabBloc = new string[nbDecoupeAFaire];

        // Target characters per block; for example, 40 characters over 4 blocks gives 10.
        float nbMotParBloc = phraseAdecomposer.Length / (float)nbDecoupeAFaire; //On divise la taille de la phrase en un nombre de caracteres par bloc
        FonctionDebug.Log("nbr mots: " + tabMots.Count.ToString());
        FonctionDebug.Log("creation de " + nbDecoupeAFaire.ToString() + " bloc");
        int compteur = 0;
        for (int j = 0; j < tabMots.Count; j++)// Ajout des mots dans les blocs
        {
            // Once i has passed the last block, any further words go into the last block.
            if (i < tabBloc.Length)
            {
                tabBloc[i] += tabMots[j] + " ";
                compteur += tabMots[j].Length + 1;
            }
            else
            {
                tabBloc[tabBloc.Length - 1] += tabMots[j] + " ";
                compteur += tabMots[j].Length + 1;
            }

            // Moves to the next block when the running character count reaches this block's
            // cumulative share, or when the blocks left after this one equal the words left, so
            // each then gets one word. With 3 words and 3 blocks, i advances after every word.
            if (compteur >= nbMotParBloc * (i + 1) || tabBloc.Length - i == tabMots.Count - j)
            {
                i++;
            }
        }
        // After the loop, i below Length - 1 means the last block never received a word; this is
        // only logged.
        if (i < tabBloc.Length - 1)
        {
            FonctionDebug.Log("Erreur: le derniere bloc est vide");
        }
    }

    void afficherBloc()
    {
        // Blocks are created in shuffled order, so their display number (i + 1) follows screen
        // position, not correct order.
        List<int> listPointer = obtenirListPointerDesorganisee();
        listBlocTexte.Clear();
        bool couleurBuleNormal = true;

        for (int i = 0; i < listPointer.Count; i++)
        {
            GameObject objetAafficher = Instantiate(blocTexte, supportBlocAplacer.transform);
            objetAafficher.SetActive(true);
            listBlocTexte.Add(objetAafficher.GetComponent<BlocTexteMeloMot>());

            listBlocTexte[i].init(this, i + 1, tabBloc[listPointer[i]], couleurBuleNormal);

            // Alternates the bubble colour from one block to the next.
            couleurBuleNormal = !couleurBuleNormal;
        }
    }

    private List<int> obtenirListPointerDesorganisee()
    {
        List<int> list = new List<int>();

        for (int i = 0; i < tabBloc.Length; i++)
        {
            list.Add(i);
        }

        // Indices 0 to n-1 are shuffled to pick which tabBloc entry each button shows.
        return fonctionGeneral.melangeList(list);
    }

   public void clicJoker()
    {
        // Score.clicJokerMultiple receives executerJokerMultiple as the action to run and the
        // dialog to use.
        Score.clicJokerMultiple(executerJokerMultiple, dialog);
    }

    void executerJokerMultiple()
    {
       
        // Each use reveals half of the remaining blocks (integer division), capped so that two
        // blocks stay to be placed. With 8 blocks: 0 becomes 4, then 4 + 2 = 6, then 6 + 1 = 7,
        // capped to 6.
        int nbBlocRestant = tabBloc.Length - nbBlocDecouvertParJoker5050;
        nbBlocDecouvertParJoker5050 += nbBlocRestant / 2;
        
        if (nbBlocDecouvertParJoker5050 > tabBloc.Length - 2)
        {
            nbBlocDecouvertParJoker5050 = tabBloc.Length - 2;
        }

        // The reset clears the sentence and reapplies the revealed prefix through
        // afficherTexteDecouvertJoker.
        clicResetPhraseChoisi();
    }

    public void clicBoutonValider()
    {
        revelerLaBonneReponse(phraseChoisi);
    }

    public void clicAjouterTexte(string inText)
    {
        afficheurPhrase.text = afficheurPhrase.text + inText;
        phraseChoisi = phraseChoisi + inText;
        precedantChoix.Add(inText);

        // Validation appears once as many blocks have been picked as are on screen.
        if (precedantChoix.Count >= (listBlocTexte).Count)
        {
            boutonValidation.SetActive(true);
        }
    }

    public void clicRetour()
    {
        if (precedantChoix.Count > 0)
        {
            string texteDerniereChoix = precedantChoix[precedantChoix.Count - 1];
            // Joker-placed blocks fill the first entries of precedantChoix, so they cannot be
            // undone.
            if (precedantChoix.Count > nbBlocDecouvertParJoker5050)
            {
                // Only the last occurrence is removed, so an identical earlier text stays in
                // place.
                phraseChoisi = FonctionTexte.retirerDerniereOccurence(phraseChoisi, texteDerniereChoix);
                afficheurPhrase.text = FonctionTexte.retirerDerniereOccurence(afficheurPhrase.text, texteDerniereChoix);
                activerBlocTexte(precedantChoix[precedantChoix.Count - 1], true);
                precedantChoix.RemoveAt(precedantChoix.Count - 1);
            }

            // Validation is hidden after any undo attempt, since fewer than all blocks are then
            // chosen.
            boutonValidation.SetActive(false);
        }
    }

    void afficherTexteDecouvertJoker()
    {
        // Appends the first blocks in correct order and disables their buttons.
        for (int i = 0; i < nbBlocDecouvertParJoker5050; i++)
        {
            clicAjouterTexte(tabBloc[i]);
            activerBlocTexte(tabBloc[i], false);
        }

        // The joker is hidden once the cap of two remaining blocks is reached.
        if (nbBlocDecouvertParJoker5050 >= tabBloc.Length - 2)
        {
            boutonJoker5050.SetActive(false);
        }
        else
        {
            boutonJoker5050.SetActive(true);
        }
    }

    private void decouvrirReponse()
    {
        for (int i = 0; i < tabBloc.Length; i++)
        {
            clicAjouterTexte(tabBloc[i]);
            activerBlocTexte(tabBloc[i], false);
        }
    }

    void activerBlocTexte(string inTexte, bool inActive)
    {
        for (int i = 0; i < listBlocTexte.Count; i++)
        {
            // Matches by text and only among buttons in the opposite state, so with duplicate
            // texts a call changes one button.
            if (listBlocTexte[i].texteAffiche.text == inTexte && listBlocTexte[i].objetNumero.gameObject.activeSelf != inActive)
            {
                listBlocTexte[i].activer(inActive);
                break;
            }
        }
    }

    public void clicResetPhraseChoisi()
    {
        precedantChoix.Clear();
        phraseChoisi = "";
        afficheurPhrase.text = "";

        for (int i = 0; i < listBlocTexte.Count; i++)
        {
            listBlocTexte[i].activer(true);
        }

        boutonValidation.SetActive(false);
        afficherTexteDecouvertJoker();
    }

    public void clicBoutonPasser()
    {
        // Confirming records a pass and reveals the answer with an empty response.
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.",
        delegate
        {
            ReponseDonnee.memoPasserQuestion();
            revelerLaBonneReponse("");
        },
        "Oui",
 delegate
        {
        },
        "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    /// <summary>
    /// Success uses Contains rather than equality, so the trailing space after the last block does
    /// not prevent a match. On failure the original question text is shown, with its capital and
    /// punctuation.
    /// </summary>
    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        messageApresReponse.SetActive(true);
        boutonJoker5050.SetActive(false);

        FonctionDebug.Log("Reponse choisie : " + inReponseDonnee);
        FonctionDebug.Log("Bonne réponse : " + phraseAdecomposer);

        string phraseFinal = inReponseDonnee;

        if (phraseFinal.Contains(phraseAdecomposer))
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            Score.majScoreEquipeActuelle(true,-1, inReponseDonnee, true);
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! La réponse est\u00A0: " + QuestionEnLigne.questionActuel.question[0].texte;
            Score.majScoreEquipeActuelle(false,-1, inReponseDonnee, true);
        }

        afficheurPhrase.text = phraseFinal;

        // Usage is reported again once the answer is revealed.
        StartCoroutine(enregistrementUtilisation());
    }

    IEnumerator enregistrementUtilisation()
    {
        // Each call adds a new reporting component, then waits for its upload coroutine.
        RemonterUtilisationAnimationServeur gestionRemontee = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(gestionRemontee.remonterUtilisationActuelle());
    }
}
