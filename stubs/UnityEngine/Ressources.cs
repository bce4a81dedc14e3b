// Stand-in for Unity's asset side and for what a loaded scene or prefab would hold: Resources.Load (a prefab
// built for a MonoBehaviour class named like the path's last segment, a blank placeholder Sprite, or a
// TextAsset read from a Resources folder on disk: UNITY_RESOURCES_PATH, else <app base>/Resources), Sprite,
// Font, TextAsset, and the scene loader's filler (no scene or prefab file exists: the component named like
// the scene gets a fresh object in each null inspector-visible field). Also the inert Canvas, Camera,
// RectTransformUtility and 2D physics value holders.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                TextAsset t = Remplissage.LireTextAsset(path);
                if (t != null || type == typeof(TextAsset)) return t;
            }
            // Every Sprite path succeeds here, with a blank 4 by 4 sprite cached per path; Unity
            // gives null for a path that holds no sprite.
            if (type == typeof(Sprite)) return Remplissage.SpriteDeRessource(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Remplissage.Prefab(path);
                if (prefab == null) return null;
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            return null;
        }
        /// <summary>
        /// Returns just the single Load result, or an empty array; Unity's LoadAll returns every
        /// matching asset found at the path or in the folder it names.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T un = Load<T>(path);
            return un == null ? new T[0] : new[] { un };
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> l = new List<T>();
            foreach (Object o in Moteur.TousLesObjets(typeof(T))) l.Add((T)o);
            return l.ToArray();
        }
        public static Object[] FindObjectsOfTypeAll(Type type) => Moteur.TousLesObjets(type).ToArray();
        public static AsyncOperation UnloadUnusedAssets()
        {
            // Finished before it is returned, and nothing is freed; in Unity the operation
            // completes later and unloads assets no longer referenced.
            AsyncOperation op = new AsyncOperation();
            op.Terminer();
            return op;
        }
        /// <summary>
        /// Does nothing, unlike Unity, which unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsParUnite = 100f;

        private Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsParUnite = pixelsPerUnit };
        }
        /// <summary>
        /// The extrude and meshType arguments are dropped; Unity uses them to build the sprite's
        /// mesh.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsParUnite;
        public Vector4 border => new Vector4(0, 0, 0, 0);
        /// <summary>
        /// The box is always centred on zero, which matches Unity only for a centred pivot: Unity
        /// shifts the centre by the pivot, so a 100 by 100 pixel sprite at 100 pixels per unit
        /// pivoted at its bottom-left corner has its centre at (0.5, 0.5, 0), where this gives (0,
        /// 0, 0).
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsParUnite, m_Rect.height / m_PixelsParUnite, 0));
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { m_Nom = name; }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
        /// <summary>
        /// Always empty, unlike Unity, which lists the fonts installed on the system.
        /// </summary>
        public static string[] GetOSInstalledFontNames() => new string[0];
        public int fontSize { get; set; } = 14;
        public bool dynamic => true;
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Octets;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Octets = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string nom, byte[] octets) { m_Nom = nom; m_Octets = octets; }

        public string text
        {
            get
            {
                byte[] b = m_Octets;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }
        public byte[] bytes => m_Octets;
        public long dataSize => m_Octets.Length;
        public override string ToString() => text;
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas p = t.GetComponent<Canvas>();
                    if (p != null) c = p;
                }
                return c;
            }
        }
        /// <summary>
        /// Does nothing; in Unity this brings every canvas's layout and geometry up to date at
        /// once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Always null, unlike Unity, which returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => null;
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
        /// <summary>
        /// Both conversions return their input unchanged; Unity projects the point through the
        /// camera's view and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public sealed class RectTransformUtility
    {
        private RectTransformUtility() { }
        // No renderer: nothing is hit.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            return false;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => false;
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) => false;
    }

    // ---- 2D physics: stored values only, no simulation ----

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        private bool m_Dort;
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void Sleep() => m_Dort = true;
        public void WakeUp() => m_Dort = false;
        public bool IsSleeping() => m_Dort;
        public bool IsAwake() => !m_Dort;
        /// <summary>
        /// Changes the velocity at once by force over mass whatever the mode: a force of 10 on a
        /// mass of 2 adds 5. Unity does that only for Impulse; in Force mode it adds force over
        /// mass times the physics step's duration.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force / mass;
        public void AddForce(Vector2 force, ForceMode2D mode) => AddForce(force);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// Looks only on this GameObject; in Unity a collider also reports a Rigidbody2D on a
        /// parent that it is attached to.
        /// </summary>
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points
        {
            get => (Vector2[])m_Points.Clone();
            set => m_Points = value == null || value.Length < 2 ? m_Points : (Vector2[])value.Clone();
        }
        public int pointCount => m_Points.Length;
        public float edgeRadius { get; set; }
    }

    public class Collision2D
    {
        public Collision2D() { }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public Transform transform => collider == null ? null : collider.transform;
        public Rigidbody2D rigidbody => collider == null ? null : collider.attachedRigidbody;
    }
}

