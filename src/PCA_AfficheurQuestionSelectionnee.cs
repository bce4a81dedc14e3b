/*
 * Drives one row of the questions already selected in the animation. Awake sets button visibility
 * from access rights, and majQuestion fills the texts and status flags. The row can remove its
 * question, open it for editing or in-game preview, or move it up or down within the sequence at
 * InfoPCA.pointerSequenceEnEdition. Moves keep the list and the sibling order in step. The row can
 * also have the question fully regenerated by a text-generation component and saved with retries.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PCA_AfficheurQuestionSelectionnee : MonoBehaviour
{
    public QuestionEnLigne question;
    public Text afficheurQuestion;
    public Text afficheurReponse;
    public GameObject flagNonModeree;
    public GameObject flagProblemeImageOuSon;
    public GameObject boutonModifierQuestion; 
    public List<GameObject> aDesactiverSiPasAdminPelradex;
    PCA_CreationAnimation scriptCreationAnimation;
    PCA_AffichageAnimationEnCreation scriptAffichageAnimation;
    public GameObject popupTravailOpenAiEnCours;

    private void Awake()
    {
        popupTravailOpenAiEnCours.SetActive(false);
        // The edit button is hidden only in that edit mode, and only for users who are neither
        // team members nor moderating.
        if (InfoPCA.editionDLPenCours() && !AccesAppli.membreEquipePelradex() && !InfoGeneral.enModeration)
        {
            boutonModifierQuestion.SetActive(false);
        }
        else
        {
            boutonModifierQuestion.SetActive(true);
        }

        // Each listed object is shown only to admins or in moderation mode.
        for (int i = 0; i < aDesactiverSiPasAdminPelradex.Count; i ++)
        {
            aDesactiverSiPasAdminPelradex[i].SetActive(AccesAppli.estAdminPelradex() || InfoGeneral.enModeration);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void majQuestion(QuestionEnLigne inQuestion, PCA_CreationAnimation inScriptCreationAnimation, PCA_AffichageAnimationEnCreation inScriptAffichageAnimation)
    {
        question = inQuestion;
        scriptCreationAnimation = inScriptCreationAnimation;
        scriptAffichageAnimation = inScriptAffichageAnimation;
        afficheurQuestion.text = inQuestion.recupQuestionTexte();
        afficheurReponse.text = inQuestion.recupReponseTexte();
        flagProblemeImageOuSon.SetActive(false);

        // The non-moderated flag shows for moderators and group admins when the question is
        // unmoderated, private or inactive. The image or sound problem check runs only when that
        // flag is off.
        if ((InfoGeneral.enModeration || AG_AccueilAdminGroupement.adminGroupementEnCours) && inQuestion != null
            && (!inQuestion.a_ete_moderee || !inQuestion.est_publique || !inQuestion.est_active))
        {
            flagNonModeree.SetActive(true);
        }
        else
        {
            flagNonModeree.SetActive(false);
            if (InfoGeneral.enModeration || AccesAppli.estAdminPelradex())
            {
                if (question.problemeImageSansBibliotheque() || question.problemeSonSansBibliotheque())
                {
                    flagProblemeImageOuSon.SetActive(true);
                }
            }
        }

        // Tip questions, judged by their first type usage, are also flagged when they have no tip
        // or the first tip text is empty, regardless of the checks above.
        if (inQuestion.listTypeUsage[0] == (int)IDTypeUsage.astuce)
        {
            if (inQuestion.astuce.Count == 0 || inQuestion.astuce[0].texte == "")
            {
                flagNonModeree.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hands the question back to the creation script and removes it from the animation display
    /// before destroying the row.
    /// </summary>
    public void retirerQuestion()
    {
        scriptCreationAnimation.afficherQuestionDansQfiltrees(question, false);
        scriptAffichageAnimation.retirerQuestion(question);
        Destroy(gameObject);
    }

    public void clicVisualiserQuestion ()
    {
        StartCoroutine(goModifierQuestion());
    }

    /// <summary>
    /// Waits one frame after opening the loading popup so the popup can be drawn before the scene
    /// launch.
    /// </summary>
    IEnumerator goModifierQuestion()
    {
        scriptCreationAnimation.popupChargement.Open();
        yield return null;
        PCA_CreationQuestion.lancerSceneCreationQuestion(question);
    }

    public void clicVoirEnJeu()
    {
        FonctionDebug.Log("Clic voir en  jeu");
        ChargementEnJeu.lancerQuestion(question);
    }

    /// <summary>
    /// Finds the first occurrence of the ID, then removes it and reinserts it one place later.
    /// Example: in [4, 7, 9], moving 7 gives [4, 9, 7]. The last entry, or an ID that is not found,
    /// leaves everything unchanged.
    /// </summary>
    public void clicDescendreQuestionDansListe()
    {
        int pointer = -1;
        int tempID = question.ID;

        for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count; i++)
        {
            if (InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions[i] == tempID)
            {
                pointer = i;
                break;
            }
        }

        if (pointer != -1)
        {
            if (pointer < InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count - 1)
            {
                InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove(tempID);
                InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Insert(pointer + 1, tempID);

                // Moves the row by the same step, which keeps the display and the list matched
                // only if the rows are in list order.
                int index = transform.GetSiblingIndex();
                transform.SetSiblingIndex(index + 1);
            }
        }
    }

    /// <summary>
    /// Mirror of the move down: in [4, 7, 9], moving 7 gives [7, 4, 9], and the first entry stays
    /// where it is.
    /// </summary>
    public void clicMonterQuestionDansListe()
    {
        int pointer = -1;
        int tempID = question.ID;

        for (int i = 0; i < InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Count; i++)
        {
            if (InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions[i] == tempID)
            {
                pointer = i;
                break;
            }
        }

        if (pointer != -1)
        {
            if (pointer > 0)
            {
                InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove(tempID);
                InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Insert(pointer - 1, tempID);

                int index = transform.GetSiblingIndex();
                transform.SetSiblingIndex(index - 1);
            }
        }
    }

    public void creationQuestionCompleteAvecChatGPT ()
    {
        popupTravailOpenAiEnCours.SetActive(true);
        StartCoroutine(completerQuestionAvecOpenAi());
    }

    /// <summary>
    /// Regenerates the question three times in a row, the first call with true and the other two
    /// with false, then saves it.
    /// </summary>
    IEnumerator completerQuestionAvecOpenAi()
    {
        yield return null;
        PCA_ModifierQuestionAvecChatGPT scriptModifQuestion = gameObject.AddComponent<PCA_ModifierQuestionAvecChatGPT>();
        scriptModifQuestion.initSansGameObject(question, scriptAffichageAnimation.dialog, null);
        yield return StartCoroutine(scriptModifQuestion.refaireTouteLaQuestion(()=> { }, true));
        yield return StartCoroutine(scriptModifQuestion.refaireTouteLaQuestion(() => { }, false));
        yield return StartCoroutine(scriptModifQuestion.refaireTouteLaQuestion(() => { }, false));

        AjoutModifQuestionBDD tempAjoutModifQuestion = gameObject.AddComponent<AjoutModifQuestionBDD>();
        tempAjoutModifQuestion.idRetourne = -1;
        int nbTentative = 0;
        // Writes up to five times, waiting 2 seconds after each attempt, and stops once idRetourne
        // is no longer -1.
        while (tempAjoutModifQuestion.idRetourne == -1 && nbTentative < 5)
        {
            yield return StartCoroutine(tempAjoutModifQuestion.ecrireQuestionDansBDD(question));
            yield return new WaitForSeconds(2f);
            nbTentative++;
        }

        // The progress popup is hidden whether or not any save returned an ID.
        popupTravailOpenAiEnCours.SetActive(false);
    }
}
