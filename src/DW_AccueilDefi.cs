/*
 * Shows the summary of the current challenge (DefiPelradex.defiEnCours) and picks its buttons and
 * labels from two things: the local progress percentage, and whether the challenge has started and
 * is not finished. Awake refreshes the usage history and caches the progress before Start builds
 * the display. Both afficherResumeDefi and clicLancerDefi read that cached value. The click
 * handlers leave for another scene: the ranking when progress is 100 and the session is online,
 * otherwise the animation space or the toolbox home.
 */
using UnityEngine;
using UnityEngine.UI;

public class DW_AccueilDefi : MonoBehaviour
{
    public Text nomDefi;
    public Text nomEditeur;
    public Text nombreParticipant;
    public Text dureeDefi;
    public GameObject boutonCommencerDefi;
    public GameObject boutonFairePlusTard;
    public Text titreDeLaScene;
    public Text textBoutonCommencerDefi;
    public Text textBoutonFairePLusTard;
    public ABO_Parrainage scriptParrainage;
    /// <summary>
    /// Progress percentage cached in Awake and compared with 0 and 100. Example: 40 shows
    /// "Continuer le défi", and a click opens DW_EspaceAnimation.
    /// </summary>
    private int localProgressionDefi;
    public DialogueModaleLauncher dialog;

    void Awake()
    {
        // The history is updated first, so the percentage read next comes from the latest history
        // file.
        HistoriqueUtilisation.updateDernierHistoriqueAvecNouveauFichierHL();
        localProgressionDefi = HistoriqueUtilisation.historiqueDefi.pctProgressionTotalDefi(DefiPelradex.defiEnCours);
    }
    void Start()
    {
        afficherResumeDefi();
    }



    // Update is called once per frame
    void Update()
    {
        
    }

    void afficherResumeDefi()
    {
        nomDefi.text = "Thème du défi : " + DefiPelradex.defiEnCours.nom;
        nomEditeur.text = "Proposé par : " + DefiPelradex.defiEnCours.nomOrganisteur;
        nombreParticipant.text = "Nombre de participants : " + DefiPelradex.defiEnCours.listParticipant.Count.ToString();
        dureeDefi.text = "Durée du défi : " + DefiPelradex.defiEnCours.dateDebut.recupDateTexte() + " au " + DefiPelradex.defiEnCours.dateFin.recupDateTexte();

        // This branch runs when today is not strictly before the start date and the challenge is
        // not marked finished. Otherwise only the return button is shown and the sponsorship
        // component is initialised instead of hidden.
        if(!DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, DefiPelradex.defiEnCours.dateDebut) && !DefiPelradex.defiEnCours.termine)
        {
            scriptParrainage.gameObject.SetActive(false);
            if (localProgressionDefi == 0)
            {
                boutonCommencerDefi.SetActive(true);
                boutonFairePlusTard.SetActive(true);
                textBoutonCommencerDefi.text = "Commencer le défi";
                textBoutonFairePLusTard.text = "Faire le défi plus tard";
                titreDeLaScene.text = "Vous êtes invité à participer à ce défi !";
            } else if(localProgressionDefi < 100)
            {
                boutonCommencerDefi.SetActive(true);
                boutonFairePlusTard.SetActive(true);
                textBoutonCommencerDefi.text = "Continuer le défi";
                textBoutonFairePLusTard.text = "Retour";
                titreDeLaScene.text = "Vous êtes en train de participer à ce défi !";
            } else
            {
                // Reached at 100 or above: the main button now leads to the results.
                boutonCommencerDefi.SetActive(true);
                boutonFairePlusTard.SetActive(true);
                textBoutonCommencerDefi.text = "Voir les résultats";
                textBoutonFairePLusTard.text = "Retour";
                titreDeLaScene.text = "Vous avez terminé ce défi !";
            }

        } else
        {
            boutonCommencerDefi.SetActive(false);
            boutonFairePlusTard.SetActive(true);
            textBoutonFairePLusTard.text = "Retour";
            scriptParrainage.init();

        }
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("ABO_AccueilBoiteOutil");
    }
    public void clicLancerDefi()
    {
        
        // Only exactly 100 selects the ranking path; every other value opens the animation space.
        if (localProgressionDefi == 100)
        {
            FonctionDebug.Log("DETECTION DEFI TERMINE");
            // The ranking needs a connection; an offline session only gets a dialog whose callback
            // does nothing.
            if (InfoMC.sessionHorsLigne)
            {
                dialog.Open("Vous devez être connecté pour consulter le classement du défi.", () => { });
            } else
            {
                SceneControllerLauncher.loadByName("DW_ClassementDefi");
            }
            
        }
        else
        {
            SceneControllerLauncher.loadByName("DW_EspaceAnimation");
        }
    }


}
