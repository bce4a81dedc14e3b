/*
 * Builds the content of a website post describing an AnimationAutomate.
 * creationObjetArticleAvecAnimation fills an ArticleSiteInternet with title parts, a keyword, a
 * target audience and ready-made sentences. recupContenuArticleVsAnimation later joins those
 * stored pieces with the description, an image tag and a closing category paragraph into HTML.
 * Other static helpers give the post date string, a tag list and the main theme. Most wording
 * depends on the animation's module, found by ModuleJeu.recupModulePrechargeVsIdFormulaire from
 * idFormulaire, and on its themes, looked up by id in FiltrerTheme.ListToutThemeBDD. A missing
 * module or theme gives empty or default text instead of stopping the build.
 */
using System.Collections.Generic;
using UnityEngine;

public class FonctionCreationPostSiteInternet : MonoBehaviour
{
    /// <summary>
    /// Post type value, kept as a mutable static string rather than a constant.
    /// </summary>
    public static string typeArticlePOST = "post";


    /// <summary>
    /// The two status strings are held as constants: statusBrouillon for a draft and statusPublie
    /// for a published post.
    /// </summary>
    public const string statusBrouillon = "draft";
    public const string statusPublie = "publish";
    /// <summary>
    /// Author id for posts, static and mutable, not derived from the animation's editor.
    /// </summary>
    public static int idAuthorPost = 5;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Assembles the article HTML in a fixed order: title, bold intro sentence, description, image,
    /// difficulty sentence, duration sentence and closing paragraph, each block separated by a
    /// blank line. Most pieces are read from inAnimation.articleSiteInternet, so that object must
    /// already hold the fields that creationObjetArticleAvecAnimation fills. The description comes
    /// from the animation itself, not from the article's descriptionAnimation copy.
    /// </summary>
    public static string recupContenuArticleVsAnimation(AnimationAutomate inAnimation)
    {
        // Built by repeated concatenation, so the order of the following statements is the order
        // of the blocks in the page.
        string contenuHtml = "";

        ////titre ok
        contenuHtml += "<h1>" + recupNomArticleVsAnimation(inAnimation) + "</h1>\n\n";

        //debut phrase ok
        contenuHtml += "<b>" + inAnimation.articleSiteInternet.nomModuleTexte + " " + inAnimation.articleSiteInternet.motsClefs + " " + inAnimation.articleSiteInternet.cible
            + " \"" + inAnimation.articleSiteInternet.nomAnimation + "\"" + inAnimation.articleSiteInternet.phraseAvecDateCreation + "</b>\n\n";

        //description ok
        contenuHtml += inAnimation.description + "\n\n";

        //image centree ok
        contenuHtml += recupImageHTMLVsAnimation(inAnimation) + "\n\n";

        //suite phrase difficulte ok
        contenuHtml += inAnimation.articleSiteInternet.suitePhraseDifficulte + "\n\n";

        //phrase avec temps
        contenuHtml += inAnimation.articleSiteInternet.phraseTempsAnimation + "\n\n";

        //phrase de fin d'article
        contenuHtml += recupPhraseFinArticle(inAnimation);

        return contenuHtml;
    }

    /// <summary>
    /// Produces a "year-month-day 12:00:00" string for the post date, always at noon.
    /// </summary>
    public static string recupDateWeb(DateFiltre inDate)
    {
        string date = "";

        // The null check comes first, so verifDateChoisi is never called with a null date.
        if (inDate != null && DateFiltre.verifDateChoisi(inDate))
        {
            // The custom format "#,00" pads month and day to two digits, so a month of 4 becomes
            // "04". The year is written as is.
            date = inDate.annee.ToString() + "-" + inDate.mois.ToString("#,00") + "-" + inDate.jour.ToString("#,00");
        }
        else
        {
            // A date that is null or not chosen falls back to a fixed date instead of leaving the
            // field empty.
            date = "2022-04-01";
        }

        date += " 12:00:00";

        return date;
    }

