/*
 * Tile for one page of the Pelradex gazette in the overview. init shows the page name and picks
 * the single or double page graphic from nbPage. For a double page it then shows either a delete
 * or a restore button, depending on whether its index is in the edited gazette's list of deleted
 * pages. The two click handlers swap the buttons and add that index to the list or remove it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_AfficheurPagePelradex : MonoBehaviour
{
    /// <summary>
    /// Shared by all tiles: each init adds its name text, so that ajusterTailleTousLesTextes can
    /// size them all together.
    /// </summary>
    public static List<Text> listText = new List<Text>();

    public GameObject afficheurSimplePage;

    public GameObject afficheurDoublePage;

    public GameObject boutonSupprimerPage;

    public GameObject boutonRetablirPage;

    public Text nomPage;

    private EGE_VueEnsemble scriptEGE_VueEnsemble;

    private int indexPagePelradex;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ElementGazetteEditable inPagePelradex, int inIndexPagePelradex, EGE_VueEnsemble inScriptVueEnsemble)
    {
        nomPage.text = inPagePelradex.nom;
        listText.Add(nomPage);
        indexPagePelradex = inIndexPagePelradex;

        // nbPage 0 shows the single page graphic and 1 shows the double; any other value leaves
        // both graphics as they were.
        if (inPagePelradex.nbPage == 0)
        {
            afficheurSimplePage.SetActive(true);
            afficheurDoublePage.SetActive(false);
        }
        else if (inPagePelradex.nbPage == 1)
        {
            afficheurSimplePage.SetActive(false);
            afficheurDoublePage.SetActive(true);
        }

        boutonSupprimerPage.SetActive(false);
        boutonRetablirPage.SetActive(false);

        // Only double pages get a delete or restore button; other pages keep both buttons hidden.
        if(inPagePelradex.nbPage == 1)
        {
            if (GazetteEtablissement.gazetteEnEdition.listIndexPagesSupprimees.Contains(inIndexPagePelradex))
            {
                boutonRetablirPage.SetActive(true);
            }
            else
            {
                boutonSupprimerPage.SetActive(true);
            }
        }

        scriptEGE_VueEnsemble = inScriptVueEnsemble;

    }

    public static void ajusterTailleTousLesTextes()
    {
        FonctionTexte.mettreListeTextAlaMemeTaille(listText, 15);
    }

    public void clicSupprimer()
    {
        boutonSupprimerPage.SetActive(false);
        boutonRetablirPage.SetActive(true);
        GazetteEtablissement.gazetteEnEdition.listIndexPagesSupprimees.Add(indexPagePelradex);
    }

    public void clicRetablir()
    {
        boutonSupprimerPage.SetActive(true);
        boutonRetablirPage.SetActive(false);
        // Remove takes out one occurrence of this index from the shared list.
        GazetteEtablissement.gazetteEnEdition.listIndexPagesSupprimees.Remove(indexPagePelradex);
    }
}
