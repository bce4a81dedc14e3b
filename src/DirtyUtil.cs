using UnityEngine;
#if UNITY_EDITOR
using UnityEditor.SceneManagement;
#endif
using UnityEngine.SceneManagement;

/// <summary>
///     Provides a helper function that marks the active scene dirty in the editor and simply does 
///     nothing in non-editor environments, so it's safe to put into "production code".
/// </summary>

public class DirtyUtil
{
    public static void MarkSceneDirty()
    {        
        #if UNITY_EDITOR
        Scene scene = SceneManager.GetActiveScene();
        EditorSceneManager.MarkSceneDirty(scene);
        #endif
    }
}
