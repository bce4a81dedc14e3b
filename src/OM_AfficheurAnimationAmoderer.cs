using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills one row of a moderation list with an animation's name, date, module and editor, and starts
/// the actions for that animation. maj stores the animation together with the dialog and loading
/// popup, and in moderation mode sets two flags about the attached website article.
/// clicModererAnimation either passes the animation's ID to the RMM_EditionRemueMeninge scene or
/// makes it the animation in progress in InfoPCA and starts the post-creation setup coroutine.
/// clicLaisserPrive sets state 9 and uploads the animation. Both actions use the helper components
/// added in Awake.
/// </summary>
public class OM_AfficheurAnimationAmoderer : MonoBehaviour
{
    AnimationAutomate localAnimation;

    public Text afficheurAnimation;
    public Text afficheurDate;
    public Text afficheurEditeur;
    public Text afficheurModule;
    public GameObject flagAnimationSansArticle;
    public GameObject flagAvecArticleEnAttenteModeration;

    private PCA_EnregistrementAnimation envoyerAnimationBDD;
    private PCA_InitPostCreationAnimation initPostCreationAnimation;
    DialogueModaleLauncher dialog;
    PopupChargement popupChargement;

    private void Awake()
    {
        // Each cloned row gets its own upload and setup components at creation.
        envoyerAnimationBDD = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        initPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void maj( AnimationAutomate inAnimation, DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        localAnimation = inAnimation;
        dialog = inDialog;
        popupChargement = inPopupChargement;

        afficheurAnimation.text = inAnimation.nom;
        afficheurDate.text = inAnimation.dateCreation.recupDateTexte();

        // Module name is looked up by form id. With no matching module, form 29 shows as JUKEBOX,
        // matching the extra dropdown entry in OM_ChoixAnimation, and anything else shows as a
        // dash.
        ModuleJeu newModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);
        if(newModule != null)
        {
            afficheurModule.text = newModule.nom;
        }
        else
        {
            if(inAnimation.idFormulaire == 29)
            {
                afficheurModule.text = "JUKEBOX";
            }
            else
            {
                afficheurModule.text = "-";
            }
        }
        
        // Editor is looked up in the preloaded users, and a missing user shows as unknown instead
        // of failing.
        Utilisateur utilisateur = Utilisateur.recupUtilisateurAvecId(inAnimation.idEditeur, Utilisateur.listPreCharge);
        if(utilisateur != null)
        {
            afficheurEditeur.text = utilisateur.contact.pseudo;
        }
        else
        {
            afficheurEditeur.text = "inconnu";
        }

        // The flags may be left unassigned, and if either is missing both are left untouched.
        if(flagAnimationSansArticle != null && flagAvecArticleEnAttenteModeration != null)
        {
            // Flags apply only in moderation mode for a client-accessible animation. An article
            // with ID above 0 hides the no-article flag and shows the pending flag only while the
            // article is a draft. No article, or an ID of 0 or less, shows the no-article flag.
            if(InfoGeneral.enModeration && inAnimation.isAccessibleClient())
            {
                if(inAnimation.articleSiteInternet != null && inAnimation.articleSiteInternet.ID > 0)
                {
                    if(inAnimation.articleSiteInternet.brouillon)
                    {
                        flagAvecArticleEnAttenteModeration.SetActive(true);
                    }
                    else
                    {
                        flagAvecArticleEnAttenteModeration.SetActive(false);
                    }
                    flagAnimationSansArticle.SetActive(false);
                }
                else
                {
                    flagAnimationSansArticle.SetActive(true);
                    flagAvecArticleEnAttenteModeration.SetActive(false);
                }
            }
            else
            {
                flagAnimationSansArticle.SetActive(false);
                flagAvecArticleEnAttenteModeration.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lets other code trigger moderation without a prior maj. In that case dialog and
    /// popupChargement keep whatever an earlier maj set, or stay null.
    /// </summary>
    public void envoyerModerationAnimation(AnimationAutomate inAnimation)
    {
        localAnimation = inAnimation;
        clicModererAnimation();
    }

    public void clicModererAnimation()
    {
        // In RMM editing mode nothing is loaded here, and only the ID travels to that scene
        // through its static field.
        if(RMM_EditionRemueMeninge.enCoursEditionRemueMeninge)
        {
            RMM_EditionRemueMeninge.idAnimationAajouter = localAnimation.ID;



            SceneControllerLauncher.loadByName("RMM_EditionRemueMeninge");
        }
        else
        {
            dialog.Open("Initialisation de l'animation...");

            // Order matters: this call must set InfoPCA.animationEnCoursDeCreation before the next
            // lines write idModerateur on it and read its idFormulaire.
            initApresRecupAnimation();

            InfoPCA.animationEnCoursDeCreation.idModerateur = InfoOM.moderateurActuel.ID;

            ThemeManager.adapterThemeUtilisable(FiltrerTheme.ListToutThemeBDD);
            ThemeManager.themesUtilises.Clear();
            InfoPCA.formulaireChoisi = FormulaireJeu.recupFormulairePrecharge(InfoPCA.animationEnCoursDeCreation.idFormulaire);

            // The coroutine is owned by this row, so it stops if the row's GameObject is destroyed
            // before it ends.
            StartCoroutine(initPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));
        }
        
    }

    void initApresRecupAnimation()
    {
        InfoPCA.animationEnCoursDeCreation = localAnimation;
        // The current user becomes the animation's editor, and is null if that editor is not among
        // the preloaded users.
        Utilisateur.utilisateurActuel = Utilisateur.recupUtilisateurAvecId(InfoPCA.animationEnCoursDeCreation.idEditeur, Utilisateur.listPreCharge);
    }

    public void clicLaisserPrive()
    {
        // Same first step as moderation, since the state change and the upload both act on
        // InfoPCA.animationEnCoursDeCreation.
        initApresRecupAnimation();
        InfoPCA.animationEnCoursDeCreation.setEtatModeration(9);
        StartCoroutine(envoyerAnimationBDD.uploadAnimationBDD("", true));
        Destroy(gameObject);
    }
}