namespace UnityEngine.Audio
{
    // Placeholder: only imported by a `using` line.
    public class AudioMixer : UnityEngine.Object
    {
        internal AudioMixer() { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Placeholder: only imported by a `using` line.
    public interface ISocialPlatform
    {
    }
}

namespace UnityEngine.Android
{
    // Placeholder: only imported by a `using` line.
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        /// <summary>
        /// Always true and never asks, and RequestUserPermission below does nothing; on Android,
        /// Unity checks the permission that was actually granted and the request shows the system
        /// dialog.
        /// </summary>
        public static bool HasUserAuthorizedPermission(string permission) => true;
        public static void RequestUserPermission(string permission) { }
    }
}

namespace UnityStandIn
{
    // What a loaded scene or prefab asset would hold, built from the component classes themselves.
    internal static class Remplissage
    {
        const int Profondeur = 3;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();
        static bool s_AssemblyChargee;

        internal static void Reinitialiser()
        {
            s_Prefabs.Clear();
            s_Sprites.Clear();
        }

        // A MonoBehaviour class of that name, in the loaded assemblies (Assembly-CSharp first loaded if needed).
        internal static Type TypeComposant(string nom)
        {
            if (string.IsNullOrEmpty(nom)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(nom, out Type t)) return t;
                t = Chercher(nom);
                if (t == null && !s_AssemblyChargee)
                {
                    s_AssemblyChargee = true;
                    try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
                    t = Chercher(nom);
                }
                if (t != null) s_Types[nom] = t;
                return t;
            }
        }

