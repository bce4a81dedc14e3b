using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows two pages side by side with arrows to move the pair. Delete and move pass both pages by
/// name.
/// </summary>
public class EGE_AfficheurDoublePage : MonoBehaviour
{
    // element d'une doublePage
    public EGE_AfficheurPage page1;
    public EGE_AfficheurPage page2;

    // bouton de déplacement des doubles pages
    public GameObject boutonPagePrecedante;
    public GameObject boutonPageSuivante;

    private EGE_VueEnsemble scriptEGE_VueEnsemble;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(int inIndexPage, PageGE inPage1, PageGE inPage2, EGE_VueEnsemble inScriptVueEnsemble)
    {
        // chargement d'une page dans un afficheur de page
        this.page1.init(inPage1, inScriptVueEnsemble);

        // chargement d'une page dans un afficheur de page
        this.page2.init(inPage2, inScriptVueEnsemble);

        // gère les affichages des flèches
        this.boutonPagePrecedante.SetActive(true);
        this.boutonPageSuivante.SetActive(true);

        // The first double page has no left arrow.
        if (inIndexPage == 0)
        {
            this.boutonPagePrecedante.SetActive(false);
        }

        // The right arrow hides when page inIndexPage + 1 is the last page. With 6 pages, the pair
        // at index 4 (pages 4 and 5) hides it.
        if (inIndexPage + 1 == GazetteEtablissement.gazetteEnEdition.listePages.Count - 1)
        {
            this.boutonPageSuivante.SetActive(false);
        }

        this.scriptEGE_VueEnsemble = inScriptVueEnsemble;
    }

    // supprimer une double page en cours
    public void clicSupprimer()
    {
        this.scriptEGE_VueEnsemble.dialog.Open("Etes-vous certain de vouloir supprimer la double page ?", delegate { this.scriptEGE_VueEnsemble.supprimerPage(this.page1.page.nom, this.page2.page.nom); }, "Supprimer", delegate { }, "Annuler");
    }

    public void clicDeplacerAgauche()
    {
        // Moves by two so each page keeps its left or right place in the pair: -2 for left, 2 for
        // right.
        this.scriptEGE_VueEnsemble.deplacerPageEtablissement(-2, this.page1.page.nom, this.page2.page.nom);
    }

    public void clicDeplacerAdroite()
    {
        this.scriptEGE_VueEnsemble.deplacerPageEtablissement(2, this.page1.page.nom, this.page2.page.nom);
    }
}
