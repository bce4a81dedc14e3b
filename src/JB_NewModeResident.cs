/*
 * Offers residents a choice of up to three songs, drawn at random from the titles of the playlist
 * loaded in the pro mode panel. Titles whose played or currently-playing flag is active are left
 * out. When fewer than three remain, the played flags are reset and every title becomes a
 * candidate again. For each title drawn, a copy of a template block is created and initialized
 * with that title's display and this panel, and the grid cell size is then fitted to the number of
 * blocks. Finally, usage is reported to the server through a RemonterUtilisationAnimationServeur
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;

public class JB_NewModeResident : MonoBehaviour
{
    public GameObject ensembleVisible;
    /// <summary>
    /// Number of songs offered in each round.
    /// </summary>
    const int nbChoixChansons = 3;
    public GameObject afficheursBlocChanson;
    public GameObject supportAfficheursBlocChanson;
    public RectTransform rectTransformScroll3chansons;
    public GridLayoutGroup gridLayoutGroup3chansons;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;
    public ModeProJukeBox scriptLecturePlaylist;
    private int reponseDonnee = -1;
    /// <summary>
    /// Blocks from the previous round; init destroys them before building new ones.
    /// </summary>
    List<JB_NewAfficheur3ChansonJukeBox> listAfficheurChanson = new List<JB_NewAfficheur3ChansonJukeBox>();

    private void Awake()
    {
        ensembleVisible.SetActive(false);
        afficheursBlocChanson.SetActive(false);
    }
    void Start()
    {

    }

    void Update()
    {

    }
    public IEnumerator init()
    {
        popup.Open("Chargement en cours...");
        for (int i = 0; i < listAfficheurChanson.Count; i++)
        {
            Destroy(listAfficheurChanson[i].gameObject);
        }
        listAfficheurChanson.Clear();
        ensembleVisible.SetActive(true);
        //recup des pointers disponilbe en fonction des chanson déjà jouez
        List<int> listPointerTitresPasJoues = new List<int>();
        for (int i = 0; i < scriptLecturePlaylist.listAfficheurSon.Count; i++)
        {
            // A title counts as available only when neither its already-played flag nor its
            // currently-playing flag is active.
            if (!scriptLecturePlaylist.listAfficheurSon[i].flagDejaJoue.activeSelf && !scriptLecturePlaylist.listAfficheurSon[i].flagActuellementJoue.activeSelf)
            {
                listPointerTitresPasJoues.Add(i);
            }
        }

        // Example: with 2 available titles the played flags are reset and every index becomes a
        // candidate, including the title that is currently playing.
        if (listPointerTitresPasJoues.Count < nbChoixChansons)
        { // pas assez de chanson pour 3 choix => reset des chansons jouées
            FonctionDebug.Log("Pas assez de contenus pour 3 chansons => reset");
            scriptLecturePlaylist.resetContenusDejaJoues();
            listPointerTitresPasJoues.Clear();
            for (int i = 0; i < scriptLecturePlaylist.listAfficheurSon.Count; i++)
            {
                listPointerTitresPasJoues.Add(i);
            }
        }
        // The draw is without replacement: each drawn index is removed, so no title appears twice.
        // A null display is skipped but still removed, and the loop stops at three blocks or when
        // no candidates are left, so a two-title playlist gives two blocks.
        while (listPointerTitresPasJoues.Count > 0 && listAfficheurChanson.Count < nbChoixChansons)
        {
            int tempRandomPointerPointer = Random.Range(0, listPointerTitresPasJoues.Count);
            if (scriptLecturePlaylist.listAfficheurSon[listPointerTitresPasJoues[tempRandomPointerPointer]] != null)
            {
                GameObject localBloc = Instantiate(afficheursBlocChanson, supportAfficheursBlocChanson.transform);
                localBloc.SetActive(true);
                listAfficheurChanson.Add(localBloc.GetComponent<JB_NewAfficheur3ChansonJukeBox>());
                // Waits for each block to finish initializing, then one more frame, before drawing
                // the next.
                yield return StartCoroutine(listAfficheurChanson[listAfficheurChanson.Count - 1].init(scriptLecturePlaylist.listAfficheurSon[listPointerTitresPasJoues[tempRandomPointerPointer]], null, this));
                yield return null;
            }
            listPointerTitresPasJoues.RemoveAt(tempRandomPointerPointer);
        }
        // The cell size is fitted to the number of blocks actually built, which can be fewer than
        // three.
        gridLayoutGroup3chansons.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll3chansons, gridLayoutGroup3chansons, listAfficheurChanson.Count);
        popup.ClosePanel();
        yield return StartCoroutine(enregistrementUtilisation());
    }
    IEnumerator enregistrementUtilisation()
    {
        // A new reporting component is added on every round.
        RemonterUtilisationAnimationServeur scriptUtilisation = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(scriptUtilisation.remonterUtilisationActuelle());
    }

}
