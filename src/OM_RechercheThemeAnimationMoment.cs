/*
 * Builds a searchable, alphabetised grid of the themes used by a given set of animations, showing
 * how many of those animations use each theme. initThemeAvecAnimationCatalogue collects the theme
 * IDs and per-theme animation IDs, then draws at once, or, when no themes are loaded yet, waits in
 * a coroutine until ThemeManager.filtreThemeOK is set. Resolved themes are cached, and each
 * search-text change rebuilds the grid from that cache, inserting letter headings padded with
 * empty cells. Picking a theme hides the panel and forwards the theme to
 * scriptChoixThemeAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class OM_RechercheThemeAnimationMoment: MonoBehaviour
{

    /// <summary>
    /// Cache of resolved themes. It is filled only while empty and cleared only by
    /// initThemeAvecAnimationCatalogue.
    /// </summary>
    List<ThemeEnLigne> listThemeDeToutesAnimations = new List<ThemeEnLigne>();

    List<ThemeEnLigne> listDesThemesAffiches = new List<ThemeEnLigne>();

    /// <summary>
    /// Maps a theme ID to the IDs of the animations using it, and the list length is the count
    /// shown on each row. An animation that lists a theme twice is counted twice.
    /// </summary>
    Dictionary<int, List<int>> dicNbAnimationParIdTheme = new Dictionary<int, List<int>>();
    List<GameObject> listAfficheurTheme = new List<GameObject>();

    public GameObject ensembleVisible;
    public InputField inputRechercheTheme;
    public GameObject afficheurTheme;
    public GameObject afficheurLettre;
    public GameObject supportAfficheurTheme;
    private ThemeEnLigne themeSelectionne;
    public OM_ChoixThemeAnimation scriptChoixThemeAnimation;

    private OM_ChoixThemeAnimation scriptChoixThemeAnimationMomment;
    private List<int> listIdThemeTotalAnimation = new List<int>();

    void Awake()
    {
        // Both start hidden. afficheurTheme is a template that is cloned for each row, and each
        // clone is activated explicitly.
        ensembleVisible.SetActive(false);
        afficheurTheme.SetActive(false);
    }
    void Start()
    {
        FonctionDebug.Log(FiltrerTheme.ListToutThemeBDD.Count.ToString()+" themes deja charge");
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void initThemeAvecAnimationCatalogue(List<AnimationAutomate> listAnimationFiltreAfficheeDansCatalogue, OM_ChoixThemeAnimation inChoixThemeAnimation)
    {
        scriptChoixThemeAnimationMomment = inChoixThemeAnimation;
        inputRechercheTheme.text = "";
        listIdThemeTotalAnimation.Clear();
        listThemeDeToutesAnimations.Clear();
        listDesThemesAffiches.Clear();
        dicNbAnimationParIdTheme.Clear();
        for (int a = 0; a < listAnimationFiltreAfficheeDansCatalogue.Count; a++)
        {
            if (listAnimationFiltreAfficheeDansCatalogue[a].listThemes != null)
            {
                for (int b = 0; b < listAnimationFiltreAfficheeDansCatalogue[a].listThemes.Count; b++)
                {
                    // listIdThemeTotalAnimation and the dictionary keys always hold the same IDs,
                    // so the first sight of an ID adds its key and later sights append the
                    // animation ID.
                    if (!listIdThemeTotalAnimation.Contains(listAnimationFiltreAfficheeDansCatalogue[a].listThemes[b]))
                    {
                        // These two IDs only produce a log line with the index and the animation
                        // name; they are still added normally.
                        if (listAnimationFiltreAfficheeDansCatalogue[a].listThemes[b] == 3741 || listAnimationFiltreAfficheeDansCatalogue[a].listThemes[b] == 3742)
                        {
                            FonctionDebug.Log("probleme theme numero " + b.ToString() + " dans l'animation " + listAnimationFiltreAfficheeDansCatalogue[a].nom);
                        }
                        listIdThemeTotalAnimation.Add(listAnimationFiltreAfficheeDansCatalogue[a].listThemes[b]);
                        dicNbAnimationParIdTheme.Add(listAnimationFiltreAfficheeDansCatalogue[a].listThemes[b], new List<int>() { listAnimationFiltreAfficheeDansCatalogue[a].ID });
                    }
                    else
                    {
                        dicNbAnimationParIdTheme[listAnimationFiltreAfficheeDansCatalogue[a].listThemes[b]].Add(listAnimationFiltreAfficheeDansCatalogue[a].ID);
                    }

                }
            }
               

        }
        // With no themes loaded, the coroutine waits one frame and then polls once per second.
        if (FiltrerTheme.ListToutThemeBDD.Count > 0)
        {
            affichageDesThemesDansScroll();
        }
        else
        {
            StartCoroutine(lectureThemeEtAffichage());
        }
    }


    IEnumerator lectureThemeEtAffichage()
    {
        yield return 0;
        while (!ThemeManager.filtreThemeOK)
        {
            yield return new WaitForSeconds(1);
        }
        affichageDesThemesDansScroll();
    }

    public void affichageDesThemesDansScroll()
    {   
        // Resolution runs only while the cache is empty. IDs missing from the loaded themes are
        // logged and dropped, so they never appear.
        if(listThemeDeToutesAnimations.Count ==0)
        {
            for (int a = 0; a< listIdThemeTotalAnimation.Count; a++)
            {
                ThemeEnLigne leThemedansListBDD = ThemeEnLigne.recupThemeAvecId(listIdThemeTotalAnimation[a], FiltrerTheme.ListToutThemeBDD);
                if (leThemedansListBDD != null)
                {
                    listThemeDeToutesAnimations.Add(leThemedansListBDD);
                }
                else
                {
                    FonctionDebug.Log("impossible de recuperer le theme id : " + listIdThemeTotalAnimation[a].ToString());
                }
            }
        }
        afficheurThemeEnFonctionDeInput();
    }

    public void afficheurThemeEnFonctionDeInput()
    {
        // The search text is reduced with the same function used for stored names, then matched as
        // a substring. An empty result shows every theme.
        string sResult = FiltrerTheme.recuperationVersionEpureeTheme(inputRechercheTheme.text);
        listDesThemesAffiches.Clear();
        for (int cpt = 0; cpt < listThemeDeToutesAnimations.Count; cpt++)
        {
            if (sResult == "" || listThemeDeToutesAnimations[cpt].nom.Contains(sResult))
            {
                listDesThemesAffiches.Add(listThemeDeToutesAnimations[cpt]);
            }
        }
        listDesThemesAffiches = ThemeEnLigne.organiserListThemeDansOrdreAlphabetique(listDesThemesAffiches);

        // Every previous clone, headings and blank cells included, is destroyed before rebuilding.
        for (int cpt = 0; cpt < listAfficheurTheme.Count; cpt++)
        {
            Destroy(listAfficheurTheme[cpt]);
        }
        listAfficheurTheme.Clear();

        // nbContenuPrecedent counts the blank cells still needed to complete the current row of
        // nbMultiple cells. Example: after a heading it is 5, and three themes bring it to 2, so
        // the next letter first adds 2 blanks. A sixth theme drops it to -1, which resets it to 4.
        string sLastLettrePlacer = "";
        int nbContenuPrecedent = 0;
        int nbMultiple = 5;
        for (int cpt = 0; cpt < listDesThemesAffiches.Count; cpt++)
        {
            // Relies on the alphabetical sort: a heading starts whenever the first character
            // differs from that of the previous theme.
            if (listDesThemesAffiches[cpt].nom[0].ToString() != sLastLettrePlacer)
            {
                sLastLettrePlacer = listDesThemesAffiches[cpt].nom[0].ToString();
                for (int i = 0; i< nbContenuPrecedent; i++)
                {
                    afficherLettre("");
                }
                afficherLettre(fonctionGeneral.majusculeSansAccents(sLastLettrePlacer));
                afficherLettre("");
                afficherLettre("");
                afficherLettre("");
                afficherLettre("");
                nbContenuPrecedent = nbMultiple;
            }
            GameObject theme = Instantiate(afficheurTheme, supportAfficheurTheme.transform);
            theme.SetActive(true);
            listAfficheurTheme.Add(theme);
            // The count shown is the length of that theme's animation list.
            theme.GetComponent<OM_AfficheurChoixThemeAnimationMoment>().init(listDesThemesAffiches[cpt], dicNbAnimationParIdTheme[listDesThemesAffiches[cpt].ID].Count, this);
            nbContenuPrecedent--;
            if (nbContenuPrecedent < 0)
                nbContenuPrecedent = nbMultiple -1;
        }
    }

    void afficherLettre(string inLettre)
    {
        GameObject lettre = Instantiate(afficheurLettre, supportAfficheurTheme.transform);
        lettre.SetActive(true);
        listAfficheurTheme.Add(lettre);
        // The heading template must have a child named Text that carries a Text component.
        lettre.transform.Find("Text").GetComponent<Text>().text = inLettre;
    }

    public void resetThemeAnimation()
    {
        themeSelectionne = null;
        inputRechercheTheme.text = "";
    }
    /// <summary>
    /// Hides the panel, keeps the choice for recupThemeSelectionne and hands the theme on with
    /// false as the second argument.
    /// </summary>
    public void setThemeAnimation(ThemeEnLigne inTheme)
    {
        ensembleVisible.SetActive(false);
        themeSelectionne = inTheme;
        scriptChoixThemeAnimation.clicChoixAjoutTheme(inTheme, false);
    }

    public ThemeEnLigne recupThemeSelectionne()
    {
        return themeSelectionne;
    }
}
