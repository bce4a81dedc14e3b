/*
 * Edits one gazette page, which holds either one full-page article, two half-page articles, or a
 * custom PDF replacing the articles. init loads the page from an EGE_AfficheurPage and shows the
 * matching layout. The layout buttons switch between one and two articles, and clicAjouterPDF
 * hands control to EGE_ChoixPDFEtablissement, which calls back majNomPDFpersonnalise.
 * pdfPersonaliseSelectionne decides the mode: when it is non-empty, the PDF takes priority over
 * any article displayer. Validation builds a new PageGE from whatever is visible and passes it to
 * the page overview through maj.
 */
using UnityEngine;
using UnityEngine.UI;

public class EGE_PersonnalisationPage : MonoBehaviour
{
    public GameObject ensembleVisible;
    public EGE_AfficheurArticle afficheurArticlePleinePage;
    /// <summary>
    /// Two displayers, indexed 0 and 1, are used for the two halves.
    /// </summary>
    public EGE_AfficheurArticle[] afficheurArticleDemiPage;

    public Text affichageNomDuPDF;

    /// <summary>
    /// Index 0 selects one article and index 1 two articles; majBoutonChoixNbArticle disables the
    /// one matching the current layout.
    /// </summary>
    public Button[] boutonChoixNbArticle;

    private EGE_AfficheurPage afficheurPageVueEnsemble;

    public DialogueModaleLauncher dialog;

    public EGE_ChoixPDFEtablissement scriptChoixPDFetablissement;

    /// <summary>
    /// Non-empty while the page is in PDF mode; empty means the page holds articles.
    /// </summary>
    string pdfPersonaliseSelectionne = "";

    void Awake()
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

    public void init(EGE_AfficheurPage inAfficheurPage)
    {
        // The static list of article displayers is emptied before the displayers are initialised
        // again for this page.
        EGE_AfficheurArticle.listeAfficheursArticleActuelle.Clear();

        this.afficheurPageVueEnsemble = inAfficheurPage;
        ensembleVisible.SetActive(true);


        pdfPersonaliseSelectionne = inAfficheurPage.page.pdfPersonalise;

        // Every layout is hidden first, so only the one chosen below ends up visible.
        afficheurArticleDemiPage[0].ensembleVisible.SetActive(false);
        afficheurArticleDemiPage[1].ensembleVisible.SetActive(false);
        afficheurArticlePleinePage.ensembleVisible.SetActive(false);

        affichageNomDuPDF.gameObject.SetActive(false);

        if (pdfPersonaliseSelectionne != "")
        {
            affichageNomDuPDF.gameObject.SetActive(true);
            affichageNomDuPDF.text = "PDF personnalisé : " + pdfPersonaliseSelectionne;
        }
        else
        {

            // An empty page gets one blank article added to the page's own list, so it opens in
            // full-page layout. A page with more than two articles matches neither branch and
            // shows no article.
            if (inAfficheurPage.page.listeArticle.Count == 0)
            {
                inAfficheurPage.page.listeArticle.Add(new ArticleGE());
            }

            if (inAfficheurPage.page.listeArticle.Count == 1)
            {
                afficheurArticlePleinePage.init(inAfficheurPage.page.listeArticle[0]);
            }
            else if (inAfficheurPage.page.listeArticle.Count == 2)
            {
                afficheurArticleDemiPage[0].init(inAfficheurPage.page.listeArticle[0]);
                afficheurArticleDemiPage[1].init(inAfficheurPage.page.listeArticle[1]);
            }
        }

       

        majBoutonChoixNbArticle();
    }

    void majBoutonChoixNbArticle()
    {
        //Active tous
        for(int i = 0; i < boutonChoixNbArticle.Length; i++)
        {
            boutonChoixNbArticle[i].interactable = true;
        }

        //Décative le courant
        if (pdfPersonaliseSelectionne == "")
        {
            // Only reached outside PDF mode, where both buttons stay enabled; the half-page layout
            // is detected from its first displayer alone.
            if (afficheurArticlePleinePage.ensembleVisible.activeSelf)
            {
                boutonChoixNbArticle[0].interactable = false;
            }
            else if (afficheurArticleDemiPage[0].ensembleVisible.activeSelf)
            {
                boutonChoixNbArticle[1].interactable = false;
            }
        }
    }

    

