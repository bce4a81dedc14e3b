using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pairs a catalogue animation with its resolved themes and the text tags used for filtering. All
/// instances live in the static listAnimationCatalogue.
/// </summary>
public class AnimationAvecTheme
{
    public AnimationAutomate animation;
    public List<ThemeEnLigne> listTheme = new List<ThemeEnLigne>();
    public List<int> listIdTheme = new List<int>();
    public List<string> listTagRecherche = new List<string>();    // liste des tags de recherche (different que les listIdTheme car en plus on y met le nom du global/local du groupement, difficulté, ...)

    // Fonction static de creation de la liste static contenant les animations avec les themes triés en fonction de la langue et des enfants sélectionnés
    // Le chargement des themes respects les regles de hiérarchie
    public static void creationListeAnimationAvecTheme(List<AnimationAutomate> inListAnimationCatalogue)
    {
        // 1 -> On vide la liste des animations en cours
        listAnimationCatalogue.Clear();

        // 2 -> On intègres les nouvelles animations à la liste 
        for (int iAnimation = 0; iAnimation < inListAnimationCatalogue.Count; iAnimation++)
        {
            // Each call rebuilds the catalogue from scratch. An animation whose ID is already
            // present is skipped, so the first occurrence wins.
            ajoutAnimationAvecThemeAlaListe(inListAnimationCatalogue[iAnimation]);
        }
    }

