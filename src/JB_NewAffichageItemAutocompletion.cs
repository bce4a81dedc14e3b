/*
 * Shows one autocomplete suggestion row. init keeps the full suggestion string and displays it
 * with its flag removed by JB_RechercheAutoCompletion.recupNomTagSansFlag. It then turns on at
 * most one category label, chosen by the first suffix marker found in a fixed order. The plus
 * button appears only for " (Titre)" suggestions while scriptModeProJukebox reports a private
 * playlist playing. Clicking it passes the full string to the search script and resets the
 * autocompletion.
 */
using UnityEngine;
using UnityEngine.UI;

public class JB_NewAffichageItemAutocompletion : MonoBehaviour
{
    public Text affichageNomTheme;
    private string nomThemeComplet = "";
    private string nomThemeSansFlag = "";
    public GameObject labelPlaylist;
    public GameObject labelChronique;
    public GameObject labelTitre;
    public GameObject labelTheme;
    public GameObject labelDecennie;
    public GameObject labelAnnee;
    public GameObject boutonPlus;
    public ModeProJukeBox scriptModeProJukebox;
    public JB_RechercheAutoCompletion scriptRecherche;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inTheme)
    {
        nomThemeComplet = inTheme;
        nomThemeSansFlag = JB_RechercheAutoCompletion.recupNomTagSansFlag(inTheme);
        affichageNomTheme.text = nomThemeSansFlag;
        // All labels and the button are switched off first, so a reused row keeps nothing from a
        // previous suggestion.
        labelPlaylist.SetActive(false);
        labelChronique.SetActive(false);
        labelTitre.SetActive(false);
        labelTheme.SetActive(false);
        labelDecennie.SetActive(false);
        labelAnnee.SetActive(false);
        boutonPlus.SetActive(false);
        // The else-if order decides between markers: a string containing both " (Playlist)" and "
        // (Titre)" shows only the playlist label.
        if (nomThemeComplet.Contains(" (Playlist)"))
        {
            labelPlaylist.SetActive(true);
        }
        else if (nomThemeComplet.Contains(" (Chronique)"))
        {
            labelChronique.SetActive(true);
        }
        else if (nomThemeComplet.Contains(" (Titre)"))
        {
            labelTitre.SetActive(true);
        }
        else if (nomThemeComplet.Contains(" (Thème)"))
        {
            labelTheme.SetActive(true);
        }
        else if (nomThemeComplet.Contains(" (Décennie)"))
        {
            labelDecennie.SetActive(true);
        }
        else if (nomThemeComplet.Contains(" (Année)"))
        {
            labelAnnee.SetActive(true);
        }

        // This check is separate from the label chain, so the button depends only on " (Titre)"
        // and the playback state, whichever label was shown.
        if(nomThemeComplet.Contains(" (Titre)") && scriptModeProJukebox.enCoursDeLecturePlaylistPrive())
        {
            boutonPlus.SetActive(true);
        }
    }

    public void clicSurBoutonPlus()
    {
        // Passes nomThemeComplet, marker included, rather than the text shown on screen.
        scriptRecherche.actionSurCliquePlus(nomThemeComplet);
        scriptRecherche.rechercheAutocompletion.resetRecherche();
    }
}
