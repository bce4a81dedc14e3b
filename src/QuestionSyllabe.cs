/*
 * Runs a syllable puzzle scene. Start either sends the player to the option scene or starts
 * initialisation, which works out the answer and its syllables and shows the question text. It
 * then waits for the graphics, spawns one button per syllable mixed with decoys, loads the
 * question block and reports usage. Each button click goes through clicSurSyllabe, which builds
 * the answer until it has as many syllables as the expected one. At that point
 * revelerLaBonneReponse scores it and shows the panel for the next question. reponseAtrouver and
 * listSyllabeReponse must be set before any button exists, since both decoy selection and answer
 * checking read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Jeu des syllabes : la question donne l'indice (texte, image, son) et il faut reconstituer la
/// reponse en cliquant ses syllabes dans l'ordre, melangees a des syllabes leurres prises dans les
/// reponses des autres contenus de la sequence. Le nombre de leurres suit la difficulte.
/// </summary>
public class QuestionSyllabe : MonoBehaviour
{
    public const string nomScene = "QuestionSyllabe";

    /// <summary>
    /// Contenus de la sequence dont les syllabes peuvent servir de leurres ; vide au debut de
    /// chaque partie ou sequence, rempli a la premiere question.
    /// </summary>
    public static List<int> listIdContenusDispo = new List<int>();

    public AfficheurBlocImageSon afficheurQuestion;
    public DiffuseurSonAppli diffuseurSonAppli;
    /// <summary>
    /// While playing, this shows the chosen syllables joined with nothing between them; after the
    /// reveal it shows the correct syllables joined by hyphens.
    /// </summary>
    public Text afficheurReponseComposee;
    /// <summary>
    /// Hidden template: afficherSyllabes clones it once per displayed syllable under
    /// supportAfficheurSyllabe.
    /// </summary>
    public GameObject afficheurSyllabe;
    public GameObject supportAfficheurSyllabe;
    public RectTransform rectTransformScrollSyllabe;
    public GridLayoutGroup gridLayoutGroupSyllabe;
    /// <summary>
    /// Besides offering the next question, its active state marks the question as answered, and
    /// clicRetour checks it.
    /// </summary>
    public GameObject ensemblePasserAquestionSuivante;
    public Text texteApresReponse;

    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public DialogueModaleLauncher dialog;

    // nombre de syllabes leurres : facile, moyen, difficile
    private int[] nbLeurreVsDifficulte = new int[] { 0, 2, 4 };
    /// <summary>
    /// Used when no syllable mode is active and the question's difficulty level is outside 1 to 3.
    /// </summary>
    private const int nbLeurreParDefaut = 2;

    /// <summary>
    /// Letters are tested after ToLowerInvariant, so upper-case vowels match too; y counts as a
    /// vowel unless it sits between two vowels.
    /// </summary>
    private const string voyelles = "aeiouyàâäéèêëîïôöùûüÿœæ";
    /// <summary>
    /// A pair of consonants from this list stays together at the start of the next syllable.
    /// </summary>
    private static readonly string[] groupesInseparables = new string[] { "bl", "br", "cl", "cr", "dr", "fl", "fr", "gl", "gr", "pl", "pr", "tr", "vr", "ch", "ph", "gn", "th" };

    private string reponseAtrouver = "";
    private List<string> listSyllabeReponse = new List<string>();
    /// <summary>
    /// listSyllabeChoisie and listAfficheurChoisi grow and shrink together, so the same index
    /// always refers to the same click.
    /// </summary>
    private List<string> listSyllabeChoisie = new List<string>();
    private List<AfficheurSyllabe> listAfficheurChoisi = new List<AfficheurSyllabe>();

    /// <summary>
    /// Clears the shared static list of block displays and hides the template and next-question
    /// panel until they are needed.
    /// </summary>
    void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        ensemblePasserAquestionSuivante.SetActive(false);
        afficheurSyllabe.SetActive(false);
        afficheurReponseComposee.text = "";
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        // The launch time is recorded even when the player is redirected to the option scene.
        ReponseDonnee.memoTempsLancementQuestion();

        Option optionActive = Option.recupOptionVsQuestionActuelle();
        // An option that must be chosen redirects to the option scene unless
        // ModeApplication.isNavigation(3) holds; nothing else in this class runs in that case.
        if (optionActive != null && optionActive.doitEtreChoisie == true && !ModeApplication.isNavigation(3))
        {
            SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), optionActive);
        }
        else if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            // When verifSiQuestionAafficher returns false, no initialisation happens and the scene
            // stays empty.
            StartCoroutine(initialisation());
        }
    }

    void Update()
    {
    }

    IEnumerator initialisation()
    {
        // Computed first because recupSyllabesLeurres excludes these syllables and clicSurSyllabe
        // compares against their count.
        reponseAtrouver = recupTexteReponse(QuestionEnLigne.questionActuel);
        listSyllabeReponse = decouperEnSyllabes(reponseAtrouver);

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            // The question text is shown at once, before the wait below; the full block with image
            // and sound is loaded later.
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, false);
        }

        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        // The grid cell size depends on how many syllables were spawned, answer plus decoys, so it
        // must come after afficherSyllabes.
        int nbSyllabeAffichee = afficherSyllabes();
        gridLayoutGroupSyllabe.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSyllabe, gridLayoutGroupSyllabe, nbSyllabeAffichee, false);

        // When reviewing the question, the stored answer text is revealed straight away instead of
        // waiting for clicks.
        if (Score.revoirLaQuestion)
        {
            revelerLaBonneReponse(Score.reponseTexte);
        }

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, false, lancerChargementURLsystematiquement: true));
        }

        // Usage is reported and the loading popup removed only after the question block has
        // finished loading.
        StartCoroutine(enregistrementUtilisation());
        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    /// <summary>
    /// La reponse selectionnee de la question, a defaut la premiere.
    /// </summary>
    private static string recupTexteReponse(QuestionEnLigne inQuestion)
    {
        DataBlock bloc = inQuestion.recupDataBlockBonneReponse();
        if (bloc == null && inQuestion.reponses != null && inQuestion.reponses.Count > 0)
        {
            // Falls back to the first answer when no answer is selected.
            bloc = inQuestion.reponses[0];
        }
        if (bloc == null || bloc.texte == null)
        {
            // An empty result gives no syllables, so the first click already reaches the syllable
            // count and triggers the reveal.
            return "";
        }
        return bloc.texte.Trim();
    }

    private int afficherSyllabes()
    {
        // A copy is made so that shuffling and adding decoys leave listSyllabeReponse unchanged.
        List<string> listAafficher = new List<string>(listSyllabeReponse);
        listAafficher.AddRange(recupSyllabesLeurres(recupNbLeurre()));
        // Shuffled so the answer syllables are mixed with the decoys; with zero decoys only the
        // answer syllables are mixed.
        listAafficher = fonctionGeneral.melangeList(listAafficher);

        for (int i = 0; i < listAafficher.Count; i++)
        {
            GameObject objetSyllabe = Instantiate(afficheurSyllabe, supportAfficheurSyllabe.transform);
            objetSyllabe.SetActive(true);
            // Each clone is given its syllable and this controller, which its click calls back.
            objetSyllabe.GetComponent<AfficheurSyllabe>().init(listAafficher[i], this);
        }
        return listAafficher.Count;
    }

    private int recupNbLeurre()
    {
        // Forced modes are checked in the order easy, medium, hard, and the first active one wins.
        if (Option.isModeActive(Option.MODE_SYLLABE_FACILE))
        {
            return nbLeurreVsDifficulte[0];
        }
        if (Option.isModeActive(Option.MODE_SYLLABE_MOYEN))
        {
            return nbLeurreVsDifficulte[1];
        }
        if (Option.isModeActive(Option.MODE_SYLLABE_DIFFICILE))
        {
            return nbLeurreVsDifficulte[2];
        }
        // Levels 1 to 3 map to indices 0 to 2, so level 3 gives 4 decoys. Level 0 or 4 falls
        // through to the default of 2.
        int niveau = QuestionEnLigne.questionActuel.niveau_de_difficulte - 1;
        if (niveau >= 0 && niveau < nbLeurreVsDifficulte.Length)
        {
            return nbLeurreVsDifficulte[niveau];
        }
        return nbLeurreParDefaut;
    }

    /// <summary>
    /// Syllabes des reponses des autres contenus, absentes de la reponse a trouver.
    /// </summary>
    private List<string> recupSyllabesLeurres(int inNbLeurre)
    {
        // Filled only while empty and only when the current sequence pointer is valid. Without an
        // animation the list stays empty and no decoys are produced.
        if (listIdContenusDispo.Count == 0 && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.pointerSequenceActuelle >= 0
            && AnimationAutomate.pointerSequenceActuelle < AnimationAutomate.animationActuellementUtilisee.listSequences.Count)
        {
            listIdContenusDispo.AddRange(AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions);
        }

        // Answer syllables are kept in their majusculeSansAccents form so candidates are compared
        // in the same normalised form.
        List<string> listSyllabeReponseMaj = new List<string>();
        for (int i = 0; i < listSyllabeReponse.Count; i++)
        {
            listSyllabeReponseMaj.Add(fonctionGeneral.majusculeSansAccents(listSyllabeReponse[i]));
        }

        List<string> listCandidat = new List<string>();
        List<string> listCandidatMaj = new List<string>();
        for (int i = 0; i < listIdContenusDispo.Count; i++)
        {
            // The current question is skipped so its own answer gives no decoys.
            if (listIdContenusDispo[i] == QuestionEnLigne.questionActuel.ID)
            {
                continue;
            }
            // Only preloaded questions are used; ids with no preloaded question are skipped.
            QuestionEnLigne autreContenu = QuestionEnLigne.recupQuestionPreCharge(listIdContenusDispo[i]);
            if (autreContenu == null)
            {
                continue;
            }
            List<string> listSyllabeAutre = decouperEnSyllabes(recupTexteReponse(autreContenu));
            for (int j = 0; j < listSyllabeAutre.Count; j++)
            {
                string syllabeMaj = fonctionGeneral.majusculeSansAccents(listSyllabeAutre[j]);
                // A syllable is rejected when it matches an answer syllable or an already kept
                // candidate in normalised form; kept ones are shown in lower case.
                if (!listSyllabeReponseMaj.Contains(syllabeMaj) && !listCandidatMaj.Contains(syllabeMaj))
                {
                    listCandidat.Add(listSyllabeAutre[j].ToLowerInvariant());
                    listCandidatMaj.Add(syllabeMaj);
                }
            }
        }

        listCandidat = fonctionGeneral.melangeList(listCandidat);
        // Keeps the first inNbLeurre candidates after shuffling. Fewer candidates simply give
        // fewer decoys, and 0 gives none.
        if (listCandidat.Count > inNbLeurre)
        {
            listCandidat.RemoveRange(inNbLeurre, listCandidat.Count - inNbLeurre);
        }
        return listCandidat;
    }

    /// <summary>
    /// Decoupe un texte en syllabes ecrites, mot par mot : une consonne entre deux voyelles ouvre la
    /// syllabe suivante (ca-fe), deux consonnes se separent (par-tir) sauf un groupe inseparable
    /// (ta-ble, ro-cher), et de trois consonnes ou plus seule la derniere (ou le dernier groupe
    /// inseparable) passe a la syllabe suivante (ar-bre). Les voyelles qui se suivent restent
    /// ensemble (mai-son).
    /// </summary>
    public static List<string> decouperEnSyllabes(string inTexte)
    {
        List<string> resultat = new List<string>();
        // Hyphens separate words like spaces, so they never end up inside a syllable; normaliser
        // later removes them from the answer too.
        string[] mots = inTexte.Split(new char[] { ' ', '-' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int m = 0; m < mots.Length; m++)
        {
            string mot = mots[m];
            // Letters are classified on the lower-case copy, but syllables are cut from mot so
            // they keep their original case.
            string motMinuscule = mot.ToLowerInvariant();

            // Type de chaque lettre ; un y entre deux voyelles se prononce comme une consonne (cra-yon).
            bool[] estVoyelle = new bool[mot.Length];
            for (int i = 0; i < mot.Length; i++)
            {
                estVoyelle[i] = voyelles.IndexOf(motMinuscule[i]) != -1;
            }
            // Only inner letters are checked: a y at the start or end of a word keeps its vowel
            // status.
            for (int i = 1; i < mot.Length - 1; i++)
            {
                if (motMinuscule[i] == 'y' && estVoyelle[i - 1] && estVoyelle[i + 1])
                {
                    estVoyelle[i] = false;
                }
            }

            // Reperage des coupures dans chaque groupe de consonnes entre deux voyelles.
            List<int> listCoupure = new List<int>();
            int i2 = 0;
            // Leading consonants are skipped so they stay with the first syllable.
            while (i2 < mot.Length && !estVoyelle[i2])
            {
                i2++;
            }
            while (i2 < mot.Length)
            {
                while (i2 < mot.Length && estVoyelle[i2])
                {
                    i2++;
                }
                int debutConsonnes = i2;
                while (i2 < mot.Length && !estVoyelle[i2])
                {
                    i2++;
                }
                // Consonants at the end of the word set no cut and stay with the last syllable.
                if (i2 >= mot.Length)
                {
                    break;
                }
                int nbConsonnes = i2 - debutConsonnes;
                // Example with "cafe": after a the consonant f starts at 2 and e follows, so the
                // cut is at 2, giving "ca" and "fe".
                if (nbConsonnes <= 1)
                {
                    listCoupure.Add(debutConsonnes);
                }
                else if (estGroupeInseparable(motMinuscule.Substring(i2 - 2, 2)))
                {
                    listCoupure.Add(i2 - 2);
                }
                else
                {
                    listCoupure.Add(i2 - 1);
                }
            }

            int debut = 0;
            for (int c = 0; c < listCoupure.Count; c++)
            {
                // Only cuts beyond the current start produce a piece, so no empty syllable is
                // added.
                if (listCoupure[c] > debut)
                {
                    resultat.Add(mot.Substring(debut, listCoupure[c] - debut));
                    debut = listCoupure[c];
                }
            }
            // The rest of the word is always added, so a word with no vowel becomes a single
            // syllable.
            resultat.Add(mot.Substring(debut));
        }
        return resultat;
    }

    /// <summary>
    /// Exact comparison, so the caller must pass two lower-case letters.
    /// </summary>
    private static bool estGroupeInseparable(string inDeuxLettres)
    {
        for (int i = 0; i < groupesInseparables.Length; i++)
        {
            if (groupesInseparables[i] == inDeuxLettres)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ajoute la syllabe cliquee ; des que la reponse a autant de syllabes que la bonne, elle est
    /// verifiee.
    /// </summary>
    public void clicSurSyllabe(string inSyllabe, AfficheurSyllabe inAfficheurSyllabe)
    {
        // Both lists are appended together so clicRetour can undo this click.
        listSyllabeChoisie.Add(inSyllabe);
        listAfficheurChoisi.Add(inAfficheurSyllabe);
        afficheurReponseComposee.text = string.Join("", listSyllabeChoisie);

        // Example: with "ca" and "fe" expected, clicking "fe" then "ca" composes "feca", which is
        // checked on the second click and judged wrong.
        if (listSyllabeChoisie.Count >= listSyllabeReponse.Count)
        {
            revelerLaBonneReponse(afficheurReponseComposee.text);
        }
    }

    // retire la derniere syllabe choisie
    public void clicRetour()
    {
        // Does nothing once the answer is revealed or when nothing has been chosen.
        if (ensemblePasserAquestionSuivante.activeSelf || listSyllabeChoisie.Count == 0)
        {
            return;
        }
        // Hides flagUtilise on the display clicked last, then removes that click from both lists.
        listAfficheurChoisi[listAfficheurChoisi.Count - 1].flagUtilise.SetActive(false);
        listAfficheurChoisi.RemoveAt(listAfficheurChoisi.Count - 1);
        listSyllabeChoisie.RemoveAt(listSyllabeChoisie.Count - 1);
        afficheurReponseComposee.text = string.Join("", listSyllabeChoisie);
    }

    public void clicBoutonPasser()
    {
        // Yes records the skip and reveals with an empty answer, which is always scored wrong; No
        // does nothing.
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.",
            () =>
            {
                ReponseDonnee.memoPasserQuestion();
                revelerLaBonneReponse("");
            },
            "Oui",
            () =>
            {
            },
            "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    /// <summary>
    /// La reponse composee est comparee en majuscules sans accents, sans espaces, tirets ni
    /// apostrophes, puisque les syllabes sont collees les unes aux autres.
    /// </summary>
    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        // Showing this panel also stops clicRetour from removing syllables.
        ensemblePasserAquestionSuivante.SetActive(true);

        // An empty answer is never correct, even if the expected answer is empty too.
        if (inReponseDonnee != "" && normaliser(inReponseDonnee) == normaliser(reponseAtrouver))
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            Score.majScoreEquipeActuelle(true, -1, inReponseDonnee, true);
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! La réponse est\u00A0: " + reponseAtrouver;
            Score.majScoreEquipeActuelle(false, -1, inReponseDonnee, true);
        }
        // The correct syllables are shown with hyphens between them, for example "ca-fe".
        afficheurReponseComposee.text = string.Join("-", listSyllabeReponse);

        // Usage is reported again once the answer is known.
        StartCoroutine(enregistrementUtilisation());
    }

    private static string normaliser(string inTexte)
    {
        // Syllables "porte" and "feuille" joined as "portefeuille" match an answer written
        // "porte-feuille", because hyphens, spaces and apostrophes are dropped on both sides.
        return fonctionGeneral.majusculeSansAccents(inTexte).Replace(" ", "").Replace("-", "").Replace("'", "");
    }

    IEnumerator enregistrementUtilisation()
    {
        // A new reporting component is added to this object for each report, and its coroutine is
        // awaited.
        RemonterUtilisationAnimationServeur gestionRemontee = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(gestionRemontee.remonterUtilisationActuelle());
    }
}
