/*
 * Opens the rules panel automatically only the first time one of these components starts, because
 * the static flag is cleared at that point. Later starts hide the panel, and the two click
 * handlers show or hide it on demand.
 */
using UnityEngine;

/// <summary>
/// Ressource commune à plusieurs type d'animation
/// </summary>
public class RegleDuJeuCommun : MonoBehaviour {
    public GameObject ensembleVisible;
    public const string nomFichierAssetbundle = "regledujeu";
    public const string nomRepertoireServeur = "RegleDuJeu/";
    public static bool affichageAutoRegle = true;

    void Start() {
        if (affichageAutoRegle) {
            ensembleVisible.SetActive(true);
            affichageAutoRegle = false;
        } else {
            ensembleVisible.SetActive(false);
        }
    }

    void Update() {}

    public void clicAfficherLesRegles() {
        ensembleVisible.SetActive(true);
    }

    public void clicCacherLesRegles() {
        ensembleVisible.SetActive(false);
    }

}
