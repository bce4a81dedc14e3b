/*
 * Parameter screen shown before question creation. It displays the chosen inspiration animation,
 * requires a thematic, and on validation seeds the shared static project before opening the
 * creation scene. The static inspiration animation is only read or cleared here, and resetDonnees
 * clears all shared state of the flow.
 */
using TMPro;
using UnityEngine;

public class GPT_ParametrageCreationAnimation : MonoBehaviour
{
    public TMP_InputField IF_choixThematiqueNouvelleAnimation;
    public TMP_Text animationInspirationChoisie;
    public static AnimationAutomate animationInspiration;
    /// <summary>
    /// Set to true only around the final animation save in GPT_FinalisationAnimationSimplifie.
    /// </summary>
    public static bool enCoursCreationListeQuestionSimplifie;
    public DialogueModaleLauncher dialog;

    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void init()
    {
        if (animationInspiration == null)
        {
            // Shown when no inspiration animation has been chosen.
            animationInspirationChoisie.text = "AUCUNE";
            return;
        }
        animationInspirationChoisie.text = animationInspiration.recupNomAnimationAvecNomFormulaire();
    }

    /// <summary>
    /// Checks only that the thematic field is not empty.
    /// </summary>
    private bool recuperationThemeEtNbQuestion()
    {
        if (IF_choixThematiqueNouvelleAnimation.text == "")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears the shared project, the inspiration choice and the save flag together.
    /// </summary>
    public static void resetDonnees()
    {
        GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation = new ProjetAnimationSimplifiePourChatGPT();
        animationInspiration = null;
        enCoursCreationListeQuestionSimplifie = false;
    }

    public void clicAnnuler()
    {
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    public void clicValider()
    {
        if (animationInspiration == null)
        {
            dialog.Open("Vous devez choisir une animation d'inspiration...", () => { }, "OK");
        }
        else if (!recuperationThemeEtNbQuestion())
        {
            dialog.Open("Problème dans la recuperation de la thématique ou le nombre de question", () => { }, "OK");
        }
        else
        {
            // A new project replaces any project in progress. The thematic text also serves as the
            // starting name, which the creation screen shows and lets the user change.
            GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation = new ProjetAnimationSimplifiePourChatGPT();
            GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation.idAnimationInspiration = animationInspiration.ID;
            GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation.thematique = IF_choixThematiqueNouvelleAnimation.text;
            GPT_CreationListeQuestionsSimplifiees.projetAnimationEnCoursCreation.nomAnimation = IF_choixThematiqueNouvelleAnimation.text;
            SceneControllerLauncher.loadByName("GPT_CreationListeQuestionsSimplifiees");
        }
    }
}