    public void clicValider()
    {

        // Too much text in a visible article stops validation with a message before any
        // confirmation is asked.
        if (afficheurArticlePleinePage.ensembleVisible.activeSelf && afficheurArticlePleinePage.tropDeTexte())
        {
            dialog.Open("Il y a trop de texte dans l'article. Veuillez réduire le texte avant de valider.", delegate
            {
                return;
            }, "OK");
            return;
        }

        // The half-page layout is detected through the first displayer, but both halves are
        // checked.
        if (afficheurArticleDemiPage[0].ensembleVisible.activeSelf && (afficheurArticleDemiPage[0].tropDeTexte() || afficheurArticleDemiPage[1].tropDeTexte()))
        {
            dialog.Open("Il y a trop de texte dans l'article. Veuillez réduire le texte avant de valider.", delegate
            {
                return;
            }, "OK");
            return;
        }

        dialog.Open("Êtes-vous certain de vouloir enregistrer la page ?", delegate
        {
            enregistrementPageGazette();
        }, "Enregistrer", delegate
        {
            return;
        }, "Annuler");
    }

    void enregistrementPageGazette()
    {
        // A fresh PageGE is built instead of editing the loaded one; in PDF mode only the name and
        // PDF are set and no articles are added.
        PageGE page = new PageGE();

        if (pdfPersonaliseSelectionne != "")
        {
            page.nom = "PDF : " + pdfPersonaliseSelectionne;
            page.pdfPersonalise = pdfPersonaliseSelectionne;

        }
        else
        {
            page.pdfPersonalise = "";
            if (afficheurArticlePleinePage.ensembleVisible.activeSelf)
            {
                page.listeArticle.Add(afficheurArticlePleinePage.recupArticle());
                page.nom = page.listeArticle[0].titre;

                // This warning does not block saving: the page is handed over and the panel closed
                // right after the dialog opens.
                if (afficheurArticlePleinePage.tropDeTexteRisqueEtrePetit())
                {
                    dialog.Open("Attention ! Vous avez mis beaucoup de texte sur la page. Il risque d'être affiché en petite taille et il pourrait être illisible pour vos résidents. ", delegate
                                    {
                                        return;
                                    });
                }
            }
            else if (afficheurArticleDemiPage[0].ensembleVisible.activeSelf)
            {
                page.listeArticle.Add(afficheurArticleDemiPage[0].recupArticle());
                page.listeArticle.Add(afficheurArticleDemiPage[1].recupArticle());
                // Both titles are joined, so Menu and Sortie give Menu, a line break, then &
                // Sortie.
                page.nom = page.listeArticle[0].titre + "\n& " + page.listeArticle[1].titre;


                if (afficheurArticleDemiPage[0].tropDeTexteRisqueEtrePetit() || afficheurArticleDemiPage[1].tropDeTexteRisqueEtrePetit())
                {
                    dialog.Open("Attention ! Vous avez mis beaucoup de texte sur la page. Il risque d'être affiché en petite taille et il pourrait être illisible pour vos résidents. ", delegate
                    {
                        return;
                    });
                }



            }
            FonctionDebug.Log("Recup page : " + page.nom);
            print("Recup page");
            print("Recup page : " + page.nom);
        }

        // The overview receives the new page; until this call, edits stay in this panel's
        // displayers.
        afficheurPageVueEnsemble.maj(page);
        ensembleVisible.SetActive(false);
    }

    public void clicAnnuler()
    {
        // Leaving hides the panel without calling maj, so the overview keeps its page, though a
        // blank article added by init stays in that page's list.
        dialog.Open("Êtes-vous certain de vouloir quitter l'enregistrement de la page sans enregistrer les modifications ?", delegate
        {
            ensembleVisible.SetActive(false);
        }, "Quitter", delegate
        {
            return;
        }, "Rester");
    }