        static Type Chercher(string nom)
        {
            Type trouve = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || a == typeof(UnityEngine.Object).Assembly) continue;
                string n = a.GetName().Name ?? "";
                if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard") continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != nom || t.IsAbstract || t.IsGenericTypeDefinition || !typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
                    if (string.IsNullOrEmpty(t.Namespace)) return t;
                    trouve ??= t;
                }
            }
            return trouve;
        }

        internal static MonoBehaviour CreerControleurDeScene(string nomScene)
        {
            Type t = TypeComposant(nomScene);
            if (t == null) return null;
            GameObject go = new GameObject(nomScene, false, nomScene, false);
            MonoBehaviour mb = (MonoBehaviour)go.AddComponent(t);
            Remplir(mb, Profondeur);
            Lecteur.Disposition?.Invoke(mb);
            go.SetActive(true);
            return mb;
        }

        internal static void AjouterPrefab(string chemin, GameObject prefab) => s_Prefabs[chemin] = prefab;

        internal static GameObject Prefab(string chemin)
        {
            if (s_Prefabs.TryGetValue(chemin, out GameObject p) && p != null) return p;
            string nom = chemin.TrimEnd('/');
            nom = nom.Substring(nom.LastIndexOf('/') + 1);
            Type t = TypeComposant(nom);
            if (t == null) return null;
            GameObject go = new GameObject(nom, true, null, true);
            MonoBehaviour mb = (MonoBehaviour)go.AddComponent(t);
            Remplir(mb, Profondeur);
            s_Prefabs[chemin] = go;
            return go;
        }

        internal static Sprite SpriteDeRessource(string chemin)
        {
            if (s_Sprites.TryGetValue(chemin, out Sprite s) && s != null) return s;
            s = SpriteVide(chemin.Substring(chemin.LastIndexOf('/') + 1));
            s_Sprites[chemin] = s;
            return s;
        }

        internal static Sprite SpriteVide(string nom)
        {
            Texture2D tex = new Texture2D(4, 4);
            Sprite s = Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = nom;
            return s;
        }

        internal static TextAsset LireTextAsset(string chemin)
        {
            string racine = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            if (string.IsNullOrEmpty(racine)) racine = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
            {
                string f = Path.Combine(racine, chemin + ext);
                if (File.Exists(f))
                    return new TextAsset(Path.GetFileName(chemin), File.ReadAllBytes(f));
            }
            return null;
        }

        // Every null public or [SerializeField] field: a UnityEngine.Object type gets a fresh object (a child
        // GameObject carrying the component, filled the same way one level less deep); as Unity's serializer
        // does, a string becomes "", a list or array an empty one, a [Serializable] class a new instance.
        internal static void Remplir(Component c, int niveau)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(UnityEngine.Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    object v;
                    if (typeof(UnityEngine.Object).IsAssignableFrom(ft))
                    {
                        if (niveau <= 0 || f.IsDefined(typeof(HideInInspector), true)) continue;
                        v = Creer(ft, f.Name, c.transform, niveau - 1);
                    }
                    else if (Clonage.Serialisable(ft, 0)) v = ValeurSerialisee(ft, 0);
                    else continue;
                    if (v != null) f.SetValue(c, v);
                }
        }

        static object Creer(Type ft, string nom, Transform parent, int niveau)
        {
            if (ft == typeof(GameObject) || ft == typeof(UnityEngine.Object)) return Enfant(nom, parent);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                Type concret = Concret(ft);
                if (concret == null) return null;
                GameObject go = Enfant(nom, parent);
                if (typeof(Transform).IsAssignableFrom(concret)) return go.transform;
                Component comp = go.AddComponent(concret);
                if (comp != null)
                {
                    EnfantsParDefaut(comp);
                    Remplir(comp, niveau);
                }
                return comp;
            }
            if (ft == typeof(Sprite)) return SpriteVide(nom);
            if (ft.IsAbstract) return null;
            try
            {
                UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(ft, true);
                o.name = nom;
                return o;
            }
            catch (Exception) { return null; }
        }

        // The children Unity's menu gives a new control: a label Text for a button or toggle; the text and
        // placeholder Texts of an input field.
        static void EnfantsParDefaut(Component c)
        {
            switch (c)
            {
                case UnityEngine.UI.Button b:
                    Enfant("Text", b.transform).AddComponent<UnityEngine.UI.Text>();
                    b.targetGraphic = b.gameObject.AddComponent<UnityEngine.UI.Image>();
                    break;
                case UnityEngine.UI.Toggle t:
                    Enfant("Label", t.transform).AddComponent<UnityEngine.UI.Text>();
                    break;
                case UnityEngine.UI.InputField f:
                    f.placeholder = Enfant("Placeholder", f.transform).AddComponent<UnityEngine.UI.Text>();
                    f.textComponent = Enfant("Text", f.transform).AddComponent<UnityEngine.UI.Text>();
                    f.targetGraphic = f.gameObject.AddComponent<UnityEngine.UI.Image>();
                    break;
                case TMPro.TMP_InputField f:
                    f.placeholder = Enfant("Placeholder", f.transform).AddComponent<TMPro.TextMeshProUGUI>();
                    f.textComponent = Enfant("Text", f.transform).AddComponent<TMPro.TextMeshProUGUI>();
                    break;
                case TMPro.TMP_Dropdown d:
                    d.captionText = Enfant("Label", d.transform).AddComponent<TMPro.TextMeshProUGUI>();
                    break;
            }
        }

        static GameObject Enfant(string nom, Transform parent)
        {
            GameObject go = new GameObject(nom, true, parent.gameObject.m_Scene, false);
            go.transform.m_Parent = parent;
            parent.m_Enfants.Add(go.transform);
            return go;
        }

        static Type Concret(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (t == typeof(UnityEngine.UI.Graphic) || t == typeof(UnityEngine.UI.MaskableGraphic)) return typeof(UnityEngine.UI.Text);
            if (t == typeof(TMPro.TMP_Text)) return typeof(TMPro.TextMeshProUGUI);
            foreach (Assembly a in new[] { typeof(UnityEngine.Object).Assembly, t.Assembly })
                foreach (Type s in a.GetTypes())
                    if (!s.IsAbstract && t.IsAssignableFrom(s) && s.IsPublic) return s;
            return null;
        }

        static object ValeurSerialisee(Type ft, int profondeur)
        {
            if (ft == typeof(string)) return "";
            if (profondeur > 5) return null;
            if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft.IsClass && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
                && !(ft.Namespace ?? "").StartsWith("System"))
            {
                object o;
                try { o = Activator.CreateInstance(ft, true); }
                catch (Exception) { return null; }
                if (ft.Assembly == typeof(UnityEngine.Object).Assembly) return o;
                foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.GetValue(o) != null || !Clonage.Serialisable(f.FieldType, 0)) continue;
                    object v = ValeurSerialisee(f.FieldType, profondeur + 1);
                    if (v != null) f.SetValue(o, v);
                }
                return o;
            }
            return null;
        }
    }
}
