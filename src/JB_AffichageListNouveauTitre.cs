/*
 * Builds a horizontal row of display items for up to 50 entries taken from the end of the input
 * list, skipping those the search script reports through contenuEstDansChroniqueSonore. Images are
 * loaded lazily on scroll. init hides the template, fills list50derniersTitres only on its first
 * call, and clones the template once per entry through afficherPlaylist. It then waits one frame
 * before resizing the grid cells. clicSroll does nothing until JB_NewCatalogue.affichageTermine is
 * set; after that it starts afficheToutImageJeu, which loads images only for items the visibility
 * checker reports on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JB_AffichageListNouveauTitre : MonoBehaviour
{
    public GameObject afficheurTitre;
    public GameObject supportAfficheurTitre;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public PopupChargement popupChargement;

    /// <summary>
    /// Displays in creation order, which is also the order afficheToutImageJeu walks them.
    /// </summary>
    List<JB_AfficheurTitreNouveauTitre> listAfficheurTitre = new List<JB_AfficheurTitreNouveauTitre>();
    /// <summary>
    /// Reused across init calls because it is refilled only while empty.
    /// </summary>
    List<QuestionEnLigne> list50derniersTitres = new List<QuestionEnLigne>();  
    public ScrollViewVisibilityChecker checkVisibility;
   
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

    public IEnumerator init(List<QuestionEnLigne> inListTitrePublic, JB_RechercheAutoCompletion inScriptRecherche)
    {
        // The template itself stays inactive; each clone is activated on its own.
        afficheurTitre.SetActive(false);
        if (inListTitrePublic == null || inListTitrePublic.Count == 0)
        {
            // A null or empty list hides the whole row and ends the coroutine before any cell
            // resize.
            gameObject.SetActive(false);
            yield break;
        }
        if(list50derniersTitres.Count == 0)
        {
            // Walks backwards from the last entry and stops at 50 kept entries. For example, 120
            // input entries with none excluded keep indexes 119 down to 70, in that order.
            for(int i = inListTitrePublic.Count-1; list50derniersTitres.Count < 50 && i > 0; i--)
            {
                if(!inScriptRecherche.contenuEstDansChroniqueSonore(inListTitrePublic[i].ID))
                {
                    list50derniersTitres.Add(inListTitrePublic[i]);
                }
            }
        }
        for (int i = 0; i < list50derniersTitres.Count; i++)
        {
            afficherPlaylist(list50derniersTitres[i]);
        }
        // One frame passes between creating the clones and computing the cell size.
        yield return null;
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 5, true);
    }

    /// <summary>
    /// Null entries are ignored. With inMettreAuDebut the clone moves to the first sibling
    /// position, so it is shown first while still being last in listAfficheurTitre.
    /// </summary>
    public void afficherPlaylist(QuestionEnLigne inTitre, bool inMettreAuDebut = false)
    {
        if (inTitre == null)
        {
            return;
        }
        GameObject obj = Instantiate(afficheurTitre, supportAfficheurTitre.transform);
        obj.SetActive(true);
        listAfficheurTitre.Add(obj.GetComponent<JB_AfficheurTitreNouveauTitre>());
        listAfficheurTitre[listAfficheurTitre.Count - 1].initTexte(inTitre);
        if (inMettreAuDebut)
        {
            listAfficheurTitre[listAfficheurTitre.Count - 1].transform.SetAsFirstSibling();
        }
    }


    public void clicSroll()
    {
        if(!JB_NewCatalogue.affichageTermine)
        {
            return;
        }
        FonctionDebug.Log("Scroll horizontale");
        StartCoroutine(afficheToutImageJeu());
    }
    /// <summary>
    /// Items are handled one at a time: a visible item's image coroutine finishes before the next
    /// check. A frame is yielded after every item, visible or not. A repeated pass does not reload
    /// an item, because afficherImage checks its own flag.
    /// </summary>
    public IEnumerator afficheToutImageJeu()
    {
        for (int i = 0; i < listAfficheurTitre.Count; i++)
        {
            if (checkVisibility.IsElementVisibleOnScreen(listAfficheurTitre[i].gameObject) )
            {
                yield return StartCoroutine(listAfficheurTitre[i].afficherImage());
                
            }
            yield return null;
        }
    }

}
