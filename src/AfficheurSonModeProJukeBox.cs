/*
 * Drives one row of the jukebox track list: init fills the title, artist, year and duration from a
 * question record and picks the add button's icon, and clicks are sent back to the owning
 * ModeProJukeBox or to the add-to-playlist script. The row keeps no playback state of its own. The
 * owner switches flagActuellementJoue and flagDejaJoue on and off, and reads them back to find the
 * current track and the ones already played.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurSonModeProJukeBox : MonoBehaviour
{
    public Text affichageTitre;
    public Text affichageArtiste;
    public Text affichageTempsPiste;
    public Text affichageAnneeTitre;
    public GameObject flagActuellementJoue;
    public GameObject flagDejaJoue;
    public GameObject boutonAjouterPlaylist;
    public Image imageBoutonAjouter;
    public Sprite logoPlus;
    public Sprite logoPoubelle;
    public Sprite logoTitreAjoute;

    /// <summary>
    /// Public because ModeProJukeBox reads it to launch the track and to match rows by ID when
    /// removing one.
    /// </summary>
    public QuestionEnLigne localTitre;
    private ModeProJukeBox scriptModeProJukeBox;
    public JB_AjouterTitreDansPlaylist scriptAjoutTitreDansPlaylist;
    public DialogueModaleLauncher dialog;
    // Use this for initialization
    void Start()
    {
            
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void init(QuestionEnLigne inQuestion, ModeProJukeBox inScriptModeProJukeBox)
    {
        localTitre = inQuestion;
        scriptModeProJukeBox = inScriptModeProJukeBox;

        affichageTitre.text = localTitre.question[0].texte;
        affichageArtiste.text = localTitre.reponses[0].texte;
        // The year appears only when a date exists and DateFiltre accepts it; otherwise the field
        // is cleared so a reused row shows no stale year.
        if (localTitre.date!=null && DateFiltre.verifDateChoisi(localTitre.date))
        {
            affichageAnneeTitre.text = localTitre.date.annee.ToString();
        }
        else
        {
            affichageAnneeTitre.text = "";
        }
        affichageTempsPiste.text = localTitre.recupTempsEnTexte();
        flagActuellementJoue.SetActive(false);
        flagDejaJoue.SetActive(false);
        // Offline sessions hide the add button and skip choosing its icon; online, a private
        // playlist on screen turns the button into a trash icon that removes the row instead of
        // adding it.
        boutonAjouterPlaylist.SetActive(!InfoMC.sessionHorsLigne);
        if (!InfoMC.sessionHorsLigne)
        {
            if (scriptModeProJukeBox.enCoursDeLecturePlaylistPrive())
            {
                imageBoutonAjouter.sprite = logoPoubelle;
            }
            else
            {
                imageBoutonAjouter.sprite = logoPlus;
            }
        }
    }

    public void clicLancerLeSon()
    {
        scriptModeProJukeBox.clicLancerChanson(this,true,false);
    }

    public void clicAjouterTitreDansPlaylist()
    {
        if (scriptModeProJukeBox.enCoursDeLecturePlaylistPrive())//si on est sur l'écran playlist alors le click retire le titre de la playlist. le click represente la poubelle
        {
            clicRetirerTitrePlaylist();
        }
        else
        {
            StartCoroutine(scriptAjoutTitreDansPlaylist.init(localTitre, this));
        }
        
    }

    private void clicRetirerTitrePlaylist()
    {
        scriptAjoutTitreDansPlaylist.clicRetirerTitreDePlaylist(localTitre.ID, AnimationAutomate.animationActuellementUtilisee);
        scriptModeProJukeBox.retirerTitrePlaylist(localTitre);
    }

    public void mettreFlagTitreAjoute()
    {
        imageBoutonAjouter.sprite = logoTitreAjoute;
    }

    public void retirerFlagTitreAjoute()
    {
        if (scriptModeProJukeBox.enCoursDeLecturePlaylistPrive())
        {
            imageBoutonAjouter.sprite = logoPoubelle;
        }
        else
        {
            imageBoutonAjouter.sprite = logoPlus;
        }
    }
}
