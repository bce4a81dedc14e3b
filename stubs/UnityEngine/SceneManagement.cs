#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive = 1 }
    public struct Scene
    {
        public int buildIndex { get => throw null; }
        public string name { get => throw null; }
    }
    public class SceneManager
    {
        protected SceneManager() { }
        public static global::UnityEngine.SceneManagement.Scene GetActiveScene() => throw null;
        public static void LoadScene(string sceneName) => throw null;
        public static void LoadScene(string sceneName, global::UnityEngine.SceneManagement.LoadSceneMode mode) => throw null;
        public static global::UnityEngine.AsyncOperation UnloadSceneAsync(string sceneName) => throw null;
    }
}
