/*
 * Shows one jukebox title full screen. init copies the name, artists, year and picture from the
 * clicked tile, starts the sound and records timing marks through ReponseDonnee. Update watches
 * the audio source so it can hide the karaoke panel once the track ends. Closing records the title
 * against the current usage, then either restarts the usage after the time limit or asks the
 * jukebox for three new titles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MR_AfficheurTitreFullScreen : MonoBehaviour {

    public GameObject ensembleVisible;
    public Text affichageNom;
    public Text affichageArtiste;
    public Image affichageImage;
    public Text affichageAnnee;
    public DiffuseurSonAppli diffuseurSon;
    public GameObject boutonKaraoke;
    public DefileKaraoke scriptDefileKaraoke;
    private QuestionEnLigne localTitre;
    public MR_JukeBoxResident scriptJukeboxResident;
    /// <summary>
    /// Becomes true once this track has actually started; only after that does musiqueTermine hide
    /// the karaoke panel.
    /// </summary>
    private bool sonLancer = false;
    public PopupChargement popupChargement;

    // Use this for initialization
    void Awake () {
        // Hidden until a tile is clicked, and the karaoke button stays hidden until the lyrics are
        // found usable.
        ensembleVisible.SetActive(false);
        boutonKaraoke.SetActive(false);
    }

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update () {
        if(!sonLancer && diffuseurSon.audioSource.isPlaying && diffuseurSon.audioSource.time > 0f)
        {
            sonLancer = true;
        }
        else if(sonLancer && diffuseurSon.musiqueTermine)
        {
            scriptDefileKaraoke.ensembleVisible.SetActive(false);
        }
    }

    public void init(MR_AfficheurTitreJukebox inAfficheur)
    {

        ReponseDonnee.memoTempsLancementQuestion();

        popupChargement.Open();
        localTitre = inAfficheur.localTitre;
        ensembleVisible.SetActive(true);
        sonLancer = false;
        affichageNom.text = "Titre :\n" + inAfficheur.afficheurBloc.textAvecImage.text;
        affichageArtiste.text = "Artiste :\n" + inAfficheur.affichageDesArtistes.text;
        // The year is shown only when the title's date passes verifDateChoisi; otherwise the line
        // is left blank.
        if(DateFiltre.verifDateChoisi(inAfficheur.localTitre.date))
        {
            affichageAnnee.text = "Année: " + inAfficheur.localTitre.date.annee.ToString();
        }
        else
        {
            affichageAnnee.text = "";
        }
        
        affichageImage.sprite = inAfficheur.afficheurBloc.image.sprite;

        StartCoroutine(lancerSonEtKaraoke());
        

    }


    private IEnumerator lancerSonEtKaraoke()
    {
        // Started without waiting, so the loop below can mirror the sound player's own loading
        // popup into this one.
        StartCoroutine(diffuseurSon.lancerSonsCoroutine(
                localTitre.question[0], true, true, 0f, 0f));
        // Loops while the sound is still loading and stops as soon as loading finishes or the
        // failure popup appears.
        while (diffuseurSon.popupChargementSon.activeSelf == true && diffuseurSon.popupEchecChargementSon.activeSelf == false)
        {
            if (diffuseurSon.textePopupChargement != null)
            {
                popupChargement.Open("Chargement du son : " + diffuseurSon.textePopupChargement.text);
            }
            else
            {
                popupChargement.Open("Chargement...");
            }
            yield return null;
        }
        popupChargement.ClosePanel();
        ReponseDonnee.memoTempsFinChargementQuestion();



        // Lyrics are checked only after the sound has loaded, and the karaoke button appears only
        // for usable lyrics.
        ParoleKaraoke localParoleKaraoke = localTitre.recupParolesKaraoke();
        if (localParoleKaraoke != null && localParoleKaraoke.estUtilisable())
        {
            boutonKaraoke.SetActive(true);
            scriptDefileKaraoke.init(localParoleKaraoke);
        }
        else
        {
            boutonKaraoke.SetActive(false);
        }
    }

    public void clicFermerOuPasser()
    {
        ensembleVisible.SetActive(false);

        StartCoroutine(enregistrementUtilisationEtPasser());

    }

    private IEnumerator enregistrementUtilisationEtPasser()
    {
        popupChargement.Open("Chargement des titres suivants...");
        yield return null;
        ReponseDonnee.memoReponse();
        
        ChargementEnJeu.enregistrementContenusJoues(localTitre.ID);

        
        ReponseDonnee.resetTempData();
        // Past 120 minutes a new jukebox usage is opened, which reloads the jukebox scene;
        // otherwise three fresh titles are drawn in place.
        if (ChargementModeResident.siDepassementTempsMaxUtilisation())
        {
            ChargementModeResident.lancerNouvelleUtilisation(ChargementModeResident.MODE_JUKEBOX);
        }
        else
        {
            StartCoroutine(scriptJukeboxResident.selectionEtAffichage3Chansons());
        }
    }

    public void clicLancerKaraoke()
    {
        if (diffuseurSon.audioSource.isPlaying == false)
        {
            diffuseurSon.clicBoutonJouerPause();
            // Cleared so that Update, which hides the karaoke panel on musiqueTermine once
            // sonLancer is set, does not close the panel opened on the next line.
            diffuseurSon.musiqueTermine = false;
        }
        scriptDefileKaraoke.ensembleVisible.SetActive(true);
    }
}
