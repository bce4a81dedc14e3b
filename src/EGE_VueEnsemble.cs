/*
 * Shows the pages of GazetteEtablissement.gazetteEnEdition as double pages, followed by an add
 * button and the Pelradex edition pages that come after it. Each add, delete or move first edits
 * listePages in memory. enregistrerEtAfficher then saves it through EGE_AjoutModifGazetteEtablBDD
 * and rebuilds the whole display from the list. The page displays share static listText lists.
 * These are emptied before each rebuild, and text sizes are adjusted only once every clone exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vue d'ensemble de la gazette de l'etablissement en edition : ses pages, par doubles pages, puis
/// les pages de l'edition Pelradex qui suivent. Chaque changement (ajout, suppression, deplacement,
/// personnalisation d'une page) est enregistre aussitot sur le serveur.
/// </summary>
public class EGE_VueEnsemble : MonoBehaviour
{
    public Text affichageNomGazette;

    public GameObject afficheurDoublePage;
    public GameObject supportDoublePage;
    public GameObject boutonAjouterArticle;

    public GameObject afficheurPagePelradex;
    public GameObject supportPagePelradex;

    public EGE_PersonnalisationPage scriptPersonnalisationPage;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Every clone made by afficherGazette goes here, so the next rebuild can destroy it; the
    /// inactive templates are never added.
    /// </summary>
    private List<GameObject> listObjetAffiche = new List<GameObject>();

    void Awake()
    {
        // The three templates are hidden so that only their clones, activated on creation, appear.
        afficheurDoublePage.SetActive(false);
        boutonAjouterArticle.SetActive(false);
        afficheurPagePelradex.SetActive(false);
    }

    void Start()
    {
        afficherGazette();
    }

    void Update()
    {
    }

    private void afficherGazette()
    {
        for (int i = 0; i < listObjetAffiche.Count; i++)
        {
            Destroy(listObjetAffiche[i]);
        }
        listObjetAffiche.Clear();
        // Emptied before any clone is made, so the size adjustment at the end does not reach texts
        // of the pages just destroyed.
        EGE_AfficheurPage.listText.Clear();
        EGE_AfficheurPagePelradex.listText.Clear();

        affichageNomGazette.text = "";
        if (GazetteEditable.gazettePelradexEnEdition != null)
        {
            affichageNomGazette.text = GazetteEditable.gazettePelradexEnEdition.nom;
        }

        // Les pages de l'etablissement vont par deux : i et i + 1.
        List<PageGE> listePages = GazetteEtablissement.gazetteEnEdition.listePages;
        // Only complete pairs are shown: with 5 pages the pairs are (0,1) and (2,3), and page 4
        // gets no display.
        for (int i = 0; i + 1 < listePages.Count; i += 2)
        {
            GameObject doublePage = Instantiate(afficheurDoublePage, supportDoublePage.transform);
            doublePage.SetActive(true);
            doublePage.GetComponent<EGE_AfficheurDoublePage>().init(i, listePages[i], listePages[i + 1], this);
            listObjetAffiche.Add(doublePage);
        }

        GameObject bouton = Instantiate(boutonAjouterArticle, supportDoublePage.transform);
        bouton.SetActive(true);
        // The button is given the current page count, the index where a new double page would
        // start.
        bouton.GetComponent<EGE_BoutonAjouterArticle>().init(listePages.Count, this);
        listObjetAffiche.Add(bouton);

        if (GazetteEditable.gazettePelradexEnEdition != null && GazetteEditable.gazettePelradexEnEdition.gazetteEditable != null)
        {
            List<ElementGazetteEditable> listePagesPelradex = GazetteEditable.gazettePelradexEnEdition.gazetteEditable.listApres;
            for (int i = 0; i < listePagesPelradex.Count; i++)
            {
                GameObject pagePelradex = Instantiate(afficheurPagePelradex, supportPagePelradex.transform);
                pagePelradex.SetActive(true);
                pagePelradex.GetComponent<EGE_AfficheurPagePelradex>().init(listePagesPelradex[i], i, this);
                listObjetAffiche.Add(pagePelradex);
            }
        }

        EGE_AfficheurPage.ajusterTailleTousLesTextes();
        EGE_AfficheurPagePelradex.ajusterTailleTousLesTextes();
    }

    /// <summary>
    /// Index de la premiere page de la double page nommee ainsi, -1 si elle n'existe pas.
    /// </summary>
    private int recupIndexDoublePage(string inNomPage1, string inNomPage2)
    {
        List<PageGE> listePages = GazetteEtablissement.gazetteEnEdition.listePages;
        // Only even indexes are tested, so a pair is found only where it starts a double page; the
        // first match by names wins.
        for (int i = 0; i + 1 < listePages.Count; i += 2)
        {
            if (listePages[i].nom == inNomPage1 && listePages[i + 1].nom == inNomPage2)
            {
                return i;
            }
        }
        return -1;
    }

    public void supprimerPage(string inNomPage1, string inNomPage2)
    {
        int index = recupIndexDoublePage(inNomPage1, inNomPage2);
        if (index == -1)
        {
            return;
        }
        // The pair is always removed together, which keeps the count even.
        GazetteEtablissement.gazetteEnEdition.listePages.RemoveRange(index, 2);
        StartCoroutine(enregistrerEtAfficher());
    }

    /// <summary>
    /// Deplace la double page de inDecalage pages (-2 : une double page vers la gauche), sans
    /// sortir de la gazette.
    /// </summary>
    public void deplacerPageEtablissement(int inDecalage, string inNomPage1, string inNomPage2)
    {
        List<PageGE> listePages = GazetteEtablissement.gazetteEnEdition.listePages;
        int index = recupIndexDoublePage(inNomPage1, inNomPage2);
        if (index == -1)
        {
            return;
        }
        // With 6 pages and the pair at 2, a shift of -2 gives 0 and +2 gives 4, both allowed; +4
        // gives 6, above Count - 2 = 4, and is refused.
        int nouvelIndex = index + inDecalage;
        if (nouvelIndex < 0 || nouvelIndex > listePages.Count - 2)
        {
            return;
        }
        PageGE page1 = listePages[index];
        PageGE page2 = listePages[index + 1];
        // After removal the list has Count - 2 items, so nouvelIndex is still a valid insert
        // position. Inserting page2 then page1 at the same index puts page1 first again.
        listePages.RemoveRange(index, 2);
        listePages.Insert(nouvelIndex, page2);
        listePages.Insert(nouvelIndex, page1);
        StartCoroutine(enregistrerEtAfficher());
    }

    public void clicAjouterPageArticle()
    {
        // A double page is two empty PageGE added together.
        GazetteEtablissement.gazetteEnEdition.listePages.Add(new PageGE());
        GazetteEtablissement.gazetteEnEdition.listePages.Add(new PageGE());
        StartCoroutine(enregistrerEtAfficher());
    }

    public void clicPersonaliserPage(EGE_AfficheurPage inAfficheurPage)
    {
        scriptPersonnalisationPage.init(inAfficheurPage);
    }

    private IEnumerator enregistrerEtAfficher()
    {
        // The display is rebuilt after the save whether it worked or not, so it always shows the
        // list in memory.
        yield return StartCoroutine(enregistrerModification());
        afficherGazette();
    }

    /// <summary>
    /// Enregistre la gazette en edition sur le serveur ; en cas d'echec on peut reessayer.
    /// </summary>
    public IEnumerator enregistrerModification()
    {
        popupChargement.Open("Enregistrement de la gazette...");
        // A component is added for this one save, its erreurEnregistrement flag is read, and then
        // it is removed.
        EGE_AjoutModifGazetteEtablBDD scriptAjoutModifGazetteEtablBDD = gameObject.AddComponent<EGE_AjoutModifGazetteEtablBDD>();
        yield return StartCoroutine(scriptAjoutModifGazetteEtablBDD.ajoutModifierGazetteEtablissementEnEdition());
        bool erreur = scriptAjoutModifGazetteEtablBDD.erreurEnregistrement;
        Destroy(scriptAjoutModifGazetteEtablBDD);
        popupChargement.ClosePanel();

        if (erreur)
        {
            // "Réessayer" runs the save again without rebuilding the display. "Annuler" does
            // nothing, so the edit remains only in memory.
            dialog.Open("Problème dans l'enregistrement de la gazette...", () => { StartCoroutine(enregistrerModification()); },
                "Réessayer", () => { }, "Annuler");
        }
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadPrevScene();
    }
}