    //----------------------------------------------------------------------
    // Ajout d'une animation avec ses themes à la liste des animationCatalogue
    //----------------------------------------------------------------------
    private static void ajoutAnimationAvecThemeAlaListe(AnimationAutomate inAnimation)
    {
        // 2' -> On passe si l'animation est deja présente dans le catalogue
        bool deja = false;
        // Linear scan of the catalogue built so far.
        for (int i = 0; i < listAnimationCatalogue.Count; i++)
        {
            if (listAnimationCatalogue[i].animation.ID == inAnimation.ID)
            {
                deja = true;
                break;
            }
        }

        if (!deja)
        {
            // 3 -> On met l'animation était ses themes dans l'animation catalogue
            AnimationAvecTheme animationAvecTheme = new AnimationAvecTheme();
            animationAvecTheme.animation = inAnimation;

            // 4 -> On charge les themes de l'animation dans la liste de theme
            for (int iTheme = 0; iTheme < inAnimation.listThemes.Count; iTheme++)
            {
                // Themes are resolved through FiltrerTheme.ListToutThemeBDD, which must already be
                // loaded; unknown IDs are dropped.
                animationAvecTheme.ajouterThemeDansListeTheme(inAnimation.listThemes[iTheme]);
            }

            // 5 -> Définition du liste de Tag de recherche en fonction des themes
            // 5.1 -> On parcourt les themes et on met les label aux listTagRecherche
            for (int iTheme = 0; iTheme < animationAvecTheme.listTheme.Count; iTheme++)
            {
                // 5.1.1 -> Ajout du tag du theme à la liste de tag si il n'est pas deja présent
                string currentTag = animationAvecTheme.listTheme[iTheme].nomAvecMajEtAccent;
                // Falls back to the plain name when no display name with capitals and accents is
                // set.
                if (currentTag == "")
                {
                    currentTag = animationAvecTheme.listTheme[iTheme].nom;
                }
                // Theme tags are kept unique; the game, difficulty and group tags added below are
                // appended without this check.
                if (!animationAvecTheme.listTagRecherche.Contains(currentTag))
                {
                    animationAvecTheme.listTagRecherche.Add(currentTag);
                }

                // 5.1.2 -> Si l'animation est un theme du moment ont l'ajoute à la liste des tag du moment
                if (animationAvecTheme.listTheme[iTheme].themeDuMoment)
                {
                    // listTagsDuMomment is static and is not cleared by
                    // creationListeAnimationAvecTheme, so it keeps tags from earlier builds.
                    FonctionDebug.Log(currentTag + " est un tag du moment");
                    if (!animationAvecTheme.listTagRecherche.Contains("Jeux du moment"))
                    {
                        animationAvecTheme.listTagRecherche.Add("Jeux du moment");
                    }
                    if (!TagRechercheCatalogue.listTagsDuMomment.Contains(currentTag))
                    {
                        TagRechercheCatalogue.listTagsDuMomment.Add(currentTag);
                        FonctionDebug.Log("Ajout " + currentTag + " aux tags du moment");
                    }
                }

                // 5.1.3 -> Detection d'animation musicale
                if (animationAvecTheme.listTheme[iTheme].nom.Contains("music") || animationAvecTheme.listTheme[iTheme].nom.Contains("musiq") || FormulaireJeu.estAnimationMusicaleVsIdFormulaire(inAnimation.idFormulaire))
                {
                    // The name test is case-sensitive. Because it sits inside the theme loop, an
                    // animation with no resolved theme never gets this tag, even when its form is
                    // musical.
                    if (!animationAvecTheme.listTagRecherche.Contains("Jeux musicaux"))
                    {
                        animationAvecTheme.listTagRecherche.Add("Jeux musicaux");
                    }
                }
            }

            // 5.2 -> On met le jeux comme tag de recherche
            ModuleJeu moduleJeuDeLAnimation = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);
            // Skipped when the form has no preloaded game module or the module's name is empty.
            if (moduleJeuDeLAnimation != null && moduleJeuDeLAnimation.nom != "")
            {
                animationAvecTheme.listTagRecherche.Add(moduleJeuDeLAnimation.nom);
            }

            // 5.3 -> On met difficulté du jeu comme tag
            if (inAnimation.difficulte >= 0 && inAnimation.difficulte < AnimationAutomate.difficultePossible.Length)
            {
                // difficulte is an index into difficultePossible: 1 adds difficultePossible[1],
                // and an out-of-range value adds no tag.
                animationAvecTheme.listTagRecherche.Add(AnimationAutomate.difficultePossible[inAnimation.difficulte]);
            }

            // 5.4 -> On met le nom du groupement comme tag
            if (Groupement.groupementActuel != null && Groupement.groupementActuel.ID != -1 && Groupement.groupementActuel.ID == inAnimation.idGroupement)
            {
                // The group name becomes a tag only when a real group (ID not -1) is selected and
                // the animation belongs to it.
                animationAvecTheme.listTagRecherche.Add(Groupement.groupementActuel.nom);
            }

            // 6 -> Ajout de cette animation avec theme dans la liste statique
            listAnimationCatalogue.Add(animationAvecTheme);
        }
    }

    //----------------------------------------------------------------------
    // Ajout d'un theme a la liste des theme de l'animation et de ses sous themes
    //----------------------------------------------------------------------
    private void ajouterThemeDansListeTheme(int inIdTheme)
    {
        // 1 -> Recuperation du theme dans la liste des theme
        ThemeEnLigne currentTheme = ThemeEnLigne.recupThemeAvecId(inIdTheme, FiltrerTheme.ListToutThemeBDD);

        // 2 -> Ajout dans la liste de theme de l'animation uniquement si le theme existe et s'il n'est pas deja present
        if (currentTheme != null && currentTheme.nom != "" && !listIdTheme.Contains(inIdTheme))
        {
            // 2.1 -> Ajout du theme dans la liste de theme
            listTheme.Add(currentTheme);
            // IDs are tracked alongside the themes, so a theme reached twice, directly or as a
            // child, is added once. Themes with an empty name are ignored.
            listIdTheme.Add(inIdTheme);

            // 2.2 -> Ajout des sous themes du theme dans la liste de theme
            for (int iSousThemeIndex = 0; iSousThemeIndex < currentTheme.lienThemesEnfants.Count; iSousThemeIndex++)
            {
                // 2.2.1 -> Recuperation du sous theme actuel
                ThemeEnLigne sousTheme = ThemeEnLigne.recupThemeAvecId(currentTheme.lienThemesEnfants[iSousThemeIndex], FiltrerTheme.ListToutThemeBDD);

                // 2.2.2 -> Si le soustheme a bien comme mere le themeActuel, on l'ajoute dans la liste 
                if (sousTheme != null && sousTheme.lienThemesEnfants.Contains(currentTheme.ID) && !listIdTheme.Contains(sousTheme.ID))
                {
                    // A child is kept only when it lists the parent back in its own
                    // lienThemesEnfants. Only one level is followed: children of a child are not
                    // added.
                    listTheme.Add(sousTheme);
                    listIdTheme.Add(sousTheme.ID);
                }

            }// fin de la boucle FOR parcourant les sous themes
        }
    }

    //----------------------------------------------------------------------
    // extraction des animations listées dans listAnimationCatalogue vis a vis des tags de recherche en entrée
    //----------------------------------------------------------------------
    public static List<AnimationAutomate> recupListAnimationVsTagRecherche(List<string> inListTagEntree)
    {
        // An animation matches only if it has every input tag. An empty input list returns every
        // catalogue animation, in catalogue order.
        List<AnimationAutomate> listARetourner = new List<AnimationAutomate>();

        // recherche des animation vis a vis des tags en entrées
        for (int i = 0; i < listAnimationCatalogue.Count; i++)
        {
            // 2' -> Si le tag est bien contenu dans la liste des animations avec theme, on rajoute l'animation dans listAnimationFiltree                
            if (listAnimationCatalogue[i].animationThemeCompatible(inListTagEntree))
            {
                listARetourner.Add(listAnimationCatalogue[i].animation);
            }

        }//Emd de la boucle "tag en entree"
        return listARetourner;
    }

    //----------------------------------------------------------------------
    // Permet de savoir si l'animation actuel satisfait ou non les éléments de filtrage passés en paramètres
    // Renvoi True si l'animation contient les labels de tous les filtres en entrée
    //----------------------------------------------------------------------
    public bool animationThemeCompatible(List<string> inListTagEntres)
    {

        // 1 -> Parcourt de la liste des themes en entree
        for (int i = 0; i < inListTagEntres.Count; i++)
        {
            // 1.2 -> Renvoi False si le tag n'est pas contenu dans l'animation
            if (!listTagRecherche.Contains(inListTagEntres[i]))
            {
                // List.Contains compares exact, case-sensitive strings.
                return false;
            }
        }// Fin de la boucle "themes en entree"
        return true; // If we reach here, all values in the second list are present in the first list
    }

    /// <summary>
    /// Shared by all screens; cleared and refilled by creationListeAnimationAvecTheme.
    /// </summary>
    static public List<AnimationAvecTheme> listAnimationCatalogue = new List<AnimationAvecTheme>();
}
