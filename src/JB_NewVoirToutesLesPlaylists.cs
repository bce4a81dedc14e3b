/*
 * Lists a set of playlists under a label, in a scrolling grid built from a template entry. init
 * rebuilds the grid from the list it receives, and only playlists accessible at the user's level
 * are shown. Icons load only for entries visible in the scroll view: the first time after init and
 * again each time clicSrollPlaylist runs. In downloaded mode, majStatusPlaylistTelecharge removes
 * entries that are no longer downloaded and adds downloaded playlists that are missing; in the
 * other mode it only refreshes each entry's downloaded flag. majImageListPlaylistPrive swaps the
 * image of the matching entries while the panel is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;

public class JB_NewVoirToutesLesPlaylists : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text affiachageLabelList;
    public GameObject afficheurPlaylist;
    public GameObject supportAfficheurPlaylist;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    /// <summary>
    /// Hidden once in Awake when the session is offline; a later change of session does not show
    /// them again.
    /// </summary>
    public GameObject[] aDesactiveQuandHorsLigne;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    public ScrollViewVisibilityChecker checkVisibility;
    List<JB_AfficheurMommentCatalogue> listAfficheurPlaylist = new List<JB_AfficheurMommentCatalogue>();
    /// <summary>
    /// Stored by init; decides whether majStatusPlaylistTelecharge prunes and adds entries or only
    /// updates flags.
    /// </summary>
    bool affichagePlaylistTelecharge = false;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
        afficheurPlaylist.SetActive(false);
        if (InfoMC.sessionHorsLigne)
        {
            for (int i = 0; i < aDesactiveQuandHorsLigne.Length; i++)
            {
                aDesactiveQuandHorsLigne[i].SetActive(false);
            }
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }
    public IEnumerator init(string inLabelList, List<AnimationAutomate> inListPlaylist, bool inAffichagePlaylistTelecharge = false)
    {
        popupChargement.Open();
        // Waits one frame so the loading popup is drawn before the rebuild.
        yield return null;
        affiachageLabelList.text = inLabelList;
        affichagePlaylistTelecharge = inAffichagePlaylistTelecharge;
        for (int i = 0; i < listAfficheurPlaylist.Count; i++)
        {
            if (listAfficheurPlaylist[i] != null)
            {
                Destroy(listAfficheurPlaylist[i].gameObject);
            }
        }
        listAfficheurPlaylist.Clear();
        ensembleVisible.SetActive(true);
        // A null or empty list hides the panel again and shows a message instead.
        if (inListPlaylist == null || inListPlaylist.Count == 0)
        {
            ensembleVisible.SetActive(false);
            dialog.Open("Il n'y a pas de playlist à afficher.", () => { }, "OK");
        }
        else
        {
            for (int i = 0; i < inListPlaylist.Count; i++)
            {
                afficherPlaylist(inListPlaylist[i], false);
            }
            yield return null;
            // The cell size is computed for 10 elements whatever the number of entries.
            gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 10);
        }
        yield return null;
        popupChargement.ClosePanel();
        // Starts loading icons for the entries visible right after the rebuild.
        clicSrollPlaylist();
    }
    /// <summary>
    /// Playlists the user's level cannot access are skipped without a message; inMettreAuDebut
    /// moves the new entry to the top of the grid.
    /// </summary>
    public void afficherPlaylist(AnimationAutomate inPlaylist, bool inMettreAuDebut)
    {
        if (inPlaylist.isAccessible(InfoEU.espaceUtilisateur.niveauUtilisateur))
        {
            GameObject temp = Instantiate(afficheurPlaylist, supportAfficheurPlaylist.transform);
            temp.SetActive(true);
            listAfficheurPlaylist.Add(temp.GetComponent<JB_AfficheurMommentCatalogue>());
            listAfficheurPlaylist[listAfficheurPlaylist.Count - 1].initAnimationTexte(inPlaylist,popupChargement);
            if(inMettreAuDebut)
            {
                listAfficheurPlaylist[listAfficheurPlaylist.Count - 1].transform.SetAsFirstSibling();
            }
        }
    }
    public void clicSrollPlaylist()
    {
        FonctionDebug.Log("Scroll horizontale");
        StartCoroutine(afficheToutImageJeu());
    }
    /// <summary>
    /// Walks the entries one frame at a time. A visible entry with an icon uses the cached image
    /// when one exists under that name and otherwise waits for the image to load.
    /// </summary>
    public IEnumerator afficheToutImageJeu()
    {
        for (int i = 0; i < listAfficheurPlaylist.Count; i++)
        {
            if (listAfficheurPlaylist[i].localPlaylist.lienIcone != "" && checkVisibility.IsElementVisibleOnScreen(listAfficheurPlaylist[i].gameObject))
            {
                if (PieceJointeLocal.recupImageAvecNom(listAfficheurPlaylist[i].localPlaylist.lienIcone) != null)
                {
                    listAfficheurPlaylist[i].afficheImagePrecharge();
                }
                else
                {
                    yield return StartCoroutine(listAfficheurPlaylist[i].litEtAfficheImageAnim());
                }
            }
            yield return null;
        }
    }
    public void majStatusPlaylistTelecharge()
    {

        List<int> listIdOnlinePlaylistDejaAffichee = new List<int>();
        for (int i = 0; i < listAfficheurPlaylist.Count; i++)
        {
            if (listAfficheurPlaylist[i] != null)
            {
                if (affichagePlaylistTelecharge)
                {
                    // In downloaded mode, an entry whose ID is missing from the downloaded list is
                    // destroyed.
                    if (AnimationAutomate.recupAnimationDansListeAnimationVsId(listAfficheurPlaylist[i].localPlaylist.ID, EspaceAnimationHorsLigne.listAnimationDejaTelechargee) == null)
                    {
                        Destroy(listAfficheurPlaylist[i].gameObject);
                        listAfficheurPlaylist.RemoveAt(i);
                        // Steps back after RemoveAt so that the entry that moved into this index
                        // is not skipped.
                        i--;
                    }
                    else
                    {
                        listIdOnlinePlaylistDejaAffichee.Add(listAfficheurPlaylist[i].localPlaylist.ID);
                    }
                }
                else
                {
                    listAfficheurPlaylist[i].afficherFlagDejaTelecharge();
                }
            }
        }
        if(affichagePlaylistTelecharge)
        {
            for (int i = 0; i < EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Count; i++)
            {
                // Adds downloaded playlists with this idFormulaire whose ID is not already shown,
                // at the end of the grid.
                if(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].idFormulaire== 29 && !listIdOnlinePlaylistDejaAffichee.Contains(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i].ID))
                {
                    afficherPlaylist(EspaceAnimationHorsLigne.listAnimationDejaTelechargee[i], false);
                }
            }
        }
    }
    public void majImageListPlaylistPrive(int inIdPlaylist, Sprite inImage)
    {
        // Does nothing while the panel is hidden; when it is shown, every entry with that ID gets
        // the new image.
        if (ensembleVisible.activeSelf)
        {
            for (int i = 0; i < listAfficheurPlaylist.Count; i++)
            {
                if (listAfficheurPlaylist[i].localPlaylist.ID == inIdPlaylist)
                {
                    listAfficheurPlaylist[i].updateAfficheImageAnim(inImage);
                }
            }
        }
    }

}
