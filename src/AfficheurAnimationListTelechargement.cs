/*
 * Drives one row of the download list for a single animation. init stores the animation, its
 * status and two optional callbacks. It then shows the animation's name and a status text, and
 * picks whether the cancel or the OK button is visible. While the row stands for the current
 * download, its progress texts and error popup are updated from outside. The button handlers edit
 * the static queues of TelechargementAnimation, matching entries by ID, may invoke a callback, and
 * then destroy the row's own GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AfficheurAnimationListTelechargement : MonoBehaviour
{
    public Text affichageNomAnimation;
    public Text affichageProgression;
    public Text affichageProgressionMedia;
    public Button boutonAnnuler;
    public Button boutonOK;

    public GameObject popupErreur;
    public Text messageErreur;

    public DialogueModaleLauncher dialog;

    private AnimationAutomate localAnimation;
    private int statusTelechargement;

    /// <summary>
    /// Status values passed to init; only STATUS_DEJA_TELECHARGE swaps the cancel button for OK.
    /// </summary>
    public const int STATUS_EN_ATTENTE_TELECHARGEMENT = 0;
    public const int STATUS_EN_TELECHARGEMENT = 1;
    public const int STATUS_DEJA_TELECHARGE = 2;
    /// <summary>
    /// Both default to null through init's optional arguments; every use below checks for null
    /// before calling.
    /// </summary>
    Action actionAnnulerTelechargementEnCours;
    Action actionReesayerTelechargementQuestion;

	/// <summary>
	/// Last percentage shown by majProgression; retirerErreur sets it back to 0 without changing
	/// the displayed text.
	/// </summary>
	private int pctActuel;

	void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Unlike resetPopupErreur, this also resets pctActuel.
    /// </summary>
    public void retirerErreur() {
        popupErreur.SetActive(false);
        messageErreur.text = "";
		pctActuel = 0;
	}

    public void afficheMessageErreur(string inMessage) {
        popupErreur.SetActive(true);
        messageErreur.text = inMessage;

    }

    public void resetPopupErreur() {
        popupErreur.SetActive(false);
        messageErreur.text = "";

    }

    /// <summary>
    /// A status other than the three constants leaves both progress texts unchanged and keeps the
    /// cancel button visible.
    /// </summary>
    public void init(AnimationAutomate inAnimation, int inStatus, Action inActionAnnulerTelechargementEnCours=null, Action inActionRessayerTelechargement =null) {
        localAnimation = inAnimation;
        statusTelechargement = inStatus;
        actionAnnulerTelechargementEnCours = inActionAnnulerTelechargementEnCours;
        actionReesayerTelechargementQuestion = inActionRessayerTelechargement;
        retirerErreur();

        boutonAnnuler.gameObject.SetActive(true);
        boutonOK.gameObject.SetActive(false);
        if (inStatus == STATUS_DEJA_TELECHARGE) {
            boutonAnnuler.gameObject.SetActive(false);
            boutonOK.gameObject.SetActive(true);
        }

        affichageNomAnimation.text = inAnimation.nom;
        switch (inStatus) {
            case STATUS_EN_ATTENTE_TELECHARGEMENT:
                affichageProgression.text = "En attente...";
            affichageProgressionMedia.text = "";
            break;
            case STATUS_EN_TELECHARGEMENT:
                affichageProgression.text = "Téléchargement en cours";
            affichageProgressionMedia.text = "";
            break;
            case STATUS_DEJA_TELECHARGE:
                affichageProgression.text = "Téléchargement terminé";
            affichageProgressionMedia.text = "";
            break;
        }
    }

    /// <summary>
    /// Example: 42 displays "42%" and clears any media loading text.
    /// </summary>
    public void majProgression(int inPourcentage) {
        pctActuel = inPourcentage;
        affichageProgression.text = pctActuel.ToString()+"%";
        affichageProgressionMedia.text = "";

    }

    public void majProgressionChargementMedia(string inTexteChargementMedia) {
        affichageProgressionMedia.text = inTexteChargementMedia;

    }

    /// <summary>
    /// The cancel callback runs first; with inRessayer true the animation is then appended to the
    /// end of the waiting list, so it is queued again behind the others.
    /// </summary>
    void annulerTelechargementEnCours(bool inRessayer) {
        if (actionAnnulerTelechargementEnCours != null) {
            actionAnnulerTelechargementEnCours();
        }
        if (inRessayer) {
            TelechargementAnimation.listAnimationEnAttenteTelechargement.Add(localAnimation);
        }
        Destroy(gameObject);
    }

    public void clicAnnulerTelechargement() {
        // With no stored animation or no current download, no queue is touched and the row just
        // closes.
        if((localAnimation == null)||(TelechargementAnimation.animationEnCoursDeTelechargement == null)) {
            Destroy(gameObject);
            return;
        }
        // IDs are compared rather than references, so a different instance of the same animation
        // still counts as the current download.
        if (localAnimation.ID == TelechargementAnimation.animationEnCoursDeTelechargement.ID) {
            annulerTelechargementEnCours(false);
        }
        else{
            if(localAnimation != null) {
                // Removes only the first waiting entry with a matching ID; if none matches, the
                // list is unchanged.
                for(int i=0;i<TelechargementAnimation.listAnimationEnAttenteTelechargement.Count; i++) {
                    if (TelechargementAnimation.listAnimationEnAttenteTelechargement[i].ID == localAnimation.ID) {
                        TelechargementAnimation.listAnimationEnAttenteTelechargement.RemoveAt(i);
                        break; 
                    }
                }
            }
            Destroy(gameObject);
        }

    }

    public void clicRessayerTelechargement() {

        // The question-retry callback is used only when one was given and ErreurChargementQuestion
        // reports an error; otherwise the current download is cancelled and the animation
        // re-queued.
        if ((actionReesayerTelechargementQuestion != null) && (ErreurChargementQuestion.isErreur()))
        {
            actionReesayerTelechargementQuestion();
        }
        else
        {
            annulerTelechargementEnCours(true);
        }
    }

    public void clicOK() {
        if(localAnimation != null) {
            // Removes only the first finished entry with a matching ID before closing the row.
            for (int i = 0; i < TelechargementAnimation.listAnimationTelechargementTermine.Count; i++) {
                if (TelechargementAnimation.listAnimationTelechargementTermine[i].ID == localAnimation.ID) {
                    TelechargementAnimation.listAnimationTelechargementTermine.RemoveAt(i);
                    break;
                }
            }
        }

        Destroy(gameObject);
    }

}
