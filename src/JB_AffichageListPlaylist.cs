/*
 * Fills one labelled catalogue row with clones of afficheurPlaylist, one for each
 * AnimationAutomate the current user level can access. Icons load lazily as the row scrolls. init
 * sets the label and the optional logo, builds the clones through afficherPlaylist, yields a frame
 * and resizes the grid cells. majImageListPlaylistPrive pushes a new sprite to displays whose
 * playlist ID matches. clicSrollPlaylist does nothing until JB_NewCatalogue.affichageTermine is
 * set; after that it runs afficheToutImageJeu, which shows a cached icon at once or waits for a
 * download for each visible display that has no image yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JB_AffichageListPlaylist : MonoBehaviour
{
    public Text labelListPlaylist;
    public Image imageLogo;
    public GameObject afficheurPlaylist;
    public GameObject supportAfficheurPlaylist;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public PopupChargement popupChargement;
    /// <summary>
    /// Kept in creation order. This can differ from on-screen order when afficherPlaylist moves a
    /// clone first.
    /// </summary>
    public List<JB_AfficheurMommentCatalogue> listAfficheurPlaylist = new List<JB_AfficheurMommentCatalogue>();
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

    public IEnumerator init(string inLabelList, List<AnimationAutomate> inListPlaylist, Sprite inLogoListPlaylist)
    {
        afficheurPlaylist.SetActive(false);
        labelListPlaylist.text = inLabelList;
        // A null logo hides the image object; otherwise the image is shown with the given sprite.
        if (inLogoListPlaylist == null)
        {
            imageLogo.gameObject.SetActive(false);
        }
        else
        {
            imageLogo.gameObject.SetActive(true);
            imageLogo.sprite = inLogoListPlaylist;
        }
        // When this branch hides the row, the cell resize at the end still runs, but with no frame
        // wait before it.
        if (inListPlaylist == null || inListPlaylist.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < inListPlaylist.Count; i++)
            {
                // Playlists for which isAccessible returns false at
                // InfoEU.espaceUtilisateur.niveauUtilisateur get no display.
                if (inListPlaylist[i].isAccessible(InfoEU.espaceUtilisateur.niveauUtilisateur))
                {
                    afficherPlaylist(inListPlaylist[i], false);
                }
            }
            yield return null;
        }
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 5, true);
    }

    public void afficherPlaylist(AnimationAutomate inPlaylist,bool inMettreAuDebut)
    {
        GameObject obj = Instantiate(afficheurPlaylist, supportAfficheurPlaylist.transform);
        obj.SetActive(true);
        listAfficheurPlaylist.Add(obj.GetComponent<JB_AfficheurMommentCatalogue>());
        listAfficheurPlaylist[listAfficheurPlaylist.Count - 1].initAnimationTexte(inPlaylist, popupChargement);
        if (inMettreAuDebut)
        {
            listAfficheurPlaylist[listAfficheurPlaylist.Count - 1].transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Every display with a matching localPlaylist.ID is updated, not only the first match.
    /// </summary>
    public void majImageListPlaylistPrive(int inIdPlaylist, Sprite inImage)
    {
        for (int i = 0; i < listAfficheurPlaylist.Count; i++)
        {
            if (listAfficheurPlaylist[i].localPlaylist.ID == inIdPlaylist)
            {
                listAfficheurPlaylist[i].updateAfficheImageAnim(inImage);
            }
        }
    }

    public void clicSrollPlaylist()
    {
        if(!JB_NewCatalogue.affichageTermine)
        {
            return;
        }
        deplacementScrollPrincipaleCatalogue();
        StartCoroutine(afficheToutImageJeu());
    }

    public void deplacementScrollPrincipaleCatalogue()
    {

    }
    /// <summary>
    /// A display is skipped if its image is already shown or loading, if its lienIcone is empty, or
    /// if it is off screen. An icon already held by PieceJointeLocal under that name is shown
    /// without waiting. Otherwise the loading coroutine is awaited before the next display. No
    /// frame is yielded between displays, so a pass over cached icons ends within one frame.
    /// </summary>
    public IEnumerator afficheToutImageJeu()
    {
        for (int i = 0; i < listAfficheurPlaylist.Count; i++)
        {
            if (!listAfficheurPlaylist[i].imageAfficherOuEnCoursAffichage && listAfficheurPlaylist[i].localPlaylist.lienIcone != "" && checkVisibility.IsElementVisibleOnScreen(listAfficheurPlaylist[i].gameObject))
            {
                var imageDejaCharge = PieceJointeLocal.recupImageAvecNom(listAfficheurPlaylist[i].localPlaylist.lienIcone);
                if (imageDejaCharge != null)
                {
                    listAfficheurPlaylist[i].afficheImagePrecharge();
                }
                else
                {
                    yield return StartCoroutine(listAfficheurPlaylist[i].litEtAfficheImageAnim());
                }
            }
        }
    }
}
