/*
 * Runs a map question: Start either redirects to the option scene or starts initialisation.
 * Initialisation shows the chosen map, stores the expected region text and loads the question
 * block. A region click goes to clicRegion, and a confirmed skip goes through the dialog; both end
 * in revelerLaBonneReponse, which scores the answer and shows the result message. That message's
 * active state marks the question as answered, so later region clicks are ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Jeu de la carte de France : la question montre un lieu (texte, image, son) et il faut cliquer
/// sur sa region. La bonne reponse est la reponse selectionnee de la question (a defaut la
/// premiere). La carte des anciennes regions ou des nouvelles suit l'option choisie.
/// </summary>
public class QuestionWimap : MonoBehaviour
{
    public const string nomScene = "QuestionWimap";

    /// <summary>
    /// 0 : carte des anciennes regions, 1 : carte des nouvelles regions (option de jeu).
    /// </summary>
    public static int carteChoisi = 1;

    public AfficheurBlocImageSon afficheurQuestion;
    public DiffuseurSonAppli diffuseurSonAppli;
    // cartes dont chaque region est un bouton qui appelle clicRegion avec son nom
    public GameObject carteAnciennesRegions;
    /// <summary>
    /// Only one of the two maps is active, chosen in initialisation from carteChoisi.
    /// </summary>
    public GameObject carteNouvellesRegions;
    /// <summary>
    /// Its active state also marks the question as answered, and clicRegion checks it.
    /// </summary>
    public GameObject messageApresReponse;
    public Text texteApresReponse;
    public Text affichageRegionChoisie;

    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Set once in initialisation and used both for the comparison and in the failure message.
    /// </summary>
    private string bonneReponse = "";

    void Awake()
    {
        // Clears the shared static list of block displays and hides the result until an answer is
        // given.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        messageApresReponse.SetActive(false);
        affichageRegionChoisie.text = "";
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        // The launch time is recorded even when the player is redirected to the option scene.
        ReponseDonnee.memoTempsLancementQuestion();

        Option optionActive = Option.recupOptionVsQuestionActuelle();
        // An option that must be chosen redirects to the option scene unless
        // ModeApplication.isNavigation(3) holds.
        if (optionActive != null && optionActive.doitEtreChoisie == true && !ModeApplication.isNavigation(3))
        {
            SceneOption.chargementScene(SceneControllerLauncher.getCurrentSceneName(), optionActive);
        }
        else if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }
    }

    void Update()
    {
    }

    IEnumerator initialisation()
    {
        // Any value other than 0 shows the new regions map.
        carteAnciennesRegions.SetActive(carteChoisi == 0);
        carteNouvellesRegions.SetActive(carteChoisi != 0);

        DataBlock blocBonneReponse = QuestionEnLigne.questionActuel.recupDataBlockBonneReponse();
        if (blocBonneReponse == null && QuestionEnLigne.questionActuel.reponses != null && QuestionEnLigne.questionActuel.reponses.Count > 0)
        {
            // Falls back to the first answer when no answer is selected.
            blocBonneReponse = QuestionEnLigne.questionActuel.reponses[0];
        }
        bonneReponse = blocBonneReponse != null ? blocBonneReponse.texte : "";

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurQuestion.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, false);
        }

        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        // When reviewing the question, the stored answer text is revealed straight away.
        if (Score.revoirLaQuestion)
        {
            revelerLaBonneReponse(Score.reponseTexte);
        }

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            yield return StartCoroutine(afficheurQuestion.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, false, lancerChargementURLsystematiquement: true));
        }

        // Usage is reported and the loading popup removed only after the question block has
        // loaded.
        StartCoroutine(enregistrementUtilisation());
        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    // clic sur une region de la carte
    public void clicRegion(string inNomRegion)
    {
        // Only the first region clicked counts.
        if (messageApresReponse.activeSelf)
        {
            return;
        }
        revelerLaBonneReponse(inNomRegion);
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
    /// La region est comparee en majuscules sans accents : "Ile-de-France" vaut "ÎLE-DE-FRANCE".
    /// </summary>
    public void revelerLaBonneReponse(string inReponseDonnee)
    {
        messageApresReponse.SetActive(true);
        // Shows the clicked region name, or nothing after a skip.
        affichageRegionChoisie.text = inReponseDonnee;

        // An empty answer is never correct, even if the expected region is empty.
        if (inReponseDonnee != "" && fonctionGeneral.majusculeSansAccents(inReponseDonnee) == fonctionGeneral.majusculeSansAccents(bonneReponse))
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            Score.majScoreEquipeActuelle(true, -1, inReponseDonnee, true);
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! La réponse est\u00A0: " + bonneReponse;
            Score.majScoreEquipeActuelle(false, -1, inReponseDonnee, true);
        }

        // Usage is reported again once the answer is known.
        StartCoroutine(enregistrementUtilisation());
    }

    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur gestionRemontee = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(gestionRemontee.remonterUtilisationActuelle());
    }
}
