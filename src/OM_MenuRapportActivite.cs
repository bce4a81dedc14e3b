/*
 * Search panel for the activity report. init loads the start and end dates and the animation and
 * jukebox toggles into the controls. clicLancerRecherche reads them back and passes them to
 * Mc_GenererRapportDactivite.lancerRapport.
 */
using UnityEngine;
using UnityEngine.UI;


public class OM_MenuRapportActivite : MonoBehaviour
{
    [Tooltip("menu qui est affiché ou masqué")]
    public GameObject ensembleVisible;

    public ChoixDate choixDateDebut;
    public ChoixDate choixDateFin;

    public Toggle choixAnimation;
    public Toggle choixJukeBox;

    [Tooltip("script qui fait la recherche et les calculs")]
    public Mc_GenererRapportDactivite genererRapport;



    // Start is called before the first frame update
    void Start()
    {
        ensembleVisible.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(DateFiltre inDateDebut, DateFiltre inDateFin, bool inVoirAnimation, bool inVoirJukeBox)
    {
        choixDateDebut.init(inDateDebut);
        choixDateFin.init(inDateFin);

        choixAnimation.isOn = inVoirAnimation;
        choixJukeBox.isOn = inVoirJukeBox;
    }

    public void clicLancerRecherche()
    {
        // Values are read at click time, so any edits the user made after init are what the report
        // uses.
        genererRapport.lancerRapport(choixDateDebut.recupDate(), choixDateFin.recupDate(), choixAnimation.isOn, choixJukeBox.isOn);
    }

}
