/*
 * Builds and refreshes the on-screen download list. majAnimationEnTelechargement destroys all rows
 * and rebuilds them by cloning the hidden template afficheurAnimation under
 * supportAfficheurAnimation. It adds one row for the current download, wired to the cancel and
 * retry methods of telechargementAnimation, then one row per waiting animation. Progress and error
 * calls from outside are forwarded only to the current-download row. The row lists are kept so the
 * next rebuild can destroy the old rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfficheurTelechargementAnimation : MonoBehaviour
{

    public GameObject afficheurAnimation;
    public GameObject supportAfficheurAnimation;
    public RectTransform rectTransformScroll;
    public UnityEngine.UI.GridLayoutGroup gridLayoutGroup;

    List<AfficheurAnimationListTelechargement> listAfficheurAnimationEnAttenteTelechargement = new List<AfficheurAnimationListTelechargement>();
    List<AfficheurAnimationListTelechargement> listAfficheurAnimationTelechargementTermine = new List<AfficheurAnimationListTelechargement>();
    /// <summary>
    /// Null when nothing is downloading or right after destructionDeTousLesAfficheurs; the three
    /// error methods skip their call in that case.
    /// </summary>
    AfficheurAnimationListTelechargement afficheurAnimationEnCoursDeTelechargement;

    public TelechargementAnimation telechargementAnimation;
    public Ca_Catalogue scriptCatalogueAnimation;
    public JB_NewCatalogue scriptCatalogueJukeBox;
    public RM_Accueil scriptRMAccueil;
    public DW_EspaceAnimation scriptDefiEspaceAnimation;

    void Awake()
    {
        // The template stays inactive so only clones appear; each clone is activated explicitly
        // after Instantiate.
        afficheurAnimation.SetActive(false);
    }

    private void Start()
    {
        // Cell size is computed once from the scroll rect and the grid, so every row added later
        // uses the same size.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScroll, gridLayoutGroup, 1, 1, true);

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Reads the current percentage from TelechargementAnimation; it expects
    /// majAnimationEnTelechargement to have created the current row first.
    /// </summary>
    public void majProgressionTelechargement() {
        afficheurAnimationEnCoursDeTelechargement.majProgression(TelechargementAnimation.recupProgressionTelechargementActuel());
    }

    public void majTelechargementMedia(string inTexteChargementMedia) {
        afficheurAnimationEnCoursDeTelechargement.majProgressionChargementMedia(inTexteChargementMedia);

    }

    /// <summary>
    /// Instantiate with a parent appends each clone as the last child, so the current download
    /// comes first, followed by the waiting animations in queue order.
    /// </summary>
    public void majAnimationEnTelechargement() {
        destructionDeTousLesAfficheurs();

        if (TelechargementAnimation.animationEnCoursDeTelechargement != null) {
            GameObject temp = Instantiate(afficheurAnimation, supportAfficheurAnimation.transform);
            temp.SetActive(true);
            afficheurAnimationEnCoursDeTelechargement = temp.GetComponent<AfficheurAnimationListTelechargement>();
            afficheurAnimationEnCoursDeTelechargement.init(TelechargementAnimation.animationEnCoursDeTelechargement, AfficheurAnimationListTelechargement.STATUS_EN_TELECHARGEMENT, telechargementAnimation.clicAnnulerTelechargementEnCours, telechargementAnimation.clicReesayerTelechargement);

        }


        // Waiting rows get no callbacks, so their cancel button only removes them from the waiting
        // queue.
        for (int i=0;i< TelechargementAnimation.listAnimationEnAttenteTelechargement.Count; i++) {
            GameObject temp = Instantiate(afficheurAnimation, supportAfficheurAnimation.transform);
            temp.SetActive(true);
            listAfficheurAnimationEnAttenteTelechargement.Add(temp.GetComponent<AfficheurAnimationListTelechargement>());
            listAfficheurAnimationEnAttenteTelechargement[listAfficheurAnimationEnAttenteTelechargement.Count - 1].init(TelechargementAnimation.listAnimationEnAttenteTelechargement[i], AfficheurAnimationListTelechargement.STATUS_EN_ATTENTE_TELECHARGEMENT);
        }

    }

    public void retirerErreur() {
        if (afficheurAnimationEnCoursDeTelechargement != null) {
            afficheurAnimationEnCoursDeTelechargement.retirerErreur();
        }
    }

    public void afficheMessageErreur(string inMessage) {
        if (afficheurAnimationEnCoursDeTelechargement != null) {
            afficheurAnimationEnCoursDeTelechargement.afficheMessageErreur(inMessage);
        }

    }

    public void resetPopupErreurChargement() {
        if (afficheurAnimationEnCoursDeTelechargement != null) {
            afficheurAnimationEnCoursDeTelechargement.resetPopupErreur();
        }
    }

    /// <summary>
    /// The null checks skip rows a button handler has already destroyed. Unity's Destroy takes
    /// effect later in the frame, but the lists and reference are cleared at once, so a rebuild in
    /// the same frame starts empty.
    /// </summary>
    void destructionDeTousLesAfficheurs() {
        for(int i=0; i < listAfficheurAnimationEnAttenteTelechargement.Count; i++) {
            if (listAfficheurAnimationEnAttenteTelechargement[i] != null) {
                Destroy(listAfficheurAnimationEnAttenteTelechargement[i].gameObject);
            }
        }
        listAfficheurAnimationEnAttenteTelechargement.Clear();

        for (int i = 0; i < listAfficheurAnimationTelechargementTermine.Count; i++) {
            if (listAfficheurAnimationTelechargementTermine[i] != null) {
                Destroy(listAfficheurAnimationTelechargementTermine[i].gameObject);
            }
        }
        listAfficheurAnimationTelechargementTermine.Clear();

        if (afficheurAnimationEnCoursDeTelechargement != null) {
            Destroy(afficheurAnimationEnCoursDeTelechargement.gameObject);
        }
        afficheurAnimationEnCoursDeTelechargement = null;
    }


}
