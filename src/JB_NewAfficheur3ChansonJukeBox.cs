/*
 * Runs one song tile in resident mode. init awaits afficheurBloc.chargeBlocCoroutine on the first
 * question of the given display's entry and only then fills the artist text, so that text appears
 * after the block has loaded. A click turns on karaokeAutomatique on the resident player, starts
 * the song through the stored display and hides the resident panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class JB_NewAfficheur3ChansonJukeBox : MonoBehaviour
{
    public AfficheurBlocImageSon afficheurBloc;
    public Text affichageDesArtistes;
    AfficheurSonModeProJukeBox localAfficheurSon;
    public JB_AfficheurTitreFullScreen scriptAfficheurTitreFullScreen;
    JB_NewModeResident scriptModeResident;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator init(AfficheurSonModeProJukeBox inAfficheurSonModePro, DiffuseurSonAppli inDiffuseurSon, JB_NewModeResident inScriptModeResident)
    {
        scriptModeResident = inScriptModeResident;
        localAfficheurSon = inAfficheurSonModePro;
        yield return StartCoroutine(afficheurBloc.chargeBlocCoroutine(localAfficheurSon.localTitre.question[0], inDiffuseurSon, false, false, false, 0, 0, null,true));
        affichageDesArtistes.text = localAfficheurSon.localTitre.recupArtisteTitre();
    }

    public void clicSurAfficheur()
    {
        // The flag is set before clicLancerLeSon, so it is already true when playback is started.
        scriptModeResident.scriptLecturePlaylist.karaokeAutomatique = true;
        localAfficheurSon.clicLancerLeSon();
        // Calling this before init has run leaves scriptModeResident and localAfficheurSon null.
        scriptModeResident.ensembleVisible.SetActive(false);
    }
}
