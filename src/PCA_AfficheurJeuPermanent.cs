/*
 * Generates a random game from a fixed form ID set in the inspector. A click checks the user's
 * level against the form, then builds a new animation with a default name, duration and
 * difficulty. A coroutine chain then loads the form data, fills one sequence with randomly drawn
 * questions and saves the animation to the database. Each step is awaited before the next one
 * starts, and the static flag enCreationAnimationAleatoire is set when generation begins.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PCA_AfficheurJeuPermanent : MonoBehaviour
{
    public int idFormulaireJeu;
    public DialogueModaleLauncher dialog; 
    public PopupChargement popupChargement;
    public static bool enCreationAnimationAleatoire;

    void Start()
    {
    }

    void Update()
    {
    }

    public void clicGenererJeu()
    {
        InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(idFormulaireJeu);

        // Blocks generation when the user's level is below the form's; a form that is not found
        // falls through to creationAnimation.
        if (InfoPCA.formulaireChoisi != null && InfoEU.espaceUtilisateur.niveauUtilisateur < InfoPCA.formulaireChoisi.niveauUtilisateur)
        {
            dialog.ouvrirMessageDexpiration();
            return;
        }

        creationAnimation();
    }

    void creationAnimation()
    {
        InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(idFormulaireJeu);
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        // The default name is the form's default game name followed by today's date text.
        InfoPCA.animationEnCoursDeCreation.nom = InfoPCA.formulaireChoisi.nomJeuDefaut + " du " + DateFiltre.dateAujourdhui.recupDateTexte();
        InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;
        InfoPCA.animationEnCoursDeCreation.idGroupement = -1;

        if (InfoPCA.formulaireChoisi != null)
        {
            InfoPCA.animationEnCoursDeCreation.idFormulaire = InfoPCA.formulaireChoisi.ID;
            // Minimum and maximum duration both start at the form's default time.
            InfoPCA.animationEnCoursDeCreation.dureeMin = InfoPCA.formulaireChoisi.tempsDefaut;
            InfoPCA.animationEnCoursDeCreation.dureeMax = InfoPCA.formulaireChoisi.tempsDefaut;
            InfoPCA.animationEnCoursDeCreation.difficulte = InfoPCA.formulaireChoisi.difficulteDefaut;
            enCreationAnimationAleatoire = true;
            popupChargement.Open();
            StartCoroutine(chargementCreationEnregistrementAnimation());
        }
        else
        {
            dialog.Open("Impossible de charger le formulaire",
            () =>
            {
            });
        }
    }

    /// <summary>
    /// constructionDuJeuAleatoire reads InfoPCA.sequenceUtilisee, so that value must be set by the
    /// time the form-loading step finishes.
    /// </summary>
    IEnumerator chargementCreationEnregistrementAnimation ()
    {
        PCA_InitPostCreationAnimation initPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
        yield return null;
        yield return StartCoroutine(initPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));
        // The popup is reopened and one frame is yielded before each later step, so the popup gets
        // a frame to appear before that step runs.
        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(constructionDuJeuAleatoire());
        PCA_EnregistrementAnimation enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
    }

    /// <summary>
    /// Collects the distinct question IDs linked to every type usage of the current sequence. It
    /// then adds one sequence built from that sequence and draws IDs at random into its question
    /// list.
    /// </summary>
    public IEnumerator constructionDuJeuAleatoire ()
    {
        List<int> listTousIDQuestions = new List<int>();
        for (int i = 0; i < InfoPCA.sequenceUtilisee.typesUsages.Count; i++)
        {
            TypeUsage tempUsage = TypeUsage.recupTypeUsageAvecId(InfoPCA.sequenceUtilisee.typesUsages[i], InfoPCA.listTypeUsage);
            for (int j = 0; j < tempUsage.lienQuestion.Count; j++)
            {
                if (!listTousIDQuestions.Contains(tempUsage.lienQuestion[j]))
                {
                    listTousIDQuestions.Add(tempUsage.lienQuestion[j]);
                }
            }
        }

        FonctionDebug.Log("Choix parmis " + listTousIDQuestions.Count + " questions");

        // The loop below fills listSequences[0], which is this new sequence when the animation
        // started with no sequences.
        InfoPCA.animationEnCoursDeCreation.listSequences.Add(new SequenceAutomate(InfoPCA.sequenceUtilisee));

        int pointerRandom = 0;
        // Stops at nbQuestion or once every distinct ID is used. Example: 3 distinct IDs with
        // nbQuestion 5 stop at 3 questions. A draw that hits an already chosen ID just loops
        // again.
        while (InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Count < InfoPCA.sequenceUtilisee.nbQuestion
            && InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Count < listTousIDQuestions.Count)
        {
            pointerRandom = UnityEngine.Random.Range(0, listTousIDQuestions.Count);
            if (!InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Contains(listTousIDQuestions[pointerRandom]))
            {
                InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Add(listTousIDQuestions[pointerRandom]);
            }
        }
        // Generated games are given the automatic moderation mode.
        InfoPCA.animationEnCoursDeCreation.setEtatModeration(ModeModeration.ModeAuto);

        // There are no waits in this method, so it finishes within the frame it is started.
        yield break;
    }
}
