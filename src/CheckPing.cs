/*
 * Sets connexionLente from the first animation load time reported to maj. Later calls are only
 * logged and leave that first verdict unchanged.
 */
using UnityEngine;

public class CheckPing : MonoBehaviour
{
    // Initialisation
    void Start()
    {
    }

    // Update: appelé chaque frame
    void Update()
    {
    }


    // mise à jour sur la connexion
    public static bool connexionLente = false;
    /// <summary>
    /// Guards maj so that only its first call sets connexionLente.
    /// </summary>
    private static bool dejaInit = false;
    const float TEMPS_LIMIT_CHARGEMENT_ANIMATION = 1f; // temps en secondes
    public static void maj(float inTempsChargementAnimation)
    {
        FonctionDebug.Log("Temps chargement animation : " + inTempsChargementAnimation);

        // initialisation
        if (!dejaInit)
        {
            dejaInit = true;
            // The test is strictly greater, so a first time of 1.5 s gives true and exactly 1.0 s
            // gives false.
            if (inTempsChargementAnimation > TEMPS_LIMIT_CHARGEMENT_ANIMATION)
            {
                CheckPing.connexionLente = true;
            }
            else
            {
                CheckPing.connexionLente = false;
            }

        }
    }
}
