/*
 * Picks the jukebox game mode and opens the matching scene. The choice and the automatic-karaoke
 * option live in static fields, so they survive scene loads. Awake skips the menu if a mode was
 * already chosen, and picks the professional mode if the first sequence holds a single question.
 * Otherwise init restores the toggle, goes straight to DLP in navigation mode, and counts DLP
 * questions to decide whether that button appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoixModeJukeBox : MonoBehaviour
{
    public GameObject boutonDevinezLesParoles;
    public Text texteBoutonDLP;

    public Toggle choixOptionLancerKaraokeAutomatiquement;

    public const int MODE_RESIDENT = 0;
    public const int MODE_PROFESSIONNEL = 1;
    public const int MODE_DLP = 2;

    /// <summary>
    /// -1 means no mode chosen yet; any other value is one of the three constants above and makes
    /// Awake redirect at once.
    /// </summary>
    public static int modeJeuActuel = -1;

    public static bool choixKaraokeAutomatique = true;

    private void Awake()
    {
        boutonDevinezLesParoles.SetActive(false);

        // Each click handler loads another scene, so coming back here after a choice skips this
        // menu. The return stops Awake from also applying the single-question rule.
        if (modeJeuActuel != -1)
        {
            switch (modeJeuActuel)
            {
                case MODE_RESIDENT:
                    clicChoixModeJeuResident();
                    break;
                case MODE_PROFESSIONNEL:
                    clicChoixModeJeuProfessionnel();
                    break;
                case MODE_DLP:
                    clicChoixModeJeuDLP();
                    break;
            }

            return;
        }

        // Each link of the chain is checked before use; only a first sequence with exactly one
        // question forces the professional mode.
        if (AnimationAutomate.animationActuellementUtilisee != null &&
            AnimationAutomate.animationActuellementUtilisee.listSequences != null && AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 0 &&
            AnimationAutomate.animationActuellementUtilisee.listSequences[0] != null &&
            AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions != null && AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count == 1)
        {
            modeJeuActuel = MODE_PROFESSIONNEL;
            clicChoixModeJeuProfessionnel();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(init());

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator init()
    {
        choixOptionLancerKaraokeAutomatiquement.isOn = choixKaraokeAutomatique;

        //pour le mode navigation mettre directement le mode DLP
        if (ModeApplication.isNavigation((int)ModeApplication.ModeAppli.BorneJukeBox))
        {
            clicChoixModeJeuDLP();
            yield break;
        }

        int nbQuestionDLP = 0;

        // Same null checks as in Awake; if any link is missing, nbQuestionDLP stays 0 and the
        // button stays hidden.
        if (AnimationAutomate.animationActuellementUtilisee != null
            && AnimationAutomate.animationActuellementUtilisee.listSequences != null && AnimationAutomate.animationActuellementUtilisee.listSequences.Count > 0
            && AnimationAutomate.animationActuellementUtilisee.listSequences[0] != null
            && AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions != null
            )
        {
            //compter le nb de question DLP
            for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count; i++)
            {
                // Questions that are not preloaded come back null here and are not counted.
                QuestionEnLigne inQuestion = QuestionEnLigne.recupQuestionPreCharge(AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions[i]);
                //recup question pour connaitre le type d'extrait associé

                if (inQuestion != null && inQuestion.recupNiveauDevinezParoles() != null)
                {
                    nbQuestionDLP++;
                }
            }
        }
        

        if (nbQuestionDLP > 0)
        {
            boutonDevinezLesParoles.SetActive(true);
            // Appends to the button's existing text; for example, 3 DLP questions add a new line
            // "(3 titres)".
            texteBoutonDLP.text += "\n(" + nbQuestionDLP + " titres)";
        }
        else
        {
            //bloqué le bouton
            boutonDevinezLesParoles.SetActive(false);
        }

        yield break;
    }

    public void clicChoixModeJeuResident()
    {
        // The toggle is read only on the resident and professional clicks; clicChoixModeJeuDLP
        // leaves choixKaraokeAutomatique unchanged.
        choixKaraokeAutomatique = choixOptionLancerKaraokeAutomatiquement.isOn;

        modeJeuActuel = MODE_RESIDENT;
        SceneControllerLauncher.loadByName("Choix3ChansonJukeBox");
    }

    public void clicChoixModeJeuProfessionnel()
    {
        choixKaraokeAutomatique = choixOptionLancerKaraokeAutomatiquement.isOn;

        modeJeuActuel = MODE_PROFESSIONNEL;
        SceneControllerLauncher.loadByName("ModeProJukeBox");
    }

    public void clicChoixModeJeuDLP()
    {
        FonctionDebug.Log("Clic choix mode jeu DLP");

        modeJeuActuel = MODE_DLP;

        // Returns to "QuestionDLP" only when the animation's recorded last content is still the
        // current question; if any piece is missing, the player goes to the song choice instead.
        if (ChargementEnJeu.utilisationAnimation != null && ChargementEnJeu.utilisationAnimation.dernierContenu != -1 &&
            QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID == ChargementEnJeu.utilisationAnimation.dernierContenu)
        {
            //rejouer la question en cours : peut arriver si un web service fait sortir de l'application, kiosk browser recharge alors la page wwwMenu pour ramener le joueur sur l'appli et rejouer la question en cours
            SceneControllerLauncher.loadByName("QuestionDLP");
        }
        else
        {
            SceneControllerLauncher.loadByName("Choix3ChansonJukeBox");
        }
    }

    public static bool lancerKaraokeAutomatiquement()
    {
        // DLP mode always launches karaoke automatically, whatever the stored option says.
        return modeJeuActuel == MODE_DLP || choixKaraokeAutomatique == true;
    }
}
