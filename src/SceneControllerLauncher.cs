 /*
  * Static helpers over Unity's SceneManager that remember the previous scene and the one opened
  * last, and manage one extra scene loaded additively on top of the current one. While that second
  * scene is active, loadByName swaps it for the new scene instead of replacing every open scene.
  * fermerDeuxiemeScene runs the stored exit callback and unloads the second scene. lastSceneName
  * feeds loadPrevScene, and deniereSceneOuverte names the scene that the additive paths unload.
  */
 using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class SceneControllerLauncher : MonoBehaviour
{
    public static int SPLASHSCREEN = 0;
    public static int MAINMENU = 1;
    public static string lastSceneName = "";
    private static string deniereSceneOuverte = "";

    public static bool deuxiemeSceneActive = false;
    private static Action actionSurSortieDeuxiemeScene = null;

    // Use this for initialization
    void Awake()
    {
    }

    public static void loadByName(string name)
    {
        // A normal load replaces all open scenes and records the active scene as the previous one.
        if (!deuxiemeSceneActive)
        {
            lastSceneName = SceneManager.GetActiveScene().name;
            deniereSceneOuverte = name;
            SceneManager.LoadScene(name);
            return;
        }
        
        navigationDeuxiemeScene(name);
            
    }

    static void navigationDeuxiemeScene(string name)
    {
        // The new scene is loaded before the old one is unloaded, so the base scene underneath
        // stays open; the unload is asynchronous and is not awaited.
        SceneManager.LoadScene(name, LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(deniereSceneOuverte);
        lastSceneName = deniereSceneOuverte;
        deniereSceneOuverte = name;
    }

    public static void loadByNameAdditive(string name, Action inAction = null)
    {
        // A call made while a second scene is already active is ignored, along with its callback.
        if (! deuxiemeSceneActive) { 
            actionSurSortieDeuxiemeScene = inAction;
            deuxiemeSceneActive = true;
            lastSceneName = SceneManager.GetActiveScene().name;
            deniereSceneOuverte = name;
            SceneManager.LoadScene(name, LoadSceneMode.Additive);
        }

    }

    public static void reloadActualScene()
    {
        deniereSceneOuverte = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void loadPrevScene()
    {
        // lastSceneName is left unchanged, so calling this twice loads the same scene again.
        deniereSceneOuverte = lastSceneName;
        SceneManager.LoadScene(lastSceneName);
    }

    public static bool isSceneOpen(string inScenName)
    {
        // Only the active scene is compared, and a scene loaded additively does not become active
        // by itself.
        if (SceneManager.GetActiveScene().name == inScenName)
        {
            return true;
        }
        return false;
    }

    public static void fermerDeuxiemeScene()
    {
        // The flag is cleared and the callback runs before the unload starts; the callback is then
        // cleared so it runs once.
        deuxiemeSceneActive = false;
        ChargementEnJeu.playOneShot = false;
        if (actionSurSortieDeuxiemeScene != null)
        {
            actionSurSortieDeuxiemeScene();
        }
        actionSurSortieDeuxiemeScene = null;
        SceneManager.UnloadSceneAsync(deniereSceneOuverte);
    }

    public static string getCurrentSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static void loadByNameSiEnLigne(string inNomScene, DialogueModaleLauncher inDialog)
    {
        // In an offline session nothing is loaded; the dialog offers to go to "Mc_Login", and
        // "Non" does nothing.
        if (InfoMC.sessionHorsLigne)
        {
            inDialog.Open("Impossible d'accéder à cette fonctionnalité hors-ligne. Souhaitez-vous vous connecter ?",
                delegate (){ loadByName("Mc_Login");},"Oui",
                delegate () { },"Non");
        }
        else
        {
            loadByName(inNomScene);

        }
    }

}
