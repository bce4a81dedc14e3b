/*
 * Last step of a project: pick a moderator, then turn the project's selected questions into full
 * database questions edited by that moderator and save a new animation around them. init shows the
 * panel and fills the dropdown with moderator emails, and clicValiderChoix asks for confirmation
 * before starting the coroutine. The coroutine writes the questions one at a time and stops at the
 * first failed write. It builds the new animation from the inspiration animation's form and first
 * sequence, using the new question IDs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class GPT_FinalisationAnimationSimplifie : MonoBehaviour
{
    public GameObject ensembleVisible;
    public TMP_Dropdown choixMembreEquipePelradex;
    private ProjetAnimationSimplifiePourChatGPT localProjetAnimationSimplifie;
    private List<Utilisateur> listeMembreEquipePelradex = new List<Utilisateur>();
    private Utilisateur membrePelradexSelectionne;
    /// <summary>
    /// IDs returned for the questions written so far, in selection order, alongside the indices of
    /// their source questions. Both lists are emptied on each validation.
    /// </summary>
    private List<int> listIDQuestionsPelradexCrees = new List<int>();
    private List<int> listPointerQuestionsSimplifiesTraitees = new List<int>();
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    AjoutModifQuestionBDD scriptionAjoutModifQuestion;
    PCA_EnregistrementAnimation enregistrementAnimation;

    // Start is called before the first frame update
    void Start()
    {
        // Hidden until init shows it.
        ensembleVisible.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ProjetAnimationSimplifiePourChatGPT inProjetAnimationSimplifiePourChatGPT)
    {
        ensembleVisible.SetActive(true);
        localProjetAnimationSimplifie = inProjetAnimationSimplifiePourChatGPT;
        listeMembreEquipePelradex = Utilisateur.recupModerateurPelradex();
        // remplissage de la liste déroulante
        choixMembreEquipePelradex.ClearOptions();
        // Options are added in list order, so the dropdown value read in clicValiderChoix is an
        // index into the moderator list.
        for (int n = 0; n < listeMembreEquipePelradex.Count; n++)
        {
            TMP_Dropdown.OptionData locaOptionData = new TMP_Dropdown.OptionData();
            locaOptionData.text = listeMembreEquipePelradex[n].contact.email;
            choixMembreEquipePelradex.options.Add(locaOptionData);
        }
    }

    public void clicValiderChoix()
    {
        membrePelradexSelectionne = listeMembreEquipePelradex[choixMembreEquipePelradex.value];
        // Cleared before the dialog so that a new run doesn't append to the IDs of an earlier one.
        listIDQuestionsPelradexCrees.Clear();
        listPointerQuestionsSimplifiesTraitees.Clear();
        dialog.Open("Le projet va être ajouté dans l'espace création de " + membrePelradexSelectionne.contact.email, () => { StartCoroutine(creationProjetAnimationPelradex()); }, "Confirmer",
        () => { }, "Annuler");
    }

    /// <summary>
    /// Turns each kept question into a real question of the inspiration's usage type, then saves a new
    /// project animation of the inspiration's template and first sequence, edited by the chosen member.
    /// </summary>
    IEnumerator creationProjetAnimationPelradex()
    {
        popupChargement.Open("Création du projet d'animation...");
        // Components are added on first use and reused afterwards.
        if (scriptionAjoutModifQuestion == null)
            scriptionAjoutModifQuestion = gameObject.AddComponent<AjoutModifQuestionBDD>();
        if (enregistrementAnimation == null)
            enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        yield return null;
        // Relies on the inspiration animation having a first sequence whose first question is
        // present in the cached database question list.
        AnimationAutomate animationInspiration = GPT_ParametrageCreationAnimation.animationInspiration;
        // The questions take the usage type of the inspiration's first question.
        int idTypeUsage = QuestionEnLigne.recupQuestionDansListVsID(animationInspiration.listSequences[0].listQuestions[0], QuestionEnLigne.listToutesLesQuestionsBDD).listTypeUsage[0];
        for (int n = 0; n < localProjetAnimationSimplifie.listQuestionsSelectionnee.Count; n++)
        {
            QuestionEnLigne locaQuestion = QuestionSimplifiePourChatGPT.creationVraiQuestionPelradex(localProjetAnimationSimplifie.listQuestionsSelectionnee[n], idTypeUsage);
            locaQuestion.ID_editeur = membrePelradexSelectionne.ID;
            yield return StartCoroutine(scriptionAjoutModifQuestion.ecrireQuestionDansBDD(locaQuestion));
            // An idRetourne of -1 marks a failed write: the dialog is shown, the popup closes, and
            // no animation is created.
            if (scriptionAjoutModifQuestion.idRetourne == -1)
            {
                dialog.Open("Echec dans l'enregistrement de la question", () => { }, "OK");
                popupChargement.ClosePanel();
                yield break;
            }
            listIDQuestionsPelradexCrees.Add(scriptionAjoutModifQuestion.idRetourne);
            listPointerQuestionsSimplifiesTraitees.Add(n);
        }
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        InfoPCA.animationEnCoursDeCreation.nom = localProjetAnimationSimplifie.nomAnimation;
        InfoPCA.animationEnCoursDeCreation.idEditeur = membrePelradexSelectionne.ID;
        InfoPCA.animationEnCoursDeCreation.idGroupement = -1;
        InfoPCA.animationEnCoursDeCreation.idFormulaire = animationInspiration.idFormulaire;
        // The new animation gets a clone of the inspiration's first sequence, and its question
        // list is then replaced by a copy of the new IDs in selection order.
        InfoPCA.animationEnCoursDeCreation.listSequences.Add(fonctionGeneral.Clone(animationInspiration.listSequences[0]));
        InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions = new List<int>(listIDQuestionsPelradexCrees);
        InfoPCA.animationEnCoursDeCreation.setEtatModeration(AnimationAutomate.ETAT_MOD_PROJET_NOUVEAU);
        // Raised so the save stays on this screen (PCA_EnregistrementAnimation reads it).
        GPT_ParametrageCreationAnimation.enCoursCreationListeQuestionSimplifie = true;
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
        GPT_ParametrageCreationAnimation.enCoursCreationListeQuestionSimplifie = false;
        // An ID other than -1 after the save means the animation was stored; only then is the
        // success dialog shown.
        if (InfoPCA.animationEnCoursDeCreation.ID != -1)
        {
            popupChargement.ClosePanel();
            dialog.Open("Le projet a été ajouté dans l'espace création de " + membrePelradexSelectionne.contact.email, () => { }, "OK");
        }
    }
}
