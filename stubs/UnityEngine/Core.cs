#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine
{
    public static class Application
    {
        public static string absoluteURL { get => throw null; }
        public static void CancelQuit() => throw null;
        public static string dataPath { get => throw null; }
        public static global::UnityEngine.NetworkReachability internetReachability { get => throw null; }
        public static void LoadLevel(string name) => throw null;
        public static void OpenURL(string url) => throw null;
        public static string persistentDataPath { get => throw null; }
        public static void Quit() => throw null;
        public static int targetFrameRate { get => throw null; set => throw null; }
    }
    public class AsyncOperation : global::UnityEngine.YieldInstruction
    {
        protected AsyncOperation() { }
    }
    public class Behaviour : global::UnityEngine.Component
    {
        protected Behaviour() { }
        public bool enabled { get => throw null; set => throw null; }
    }
    public class Camera : global::UnityEngine.Behaviour
    {
        protected Camera() { }
    }
    public class Canvas : global::UnityEngine.Behaviour
    {
        protected Canvas() { }
        public global::UnityEngine.Camera worldCamera { get => throw null; set => throw null; }
    }
    public class Collider2D : global::UnityEngine.Behaviour
    {
        protected Collider2D() { }
    }
    public class Collision2D
    {
        protected Collision2D() { }
    }
    public struct Color
    {
        public Color(float r, float g, float b, float a) => throw null;
        public float a;
        public float b;
        public static global::UnityEngine.Color black { get => throw null; }
        public static global::UnityEngine.Color clear { get => throw null; }
        public static global::UnityEngine.Color cyan { get => throw null; }
        public float g;
        public static global::UnityEngine.Color green { get => throw null; }
        public static global::UnityEngine.Color operator /(global::UnityEngine.Color a, float b) => throw null;
        public float r;
        public static global::UnityEngine.Color red { get => throw null; }
        public static global::UnityEngine.Color white { get => throw null; }
        public static global::UnityEngine.Color yellow { get => throw null; }
    }
    public class Component : global::UnityEngine.Object
    {
        protected Component() { }
        public global::UnityEngine.GameObject gameObject { get => throw null; }
        public T GetComponent<T>() => throw null;
        public T GetComponentInChildren<T>() => throw null;
        public global::UnityEngine.Transform transform { get => throw null; }
    }
    public class Coroutine : global::UnityEngine.YieldInstruction
    {
        protected Coroutine() { }
    }
    public abstract class CustomYieldInstruction
    {
        protected CustomYieldInstruction() { }
    }
    public static class Debug
    {
        public static void Log(object message) => throw null;
        public static void LogError(object message) => throw null;
    }
    public class EdgeCollider2D : global::UnityEngine.Collider2D
    {
        protected EdgeCollider2D() { }
        public int pointCount { get => throw null; }
        public global::UnityEngine.Vector2[] points { get => throw null; set => throw null; }
    }
    public class ExecuteInEditMode : global::System.Attribute
    {
        public ExecuteInEditMode() => throw null;
    }
    public class Font : global::UnityEngine.Object
    {
        protected Font() { }
    }
    public class GameObject : global::UnityEngine.Object
    {
        protected GameObject() { }
        public bool activeInHierarchy { get => throw null; }
        public bool activeSelf { get => throw null; }
        public T AddComponent<T>() where T : global::UnityEngine.Component => throw null;
        public global::UnityEngine.Component AddComponent(global::System.Type componentType) => throw null;
        public static global::UnityEngine.GameObject Find(string name) => throw null;
        public static global::UnityEngine.GameObject[] FindGameObjectsWithTag(string tag) => throw null;
        public static global::UnityEngine.GameObject FindGameObjectWithTag(string tag) => throw null;
        public global::UnityEngine.GameObject gameObject { get => throw null; }
        public T GetComponent<T>() => throw null;
        public T GetComponentInChildren<T>() => throw null;
        public void SetActive(bool value) => throw null;
        public global::UnityEngine.Transform transform { get => throw null; }
    }
    public class GUIUtility
    {
        protected GUIUtility() { }
        public static string systemCopyBuffer { get => throw null; set => throw null; }
    }
    public class HeaderAttribute : global::UnityEngine.PropertyAttribute
    {
        protected HeaderAttribute() { }
        public HeaderAttribute(string header) => throw null;
    }
    public class HideInInspector : global::System.Attribute
    {
        public HideInInspector() => throw null;
    }
    public class Input
    {
        protected Input() { }
        public static bool anyKey { get => throw null; }
        public static float GetAxis(string axisName) => throw null;
        public static bool GetKeyDown(global::UnityEngine.KeyCode key) => throw null;
        public static bool GetKeyDown(string name) => throw null;
        public static bool GetMouseButtonDown(int button) => throw null;
        public static bool GetMouseButtonUp(int button) => throw null;
        public static global::UnityEngine.Vector3 mousePosition { get => throw null; }
        public static global::UnityEngine.Vector2 mouseScrollDelta { get => throw null; }
    }
    public enum KeyCode { Backspace = 8, Tab = 9, Return = 13, Escape = 27, KeypadEnter = 271, RightArrow = 275, LeftArrow = 276, Colon = 58, Semicolon = 59, A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122 }
    public struct Mathf
    {
        public static int Abs(int value) => throw null;
        public static float Cos(float f) => throw null;
        public static float Floor(float f) => throw null;
        public static int Min(int a, int b) => throw null;
        public const float PI = 3.1415927f;
        public static int RoundToInt(float f) => throw null;
        public static float Sin(float f) => throw null;
        public static float Sqrt(float f) => throw null;
    }
    public class MonoBehaviour : global::UnityEngine.Behaviour
    {
        protected MonoBehaviour() { }
        public static void print(object message) => throw null;
        public global::UnityEngine.Coroutine StartCoroutine(global::System.Collections.IEnumerator routine) => throw null;
        public void StopAllCoroutines() => throw null;
    }
    public enum NetworkReachability { NotReachable = 0 }
    public class Object
    {
        protected Object() { }
        public static void Destroy(global::UnityEngine.Object obj) => throw null;
        public static void DestroyImmediate(global::UnityEngine.Object obj) => throw null;
        public static void DestroyImmediate(global::UnityEngine.Object obj, bool allowDestroyingAssets) => throw null;
        public static T Instantiate<T>(T original, global::UnityEngine.Transform parent) where T : global::UnityEngine.Object => throw null;
        public static global::UnityEngine.Object Instantiate(global::UnityEngine.Object original, global::UnityEngine.Transform parent) => throw null;
        public static global::UnityEngine.Object Instantiate(global::UnityEngine.Object original) => throw null;
        public static T Instantiate<T>(T original) where T : global::UnityEngine.Object => throw null;
        public string name { get => throw null; set => throw null; }
        public static bool operator ==(global::UnityEngine.Object x, global::UnityEngine.Object y) => throw null;
        public static implicit operator bool(global::UnityEngine.Object exists) => throw null;
        public static bool operator !=(global::UnityEngine.Object x, global::UnityEngine.Object y) => throw null;
    }
    public abstract class PropertyAttribute : global::System.Attribute
    {
        protected PropertyAttribute() { }
    }
    public struct Quaternion
    {
        public static global::UnityEngine.Quaternion Euler(float x, float y, float z) => throw null;
        public global::UnityEngine.Vector3 eulerAngles { get => throw null; set => throw null; }
    }
    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => throw null;
        public static float Range(float minInclusive, float maxInclusive) => throw null;
    }
    public struct Rect
    {
        public float height { get => throw null; set => throw null; }
        public float width { get => throw null; set => throw null; }
        public float x { get => throw null; set => throw null; }
        public float y { get => throw null; set => throw null; }
    }
    public class RectTransform : global::UnityEngine.Transform
    {
        protected RectTransform() { }
        public global::UnityEngine.Vector2 anchoredPosition { get => throw null; set => throw null; }
        public global::UnityEngine.Vector2 offsetMax { get => throw null; set => throw null; }
        public global::UnityEngine.Vector2 offsetMin { get => throw null; set => throw null; }
        public global::UnityEngine.Rect rect { get => throw null; }
        public global::UnityEngine.Vector2 sizeDelta { get => throw null; set => throw null; }
    }
    public class RectTransformUtility
    {
        protected RectTransformUtility() { }
        public static bool ScreenPointToLocalPointInRectangle(global::UnityEngine.RectTransform rect, global::UnityEngine.Vector2 screenPoint, global::UnityEngine.Camera cam, out global::UnityEngine.Vector2 localPoint) => throw null;
    }
    public class RequireComponent : global::System.Attribute
    {
        protected RequireComponent() { }
        public RequireComponent(global::System.Type requiredComponent, global::System.Type requiredComponent2) => throw null;
    }
    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : global::UnityEngine.Object => throw null;
        public static global::UnityEngine.Object Load(string path) => throw null;
        public static global::UnityEngine.Object Load(string path, global::System.Type systemTypeInstance) => throw null;
        public static T Load<T>(string path) where T : global::UnityEngine.Object => throw null;
        public static global::UnityEngine.AsyncOperation UnloadUnusedAssets() => throw null;
    }
    public class Rigidbody2D : global::UnityEngine.Component
    {
        protected Rigidbody2D() { }
        public float gravityScale { get => throw null; set => throw null; }
        public void Sleep() => throw null;
        public void WakeUp() => throw null;
    }
    public class Screen
    {
        protected Screen() { }
        public static bool autorotateToLandscapeLeft { get => throw null; set => throw null; }
        public static bool autorotateToLandscapeRight { get => throw null; set => throw null; }
        public static bool autorotateToPortrait { get => throw null; set => throw null; }
        public static bool autorotateToPortraitUpsideDown { get => throw null; set => throw null; }
        public static bool fullScreen { get => throw null; set => throw null; }
        public static int height { get => throw null; }
        public static global::UnityEngine.ScreenOrientation orientation { get => throw null; set => throw null; }
        public static void SetResolution(int width, int height, bool fullscreen) => throw null;
        public static int sleepTimeout { get => throw null; set => throw null; }
        public static int width { get => throw null; }
    }
    public enum ScreenOrientation { LandscapeLeft = 3 }
    public class SerializeField : global::System.Attribute
    {
        public SerializeField() => throw null;
    }
    public class SleepTimeout
    {
        protected SleepTimeout() { }
        public const int NeverSleep = -1;
    }
    public class Sprite : global::UnityEngine.Object
    {
        protected Sprite() { }
        public global::UnityEngine.Rect rect { get => throw null; }
        public global::UnityEngine.Texture2D texture { get => throw null; }
        public global::UnityEngine.Rect textureRect { get => throw null; }
    }
    public class SystemInfo
    {
        protected SystemInfo() { }
        public static int processorCount { get => throw null; }
        public static int systemMemorySize { get => throw null; }
    }
    public class TextAsset : global::UnityEngine.Object
    {
        protected TextAsset() { }
        public string text { get => throw null; }
    }
    public class Time
    {
        protected Time() { }
        public static float time { get => throw null; }
    }
    public class TooltipAttribute : global::UnityEngine.PropertyAttribute
    {
        protected TooltipAttribute() { }
        public TooltipAttribute(string tooltip) => throw null;
    }
    public class Transform : global::UnityEngine.Component
    {
        protected Transform() { }
        public int childCount { get => throw null; }
        public global::UnityEngine.Transform Find(string n) => throw null;
        public global::UnityEngine.Transform GetChild(int index) => throw null;
        public global::System.Collections.IEnumerator GetEnumerator() => throw null;
        public int GetSiblingIndex() => throw null;
        public global::UnityEngine.Vector3 localEulerAngles { get => throw null; set => throw null; }
        public global::UnityEngine.Vector3 localPosition { get => throw null; set => throw null; }
        public global::UnityEngine.Quaternion localRotation { get => throw null; set => throw null; }
        public global::UnityEngine.Vector3 localScale { get => throw null; set => throw null; }
        public global::UnityEngine.Transform parent { get => throw null; set => throw null; }
        public global::UnityEngine.Vector3 position { get => throw null; set => throw null; }
        public void Rotate(global::UnityEngine.Vector3 eulers) => throw null;
        public global::UnityEngine.Quaternion rotation { get => throw null; set => throw null; }
        public void SetAsFirstSibling() => throw null;
        public void SetAsLastSibling() => throw null;
        public void SetParent(global::UnityEngine.Transform parent, bool worldPositionStays) => throw null;
        public void SetParent(global::UnityEngine.Transform parent) => throw null;
        public void SetSiblingIndex(int index) => throw null;
        public global::UnityEngine.Vector3 TransformPoint(global::UnityEngine.Vector3 position) => throw null;
    }
    public struct Vector2
    {
        public Vector2(float x, float y) => throw null;
        public Vector2() => throw null;
        public static implicit operator global::UnityEngine.Vector2(global::UnityEngine.Vector3 v) => throw null;
        public static implicit operator global::UnityEngine.Vector3(global::UnityEngine.Vector2 v) => throw null;
        public static global::UnityEngine.Vector2 operator *(global::UnityEngine.Vector2 a, float d) => throw null;
        public float x;
        public float y;
    }
    public struct Vector3
    {
        public Vector3(float x, float y, float z) => throw null;
        public static global::UnityEngine.Vector3 operator +(global::UnityEngine.Vector3 a, global::UnityEngine.Vector3 b) => throw null;
        public float x;
        public float y;
        public float z;
    }
    public class WaitForEndOfFrame : global::UnityEngine.YieldInstruction
    {
        public WaitForEndOfFrame() => throw null;
    }
    public class WaitForSeconds : global::UnityEngine.YieldInstruction
    {
        protected WaitForSeconds() { }
        public WaitForSeconds(float seconds) => throw null;
    }
    public class WaitForSecondsRealtime : global::UnityEngine.CustomYieldInstruction
    {
        protected WaitForSecondsRealtime() { }
        public WaitForSecondsRealtime(float time) => throw null;
    }
    public class YieldInstruction
    {
        protected YieldInstruction() { }
    }
}
