using UnityEngine;

/// <summary>
/// Journal de l'application : chaque message passe par Debug.Log de Unity.
/// </summary>
public static class FonctionDebug
{
    public static void Log(object inMessage)
    {
        Debug.Log(inMessage);
    }
}
