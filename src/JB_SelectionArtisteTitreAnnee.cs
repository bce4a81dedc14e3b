/*
 * Runs the artist picker and the year/title filter buttons for JB_CreationPlayList.
 * clicVoirToutLesArtistesSansImage sorts ThemeManager.listThemeUtilisable alphabetically, then
 * raises a minimum song count until no more than 60 type-2 themes pass. It creates one
 * JB_AfficheurArtiste for each theme that passes. Images are not all loaded at once:
 * mouvementScroll restarts afficheImageArtiste, which waits briefly, maps the scrollbar to a
 * 12-item window, loads images inside it and destroys those outside. StopAllCoroutines in
 * mouvementScroll and destructionDeTouteLesImages keeps this to one loading pass at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class JB_SelectionArtisteTitreAnnee : MonoBehaviour
{

    public GameObject ensembleVisible;
    public GameObject contentArtiste;
    public GameObject afficheurArtiste;
    public Button boutonTitre, boutonAnnees, boutonArtiste;
    public JB_CreationPlayList creationPLaylist;
    public Scrollbar scrollBar;

    List<JB_AfficheurArtiste> listAfficheurArtiste = new List<JB_AfficheurArtiste>();
    List<ThemeEnLigne> listThemeArtisteAafficher = new List<ThemeEnLigne>();
    /// <summary>
    /// Reset to 1 and raised to 2 before the first filter pass.
    /// </summary>
    int nbMinChansonParArtiste = 2;
    /// <summary>
    /// The filter repeats until the artist count is at or below this.
    /// </summary>
    private const int nbMaxArtisteAffiche = 60;
    /// <summary>
    /// Delay before a loading pass starts, so closely spaced scroll events can cancel it before any
    /// image loads.
    /// </summary>
    private const float nbSecondeAvantChargementImage = 0.1f;
    /// <summary>
    /// Width of the window of artists whose images are kept loaded.
    /// </summary>
    private const int nbImageChargeSimultane = 12;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void updateBouton()
    {
        // The artist button is disabled when listThemeAvecArtiste returns true for the themes in
        // use.
        if(ThemeEnLigne.listThemeAvecArtiste(ThemeManager.themesUtilises))
        {
            boutonArtiste.interactable = false;
            return;
        }
        boutonArtiste.interactable = true;
    }

    public void clicFiltreAnnee()
    {
        // Both filter clicks clear lettreEnCoursAffichage, disable the button just clicked, enable
        // the other one and redisplay all questions.
        creationPLaylist.lettreEnCoursAffichage = "";
        boutonTitre.interactable = true;
        boutonAnnees.interactable = false;
        creationPLaylist.afficherToutesLesQuestions(true);
    }

    public void clicFiltreTitre()
    {
        creationPLaylist.lettreEnCoursAffichage = "";
        boutonTitre.interactable = false;
        boutonAnnees.interactable = true;
        creationPLaylist.afficherToutesLesQuestions(true);
    }

    public void clicVoirToutLesArtistesSansImage()
    {
        FonctionDebug.Log("voir tout les artistes");
        ensembleVisible.SetActive(true);
        cleanAffichage();
        // The sorted list is written back to the shared ThemeManager field, so the indexes in
        // listIndex are positions in the sorted order.
        ThemeManager.listThemeUtilisable = ThemeEnLigne.organiserListThemeDansOrdreAlphabetique(ThemeManager.listThemeUtilisable);
        nbMinChansonParArtiste = 1;
        List<int> listIndex = new List<int>();
        //Filtre les artistes selon le nb max à afficher
        do
        {
            listThemeArtisteAafficher.Clear();
            listIndex.Clear();
            // The first pass keeps artists with 2 or more songs. For example, if 80 pass at 2 and
            // 55 at 3, the second pass keeps 55 and the loop ends. The count never grows as the
            // threshold rises, and a high enough threshold keeps none, so the loop ends.
            nbMinChansonParArtiste++;
            for (int i = 0; i < ThemeManager.listThemeUtilisable.Count; i++)
            {
                if (ThemeManager.listThemeUtilisable[i].type == 2)
                {
                    if (FiltrerTheme.nbQuestionDansThemeVsThemeUtilise(ThemeManager.listThemeUtilisable[i]) >= nbMinChansonParArtiste)
                    {
                        listThemeArtisteAafficher.Add(ThemeManager.listThemeUtilisable[i]);
                        // Parallel to listThemeArtisteAafficher; index i in one matches index i in
                        // the other.
                        listIndex.Add(i);
                    }
                }
            }
        }
        while (listThemeArtisteAafficher.Count > nbMaxArtisteAffiche); //Réitere le filtre tant qu'on affiche trop d'artistes
        //Création "d'artistes" à afficher
        for(int i = 0; i < listThemeArtisteAafficher.Count; i++)
        {
            GameObject obj = Instantiate(afficheurArtiste, contentArtiste.transform);
            obj.SetActive(true);
            JB_AfficheurArtiste col = obj.GetComponent<JB_AfficheurArtiste>();
            col.init(listThemeArtisteAafficher[i], listIndex[i], this);
            listAfficheurArtiste.Add(col);
        }
        mouvementScroll();

    }

    public void mouvementScroll()
    {
        // This stops every coroutine on this component, including a pass that is part way through
        // loading, before starting a new one.
        StopAllCoroutines();
        StartCoroutine(afficheImageArtiste());
    }

    /// <summary>
    /// Maps the scrollbar value to the first index of the 12-wide window. 0 gives 0; 1 gives
    /// Count-12, or 0 with 12 items or fewer. Values in between give (Count-12)*value, truncated
    /// and clamped. With 60 items at 0.5 this is 48*0.5 = 24.
    /// </summary>
    int recupPointerImageAaffiche()
    {
        int pointer = 0;
        if(scrollBar.value == 0)
        {
            return 0;
        }
        if(scrollBar.value == 1)
        {
            if(listAfficheurArtiste.Count-nbImageChargeSimultane > 0)
            {
                return listAfficheurArtiste.Count-nbImageChargeSimultane;
            }
            return 0;
        }
        // With fewer than 12 items the product is negative and is clamped to 0; for example, 10
        // items at 0.5 give -1, which becomes 0.
        pointer = (int)((listAfficheurArtiste.Count-nbImageChargeSimultane) * scrollBar.value);
        if(pointer < 0)
        {
            pointer = 0;
        }
        else if(pointer >= listAfficheurArtiste.Count-nbImageChargeSimultane)
        {
            pointer = (listAfficheurArtiste.Count - nbImageChargeSimultane);
        }
        return pointer;
    }

    IEnumerator afficheImageArtiste()
    {
        yield return new WaitForSeconds(nbSecondeAvantChargementImage);
        int start = recupPointerImageAaffiche();
        int end = start+nbImageChargeSimultane;
        if(start < 0)
        {
            start = 0;
        }
        for(int i = 0; i < listAfficheurArtiste.Count; i++)
        {
            // The window is tested against the reversed index Count-1-i, so a scrollbar at 0 loads
            // the end of the list. With 60 items, start 0 and end 12 select i = 48 to 59. Every
            // other item has its image destroyed. A frame is yielded after each item.
            if(listAfficheurArtiste.Count-1-i >= start && listAfficheurArtiste.Count-1-i < end)
            {
                yield return StartCoroutine(listAfficheurArtiste[i].litEtAfficheImageAnim());
            }
            else
            {
                listAfficheurArtiste[i].destructionImageAffichee();
            }
            yield return 0;
        }
    }

    public void destructionDeTouteLesImages()
    {
        // Running passes are stopped first, so none reloads an image after it has been destroyed
        // here.
        StopAllCoroutines();
        for (int i = 0; i < listAfficheurArtiste.Count; i++)
        {
            listAfficheurArtiste[i].destructionImageAffichee();
           
        }
    }

    void cleanAffichage()
    {
        listThemeArtisteAafficher.Clear();
        // Images are released before the artist objects are destroyed and the list is emptied.
        destructionDeTouteLesImages();
        for (int i = 0; i < listAfficheurArtiste.Count; i++)
        {
            Destroy(listAfficheurArtiste[i].gameObject);
        }
        listAfficheurArtiste.Clear();
    }

    public void clicFermerselectionArtiste()
    {
        // Closing releases only the images; the artist objects remain until the next
        // clicVoirToutLesArtistesSansImage rebuilds them.
        destructionDeTouteLesImages();
        ensembleVisible.SetActive(false);
    }
}
