/*
 * Drives the karaoke lyrics editor for the question being created (InfoPCA.questionEnCreation).
 * Opening the editor plays the question's first sound. It then fills a scroll content with one
 * JB_AfficheurPhraseKaraoke per phrase, taken either from saved karaoke phrases or from splitting
 * the lyrics text on line breaks. listAfficheurPhraseKaraoke holds those displays in order.
 * Validation and preview read the displays back into a new ParoleKaraoke stored on the question;
 * validation also collects and checks guessing levels. The sound coroutine finds the audio locally
 * or downloads it, then hands it to the shared MusicPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;



public class JB_EditionKaraoke : MonoBehaviour
{
    public GameObject boutonEditerKaraoke;
    public GameObject ensembleVisible;
    public GameObject contentAfficheurPhraseKaroke;
    public GameObject afficheurPharseKaraoke;
    /// <summary>
    /// Displays created by this editor, in phrase order; read back by clicValiderParole and
    /// clicVoirApercu and emptied by nettoyerPhraseAffichee before each rebuild.
    /// </summary>
    List<JB_AfficheurPhraseKaraoke> listAfficheurPhraseKaraoke = new List<JB_AfficheurPhraseKaraoke>();
    public MusicPlayer musicPlayer;
    public DefileKaraoke defileKaraoke;
    public JB_EditionDevinerParole editionDevinerParoles;

    /// <summary>
    /// Added to this GameObject on first use by telechargerSonEtPlay and reused afterwards;
    /// telechargerSon is likewise created only when a download is needed.
    /// </summary>
    RecupSon recupson;
    RechercherSonPC telechargerSon;

    public PCA_EditerBlocUsage editerBlocUsageParole;
    public DialogueModaleLauncher dialog;

    // Start is called before the first frame update
    void Start()
    {
        ensembleVisible.SetActive(false);
        // The button is shown only in moderation and only when the question has at least one usage
        // type; in moderation without a usage type its active state is left as set in the scene.
        if (InfoGeneral.enModeration)
        {
            if(InfoPCA.questionEnCreation.listTypeUsage!=null && InfoPCA.questionEnCreation.listTypeUsage.Count > 0) {
                FonctionDebug.Log("Type d'usage : " + InfoPCA.questionEnCreation.listTypeUsage[0].ToString());
                boutonEditerKaraoke.transform.Find("Text").GetComponent<Text>().text = "éditer paroles karaoké";
                boutonEditerKaraoke.SetActive(true);
            }
        }
        else
        {
            boutonEditerKaraoke.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clicCreationKaraoke()
    {
        ensembleVisible.SetActive(true);
        // The sound runs as a coroutine alongside the rebuild below. Saved karaoke phrases are
        // used when at least one exists; otherwise the phrases are rebuilt from the lyrics text.
        StartCoroutine(telechargerSonEtPlay(InfoPCA.questionEnCreation.question[0]));
        nettoyerPhraseAffichee();
        if (InfoPCA.questionEnCreation.paroleKaraoke!=null && InfoPCA.questionEnCreation.paroleKaraoke.listPhraseKaraoke.Count> 0)
        {
            initKaraokeAvecKaroke();
        }
        else
        {
            initKaraokeAvecParole();
        }
    }

    public void initKaraokeAvecKaroke() {
        for (int i = 0; i < InfoPCA.questionEnCreation.paroleKaraoke.listPhraseKaraoke.Count; i++)
        {
            GameObject temp = Instantiate(afficheurPharseKaraoke, contentAfficheurPhraseKaroke.transform);
            temp.SetActive(true);
            JB_AfficheurPhraseKaraoke phraseEnCours = temp.GetComponent<JB_AfficheurPhraseKaraoke>();
            phraseEnCours.init(InfoPCA.questionEnCreation.paroleKaraoke.listPhraseKaraoke[i]);
            listAfficheurPhraseKaraoke.Add(phraseEnCours);
        }
        // Guessing levels are restored only on this path; the lyrics path leaves
        // editionDevinerParoles as it was.
        editionDevinerParoles.init(InfoPCA.questionEnCreation.paroleKaraoke.listNiveauDevinezParole);
    }

    public void ajouterPhraseJusteApres(GameObject inPhraseReference) {
        int indexDansHierarchie = inPhraseReference.transform.GetSiblingIndex();
        GameObject temp = Instantiate(afficheurPharseKaraoke, contentAfficheurPhraseKaroke.transform);
        temp.SetActive(true);
         // The new, empty phrase is placed right after the reference in the visual hierarchy.
         temp.transform.SetSiblingIndex(indexDansHierarchie+1);
        JB_AfficheurPhraseKaraoke phraseEnCours = temp.GetComponent<JB_AfficheurPhraseKaraoke>();
        phraseEnCours.init(new PhraseKaraoke());
        listAfficheurPhraseKaraoke.Insert(indexDansHierarchie, phraseEnCours);
    }

    public void clicReinitKaraoke() {
        // Only the confirm callback rebuilds from the lyrics, discarding the phrases currently on
        // screen; cancel does nothing.
        dialog.Open(
            "Sur de reinit le karaoke ?",
            () => { initKaraokeAvecParole(); },
            () => { }
        );
    }

    public void initKaraokeAvecParole() {
        nettoyerPhraseAffichee();
        string fullTexte = editerBlocUsageParole.obtenirListDataBloc()[0].texte;
        // Uses the first block of the lyrics editor, one phrase per line: "a\nb\n" splits into
        // "a", "b" and a trailing empty string, so a final line break yields an empty phrase.
        string[]listPhrase= Regex.Split(editerBlocUsageParole.obtenirListDataBloc()[0].texte,"\n");
        for (int i = 0; i < listPhrase.Length; i++)
        {
            GameObject temp = Instantiate(afficheurPharseKaraoke, contentAfficheurPhraseKaroke.transform);
            temp.SetActive(true);
            JB_AfficheurPhraseKaraoke phraseEnCours = temp.GetComponent<JB_AfficheurPhraseKaraoke>();
            phraseEnCours.init(listPhrase[i]);
            listAfficheurPhraseKaraoke.Add(phraseEnCours);
        }
    }

    public void clicValiderParole()
    {
        // The stored karaoke is replaced by a fresh one built from the displays in list order;
        // entries already destroyed compare equal to null in Unity and are skipped.
        InfoPCA.questionEnCreation.paroleKaraoke = new ParoleKaraoke();
        for (int i = 0; i < listAfficheurPhraseKaraoke.Count; i++)
        {
            if (listAfficheurPhraseKaraoke[i] != null)
            {
                InfoPCA.questionEnCreation.paroleKaraoke.listPhraseKaraoke.Add(listAfficheurPhraseKaraoke[i].recupPhraseKaraoke());
            }
        }
        InfoPCA.questionEnCreation.paroleKaraoke.listNiveauDevinezParole = editionDevinerParoles.recupererDevinezParole();
        // Checking runs only if at least one guessing level exists; a non-empty string from
        // devinezParolesNOk is the error text shown. Music stops and the panel closes whether or
        // not an error was shown.
        if (InfoPCA.questionEnCreation.paroleKaraoke.listNiveauDevinezParole != null && InfoPCA.questionEnCreation.paroleKaraoke.listNiveauDevinezParole.Count > 0){
            if (InfoPCA.questionEnCreation.paroleKaraoke.devinezParolesNOk() != "") {
                dialog.Open("Attention ! Erreur sur l'edition du devinez paroles : \n"+InfoPCA.questionEnCreation.paroleKaraoke.devinezParolesNOk(),()=> { });
            }
        }
        musicPlayer.StopAllCoroutines();
        musicPlayer.StopMusicAudioClip();
        ensembleVisible.SetActive(false);
    }

    void nettoyerPhraseAffichee()
    {
        for (int i = 0; i < listAfficheurPhraseKaraoke.Count; i++)
        {
            if (listAfficheurPhraseKaraoke[i] != null)
            {
                // Destroying the GameObject removes the display from the scene; the list itself is
                // cleared after the loop.
                Destroy(listAfficheurPhraseKaraoke[i].gameObject);
            }
        }
        listAfficheurPhraseKaraoke.Clear();
    }

    public void clicEcouterSonAstuce() {
        StartCoroutine(telechargerSonEtPlay(InfoPCA.questionEnCreation.astuce[0]));
    }

    /// <summary>
    /// The sound is looked up first at cheminSon as given, then under
    /// repertoireLauncher/sonModeration, downloading it there from upload/Sons/Question/ when
    /// missing. The boolean passed to surDevice differs between the two paths.
    /// </summary>
    public IEnumerator telechargerSonEtPlay(DataBlock inDataBlock){
        musicPlayer.gameObject.SetActive(true);

        yield return 0;

        if (recupson==null)
        {
            recupson = gameObject.AddComponent<RecupSon>();
        }

        if (File.Exists(inDataBlock.cheminSon))
        {
            yield return StartCoroutine(recupson.surDevice(inDataBlock.cheminSon, true));
        }
        else
        {
            if (!File.Exists(InfoGeneral.repertoireLauncher + '/' + "sonModeration" + '/' + inDataBlock.cheminSon))
            {
                // Before downloading, the sonModeration folder is passed to
                // saveOnDisk.supprimerDossier.
                saveOnDisk.supprimerDossier(InfoGeneral.repertoireLauncher + '/' + "sonModeration", true);
                FonctionDebug.Log("chargement du son : " + inDataBlock.texte + " en cours...");
                if (telechargerSon == null)
                {
                    telechargerSon = gameObject.AddComponent<RechercherSonPC>();
                }
                yield return StartCoroutine(telechargerSon.telechargementSonModeration("upload/Sons/Question/", inDataBlock.cheminSon));
            }

            FonctionDebug.Log("recup son sur device");
            yield return StartCoroutine(recupson.surDevice(InfoGeneral.repertoireLauncher + '/' + "sonModeration" + '/' + inDataBlock.cheminSon, false));
        }

        if (recupson.returnAudio != null)
        {
            musicPlayer.gameObject.SetActive(true);
            yield return 0;
            // The new clip is appended after nettoyageClip; each yield return 0 waits one frame
            // between player calls.
            musicPlayer.nettoyageClip();
            yield return 0;
            MusicPlayer.MusicClip newLocalMusicClip = new MusicPlayer.MusicClip();
            newLocalMusicClip.audioClip = recupson.returnAudio;
            newLocalMusicClip.name = inDataBlock.texte;
            newLocalMusicClip.type = MusicPlayer.MusicClip.Type.BUILT_IN;
            newLocalMusicClip.audioType = AudioType.UNKNOWN;
            newLocalMusicClip.showContents = true;
            musicPlayer.musicClips.Add(newLocalMusicClip);
            yield return 0;

            // Unused assets are unloaded and a garbage collection forced before playback starts.
            Resources.UnloadUnusedAssets();
            yield return 0;
            System.GC.Collect();
            yield return 0;

            musicPlayer.NextMusicClip();
            yield return 0;
            musicPlayer.PlayAudioClip();

            yield return 0;
        }
        else
        {
            // No audio was obtained, so the player is hidden instead of playing.
            musicPlayer.gameObject.SetActive(false);
        }
    }


    public void clicVoirApercu() {
        // Builds the same phrase list as clicValiderParole, without guessing levels or checks, and
        // passes it to defileKaraoke for a scrolling preview; the panel stays open and music keeps
        // playing.
        InfoPCA.questionEnCreation.paroleKaraoke = new ParoleKaraoke();
        for (int i = 0; i < listAfficheurPhraseKaraoke.Count; i++)
        {
            if (listAfficheurPhraseKaraoke[i] != null)
            {
                InfoPCA.questionEnCreation.paroleKaraoke.listPhraseKaraoke.Add(listAfficheurPhraseKaraoke[i].recupPhraseKaraoke());
            }
        }
        defileKaraoke.init(InfoPCA.questionEnCreation.paroleKaraoke);
    }
}
