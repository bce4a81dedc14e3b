#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine
{
    public class Animator : global::UnityEngine.Behaviour
    {
        protected Animator() { }
        public global::UnityEngine.AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => throw null;
        public global::UnityEngine.RuntimeAnimatorController runtimeAnimatorController { get => throw null; set => throw null; }
    }
    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => throw null;
    }
    public class AssetBundle : global::UnityEngine.Object
    {
        protected AssetBundle() { }
        public bool Contains(string name) => throw null;
        public T LoadAsset<T>(string name) where T : global::UnityEngine.Object => throw null;
        public static global::UnityEngine.AssetBundle LoadFromFile(string path) => throw null;
        public void Unload(bool unloadAllLoadedObjects) => throw null;
    }
    public class AudioClip : global::UnityEngine.Object
    {
        protected AudioClip() { }
        public int frequency { get => throw null; }
        public int samples { get => throw null; }
        public bool UnloadAudioData() => throw null;
    }
    public class AudioSource : global::UnityEngine.Behaviour
    {
        protected AudioSource() { }
        public global::UnityEngine.AudioClip clip { get => throw null; set => throw null; }
        public bool isPlaying { get => throw null; }
        public bool loop { get => throw null; set => throw null; }
        public void Pause() => throw null;
        public void Play() => throw null;
        public bool playOnAwake { get => throw null; set => throw null; }
        public void Stop() => throw null;
        public float time { get => throw null; set => throw null; }
        public float volume { get => throw null; set => throw null; }
    }
    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20, AUDIOQUEUE = 24 }
    public class RuntimeAnimatorController : global::UnityEngine.Object
    {
        protected RuntimeAnimatorController() { }
    }
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize) => throw null;
    }
    public class Texture : global::UnityEngine.Object
    {
        protected Texture() { }
        public int height { get => throw null; set => throw null; }
        public int width { get => throw null; set => throw null; }
    }
    public class Texture2D : global::UnityEngine.Texture
    {
        protected Texture2D() { }
        public Texture2D(int width, int height) => throw null;
        public void Apply() => throw null;
        public global::UnityEngine.Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => throw null;
        public global::UnityEngine.Color[] GetPixels() => throw null;
        public bool Reinitialize(int width, int height) => throw null;
        public void SetPixels(global::UnityEngine.Color[] colors) => throw null;
    }
}
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { Direct = 2 }
    public class VideoPlayer : global::UnityEngine.Behaviour
    {
        protected VideoPlayer() { }
        public global::UnityEngine.Video.VideoAudioOutputMode audioOutputMode { get => throw null; set => throw null; }
        public void EnableAudioTrack(ushort trackIndex, bool enabled) => throw null;
        public event global::UnityEngine.Video.VideoPlayer.ErrorEventHandler errorReceived;
        public bool isPlaying { get => throw null; }
        public double length { get => throw null; }
        public void Pause() => throw null;
        public void Play() => throw null;
        public void Prepare() => throw null;
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => throw null;
        public void Stop() => throw null;
        public double time { get => throw null; set => throw null; }
        public string url { get => throw null; set => throw null; }
        public delegate void ErrorEventHandler(global::UnityEngine.Video.VideoPlayer source, string message);
    }
}
