/*
 * Row summarising one RemueMeninge: current name, the date range from the current to the next
 * version, number of animations and moderation state label. Clicking it makes that object the
 * offline working copy and opens the editor scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class RMM_AfficheurRemueMeninge : MonoBehaviour
{
    public Text nomRemueMeninge;
    public Text dateRemueMeninge;
    public Text nbAnimations;
    public Text status;

    RemueMeninge localRemueMeninge;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(RemueMeninge inRemueMeninge)
    {
        this.localRemueMeninge = inRemueMeninge;
        this.nomRemueMeninge.text = inRemueMeninge.versionActuel.nom;
        this.dateRemueMeninge.text = inRemueMeninge.versionActuel.date.recupDateTexte() + " => " + inRemueMeninge.prochaineVersion.date.recupDateTexte();
        this.nbAnimations.text = inRemueMeninge.listIdAnimation.Count.ToString();
        // etat_moderation indexes tableauEtatModeration directly, so it must lie between 0 and 7.
        this.status.text = RemueMeninge.tableauEtatModeration[inRemueMeninge.etat_moderation];
        
    }

    public void clicEditionDuRemueMeninge()
    {
        // The object is handed over through a static field, which keeps its value across the scene
        // load.
        RemueMeninge.remueMeningeHorsLigne = this.localRemueMeninge;
        SceneControllerLauncher.loadByName("RMM_EditionRemueMeninge");
    }
}