    public void clicNbArticlePage(int inNbArticle)
    {
        // In PDF mode the layout changes only after the user agrees to remove the PDF; cancelling
        // keeps it.
        if (pdfPersonaliseSelectionne != "")
        {
            dialog.Open("ATTENTION : Vous avez remplacer cette page par un PDF personnalisé. Voulez vous retirer ce PDF pour écrire des articles à la place ?", delegate
            {
                pdfPersonaliseSelectionne = "";
                choixNBArticle(inNbArticle);
            }, "Retirer le PDF", delegate
            {
                return;
            }, "Annuler");
        }
        else
        {
            choixNBArticle(inNbArticle);
        }
        
    }

    void choixNBArticle(int inNbArticle)
    {
        
        // Three articles per page is refused with a message.
        if (inNbArticle == 3)
        {
            dialog.Open("Cette fonctionnalité sera disponible prochainement.", delegate
            {
                return;
            });

            return;
        }

        if (inNbArticle == 2)
        {
            // The full-page article is read before switching; a half page holds at most one image,
            // so an article with two or more images blocks the switch.
            ArticleGE localArticle = afficheurArticlePleinePage.recupArticle();
            if (localArticle.listImages.Count>1)
            {
                dialog.Open("Votre article ne peut pas être basculé en demi-page car un article en demi-page ne peut avoir qu'une seule image. Veuillez retirer une image.", delegate
                {
                    return;
                });

                return;
            }


            basculerEn2articleParPage(localArticle);
        }
        else
        {
            // Any count other than 2 or 3 lands here: after confirmation, the first half's article
            // becomes the full-page article and the second half is dropped.
            dialog.Open("Attention : le deuxième article va être supprimé...", delegate
            {
                afficheurArticleDemiPage[0].ensembleVisible.SetActive(false);
                afficheurArticleDemiPage[1].ensembleVisible.SetActive(false);
                affichageNomDuPDF.gameObject.SetActive(false);
                afficheurArticlePleinePage.init(afficheurArticleDemiPage[0].recupArticle());
                majBoutonChoixNbArticle();
            }, "Continuer", delegate
            {
                return;
            }, "Annuler");



        }
    }

    void basculerEn2articleParPage(ArticleGE inArticle)
    {
        // When reached from choixNBArticle the article has at most one image, so nothing is
        // removed; the loop still caps any article at its first image.
        while (inArticle.listImages.Count > 1)
        {
            inArticle.listImages.RemoveAt(1);
        }

        

        afficheurArticleDemiPage[0].init(inArticle);
        // The second half starts with a new blank article.
        afficheurArticleDemiPage[1].init(new ArticleGE());
        afficheurArticlePleinePage.ensembleVisible.SetActive(false);

        affichageNomDuPDF.gameObject.SetActive(false);

        majBoutonChoixNbArticle();
    }

    public void clicAjouterPDF()
    {
        dialog.Open("Attention : En remplaçant la page par un PDF personnalisé, vous allez écraser le(s) article(s) de la page.", delegate
        {
            ouvrirRecherchePDF();
        }, "Continuer", delegate
        {
            return;
        }, "Annuler");
    }

    void ouvrirRecherchePDF()
    {
        // Passing this lets the chooser call majNomPDFpersonnalise with the picked or uploaded
        // name.
        scriptChoixPDFetablissement.clicRechercherPDFEtablissement(this);
    }

    public void majNomPDFpersonnalise(string inNomPDF)
    {

        //Met a zero le reste de la page
        afficheurArticleDemiPage[0].ensembleVisible.SetActive(false);
        afficheurArticleDemiPage[1].ensembleVisible.SetActive(false);
        afficheurArticlePleinePage.ensembleVisible.SetActive(false);



        affichageNomDuPDF.gameObject.SetActive(true);
        affichageNomDuPDF.text = "PDF personnalisé : " + inNomPDF;

        // Article displayers are only hidden, not cleared; once this is set,
        // enregistrementPageGazette saves the PDF name and ignores them.
        pdfPersonaliseSelectionne = inNomPDF;
    }
}
