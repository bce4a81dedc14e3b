/*
 * Edits and publishes the website article for an animation. init fills the fields from the saved
 * article when its ID is not -1, and otherwise from defaults built from the animation. Validating
 * the body builds the SEO title and the start of the meta description. Validating SEO checks their
 * lengths and then publishes. The server creates the post, and its reply is parsed into an ID.
 * Then the image is uploaded and the post is sent again with that ID. After the user confirms, the
 * animation is saved to the database.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class PCA_CreationArticleSiteInternet : MonoBehaviour
{
    /// <summary>
    /// ensemble qui n'est visible que lorsque l'utilisateur choisie de mettre en ligne son animation
    /// </summary>
    public GameObject ensembleVisible;
    public InputField choixNomModuleTitre;
    public InputField choixMotClef;
    public InputField choixCible;
    public InputField choixNomAnimation;
    public InputField choixNomModuleTexte;
    /// <summary>
    /// Le titre par défaut est contrôlé par des inputfield. Au milieu de cet inputfield il faut que l'on affiche automatiquement "motClefs cible choixNomAnimation"
    /// </summary>
    public InputField milieuPhraseAvecDateCreation;
    public InputField choixPhraseAvecDateCreation;
    public InputField choixDescriptionAnimation;
    public InputField choixPhraseDifficulte;
    /// <summary>
    /// icone de l'animation
    /// </summary>
    public Image affichageImageArticle;
    /// <summary>
    /// Le temps doit être du type : 10 à 12 minutes
    /// </summary>
    public InputField choixPhraseTempsAnimation;
    public GameObject ensembleCreationMetaDescription;
    /// <summary>
    /// Le titre est par défaut : choixNomModuleTitre + choixMotClef + " - " + choixNomAnimation
    /// </summary>
    public Text titreArticleSEO;
    public Text requeteCibleChoisie;
    /// <summary>
    /// il y a un début de méta description par défaut : choixNomModuleTexte + choixMotClef + cible + " \"" + choixNomAnimation + "\""
    /// </summary>
    public InputField debutMetaDescription;
    /// <summary>
    /// le complément de la méta description : fait partie de notre catalogue d'animation en gérontologie.
    /// </summary>
    public InputField choixMetaDescription;
    /// <summary>
    /// l'image est la même que l'image de l'article
    /// </summary>
    public Image affichageImageMetaDescription;
    public Toggle choixBrouillon;

    /// <summary>
    /// Static; Awake resets it, and it becomes true only once a successful publication is
    /// confirmed.
    /// </summary>
    public static bool articleDejaCree;


    /// <summary>
    /// Set by init; its article ID and icon link are read later when building the article and
    /// loading the image.
    /// </summary>
    private AnimationAutomate localAnimation;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    public PCA_EnregistrementAnimation scriptEnregistrementAnimation;

    void Awake()
    {
        ensembleVisible.SetActive(false);
        articleDejaCree = false;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(AnimationAutomate inAnimation)
    {
        localAnimation = inAnimation;
        ensembleVisible.SetActive(true);
        popupChargement.ClosePanel();
        // A null article or one with ID -1 counts as never published and gets the defaults.
        if (inAnimation.articleSiteInternet != null && inAnimation.articleSiteInternet.ID != -1)
        {
            afficherArticle(inAnimation.articleSiteInternet, inAnimation);
        }
        else
        {
            afficherArticleParDefautDeAnimation(inAnimation);
        }
    }

    private void afficherArticle(ArticleSiteInternet inArticle, AnimationAutomate inAnimation)
    {
        ensembleVisible.SetActive(true);
        choixNomModuleTitre.text = inArticle.nomModuleTitre;
        choixMotClef.text = inArticle.motsClefs ;
        choixCible.text = inArticle.cible;
        choixNomAnimation.text = inArticle.nomAnimation;
        choixNomModuleTexte.text = inArticle.nomModuleTexte;
        // Same pattern as clicModifCibleOuMotsClefs: keyword "jeu", target "seniors" and name
        // "Quiz" give: jeu seniors "Quiz".
        milieuPhraseAvecDateCreation.text = inArticle.motsClefs + " " + inArticle.cible + " \"" + inArticle.nomAnimation + "\"";
        choixPhraseAvecDateCreation.text = inArticle.phraseAvecDateCreation;
        choixDescriptionAnimation.text = inArticle.descriptionAnimation;
        // Difficulty and duration phrases are recomputed from the animation, not read from the
        // article's stored values, so edits to them are replaced on each display.
        choixPhraseDifficulte.text = FonctionCreationPostSiteInternet.recupTexteDifficulte(inAnimation);
        // The icon loads asynchronously, so the images keep their previous sprite until the
        // coroutine ends.
        StartCoroutine(afficherImageAnimation());
        choixPhraseTempsAnimation.text = FonctionCreationPostSiteInternet.recupPhraseAvecTemps(inAnimation);
        // The SEO section is hidden and its generated texts cleared until clicValiderCorpArticle
        // rebuilds them. The saved meta complement is kept.
        ensembleCreationMetaDescription.SetActive(false);
        titreArticleSEO.text = "";
        requeteCibleChoisie.text = "";
        debutMetaDescription.text = "";
        choixMetaDescription.text = inArticle.metaDescription;
        choixBrouillon.isOn = inArticle.brouillon;
    }

    private IEnumerator afficherImageAnimation()
    {
        // A new loader component is added on every call; once its coroutine ends, its sprite is
        // used for both previews.
        ChargementImage localChargementImage = gameObject.AddComponent<ChargementImage>();
        yield return StartCoroutine( localChargementImage.chargementImageEnLigne("upload/Image/AnimationAuto/", localAnimation.lienIcone, null, null));
        affichageImageMetaDescription.sprite = localChargementImage.spriteRecuperee;
        affichageImageArticle.sprite = localChargementImage.spriteRecuperee;
    }

    /// <summary>
    /// Remplie l'affichage avec les valeurs par défaut des catégories
    /// </summary>
    /// <param name="inAnimation"></param>
    private void afficherArticleParDefautDeAnimation(AnimationAutomate inAnimation)
    {
        afficherArticle(FonctionCreationPostSiteInternet.creationObjetArticleAvecAnimation(inAnimation), inAnimation);
    }

    private IEnumerator publierArticleSiteInternet()
    {
        int idArticle = -1;
        popupChargement.Open("Création de l'article");
        ServeurCreationPostSiteInternet localCreationPostSiteInternet = gameObject.AddComponent<ServeurCreationPostSiteInternet>();
        yield return null;
        // The article built from the fields is stored on InfoPCA.animationEnCoursDeCreation, which
        // is what the server component receives.
        InfoPCA.animationEnCoursDeCreation.articleSiteInternet = recupArticleCree();
        yield return StartCoroutine(localCreationPostSiteInternet.lancerCreationPost(InfoPCA.animationEnCoursDeCreation));
        // The reply becomes an ID in two tries. The first parses only its first character; if that
        // throws and the text is non-empty, every occurrence of that character is removed. The
        // second parses the whole text. For "a57", "a" is removed and 57 results. For "57", the
        // first try gives 5, and the second overwrites it with 57.
        string idArticleWordPress = localCreationPostSiteInternet.retour;
        try
        {
            idArticle = int.Parse(idArticleWordPress[0].ToString());
            
        }
        catch (Exception)
        {
            if (!string.IsNullOrEmpty(idArticleWordPress))
            {
                string testName = idArticleWordPress.Remove(1);
                idArticleWordPress = idArticleWordPress.Replace(testName, "");
            }
        }
        try
        {
            FonctionDebug.Log("essai convertir "+ FonctionTexte.recupTexteAvecDecompositionChar(idArticleWordPress) +" en entier");
            idArticle = int.Parse(idArticleWordPress);
        }
        catch (Exception)
        {
            // A failed second parse closes the loader and offers a retry that reruns this whole
            // coroutine, including a new creation request; cancel does nothing.
            idArticle = -1;
            popupChargement.ClosePanel();
            dialog.Open("Echec de la mise en ligne de l'article... "+ idArticleWordPress, () =>
            {
                StartCoroutine(publierArticleSiteInternet());
            },
            "Réessayer",
            () =>
            {

            }
            ,
            "Annuler");
        }
        // Only with a valid ID: the ID is stored, the image upload runs for that post, and the
        // post is sent again carrying its ID.
        if (idArticle != -1)
        {
            InfoPCA.animationEnCoursDeCreation.articleSiteInternet.ID = idArticle;
            yield return StartCoroutine(localCreationPostSiteInternet.lancerUploadImageBibliWordPress(InfoPCA.animationEnCoursDeCreation,idArticle));
            yield return StartCoroutine(localCreationPostSiteInternet.lancerCreationPost(InfoPCA.animationEnCoursDeCreation));
            // The database save starts only when the user confirms this dialog, after the ID is
            // written again.
            dialog.Open("Enregistrement de l'article " +idArticleWordPress + " avec succès !"
                , () => { articleDejaCree = true;
                    InfoPCA.animationEnCoursDeCreation.articleSiteInternet.ID = idArticle;
                    popupChargement.Open();
                    StartCoroutine(scriptEnregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
                });
        }
    }

    /// <summary>
    /// Créer l'objet qui correspondra à l'article du site Internet
    /// </summary>
    /// <returns></returns>
    private ArticleSiteInternet recupArticleCree()
    {
        // Only the ID comes from localAnimation's article, which must therefore be set; it lets a
        // republished article keep its post ID. All other values come from the fields, and the
        // image is not included.
        return new ArticleSiteInternet()
        {
            ID = localAnimation.articleSiteInternet.ID,
            nomModuleTitre = choixNomModuleTitre.text,
            motsClefs = choixMotClef.text,
            cible = choixCible.text,
            nomAnimation = choixNomAnimation.text,
            phraseAvecDateCreation = choixPhraseAvecDateCreation.text,
            descriptionAnimation = choixDescriptionAnimation.text,
            nomModuleTexte = choixNomModuleTexte.text,
            suitePhraseDifficulte = choixPhraseDifficulte.text,
            phraseTempsAnimation = choixPhraseTempsAnimation.text,
            metaDescription = choixMetaDescription.text,
            brouillon = choixBrouillon.isOn
        };

    }

    /// <summary>
    /// S'assure qu'il n'y a pas d'erreur sur le SEO
    /// </summary>
    /// <returns></returns>
    public string verifSiErreurSEO()
    {
        // An empty result means no error, and only the first failed check is reported. A meta
        // description of 100 + 55 characters passes, 100 + 56 fails. The title must stay at 74
        // characters or fewer.
        string localRetour = "";
        if (debutMetaDescription.text.Length + choixMetaDescription.text.Length > 155)
        {
            localRetour = "la méta description doit faire moins de 155 caractères.";
        }
        else if (titreArticleSEO.text.Length >= 75)
        {
            localRetour = "le titre de l'article doit faire moins de 75 caractères.";
        }
        return localRetour;
    }

    public void clicValiderCorpArticle()
    {
        ensembleCreationMetaDescription.SetActive(true);
        // Module "Atelier", keyword "mémoire" and name "Quiz" give "Atelier mémoire - Quiz"; the
        // target query is built the same way.
        titreArticleSEO.text = choixNomModuleTitre.text + " " + choixMotClef.text + " - " + choixNomAnimation.text;
       
        requeteCibleChoisie.text = choixNomModuleTitre.text + " " + choixMotClef.text + " - " + choixNomAnimation.text;
           
        debutMetaDescription.text = choixNomModuleTexte.text + " " + choixMotClef.text + " " + choixCible.text + " \"" + choixNomAnimation.text + "\"";

        // Filled only when empty, so a saved or edited complement survives revalidation.
        if (choixMetaDescription.text == "")
        {
            choixMetaDescription.text = "fait partie de notre catalogue d'animation en gérontologie.";
        }
        
    }

    public void clicAnnulerCreationArticle()
    {
        dialog.Open("Êtes-vous certain de vouloir quitter la création de l'article ?"
                , () => {
                    scriptEnregistrementAnimation.retourSceneModeration();
                }
                ,"Quitter"
                , () => {
                }
                , "Annuler");
    }
    public void clicReinitialiserArticle()
    {
        dialog.Open("Êtes-vous certain de vouloir réinitialiser l'article avec les valeurs par défaut ?"
                , () => {
                    // Confirming discards all edits and reloads the animation defaults, including
                    // a new icon load.
                    afficherArticleParDefautDeAnimation(localAnimation);
                }
                , "Réinitialiser"
                , () => {
                }
                , "Annuler");
    }
    public void clicValiderSEOArticle()
    {
        string localStringErreur = verifSiErreurSEO();
        if (localStringErreur == "")
        {
            // Publishes only when no SEO error is found; otherwise the dialog gives the reason,
            // and its button does nothing.
            StartCoroutine(publierArticleSiteInternet());
        }
        else
        {
            dialog.Open("Impossible de créer l'article car "+ localStringErreur
                , () => {
                }
            );
        }
    }
    public void clicAnnulerEditionSEO()
    {
        // Hides the section without clearing it; the next body validation rebuilds its texts.
        ensembleCreationMetaDescription.SetActive(false);
    }

    public void clicModifMotsClef()
    {
        clicModifCibleOuMotsClefs();
    }

    public void clicModifCibleOuMotsClefs()
    {
        // Rebuilt from the current keyword, target and name fields.
        milieuPhraseAvecDateCreation.text = choixMotClef.text + " " + choixCible.text + " \"" + choixNomAnimation.text + "\"";
    }

}
