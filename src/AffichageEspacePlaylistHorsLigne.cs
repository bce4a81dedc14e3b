/*
 * Builds the offline animation catalogue. It runs only on non-WebGL platforms and only when the
 * already-downloaded flag is set. It then hides the online filters and starts a coroutine that
 * loads offline animations from the device, plus the general data in an offline session. Next it
 * clones one entry per animation from a template that Awake deactivated, resizes the grid cells,
 * and loads each entry's image one after another. The catalogue script is flagged as finished only
 * after every image coroutine has completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AffichageEspacePlaylistHorsLigne : MonoBehaviour
{
    public GameObject afficheurAnimation;
    public GameObject supportAnimations;
    public GameObject ensembleFiltreEnLigne;
    public RectTransform rectTransformScrollCatalogue;
    public GridLayoutGroup gridLayoutGroupCatalogue;
    public ChargementEspaceHorsLigne chargementEspaceHorsLigne;
    public PopupChargement popupChargement;
    public JB_Catalogue scriptCatalgouePlaylist;

    void Awake()
    {
        afficheurAnimation.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!PlateformeUtilise.isWebGL())
        {
            if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
            {
                ensembleFiltreEnLigne.SetActive(false);
                StartCoroutine(chargementEtAffichageEspaceHorsLigne());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator chargementEtAffichageEspaceHorsLigne()
    {
       
        yield return StartCoroutine(chargementEspaceHorsLigne.recuperationDesAnimationsHorsLigneSurDevice());

        if (InfoMC.sessionHorsLigne)
        {
            yield return StartCoroutine(chargementEspaceHorsLigne.recuperationPartieGeneralSurDevice());
        }

        // The list is walked backwards, and Instantiate with a parent appends each clone as the
        // last child. So the list's last element becomes the first entry shown.
        for (int ii = EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count - 1; ii >= 0; ii--)
        {
            affichageAnimation(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[ii]);
        }

        gridLayoutGroupCatalogue.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollCatalogue, gridLayoutGroupCatalogue, 2, 4, true);

        // Waits one frame after setting the cell size, before any entry starts loading its image.
        yield return null;

        // Each image coroutine is awaited before the next starts, so entries load strictly in
        // creation order.
        for (int ii = 0; ii < listAfficheurCatalogue.Count; ii++)
        {
            yield return StartCoroutine(listAfficheurCatalogue[ii].litEtAfficheImageAnim());
        }

        scriptCatalgouePlaylist.affichageTermine = true;
    }

    private void affichageAnimation(AnimationAutomate inAnimation)
    {
        GameObject lAffichageLocal = Instantiate(afficheurAnimation, supportAnimations.transform);
        lAffichageLocal.SetActive(true);
        // The component is appended before initialisation, so the last index below is always the
        // entry just created.
        listAfficheurCatalogue.Add(lAffichageLocal.GetComponent<JB_AfficheurMommentCatalogue>());
        listAfficheurCatalogue[listAfficheurCatalogue.Count -1].initAnimationTexte(inAnimation, popupChargement);
    }

    /// <summary>
    /// Entry components in creation order, which is the reverse of the downloaded-animation list
    /// order.
    /// </summary>
    List<JB_AfficheurMommentCatalogue> listAfficheurCatalogue = new List<JB_AfficheurMommentCatalogue>();

}
