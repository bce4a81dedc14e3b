/*
 * Tile for one animation of the current challenge. It shows the module icon, the animation icon
 * and the names. It then takes a usage of that animation from the challenge history and shows one
 * of three states: progress with a resume label, a finished block with the score, or a start
 * label. majAnimation must run before any click, since it supplies the animation, dialog and
 * popup. Clicking an unfinished tile either warns about high memory or opens the technical sheet.
 */
using UnityEngine;
using UnityEngine.UI;

public class DW_AfficheurJeu : MonoBehaviour
{
    public Text afficheNomFormulaire;
    public Text afficheNomAnimation;
    public Image afficheImageAnimation;
    public Image afficheImageModule;
    /// <summary>
    /// Set by majAnimation, not in the inspector.
    /// </summary>
    private DialogueModaleLauncher dialog;
    private AnimationAutomate localAnimation;
    private PopupChargement popupChargement;
    public Text affichageBoutonLancerAnimation;
    public Text afficheNombreQuestionDejaJouee;
    public GameObject blocLeJeu;
    public Text affichageScore;
    public Shadow ombreTuile;
    /// <summary>
    /// Usage picked by recupereLaPlusGrosseUtilisation from the challenge history; null when the
    /// animation has not been played.
    /// </summary>
    private UtilisationAnimation derniereUtilisation;
    // Ouverture de la fiche technique
    public Ca_AfficheurDetailAnimation affichageFicheTechnique;
    public Text texteBoutonJouerFicheTechnique;
    void Awake()
    {
        // Kept hidden from load; it is filled only when the tile is clicked.
        affichageFicheTechnique.ensemble.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void majAnimation(AnimationAutomate inAnimation, DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        popupChargement = inPopupChargement;
        localAnimation = inAnimation;
        dialog = inDialog;
        ModuleJeu localModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(localAnimation.idFormulaire);
            
        if (localModule != null)
        {
            // The module image stays hidden when its icon is not found locally.
            afficheImageModule.sprite = PieceJointeLocal.recupImageAvecNom(localModule.lienIcone);
            if (afficheImageModule.sprite != null)
            {
                afficheImageModule.gameObject.SetActive(true);
            }
            else
            {
                afficheImageModule.gameObject.SetActive(false);
            }
        } else
        {
            afficheImageModule.gameObject.SetActive(false);
        }

        afficheNomAnimation.text = inAnimation.nom;
        // An empty icon link means no animation image; otherwise a new ChargementImage component
        // is added on each call.
        if (localAnimation.lienIcone != "")
        {
            ChargementImage imgChg = this.gameObject.AddComponent<ChargementImage>();
            imgChg.chargementImageSurDevice(TelechargementAnimation.recupNomDossierEnregistrement(localAnimation), localAnimation.lienIcone);
            afficheImageAnimation.sprite = imgChg.spriteRecuperee;
            afficheImageAnimation.gameObject.SetActive(true);
        }
        else
        {
            afficheImageAnimation.gameObject.SetActive(false);
        }
        FormulaireJeu localFormulaireJeu = FormulaireJeu.recupFormulairePrecharge(localAnimation.idFormulaire);
        
        if(localFormulaireJeu != null)
        {
            afficheNomFormulaire.text = localFormulaireJeu.nomModule;
        }
        else
        {
            afficheNomFormulaire.text = "";
        }

        derniereUtilisation = UtilisationAnimation.recupereLaPlusGrosseUtilisation(HistoriqueUtilisation.historiqueDefi.listUtilisations, localAnimation.ID);
        if (derniereUtilisation != null)
        {
            string percentanageText = derniereUtilisation.recupProgressionPourcentageTexte(localAnimation);
            // Completion is detected by comparing the formatted text with "100%", so it depends on
            // that exact format.
            if (percentanageText == "100%")
            {
                afficheNombreQuestionDejaJouee.text = "";
                affichageBoutonLancerAnimation.text = "";
                // An active blocLeJeu also makes clicUtiliserAnimation ignore clicks.
                blocLeJeu.SetActive(true);
                ombreTuile.enabled = false;
                affichageScore.text = (derniereUtilisation.recuperationDuScoreTotalDefi()).ToString() + "\npoints";
            } else
            {
                affichageBoutonLancerAnimation.text = "Reprendre l'animation";
                afficheNombreQuestionDejaJouee.text = "Joué à "+percentanageText;
                blocLeJeu.SetActive(false);
                ombreTuile.enabled = true;
                affichageScore.text = "";
            }
        } else
        {
            affichageBoutonLancerAnimation.text = "Commencer l'animation";
            afficheNombreQuestionDejaJouee.text = "";
            blocLeJeu.SetActive(false);
            ombreTuile.enabled = true;
            affichageScore.text = "";
        }
    }

    public void clicUtiliserAnimation()
    {
        // Finished tiles and tiles never filled by majAnimation ignore the click.
        if (!blocLeJeu.activeSelf && localAnimation != null)
        {
            if (FonctionGeneral.memoireConsommeeTropHaute())
            {
                // Three choices: quit the application, launch anyway through ChargementEnJeu, or
                // cancel.
                dialog.Open("La mémoire consommée est trop haute.\n Il est conseillé de redémarrer Pelradex avant de lancer cette animation.", () => { Application.Quit(); }, "Fermer Pelradex", () => { ChargementEnJeu.lancerAnimationApresVerif(localAnimation, dialog); }, "Jouer quand même", () => { }, "Annuler", false);
            } else
            {
                // The sheet's play button copies the tile label, "Commencer l'animation" or
                // "Reprendre l'animation".
                texteBoutonJouerFicheTechnique.text = affichageBoutonLancerAnimation.text;
                affichageFicheTechnique.init(localAnimation, afficheImageModule.sprite);
            }
        }
    }
}
