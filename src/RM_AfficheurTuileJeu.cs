/*
 * Fills one game tile from an AnimationAutomate and launches that animation on click.
 * initAnimation keeps the animation, shows its name, and picks the module icon and background
 * colour from idFormulaire, falling back to the Cazhou icon and the logic colour for unknown ids.
 * The form name comes from the preloaded FormulaireJeu cache and is blank when no entry matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class RM_AfficheurTuileJeu : MonoBehaviour
{
    /// <summary>
    /// Set by initAnimation; RM_Accueil compares its ID to find the tile to destroy when an
    /// animation is removed.
    /// </summary>
    public AnimationAutomate animationLocal;
    public Image afficheImageFond;
    public Image afficheImageModule;
    public Text afficheNomFormulaire;
    public Text nomJeu;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private UtilisationAnimation derniereUtilisation;

    //############ GESTION DES IMAGES POUR LES MODULES
    public Sprite imagesModuleLeBonMot;
    public Sprite imagesModuleLeMotPlusLong;
    public Sprite imagesModuleMemory;
    public Sprite imagesModuleSyllabe;
    public Sprite imagesModuleCazhou;
    public Sprite imagesModuleBoiteAson;
    public Sprite imagesModulePuzzle;
    public Sprite imagesModuleSudoku;
    public Sprite imagesModuleCasseTete;
    public Sprite imagesModuleMotsCaches;

    //############ GESTION DES COULEURS DES CATEGORIES
    public Color couleurFondJeuxLettres;
    public Color couleurFondJeuxMemoire;
    public Color couleurFondJeuxImages;
    public Color couleurFondJeuxLogique;
    public Color couleurFondJeuxSonore;
    public Color couleurFondJeuxCalcul;

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void initAnimation(AnimationAutomate inAnimation)
    {
        animationLocal = inAnimation;
        nomJeu.text = inAnimation.nom;


        // Cases compare against IdModule values cast to int, because idFormulaire is stored as an
        // int. Every branch, including default, sets both the sprite and the colour.
        switch (inAnimation.idFormulaire)
        {
            case ((int)IdModule.choixlettre):
                afficheImageModule.sprite = imagesModuleLeBonMot;
                afficheImageFond.color = couleurFondJeuxLettres;
                break;
            case ((int)IdModule.tripy):
                afficheImageModule.sprite = imagesModuleLeMotPlusLong;
                afficheImageFond.color = couleurFondJeuxLettres;
                break;
            case ((int)IdModule.memory):
                afficheImageModule.sprite = imagesModuleMemory;
                afficheImageFond.color = couleurFondJeuxMemoire;
                break;
            case ((int)IdModule.syllabe):
                afficheImageModule.sprite = imagesModuleSyllabe;
                afficheImageFond.color = couleurFondJeuxLettres;
                break;
            case ((int)IdModule.cazhou):
                afficheImageModule.sprite = imagesModuleCazhou;
                afficheImageFond.color = couleurFondJeuxLogique;
                break;
            case ((int)IdModule.boiteason):
                afficheImageModule.sprite = imagesModuleBoiteAson;
                afficheImageFond.color = couleurFondJeuxSonore;
                break;
            case ((int)IdModule.timgrimp):
                afficheImageModule.sprite = imagesModulePuzzle;
                afficheImageFond.color = couleurFondJeuxLogique;
                break;
            case ((int)IdModule.sudoko):
                afficheImageModule.sprite = imagesModuleSudoku;
                afficheImageFond.color = couleurFondJeuxLogique;
                break;
            case ((int)IdModule.logimo):
                afficheImageModule.sprite = imagesModuleCasseTete;
                afficheImageFond.color = couleurFondJeuxCalcul;
                break;
            case ((int)IdModule.mutaverb):
                afficheImageModule.sprite = imagesModuleMotsCaches;
                afficheImageFond.color = couleurFondJeuxLettres;
                break;
            default:
                afficheImageModule.sprite = imagesModuleCazhou;
                afficheImageFond.color = couleurFondJeuxLogique;
                break;
        }

        // Reads the FormulaireJeu cache, so the label depends on that cache being loaded; with no
        // matching entry, the label is cleared instead of keeping older text.
        FormulaireJeu localFormulaire = FormulaireJeu.recupFormulairePrecharge(inAnimation.idFormulaire);
        if (localFormulaire != null)
        {
            afficheNomFormulaire.text =  localFormulaire.nomModule;
        }
        else
        {
            afficheNomFormulaire.text = "";
        }
    }

    /// <summary>
    /// Launching depends on the user's accesRemueMeninge right; without it the expiry message
    /// opens. A tile whose animation was never set does nothing.
    /// </summary>
    public void clicUtiliserAnimation()
    {
        if(InfoEU.espaceUtilisateur.accesRemueMeninge)
        {
            if (animationLocal != null)
            {
                ChargementEnJeu.lancerAnimationApresVerif(animationLocal,dialog);
            }
        }else{
            dialog.ouvrirMessageDexpiration();
        }
    }
}