    /// <summary>
    /// Collects one tag per theme that resolves to a name, then adds the module name. It joins them
    /// through FonctionGeneral only when there are at least two, so a single tag is returned
    /// unchanged and no tags give "".
    /// </summary>
    public static string recupTagsPostVsAnimation(AnimationAutomate inAnimation)
    {
        List<string> tagsStringList = new List<string>();

        for (int i = 0; i < inAnimation.listThemes.Count; i++)
        {
            // Theme ids that are not found in the loaded theme list are skipped without a tag.
            ThemeEnLigne themeRecup = ThemeEnLigne.recupThemeAvecId(inAnimation.listThemes[i], FiltrerTheme.ListToutThemeBDD);

            if (themeRecup != null)
            {
                // The capitalised, accented name is preferred. The plain name is the fallback, and
                // a theme with both names empty adds nothing.
                if (themeRecup.nomAvecMajEtAccent != "")
                {
                    tagsStringList.Add(themeRecup.nomAvecMajEtAccent);
                }
                else if (themeRecup.nom != "")
                {
                    tagsStringList.Add(themeRecup.nom);
                }
            }
        }

        // The module name is appended last, after all theme tags.
        ModuleJeu moduleRecup = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);

        if (moduleRecup != null)
        {
            tagsStringList.Add(moduleRecup.nom);
        }


        if (tagsStringList.Count > 1)
        {
            return FonctionGeneral.convertirListStringEnStringAvecSeparateur(tagsStringList);
        }
        else if (tagsStringList.Count == 1)
        {
            return tagsStringList[0];
        }

