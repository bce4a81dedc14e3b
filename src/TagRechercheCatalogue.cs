using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// class pour les affichage des bouton de recherche avance
public class TagRechercheCatalogue
{
    public string nomTag = "";
    public string nomTagSansMajusculeSansAccent = "";
    public int nombreAnimation;

    public int typeTag;

    public const int TYPE_TAG_THEME = 0;
    public const int TYPE_TAG_DIFFICULTE = 1;
    public const int TYPE_TAG_MODULE = 2;

    // liste des tag selectionnable
    public static List<TagRechercheCatalogue> listTagDispoSelectionnable = new List<TagRechercheCatalogue>();

    // Constantes pour les tag du moment
    public static List<string> listTagsDuMomment = new List<string>();
    public const string nomTagDuMoment = "Jeux du moment";
    public const string nomTagMusicaux = "Jeux musicaux";

    #region fonction pour le recuperation des tag disponible

    // ajoute un tag a la liste predefini
    private static void ajouterTagAlaListe(string inNomTag, int inNbAnimation, List<TagRechercheCatalogue> inListTag)
    {
        // Empty names are dropped, so an animation tag "" never appears as a choice.
        if (inNomTag != "")
        {
            TagRechercheCatalogue tempo = new TagRechercheCatalogue();
            tempo.nomTag = inNomTag;
            tempo.nomTagSansMajusculeSansAccent = fonctionGeneral.majusculeSansAccents(inNomTag);
            tempo.nombreAnimation = inNbAnimation;
            inListTag.Add(tempo);
        }
    } // fin de la fonction AjouterTagAlaListe

    // fonction pour la recuperation des tag en fontion des tag deja chéoisi
    public static void majListTagCliquableVsTagChoisi(List<string> inListTagChoisis, List<TagRechercheCatalogue> inListTag)
    {
        // The list is rebuilt from scratch each call, so every count restarts from the animations
        // scanned here.
        inListTag.Clear();

        for (int i = 0; i < AnimationAvecTheme.listAnimationCatalogue.Count; i++)
        {
            // si tag choisi == 0 pour la premiere recherche on recupere tous les themes
            // si non on regarde juste les animation qui ont un theme en commun avec la recherche
            if (inListTagChoisis.Count == 0 || AnimationAvecTheme.listAnimationCatalogue[i].animationThemeCompatible(inListTagChoisis))
            {
                recupTagAnimationDansListeTagRecherche(AnimationAvecTheme.listAnimationCatalogue[i], inListTagChoisis, inListTag);
            }
        }
    } // fin de la fonction majListTagVsTagChoisi

    // fonction de recuperation des tags de l'animation dans la liste de tag a afficher
    private static void recupTagAnimationDansListeTagRecherche(AnimationAvecTheme inAnimationAvecTheme, List<string> inListTagChoisis, List<TagRechercheCatalogue> inListTag)
    {
        for (int i = 0; i < inAnimationAvecTheme.listTagRecherche.Count; i++)
        {

            // Tags already chosen are not offered again, so the chosen tags never appear in this
            // list.
            if (!inListTagChoisis.Contains(inAnimationAvecTheme.listTagRecherche[i]))
            {
                TagRechercheCatalogue tempo = recupTagRechercheVsNom(inAnimationAvecTheme.listTagRecherche[i], inListTag);
                if (tempo != null)
                {
                    // A tag's count is the number of compatible animations carrying it. For
                    // example, three matching animations with tag "X" give nombreAnimation 3.
                    tempo.nombreAnimation++;
                }
                else
                {
                    ajouterTagAlaListe(inAnimationAvecTheme.listTagRecherche[i], 1, inListTag);
                }
            }

        } // fin de la boucle sur les tags present dans l'animation
    } // fin de la fonction recupTagAnimationDansListeTagRecherche

    // fonction de recuperer un tag dans une liste de tag vs son nom
    public static TagRechercheCatalogue recupTagRechercheVsNom(string inNomTag, List<TagRechercheCatalogue> inListTag)
    {
        // Exact, case-sensitive name match. Returns the first hit, or null when the name is
        // absent.
        for (int i = 0; i < inListTag.Count; i++)
        {
            if (inListTag[i].nomTag == inNomTag)
            {
                return inListTag[i];
            }
        }
        return null;
    } // fin de la fonction recupTagRechercheVsNom

    public static void addTagDansListeTagVsNbAnimation(TagRechercheCatalogue inTag, List<TagRechercheCatalogue> inListTag)
    {
        // va ajouter le tag dans la liste donnee an param dans l'ordre du tag le plus utile au moins utile
        bool aAjouter = false;
        for(int i=0; i<inListTag.Count; i++)
        {
            // The strict > places a tag after those with an equal count, so ties keep arrival
            // order. Inserting a count of 3 into [5,3,3] gives [5,3,3,3]; inserting 4 gives
            // [5,4,3,3]. The order only stays descending if the list already was.
            if (inTag.nombreAnimation > inListTag[i].nombreAnimation)
            {
                inListTag.Insert(i, inTag);
                aAjouter = true;
                break;
            }
        } // fin de la boucle sur la liste de tag

        if (!aAjouter)
        {
            inListTag.Add(inTag);
        }
    } // fin de la fonction addListDansListeTagVsNbAnimation

    #endregion
} // fin de la class TagRechercheCatalogue
