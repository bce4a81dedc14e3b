/*
 * At Start, fills a team label, and optionally an animation label, from static game state; nothing
 * is refreshed afterwards because Update is empty. During question rework or text moderation, the
 * team label shows the current question's ID. The animation label then lists the preloaded
 * catalogue animations that contain that question, each with its form's module name. Otherwise,
 * with several teams, the team label shows the current team's name. A solo player sees the
 * remaining question count if the flag is set, and the label is hidden otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurEquipe : MonoBehaviour
{
    public Text affichageNomEquipe;
    public bool afficheNbQuestionRetanteSolo = false;
    public Text affichageNomAnimation;

    // Start is called before the first frame update
    void Start()
    {
        // The animation label is optional; when it is unassigned, the whole listing step is
        // skipped.
        if (affichageNomAnimation != null)
        {
            // Cleared first because matching names are appended with += below.
            affichageNomAnimation.text = "";
            if (OM_RefonteQuestion.moderationTexteEnCours || OM_RefonteQuestion.refonteQuestionEnCours)
            {
                for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
                {
                    if (AnimationAutomate.listPreCharge[i].isInCatalogue() && AnimationAutomate.listPreCharge[i].estCeQueQuestionPresente(QuestionEnLigne.questionActuel.ID))
                    {
                        // Each match adds "name (module) " with a trailing space, so two matches
                        // give "A (M1) B (M2) ".
                        affichageNomAnimation.text += AnimationAutomate.listPreCharge[i].nom + " (" + FormulaireJeu.recupFormulairePrecharge(AnimationAutomate.listPreCharge[i].idFormulaire).nomModule + ") ";
                    }
                }
            }
        }

        if (OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours)
        {
            // The question ID replaces the team name here, e.g. "ID : 42".
            affichageNomEquipe.text = "ID : " + QuestionEnLigne.questionActuel.ID.ToString();
        }
        else
        {
            if (AnimationAutomate.animationActuellementUtilisee != null)
            {
                // For forms 15 and 57 the label is hidden and Start returns early, skipping the
                // team and count logic.
                if (AnimationAutomate.animationActuellementUtilisee.idFormulaire == 15 || AnimationAutomate.animationActuellementUtilisee.idFormulaire == 57)
                {
                    affichageNomEquipe.gameObject.SetActive(false);
                    return;
                }
            }

            // The pointeurEquipe value must be a valid index into listEquipe.
            if (Equipe.listEquipe.Count > 1)
            {
                affichageNomEquipe.text = Equipe.listEquipe[Equipe.pointeurEquipe].nom;
            }
            else
            {
                if (afficheNbQuestionRetanteSolo)
                {
                    // Only counts above 1 take the plural; both 1 and 0 use the singular, e.g. "0
                    // question restante".
                    if (ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count > 1)
                    {
                        affichageNomEquipe.text = ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count.ToString() + " questions restantes";
                    }
                    else
                    {
                        affichageNomEquipe.text = ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count.ToString() + " question restante";
                    }
                }
                else
                {
                    affichageNomEquipe.gameObject.SetActive(false);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
