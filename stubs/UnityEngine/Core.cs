// Stand-in for Unity's object model: UnityEngine.Object (a destroyed object compares equal to null,
// Instantiate is a deep copy), GameObject, Component, Behaviour and MonoBehaviour. Every GameObject carries
// a RectTransform (this is a UI application: all its objects live under canvases). Message methods
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit) are found by reflection and
// called by the frame loop of Boucle.cs (UnityStandIn.Moteur).
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Detruit;
        internal string m_Nom = "";

        public Object() { Moteur.EnregistrerObjet(this); }

        public string name
        {
            get => this is Component c ? (c.m_GameObject != null ? c.m_GameObject.m_Nom : "") : m_Nom;
            set { if (this is Component c) { if (c.m_GameObject != null) c.m_GameObject.m_Nom = value; } else m_Nom = value; }
        }

        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// Returns RuntimeHelpers.GetHashCode, a value that two live objects can share, whereas
        /// Unity gives every loaded object its own distinct instance ID.
        /// </summary>
        public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);

        internal static bool EstNul(Object o) => (object)o == null || o.m_Detruit;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = EstNul(x), yn = EstNul(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !EstNul(exists);
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && m_Detruit);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Moteur.DetruirePlusTard(obj, 0f);
        public static void Destroy(Object obj, float t) => Moteur.DetruirePlusTard(obj, t);
        public static void DestroyImmediate(Object obj) => Moteur.DetruireMaintenant(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored here, so this call acts like the one-argument overload,
        /// whereas Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Moteur.DetruireMaintenant(obj);
        /// <summary>
        /// Here any object, root or not, moves its whole root hierarchy into the DontDestroyOnLoad
        /// scene, whereas Unity applies this only to root GameObjects or their components and logs
        /// a warning otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) Moteur.ChangerScene(go.transform.root.gameObject, Moteur.SceneDontDestroyOnLoad);
        }

        public static Object Instantiate(Object original) => Clonage.Cloner(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Clonage.Cloner(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clonage.Cloner(original, parent, instantiateInWorldSpace);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clonage.Cloner(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clonage.Cloner(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clonage.Cloner(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clonage.Cloner(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clonage.Cloner(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clonage.Cloner(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clonage.Cloner(original, parent, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Moteur.ObjetsEnScene(typeof(T), false)) return (T)o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> l = new List<T>();
            foreach (Object o in Moteur.ObjetsEnScene(typeof(T), false)) l.Add((T)o);
            return l.ToArray();
        }

        internal Object CopieSimple() => (Object)MemberwiseClone();
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Composants = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActifSoi = true;
        internal string m_Scene;
        internal bool m_Asset;
        internal string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, Moteur.SceneCourantePourCreation, false) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string nom, bool actif, string scene, bool asset)
        {
            Moteur.Assurer();
            m_Nom = nom ?? "";
            m_ActifSoi = actif;
            m_Scene = scene;
            m_Asset = asset;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Composants.Add(m_Transform);
            Moteur.s_GameObjects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActifSoi;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActifSoi) return false;
                return !m_Detruit;
            }
        }
        public bool isStatic { get; set; }
        /// <summary>
        /// The layer is not range checked here, whereas Unity accepts only layers 0 to 31 and
        /// reports an error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws a UnityException when the tag is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool CompareTag(string tag) => m_Tag == tag;
        public UnityEngine.SceneManagement.Scene scene => new UnityEngine.SceneManagement.Scene(m_Scene);

        // Active in a loaded scene (a prefab asset is never: its components wait for Instantiate).
        internal bool EstVivantEnScene => !m_Detruit && !EstAsset && activeInHierarchy;
        internal bool EstAsset
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.m_GameObject.m_Asset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActifSoi == value || m_Detruit) return;
            bool avant = EstVivantEnScene;
            m_ActifSoi = value;
            bool apres = EstVivantEnScene;
            if (avant == apres) return;
            if (apres) Moteur.Activer(this); else Moteur.Desactiver(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type '" + componentType + "'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
                return m_Transform;
            foreach (Type requis in Moteur.ComposantsRequis(componentType))
                if (GetComponent(requis) == null) AddComponent(requis);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Composants.Add(c);
            Moteur.ComposantAjoute(c);
            if (EstVivantEnScene) Moteur.ActiverComposant(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Composants)
                if (!c.m_Detruit && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Composants)
                if (!c.m_Detruit && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in m_Composants)
                if (!c.m_Detruit && c is T t) l.Add(t);
            return l.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> l = new List<Component>();
            foreach (Component c in m_Composants)
                if (!c.m_Detruit && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        // As Unity documents it: the object called on is always searched; its children only when active
        // (activeSelf) or includeInactive.
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform enfant in m_Transform.m_Enfants.ToArray())
            {
                if (!includeInactive && !enfant.m_GameObject.m_ActifSoi) continue;
                c = enfant.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> l = new List<T>();
            Ajouter(this, l, includeInactive);
            return l.ToArray();
        }
        static void Ajouter<T>(GameObject go, List<T> l, bool includeInactive)
        {
            l.AddRange(go.GetComponents<T>());
            foreach (Transform enfant in go.m_Transform.m_Enfants.ToArray())
                if (includeInactive || enfant.m_GameObject.m_ActifSoi) Ajouter(enfant.m_GameObject, l, includeInactive);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        /// <summary>
        /// The object and its parents are searched even when inactive, whereas Unity's default
        /// skips components on inactive GameObjects, and GetComponentsInParent below differs from
        /// Unity in the same way.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>()
        {
            List<T> l = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent) l.AddRange(t.m_GameObject.GetComponents<T>());
            return l.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            foreach (GameObject go in Moteur.s_GameObjects.ToArray())
            {
                if (go.m_Detruit || go.m_Transform.m_Parent != null || !go.EstVivantEnScene) continue;
                if (name.IndexOf('/') >= 0)
                {
                    string chemin = name.TrimStart('/');
                    int i = chemin.IndexOf('/');
                    if (i < 0) { if (go.m_Nom == chemin) return go; continue; }
                    if (go.m_Nom != chemin.Substring(0, i)) continue;
                    Transform t = go.m_Transform.Find(chemin.Substring(i + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                    continue;
                }
            }
            if (name.IndexOf('/') >= 0) return null;
            foreach (GameObject go in Moteur.s_GameObjects.ToArray())
                if (go.m_Nom == name && go.EstVivantEnScene) return go;
            return null;
        }
        /// <summary>
        /// These tag searches accept any tag and give null or an empty array when no object carries
        /// it, whereas Unity throws a UnityException for a tag not defined in the Tag Manager.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Moteur.s_GameObjects.ToArray())
                if (go.m_Tag == tag && go.EstVivantEnScene) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Moteur.s_GameObjects.ToArray())
                if (go.m_Tag == tag && go.EstVivantEnScene) l.Add(go);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_AwakeFait;

        public Component() { }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
        public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Active = true;
        internal bool m_OnEnableFait;

        public Behaviour() { }

        public bool enabled
        {
            get => m_Active;
            set
            {
                if (m_Active == value) return;
                m_Active = value;
                if (m_Detruit || m_GameObject == null || !m_GameObject.EstVivantEnScene) return;
                if (value) Moteur.ActiverComposant(this);
                else Moteur.DesactiverComposant(this);
            }
        }
        public bool isActiveAndEnabled => m_OnEnableFait && !m_Detruit;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_StartFait;
        internal bool m_StartPlanifie;

        public MonoBehaviour() { }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Moteur.DemarrerRoutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        /// <summary>
        /// Only Coroutine and IEnumerator handles are accepted here, whereas Unity also has a
        /// StopCoroutine(string) overload for routines started by name.
        /// </summary>
        public void StopCoroutine(Coroutine routine) => Moteur.ArreterRoutine(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => Moteur.ArreterRoutine(this, null, routine);
        public void StopAllCoroutines() => Moteur.ArreterRoutines(this);
        public bool useGUILayout { get; set; } = true;
    }

    // Instantiate: a copy of the object, its children and its components' serialized fields (public or
    // [SerializeField]; the stand-in's own engine components copy all their state), with references to
    // objects inside the copied hierarchy pointed at their clones.
    internal static class Clonage
    {
        internal static Object Cloner(Object original, Transform parent, bool mondeConserve, Vector3? position = null, Quaternion? rotation = null)
        {
            if (Object.EstNul(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject goOrig = original as GameObject ?? (original as Component)?.m_GameObject;
            if (goOrig == null)
            {
                Object copie = original.CopieSimple();
                copie.m_Detruit = false;
                copie.m_Nom = original.m_Nom + "(Clone)";
                Moteur.EnregistrerObjet(copie);
                return copie;
            }
            Dictionary<Object, Object> carte = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            string scene = Object.EstNul(parent) ? Moteur.SceneCourantePourCreation : parent.m_GameObject.m_Scene;
            GameObject racine = CopierStructure(goOrig, carte, scene);
            racine.m_Nom = goOrig.m_Nom + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in carte)
                if (p.Key is Component c && !(c is Transform))
                    CopierChamps(c, p.Value, carte);
            Transform t = racine.m_Transform;
            // The parent link is set without changing local values, so a clone under a parent
            // keeps its local position and rotation even when mondeConserve
            // (instantiateInWorldSpace) is true, whereas Unity keeps the clone's world position in
            // that case.
            if (!Object.EstNul(parent))
            {
                t.m_Parent = parent;
                parent.m_Enfants.Add(t);
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (racine.EstVivantEnScene) Moteur.Activer(racine);
            return carte[original];
        }

        static GameObject CopierStructure(GameObject orig, Dictionary<Object, Object> carte, string scene)
        {
            GameObject go = new GameObject(orig.m_Nom, orig.m_ActifSoi, scene, false);
            go.m_Tag = orig.m_Tag;
            go.layer = orig.layer;
            carte[orig] = go;
            carte[orig.m_Transform] = go.m_Transform;
            go.m_Transform.CopierValeurs(orig.m_Transform);
            foreach (Component c in orig.m_Composants)
            {
                if (c is Transform || c.m_Detruit) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)n).m_Active = b.m_Active;
                go.m_Composants.Add(n);
                Moteur.ComposantAjoute(n);
                carte[c] = n;
            }
            foreach (Transform enfant in orig.m_Transform.m_Enfants)
            {
                if (enfant.m_GameObject.m_Detruit) continue;
                GameObject e = CopierStructure(enfant.m_GameObject, carte, scene);
                e.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Enfants.Add(e.m_Transform);
            }
            return go;
        }

        static void CopierChamps(object src, object dst, Dictionary<Object, Object> carte)
        {
            Assembly moteur = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool estMoteur = t.Assembly == moteur;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (!estMoteur && (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || !Serialisable(f.FieldType, 0))) continue;
                    f.SetValue(dst, CopierValeur(f.GetValue(src), carte, 0));
                }
            }
        }

        // The field types Unity's serializer keeps (others keep the clone's own initial value).
        internal static bool Serialisable(Type t, int profondeur)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (profondeur > 0 && (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialisable(t.GetElementType(), profondeur + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0], profondeur + 1);
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        internal static object CopierValeur(object v, Dictionary<Object, Object> carte, int profondeur)
        {
            if (v == null) return null;
            if (v is Object o) return carte != null && carte.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type) return v;
            if (v is UnityEngine.Events.UnityEventBase ev) return ev.CopieEvenement();
            if (profondeur > 8) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopierValeur(a.GetValue(i), carte, profondeur + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopierValeur(e, carte, profondeur + 1));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, CopierValeur(f.GetValue(v), carte, profondeur + 1));
                return n;
            }
            return v;
        }
    }
}
