/*
 * Scrolls karaoke lyrics in step with an audio source. Init works on a clone of the lyrics, fills
 * missing phrase end times and turns the display on. Each frame while audio plays, Update reads
 * the playback time, finds the current phrase and writes it with its neighbours into the text
 * slots. In editor mode this tracking pauses while the editor's modification toggle is on, and the
 * editor is told which phrase is current. The loading popup closes once playback is seen running.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefileKaraoke : MonoBehaviour
{
    public GameObject ensembleVisible;
    public GameObject popupChargementSon;
    public Text[] listPhraseAffichee;
    public DiffuseurSonAppli diffuseurSon;
    private float nbSeconde;
    public int pointerPhraseActuelle;
    public bool karaokeActif;
    public ParoleKaraoke paroleKaraoke;
    /// <summary>
    /// Index of the slot holding the current phrase: slot 0 shows the previous phrase and higher
    /// slots show the following ones.
    /// </summary>
    private const int positionPhraseActuelle = 1;
    
    public EditeurKaraoke editeurKaraoke;

    public DialogueModaleLauncher dialog;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
        if (SceneKaraoke.isMode(SceneKaraoke.MODE.EDITEUR)) 
        { 
            popupChargementSon.SetActive(false); 
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (karaokeActif && diffuseurSon.audioSource.isPlaying)
        {
            // Outside editor mode the lyrics always follow the audio. In editor mode they follow
            // it only when an editor is linked and its modification toggle is off.
            if (!SceneKaraoke.isMode(SceneKaraoke.MODE.EDITEUR) || (editeurKaraoke != null && !editeurKaraoke.modeModificationActive.isOn))
            {
                nbSeconde = diffuseurSon.audioSource.time;
                pointerPhraseActuelle = recupPointerPhraseActuelle(nbSeconde);
                affichagePhraseActuelle(pointerPhraseActuelle);

                // Reaching here means audio is playing, so the loading popup opened by init can
                // close.
                popupChargementSon.SetActive(false);
            }
        }
    }

    public void init(ParoleKaraoke inParoleKaraoke)
    {
        resetAffichage();

        if (inParoleKaraoke != null && inParoleKaraoke.estUtilisable())
        {
            paroleKaraoke = fonctionGeneral.Clone<ParoleKaraoke>(inParoleKaraoke);
            nbSeconde = 0;
            pointerPhraseActuelle = 0;
            // A zero end time inherits the previous phrase's end time, so ends 3, 0, 7 become 3,
            // 3, 7. The first phrase is never changed.
            for (int ii = 1; ii < paroleKaraoke.listPhraseKaraoke.Count; ii++) 
            {
                if(paroleKaraoke.listPhraseKaraoke[ii].nbSecondeFinPhrase == 0)
                {
                    paroleKaraoke.listPhraseKaraoke[ii].nbSecondeFinPhrase = paroleKaraoke.listPhraseKaraoke[ii-1].nbSecondeFinPhrase;
                }
            }

            ensembleVisible.SetActive(true);

            if (SceneKaraoke.isMode(SceneKaraoke.MODE.EDITEUR))
            {
                editeurKaraoke.init(paroleKaraoke);
            }
            else
            {
                if (editeurKaraoke != null)
                    editeurKaraoke.ensembleVisible.SetActive(false);
                // Outside editor mode the popup stays open until Update sees the audio playing.
                popupChargementSon.SetActive(true);
            }

            karaokeActif = true;
        }
        else
        {
            ensembleVisible.SetActive(false);
        }
    }

    /// <summary>
    /// Resets position and reactivates display without reloading lyrics or clearing slots. It
    /// relies on an earlier successful init, since Update reads the stored lyrics.
    /// </summary>
    public void restartKaraoke()
    {
        nbSeconde = 0;
        pointerPhraseActuelle = 0;
        ensembleVisible.SetActive(true);
        karaokeActif = true;
    }

    private void resetAffichage()
    {
        for(int ii = 0; ii < listPhraseAffichee.Length; ii++)
        {
            listPhraseAffichee[ii].text = "";
        }
    }

    /// <summary>
    /// Returns the first phrase whose end time is strictly later than the given time. With ends 3,
    /// 3, 7 and 3.0 s it returns 2, because equality does not count. Past every end it returns the
    /// last index, and an empty list gives -1.
    /// </summary>
    public int recupPointerPhraseActuelle(float inNbSeconde)
    {
        for(int ii = 0; ii < paroleKaraoke.listPhraseKaraoke.Count; ii++)
        {
            if (paroleKaraoke.listPhraseKaraoke[ii].nbSecondeFinPhrase > inNbSeconde)
                return ii;
        }

        return paroleKaraoke.listPhraseKaraoke.Count-1;
    }

    public void affichagePhraseActuelle(int inPointerPhrase)
    {
        if (paroleKaraoke != null && paroleKaraoke.listPhraseKaraoke != null && inPointerPhrase < paroleKaraoke.listPhraseKaraoke.Count)
        {
            if(inPointerPhrase == 0)
                listPhraseAffichee[0].text = "";
            else
                listPhraseAffichee[0].text = paroleKaraoke.listPhraseKaraoke[inPointerPhrase-1].phrase;

            // Slot ii shows phrase pointer + ii - 1. With the pointer at 5 and four slots, slots
            // show phrases 4, 5, 6 and 7, and slots past the end are blanked.
            for (int ii = 1;ii < listPhraseAffichee.Length;ii++)
            {
                if(inPointerPhrase + ii - positionPhraseActuelle < paroleKaraoke.listPhraseKaraoke.Count)
                {
                    listPhraseAffichee[ii].text = paroleKaraoke.listPhraseKaraoke[inPointerPhrase + ii - positionPhraseActuelle].phrase;

                    // In guess-the-lyrics mode, a following phrase is hidden when its end time
                    // minus one second reaches the level's extract end. With the extract ending at
                    // 30 s, a phrase ending at 31 s is blanked and one ending at 30.5 s is shown.
                    // Slot 0 is never hidden this way.
                    if (SceneKaraoke.isMode(SceneKaraoke.MODE.DEVINER_LES_PAROLES) 
                     && (paroleKaraoke.listPhraseKaraoke[inPointerPhrase + ii - positionPhraseActuelle].nbSecondeFinPhrase - 1f) >= paroleKaraoke.recupNiveauDevinezLesParoles().nbSecondeFinExtrait)
                    {
                        listPhraseAffichee[ii].text = "";
                    }
                }
                else
                {
                    listPhraseAffichee[ii].text = "";
                }
            }

            if (SceneKaraoke.isMode(SceneKaraoke.MODE.EDITEUR) && editeurKaraoke != null)
            {
                editeurKaraoke.majTempsAvantApresPhrase(inPointerPhrase);
            }
        }
    }

    /// <summary>
    /// Returns the editor's lyrics when an editor is linked, else null. The lyrics held by this
    /// component are never returned.
    /// </summary>
    public ParoleKaraoke recupParoleKaraoke()
    {
        if (editeurKaraoke != null)
        {
            return editeurKaraoke.recupParoleKaraoke();
        }
        else
        {
            return null;
        }
    }
}
