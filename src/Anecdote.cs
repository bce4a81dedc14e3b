/*
 * Shows a question's anecdote in its own scene. lancerSceneAnecdote stores the question, the
 * return scene and the next-button flag in statics, then loads the scene, so it must be called
 * before the scene starts. Awake empties the shared list of block displays and keeps the loading
 * popup up. Start records the launch time and starts initialisation. That coroutine waits for the
 * graphic version, fills the question text and loads the first astuce block, playing its sound at
 * once. It then removes the popup and records the end time. The next button records the answer and
 * loads the next question; the back button returns to the stored scene or the previous one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Anecdote d'une question, montree apres la reponse (ou depuis un historique). Apres une reponse
/// en jeu, le bouton suivant passe a la question suivante ; le retour revient a la scene donnee
/// au lancement, ou a la precedente.
/// </summary>
public class Anecdote : MonoBehaviour
{
    public Text affichageQuestion;
    public AfficheurBlocImageSon afficheurAnecdote;
    public DiffuseurSonAppli diffuseurSonAppli;
    public GameObject boutonQuestionSuivante;
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    // Statiques pour passer le chargement de la scene.
    private static QuestionEnLigne questionAnecdote = null;
    /// <summary>
    /// An empty name sends clicRetour back to the previous scene instead.
    /// </summary>
    private static string sceneDeRetour = "";
    private static bool avecQuestionSuivante = true;

    void Awake()
    {
        // The list is static and outlives scene loads; clearing it makes this scene's first block
        // display index 0, the index its graphic-extension layout is looked up by.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        // The popup stays up until retirerPopupChargement at the end of initialisation.
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    void Start()
    {
        ReponseDonnee.memoTempsLancementAncedote();
        boutonQuestionSuivante.SetActive(avecQuestionSuivante);
        StartCoroutine(initialisation());
    }

    void Update()
    {
    }

    private IEnumerator initialisation()
    {
        // The texts are filled only after the graphic version has finished displaying.
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        affichageQuestion.text = "";
        if (questionAnecdote != null)
        {
            // Only the first block of the question is shown, and the text stays empty when there
            // is none.
            if (questionAnecdote.question != null && questionAnecdote.question.Count > 0)
            {
                affichageQuestion.text = FonctionTexte.recupTexteAvecEspaceInsecable(questionAnecdote.question[0].texte);
            }
            // The first astuce block is shown as the anecdote; a null or missing one hides the
            // display.
            if (questionAnecdote.astuce != null && questionAnecdote.astuce.Count > 0 && questionAnecdote.astuce[0] != null)
            {
                // Le son de l'anecdote se lance tout seul.
                yield return StartCoroutine(afficheurAnecdote.chargeBlocCoroutine(questionAnecdote.astuce[0], diffuseurSonAppli, true, true, false, lancerChargementURLsystematiquement: true));
            }
            else
            {
                afficheurAnecdote.gameObject.SetActive(false);
            }
        }

        // The popup is removed on every path, including when no question was stored.
        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementAncedote();
    }

    public void clicQuestionSuivante()
    {
        // The answer is recorded before the next question starts loading.
        ReponseDonnee.memoReponse();
        ChargementEnJeu.chargementQuestionSuivante(true);
    }

    public void clicRetour()
    {
        if (sceneDeRetour != "")
        {
            SceneControllerLauncher.loadByName(sceneDeRetour);
        }
        else
        {
            SceneControllerLauncher.loadPrevScene();
        }
    }

    public static void lancerSceneAnecdote(QuestionEnLigne inQuestion, string inSceneRetour = "", bool inAvecQuestionSuivante = true)
    {
        // These statics keep their values until the next call, so every launch must set all three.
        questionAnecdote = inQuestion;
        sceneDeRetour = inSceneRetour;
        avecQuestionSuivante = inAvecQuestionSuivante;
        SceneControllerLauncher.loadByName("Anecdote");
    }
}