        return "";
    }

    /// <summary>
    /// Looks only at the first theme id. If that theme is not found or has no name, it returns ""
    /// without trying the later themes, unlike recupMotClefAnimation.
    /// </summary>
    public static string recupThemePrincipale(AnimationAutomate inAnimation)
    {
        if (inAnimation.listThemes.Count > 0)
        {
            ThemeEnLigne themeRecup = ThemeEnLigne.recupThemeAvecId(inAnimation.listThemes[0], FiltrerTheme.ListToutThemeBDD);

            if (themeRecup != null)
            {
                //on prend le theme principale et pas les autres
                if (themeRecup.nomAvecMajEtAccent != "")
                {
                    return themeRecup.nomAvecMajEtAccent;
                }
                else if (themeRecup.nom != "")
                {
                    return themeRecup.nom;
                }
            }
        }

        return "";
    }

    /// <summary>
    /// Title form "module keywords - animation name", built from the stored article fields. Unlike
    /// recupNomArticleVsAnimationAvecCible, it has no target audience.
    /// </summary>
    public static string recupNomArticleVsAnimation(AnimationAutomate inAnimation)
    {
        ArticleSiteInternet articleRecup = inAnimation.articleSiteInternet;

        return articleRecup.nomModuleTitre + " " + articleRecup.motsClefs + " - " + inAnimation.articleSiteInternet.nomAnimation;
    }

    /// <summary>
    /// Same title with the target audience inserted. It is used as the image alt text.
    /// </summary>
    public static string recupNomArticleVsAnimationAvecCible(AnimationAutomate inAnimation)
    {
        ArticleSiteInternet articleRecup = inAnimation.articleSiteInternet;

        return articleRecup.nomModuleTitre + " " + articleRecup.motsClefs + " " + articleRecup.cible + " - " + inAnimation.articleSiteInternet.nomAnimation;
    }

    /// <summary>
    /// The folder string is passed to the image-name lookup and also rebuilt into the URL, so both
    /// must stay identical if the folder changes.
    /// </summary>
    static string recupImageHTMLVsAnimation(AnimationAutomate inAnimation)
    {
        string nomImage = OptimisationImage.recupNomImageServeurAvecExtension("upload/Image/AnimationAuto/", inAnimation.lienIcone);

        return "<img class=\"imageAnimationCatalogue\" src = \"" + InfoGeneral.adresseServer + "upload/Image/AnimationAuto/" +
            nomImage + "\" alt = \"" + recupNomArticleVsAnimationAvecCible(inAnimation) + "\" > ";
    }

    /// <summary>
    /// Returns the editor's pseudo when the editor id is found among the preloaded users, otherwise
    /// a fixed fallback name.
    /// </summary>
    static string recupNomCreateurAnimation(AnimationAutomate inAnimation)
    {
        string creatorRecup = "Pelradex";

        Utilisateur createurTrouve = Utilisateur.recupUtilisateurAvecId(inAnimation.idEditeur, Utilisateur.listPreCharge);

        if (createurTrouve != null)
        {
            creatorRecup = createurTrouve.contact.pseudo;
        }

        return creatorRecup;
    }

    /// <summary>
    /// Builds a fresh ArticleSiteInternet from the animation. Each text field is computed here
    /// once, so recupContenuArticleVsAnimation only concatenates stored values. metaDescription is
    /// reset to "" on every build.
    /// </summary>
    public static ArticleSiteInternet creationObjetArticleAvecAnimation(AnimationAutomate inAnimation)
    {
        ArticleSiteInternet articleRecup = new ArticleSiteInternet();

        // Only a positive existing ID is carried over. A missing article, or an ID of zero or
        // less, leaves the new object's default ID.
        if (inAnimation.articleSiteInternet != null && inAnimation.articleSiteInternet.ID > 0)
        {
            articleRecup.ID = inAnimation.articleSiteInternet.ID;
        }

        articleRecup.nomModuleTitre = recupNomModuleTitre(inAnimation);
        articleRecup.cible = recupCible(inAnimation);
        articleRecup.motsClefs = recupMotClefAnimation(inAnimation);
        articleRecup.nomAnimation = inAnimation.nom;
        articleRecup.phraseAvecDateCreation = recupPhraseAvecDateCreation(inAnimation);
        articleRecup.descriptionAnimation = inAnimation.description;
        // nomModuleTexte is the pronoun plus the module title, for example "Ce Quizz" for a quizz
        // module.
        articleRecup.nomModuleTexte = recupNomModuleDebutPhrase(inAnimation);
        articleRecup.suitePhraseDifficulte = recupTexteDifficulte(inAnimation);
        articleRecup.phraseTempsAnimation = recupPhraseAvecTemps(inAnimation);
        articleRecup.metaDescription = "";

        return articleRecup;
    }

    /// <summary>
    /// Picks the past participle to agree with the module title used in the sentence. The titles
    /// "Quizz", "Loto" and "Atelier chant" take the masculine "créé", and every other module, or no
    /// module, keeps the feminine "créée".
    /// </summary>
    static string recupPhraseAvecDateCreation(AnimationAutomate inAnimation)
    {
        string phraseRendu = " a été créée le ";

        ModuleJeu moduleRecup = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);

        if (moduleRecup != null)
        {
            if (moduleRecup.ID == (int)ModuleJeu.idModuleIndex.quizz || moduleRecup.ID == (int)ModuleJeu.idModuleIndex.loto || moduleRecup.ID == (int)ModuleJeu.idModuleIndex.miniJeuAtelierChant)
            {
                phraseRendu = " a été créé le ";
            }
        }

        // The date text comes from dateCreation.recupDateTexte, and the sentence is closed with a
        // period.
        return phraseRendu + inAnimation.dateCreation.recupDateTexte() + ".";
    }

    /// <summary>
    /// Returns the first theme, in list order, whose plain name is not already inside the animation
    /// name, compared after lowercasing and removing accents. A theme with an empty plain name is
    /// always skipped here, because Contains("") is true.
    /// </summary>
    static string recupMotClefAnimation(AnimationAutomate inAnimation)
    {
        string nomMinuscule = FonctionGeneral.minusculeSansAccents(inAnimation.nom);

        //on va recup le tag principale (si ce tag n'est pas deja dans le nom de l'animation)

        for (int i = 0; i < inAnimation.listThemes.Count; i++)
        {
            ThemeEnLigne themeRecup = ThemeEnLigne.recupThemeAvecId(inAnimation.listThemes[i], FiltrerTheme.ListToutThemeBDD);

            if (themeRecup != null)
            {
                if (!nomMinuscule.Contains(themeRecup.nom))
                {
                    if (themeRecup.nomAvecMajEtAccent != "")
                    {
                        return themeRecup.nomAvecMajEtAccent;
                    }
                    else if (themeRecup.nom != "")
                    {
                        return themeRecup.nom;
                    }
                }
            }
        }

        return "";
    }



    /// <summary>
    /// Both branches return the same audience text, whatever the difficulty.
    /// </summary>
    static string recupCible(AnimationAutomate inAnimation)
    {
        if (inAnimation.difficulte == 1)
        {
            return "pour EHPAD et résidence senior";
        }
        else
        {
            return "pour EHPAD et résidence senior";
        }
    }

    /// <summary>
    /// Maps the module id to a title word. Known ids get their own title, any other module gets
    /// "Animation " with a trailing space, and no module gives "".
    /// </summary>
    static string recupNomModuleTitre(AnimationAutomate inAnimation)
    {
        ModuleJeu moduleRecup = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);

        if (moduleRecup != null)
        {
            switch (moduleRecup.ID)
            {
                case (int)ModuleJeu.idModuleIndex.quizz:
                    return "Quizz";

                case (int)ModuleJeu.idModuleIndex.loto:
                    return "Loto";

                case (int)ModuleJeu.idModuleIndex.miniJeuAtelierChant:
                    return "Atelier chant";

                case (int)ModuleJeu.idModuleIndex.blindTest:
                    return "Animation musicale";

                default:
                    return "Animation ";
            }
        }

        return "";
    }

    /// <summary>
    /// Difficulty 0 reads as easy and 1 as medium. Any other value, including negatives, falls to
    /// the hard sentence.
    /// </summary>
    public static string recupTexteDifficulte(AnimationAutomate inAnimation)
    {
        string difficulteTexte = "";

        if (inAnimation.difficulte == 0)
        {
            difficulteTexte += "<b>De niveau facile</b>, ce jeu s’utilise davantage pour l'animation en EHPAD ou avec un public de résidence senior qui recherche des animations plus simples.";
        }
        else if (inAnimation.difficulte == 1)
        {
            difficulteTexte += "<b>De difficulté moyenne</b>, ce jeu s'utilise aussi bien pour l'animation en EHPAD que l'animation en résidence senior.";
        }
        else
        {
            difficulteTexte += "<b>De niveau difficile</b>, ce jeu s'utilise davantage pour l'animation en résidence senior ou avec un public d'EHPAD aguerri !";
        }

        return difficulteTexte;
    }



    /// <summary>
    /// Chooses the French demonstrative that matches the title from recupNomModuleTitre: "Ce" for
    /// Quizz and Loto, "Cet" before the vowel of "Atelier chant", and "Cette" for "Animation". A
    /// missing module also gets "Cette".
    /// </summary>
    public static string recupPronomAvantModuleDebutDePhrase(AnimationAutomate inAnimation)
    {
        ModuleJeu moduleRecup = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);

        if (moduleRecup != null)
        {
            switch (moduleRecup.ID)
            {
                case (int)ModuleJeu.idModuleIndex.miniJeuFrisePourEhpad:
                    return "Cette ";

                case (int)ModuleJeu.idModuleIndex.quizz:
                    return "Ce ";

                case (int)ModuleJeu.idModuleIndex.loto:
                    return "Ce ";

                case (int)ModuleJeu.idModuleIndex.miniJeuAtelierChant:
                    return "Cet ";

                case (int)ModuleJeu.idModuleIndex.blindTest:
                    return "Cette ";

                default:
                    return "Cette ";
            }
        }

        return "Cette ";
    }

    public static string recupNomModuleDebutPhrase(AnimationAutomate inAnimation)
    {
        // Both helpers repeat the module lookup for the same idFormulaire, so they always agree on
        // the module.
        return recupPronomAvantModuleDebutDePhrase(inAnimation) + recupNomModuleTitre(inAnimation);
    }

    /// <summary>
    /// The estimate text comes from recupHestimationTempsTexte and is shown in bold inside a fixed
    /// sentence that ends with a blank line.
    /// </summary>
    public static string recupPhraseAvecTemps(AnimationAutomate inAnimation)
    {
        return "La durée de ce jeu est estimée <b>" + inAnimation.recupHestimationTempsTexte() + "</b>. " +
            "Cependant, il n'y aucun timing, c'est l'animateur ou l'animatrice en gérontologie qui gère le rythme de l'animation.\n\n";
    }

    /// <summary>
    /// Starts with the category name in quotes. For each listed module id it adds a short game
    /// description and a link to that category's page. Other modules keep only the category
    /// sentence, and no module gives "".
    /// </summary>
    public static string recupPhraseFinArticle(AnimationAutomate inAnimation)
    {
        string phraseFinale = "Cette animation fait partie de notre catégorie ";

        ModuleJeu moduleRecup = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);

        if (moduleRecup != null)
        {
            phraseFinale += "\"" + moduleRecup.nom + "\". ";

            // Each case appends its description and its link in that order, with no space between
            // them.
            switch (moduleRecup.ID)
            {
                case (int)ModuleJeu.idModuleIndex.quizz:
                    phraseFinale += "Nos Quizz comportent 18 à 36 questions sous forme de QCM, question ouverte, vrai/faux, sur un thème culturel précis.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-quizz-pour-ehpad-et-residence-senior/\"> Voir les autres \"Quizz\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.loto:
                    phraseFinale += "Nos Lotos sont très faciles à utiliser : imprimez les cartons de loto, distribuez-les aux résidents puis lancez le boulier à l'écran !";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-loto-pour-ehpad-et-residence-senior/\"> Voir les autres \"Loto\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuAtelierChant:
                    phraseFinale += "Inspiré d'un célèbre jeu télévisé, notre \"Devinez les paroles\" consiste à retrouver les paroles manquantes d'une musique jouée.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-devinez-les-paroles-pour-ehpad-et-residence-senior/\"> Voir les autres \"Devinez les paroles\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.blindTest:
                    phraseFinale += "Notre \"Boîte à musique\" consiste à retrouver le titre de la musique ou le nom de l'interprète de la musique jouée.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-boite-a-musique-pour-ehpad-et-residence-senior/\"> Voir les autres \"Boîte à musique\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuBingo:
                    phraseFinale += "Notre \"Mots - croisés\" comporte plusieurs grilles sur des thèmes variés avec environ 8 mots à découvrir pour chaque grille.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-mots-croises-pour-ehpad-et-residence-senior/\"> Voir les autres \"Mots-croisés\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuFrisePourEhpad:
                    phraseFinale += "Associez un plat, un monument, un lieu à une région de France, d'Europe ou même du monde.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-wimap-pour-ehpad-et-residence-senior/\"> Voir les autres \"Wimap\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuParoleEnVrac:
                    phraseFinale += "Des expressions, citations sont mélangées, à vous de les remettre dans le bon ordre !";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-melo-mots-pour-ehpad-et-residence-senior/\"> Voir les autres \"Mélo-mots\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.conference:
                    phraseFinale += "Parcourez un sujet dans sa globalité à l'aide de dates clés, de visuels, d'anecdotes, de pistes sonores, etc.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-conference-pour-ehpad-et-residence-senior/\"> Voir les autres \"Conférence\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuAvantApres:
                    phraseFinale += "Il consiste à placer des cartes représentant des événements dans l'ordre chronologique.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-avant-apres-pour-ehpad-et-residence-senior/\"> Voir les autres \"Avant-après\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuIntrus:
                    phraseFinale += "Parmi 6 visuels proposés, trouvez lequel est l'intrus, de par sa couleur, son thème, son contexte, etc.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-jeux-lintrus-pour-ehpad-et-residence-senior/\"> Voir les autres \"L'intrus\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuIndice:
                    phraseFinale += "Dévoilez un par un les indices pour tenter de découvrir un objet, un personnage, un lieu...";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-jeux-les-indices-pour-ehpad-et-residence-senior/\"> Voir les autres \"Les indices\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuRoulettre:
                    phraseFinale += "Découvrez un mot en choisissant les lettres de l'alphabet une à une. Dès que vous découvrez une lettre, lancez la roue et voyez le nombre de points remportés !";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-roulettre-pour-ehpad-et-residence-senior/\"> Voir les autres \"Roulettres\"</a>";
                    break;

                case (int)ModuleJeu.idModuleIndex.miniJeuQuiSuisJe:
                    phraseFinale += "Les Multi-jeux traitent d'une même thématique sous plusieurs formats avec, par exemple, une conférence et un quizz.";
                    phraseFinale += "<a href=\"https://www.pelradex.example/nos-dernieres-sorties-de-multi-jeux-pour-ehpad-et-residence-senior/\"> Voir les autres \"Multi-jeux\"</a>";
                    break;

                // Unlisted module ids add nothing beyond the category sentence.
                default:
                    break;
            }
        }
        else
        {
            // An empty result lets the article end after the duration sentence, with no category
            // sentence.
            return "";
        }

        return phraseFinale;
    }
}
