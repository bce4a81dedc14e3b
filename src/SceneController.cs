/*
 * Loads scenes by name or by index from the static scenePath array. It remembers the previous name
 * and index separately, so the previous scene can be reloaded by name. All state is static, and
 * Awake only records the instance.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static string actualSceneName = "";
    public static string lastSceneName = "";

    public static int actualSceneIndex = 0;
    public static int lastSceneIndex = 0;

    public static LevelWasLoadedDelegate loadedDelegate;

    public static SceneController instance;

    public static SceneManager SceneManager;

    public static AssetBundle jeuActuel = null;

    public static string[] scenePath;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Name history is updated before loading, so after loading A then B by name, lastSceneName is
    /// A.
    /// </summary>
    public static void loadByName(string name)
    {
        lastSceneName = actualSceneName;
        actualSceneName = name;
        FonctionDebug.Log("lance scene : " + name);
        Application.LoadLevel(getSceneFullPath(name));
    }

    /// <summary>
    /// Returns the first path that contains the name as a substring, so a short name can match a
    /// longer scene's path. With no match it falls back to the first path.
    /// </summary>
    private static string getSceneFullPath(string inName)
    {
        for (int ii = 0; ii < scenePath.Length; ii++)
        {
            if (scenePath[ii].Contains(inName))
            {
                return scenePath[ii];
            }
        }

        return scenePath[0];
    }

    /// <summary>
    /// Updates only the index history, so loadPrevScene, which uses the name history, ignores loads
    /// made here.
    /// </summary>
    public static void loadByID(int id)
    {
        lastSceneIndex = actualSceneIndex;
        actualSceneIndex = id;
        Application.LoadLevel(scenePath[id]);
    }

    public static void loadPrevScene()
    {
        loadByName(lastSceneName);
    }

    /// <summary>
    /// Passes the active scene's build index to the delegate, which must already be assigned.
    /// </summary>
    public static void executeDelegate()
    {
        loadedDelegate(SceneManager.GetActiveScene().buildIndex);
    }

    public static string recupNomSceneActuelle()
    {
        return SceneManager.GetActiveScene().name;
    }
}
