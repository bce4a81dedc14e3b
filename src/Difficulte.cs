using UnityEngine;

/// <summary>
/// Choix de la difficulte de la partie (1 facile, 2 moyen, 3 difficile ; -1 tant que rien n'est
/// choisi), enregistre avec les statistiques d'utilisation.
/// </summary>
public class Difficulte : MonoBehaviour
{
    public static int difficulteChoisie = -1;

    void Start()
    {
    }

    void Update()
    {
    }

    // boutons facile (1), moyen (2) et difficile (3)
    public void clicChoixDifficulte(int inDifficulte)
    {
        difficulteChoisie = inDifficulte;
        SceneControllerLauncher.loadPrevScene();
    }
}
