using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The preview panel starts hidden and is toggled by the two click handlers.
/// </summary>
public class VisualisationVersionGraphique : MonoBehaviour {
    public GameObject ensembleVisu;
    public Image imageAfficher;
    public GameObject imageEnCoursChargement;

    void Start() {
        ensembleVisu.SetActive(false);
    }

    void Update() {}

    /// <summary>
    /// cache la visualisation
    /// </summary>
    public void clicValider() {
        ensembleVisu.SetActive(false); // on cache la visu de l'image
    }

    /// <summary>
    /// affiche la visualisation
    /// </summary>
    public void clicVoirAppercu() {
        // The loading indicator is shown again each time the preview opens.
        imageEnCoursChargement.SetActive(true);
        ensembleVisu.SetActive(true);
    }
}
