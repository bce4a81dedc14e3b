/*
 * Tile for one page in the gazette overview. An editable page is shown through init(PageGE) with a
 * readable label and an active button. A page taken from the Pelradex gazette is shown by its
 * name, or as "//" when it continues the previous page; its button is disabled and no page is
 * kept. maj copies edits into the kept page and asks the overview to save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_AfficheurPage : MonoBehaviour
{
    /// <summary>
    /// Shared by every tile: each call to the overview-aware PageGE init adds its title, so that
    /// ajusterTailleTousLesTextes can give all titles one common size. This class never removes
    /// entries.
    /// </summary>
    public static List<Text> listText = new List<Text>();

    public Text titrePage;

    public PageGE page;

    public Button boutonPage;

    private EGE_VueEnsemble scriptEGE_VueEnsemble;

    private void Awake()
    {
        titrePage.text = "";
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void init(PageGE inPage, EGE_VueEnsemble inEGE_VueEnsemble)
    {
        listText.Add(titrePage);
        scriptEGE_VueEnsemble = inEGE_VueEnsemble;
        init(inPage);
    }

    public void init(PageGE inPage)
    {
        titrePage.text = affichageNomPage(inPage);
        page = inPage;
        boutonPage.interactable = true;
    }

    public void init(ElementGazetteEditable inPagePelradex, bool inSuite, EGE_VueEnsemble inEGE_VueEnsemble)
    {
        scriptEGE_VueEnsemble = inEGE_VueEnsemble;
        init(inPagePelradex, inSuite);
    }
    public void init(ElementGazetteEditable inPagePelradex, bool inSuite)
    {
        if(inSuite)
        {
            titrePage.text = "//";
        }
        else
        {
            titrePage.text = inPagePelradex.nom;
        }
        page = null;
        boutonPage.interactable = false;
    }

    /// <summary>
    /// maj and clicPersonnaliserPage rely on the page and the overview, so the tile must have been
    /// set up through the three-argument PageGE init.
    /// </summary>
    public void maj(PageGE inPage)
    {
        titrePage.text = affichageNomPage(inPage);
        page.maj(inPage);

        // The save runs as a coroutine on this tile, using the overview passed to init.
        StartCoroutine(scriptEGE_VueEnsemble.enregistrerModification());
    }

    /// <summary>
    /// An explicit page name always wins; an unnamed page is described from its articles. Example:
    /// one article with text plus another with 2 images gives "Texte &amp; Image(s)"; no text and 3
    /// images gives "3 images"; no text and no images gives "VIDE".
    /// </summary>
    private string affichageNomPage(PageGE inPage)
    {
        if (inPage.nom == "")
        {
            bool aUnTexte = false;
            int nbImage = 0;
            for (int i = 0; i < inPage.listeArticle.Count; i++)
            {
                if (inPage.listeArticle[i].texte != "")
                {
                    aUnTexte = true;
                }

                nbImage += inPage.listeArticle[i].listImages.Count;
            }

            if(aUnTexte && nbImage == 0)
            {
                return "Texte seulement";
            }
            else if(aUnTexte && nbImage > 0)
            {
                return "Texte & Image(s)";
            }
            else if(nbImage == 1)
            {
                return "1 image";
            }
            else if(nbImage > 1)
            {
                return nbImage + " images";
            }
            else
            {
                return "VIDE";
            }          
        }
        return inPage.nom;
    }

    public void clicPersonnaliserPage()
    {
        scriptEGE_VueEnsemble.clicPersonaliserPage(this);
    }

    public static void ajusterTailleTousLesTextes()
    {
        FonctionTexte.mettreListeTextAlaMemeTaille(listText, 0);
    }
}
