// Stand-in for UnityEngine.SceneManagement: no scene file exists. Loading a scene destroys the objects of
// the scenes it leaves (each object belongs to the scene active when it was created) and creates the
// MonoBehaviour class named like the scene, if any, as the scene would hold it (see Ressources.cs). As in
// Unity, LoadScene takes effect at the end of the frame (UnityStandIn.Moteur.DemanderChargement).
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A Scene carries only a name, and every query on it reads Moteur's loaded-scene list or
    /// SceneManager's name list at call time, so Scenes with the same name are equal.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        private readonly string m_Nom;

        internal Scene(string nom) { m_Nom = nom; }

        public string name => m_Nom ?? "";
        public string path => string.IsNullOrEmpty(m_Nom) ? "" : "Assets/Scenes/" + m_Nom + ".unity";
        /// <summary>
        /// Reading buildIndex of a named Scene gives it the next free index if its name is new,
        /// unlike Unity, where a scene outside the build settings gives -1.
        /// </summary>
        public int buildIndex => SceneManager.IndexDe(m_Nom);
        public bool isLoaded => m_Nom != null && Moteur.s_ScenesChargees.Contains(m_Nom);
        public int handle => m_Nom == null ? 0 : m_Nom.GetHashCode();
        public bool IsValid() => !string.IsNullOrEmpty(m_Nom);
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Moteur.s_GameObjects)
                if (!go.m_Detruit && go.m_Transform.m_Parent == null && go.m_Scene == m_Nom && !go.m_Asset) l.Add(go);
            return l.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Nom == rhs.m_Nom;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Nom != rhs.m_Nom;
        public bool Equals(Scene other) => m_Nom == other.m_Nom;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public class SceneManager
    {
        protected SceneManager() { }

        // No build settings here: a scene's build index is the order in which it was first loaded.
        static readonly List<string> s_Index = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static int IndexDe(string nom)
        {
            if (string.IsNullOrEmpty(nom)) return -1;
            int i = s_Index.IndexOf(nom);
            if (i < 0) { s_Index.Add(nom); i = s_Index.Count - 1; }
            return i;
        }

        internal static void SignalerChargement(string nom, LoadSceneMode mode)
        {
            IndexDe(nom);
            sceneLoaded?.Invoke(new Scene(nom), mode);
        }
        internal static void SignalerDechargement(string nom) => sceneUnloaded?.Invoke(new Scene(nom));
        internal static void SignalerChangementActive(string ancienne, string nouvelle) => activeSceneChanged?.Invoke(new Scene(ancienne), new Scene(nouvelle));

        public static int sceneCount => Moteur.s_ScenesChargees.Count;
        public static int sceneCountInBuildSettings => s_Index.Count;

        public static Scene GetActiveScene() => new Scene(Moteur.s_SceneActive);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            string ancienne = Moteur.s_SceneActive;
            Moteur.s_SceneActive = scene.name;
            SignalerChangementActive(ancienne, scene.name);
            return true;
        }
        public static Scene GetSceneByName(string name) => Moteur.s_ScenesChargees.Contains(name) ? new Scene(name) : default;
        public static Scene GetSceneAt(int index) => new Scene(Moteur.s_ScenesChargees[index]);
        public static Scene GetSceneByBuildIndex(int buildIndex) => buildIndex >= 0 && buildIndex < s_Index.Count ? new Scene(s_Index[buildIndex]) : default;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Moteur.DemanderChargement(sceneName, mode, null);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Index.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            LoadScene(s_Index[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Moteur.DemanderChargement(sceneName, mode, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex).name);

        /// <summary>
        /// The scene is destroyed before this returns and the operation comes back already
        /// finished, unlike Unity, which unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!Moteur.s_ScenesChargees.Contains(sceneName)) return null;
            Moteur.DetruireScene(sceneName);
            AsyncOperation op = new AsyncOperation();
            op.Terminer();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex).name);
    }
}
