/*
 * Adds one entry to a chosen private playlist, and can also remove entries. init records
 * idSonAajouter and rebuilds one JB_AfficheurPlaylistAjoutTitre row for each
 * scriptCatalogueJukebox.listPlaylistPrive entry, then resizes the grid. A row click calls
 * ajoutNouveauTitreDansPlaylistSelectionne. That method writes the entry ID into the chosen
 * playlist's first sequence, makes the playlist InfoPCA.animationEnCoursDeCreation and sets
 * InfoPCA.enregistrementProjet, then awaits PCA_EnregistrementAnimation.chargerAnimationDansBDD.
 * Removal takes the same save path. Both depend on the static InfoPCA fields being assigned before
 * the save coroutine starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JB_AjouterTitreDansPlaylist : MonoBehaviour
{

    public GameObject ensembleVisible;
    public Text labelChoisissezVotrePlaylist;
    public GameObject afficheurPlaylist;
    public GameObject supportAfficheurPlaylist;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public JB_NewCatalogue scriptCatalogueJukebox;
    /// <summary>
    /// Set only by init when it gets a valid entry; the single-argument add overload reads it.
    /// </summary>
    private QuestionEnLigne localTitreAajouter;
    public List<GameObject> listObjetAfficheurPlaylist = new List<GameObject>();
    /// <summary>
    /// Stays -1 when there is no entry; each row compares it against its playlist's first sequence
    /// to build its label.
    /// </summary>
    public int idSonAajouter = -1;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    /// <summary>
    /// Created on the first save or removal and reused afterwards.
    /// </summary>
    PCA_EnregistrementAnimation enregistrementAnimation;
    AfficheurSonModeProJukeBox localAfficheurSonModeProJukeBox;
    void Awake()
    {
        // The panel and the row template start hidden; init shows the panel, and rows are clones
        // activated one by one.
        ensembleVisible.SetActive(false);
        afficheurPlaylist.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public IEnumerator init(QuestionEnLigne inTitre, AfficheurSonModeProJukeBox inAfficheurSon = null)
    {
        // A null entry or an ID of -1 leaves the panel hidden and the old rows in place, but the
        // grid is still resized after the frame wait.
        idSonAajouter = inTitre != null ? inTitre.ID : -1;
        localAfficheurSonModeProJukeBox = inAfficheurSon;
        if(inTitre != null && inTitre.ID != -1)
        {
            ensembleVisible.SetActive(true);
            localTitreAajouter = inTitre;
            labelChoisissezVotrePlaylist.text = "Choisissez dans quelle playlist vous ajouterez le titre \""+ inTitre.question[0].texte+"\"";
            // Old rows are destroyed and the list is cleared before rebuilding, so opening the
            // panel again does not add rows on top of rows.
            for (int i = 0; i < listObjetAfficheurPlaylist.Count; i++)
            {
                Destroy(listObjetAfficheurPlaylist[i]);
            }
            listObjetAfficheurPlaylist.Clear();
            for (int i = 0; i < scriptCatalogueJukebox.listPlaylistPrive.Count; i++)
            {
                ajouterPlaylist(scriptCatalogueJukebox.listPlaylistPrive[i], false);
            }
        }
        yield return null;
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 5, false);
    }

    public void ajouterPlaylist(AnimationAutomate inPlaylist, bool inMettreAuDebut)
    {
        GameObject obj = Instantiate(afficheurPlaylist, supportAfficheurPlaylist.transform);
        obj.SetActive(true);
        obj.GetComponent<JB_AfficheurPlaylistAjoutTitre>().init(inPlaylist,this);
        listObjetAfficheurPlaylist.Add(obj);
        if (inMettreAuDebut)
        {
            obj.transform.SetAsFirstSibling();
            // When the row goes first, InfoPCA.animationEnCoursDeCreation, not inPlaylist, is also
            // added to the catalogue's private list. init passes false, so this branch is skipped
            // there.
            scriptCatalogueJukebox.ajouterPlaylistDansPlaylistPrivee(InfoPCA.animationEnCoursDeCreation, false);
        }
    }

    public IEnumerator ajoutNouveauTitreDansPlaylistSelectionne(AnimationAutomate inPlaylistSelectionne)
    {
        yield return StartCoroutine(ajoutNouveauTitreDansPlaylistSelectionne(localTitreAajouter, inPlaylistSelectionne));
    }
    public IEnumerator ajoutNouveauTitreDansPlaylistSelectionne(QuestionEnLigne inTitre, AnimationAutomate inPlaylistSelectionne, bool inAfficherDansModePro = false)
    {
        // A frame is yielded after the popup opens and before any save work begins.
        popupChargement.Open("Enregistrement en cours...");
        yield return null;
        if (enregistrementAnimation == null)
        {
            enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        }
        InfoPCA.animationEnCoursDeCreation = inPlaylistSelectionne;
        // The ID is added only if absent, but the save below runs either way.
        if (!InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Contains(inTitre.ID))
        {
            InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Add(inTitre.ID);
        }
        InfoPCA.enregistrementProjet = true;
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
        // The warning fires at exactly 50 entries. Adding a 51st does not show it again, while
        // re-saving an entry already present in a 50-entry list does.
        if (inPlaylistSelectionne.listSequences[0].listQuestions.Count == 50)
        {
            dialog.Open("Vous venez d'ajouter le 50ième titre à votre playlist. Si vous continuez à ajouter des titres à cette playlist, vous ne pourrez plus la télécharger, vous pourrez seulement la jouer en ligne.", () => { }, "OK");
        }
        // If a private playlist is currently playing, the entry is also added to the live player,
        // with inAfficherDansModePro passed through.
        if (scriptCatalogueJukebox.scriptLecturePlaylistModePro.enCoursDeLecturePlaylistPrive())
        {
            scriptCatalogueJukebox.scriptLecturePlaylistModePro.ajouterAfficheurSon(inTitre, inAfficherDansModePro);
        }
        if(localAfficheurSonModeProJukeBox != null)
        {
            localAfficheurSonModeProJukeBox.mettreFlagTitreAjoute();
        }
        // The panel is hidden and the popup closed only after the save coroutine has returned.
        ensembleVisible.SetActive(false);
        popupChargement.ClosePanel();
    }

    public void clicRetirerTitreDePlaylist(int inIdTitre, AnimationAutomate inAnimation)
    {
        // The popup opens here, before the coroutine starts; retirerTitreDePlaylist closes it
        // after saving.
        popupChargement.Open("Retrait titre en cours...");
        StartCoroutine(retirerTitreDePlaylist(inIdTitre,inAnimation));
        
    }

    IEnumerator retirerTitreDePlaylist(int inIdTitre, AnimationAutomate inAnimation)
    {

        if (enregistrementAnimation == null)
        {
            enregistrementAnimation = gameObject.AddComponent<PCA_EnregistrementAnimation>();
        }
        InfoPCA.animationEnCoursDeCreation = inAnimation;
        // List.Remove drops only the first matching ID. An absent ID leaves the list unchanged,
        // but the save still runs.
        InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions.Remove(inIdTitre);
        InfoPCA.enregistrementProjet = true;
        yield return StartCoroutine(enregistrementAnimation.chargerAnimationDansBDD(dialog, popupChargement));
        popupChargement.ClosePanel();
    }

    public void clicCreerNouvellePlaylist()
    {
        scriptCatalogueJukebox.scriptCreationPlaylist.init(null, scriptCatalogueJukebox, null);
    }
}
