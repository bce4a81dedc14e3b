#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine.Networking
{
    public class DownloadHandler : global::System.IDisposable
    {
        protected DownloadHandler() { }
        public void Dispose() => throw null;
        public string text { get => throw null; }
    }
    public class DownloadHandlerAssetBundle : global::UnityEngine.Networking.DownloadHandler
    {
        protected DownloadHandlerAssetBundle() { }
        public static global::UnityEngine.AssetBundle GetContent(global::UnityEngine.Networking.UnityWebRequest www) => throw null;
    }
    public class DownloadHandlerAudioClip : global::UnityEngine.Networking.DownloadHandler
    {
        protected DownloadHandlerAudioClip() { }
        public DownloadHandlerAudioClip(string url, global::UnityEngine.AudioType audioType) => throw null;
        public static global::UnityEngine.AudioClip GetContent(global::UnityEngine.Networking.UnityWebRequest www) => throw null;
        public bool streamAudio { get => throw null; set => throw null; }
    }
    public class DownloadHandlerBuffer : global::UnityEngine.Networking.DownloadHandler
    {
        public DownloadHandlerBuffer() => throw null;
    }
    public class DownloadHandlerFile : global::UnityEngine.Networking.DownloadHandler
    {
        protected DownloadHandlerFile() { }
        public DownloadHandlerFile(string path) => throw null;
    }
    public class UnityWebRequest : global::System.IDisposable
    {
        protected UnityWebRequest() { }
        public UnityWebRequest(string url, string method) => throw null;
        public void Dispose() => throw null;
        public global::UnityEngine.Networking.DownloadHandler downloadHandler { get => throw null; set => throw null; }
        public float downloadProgress { get => throw null; }
        public string error { get => throw null; }
        public bool isHttpError { get => throw null; }
        public bool isNetworkError { get => throw null; }
        public static global::UnityEngine.Networking.UnityWebRequest Post(string uri, global::UnityEngine.WWWForm formData) => throw null;
        public global::UnityEngine.Networking.UnityWebRequest.Result result { get => throw null; }
        public global::UnityEngine.Networking.UnityWebRequestAsyncOperation SendWebRequest() => throw null;
        public void SetRequestHeader(string name, string value) => throw null;
        public global::UnityEngine.Networking.UploadHandler uploadHandler { get => throw null; set => throw null; }
        public enum Result { Success = 1 }
    }
    public static class UnityWebRequestAssetBundle
    {
        public static global::UnityEngine.Networking.UnityWebRequest GetAssetBundle(string uri) => throw null;
    }
    public class UnityWebRequestAsyncOperation : global::UnityEngine.AsyncOperation
    {
        protected UnityWebRequestAsyncOperation() { }
    }
    public static class UnityWebRequestMultimedia
    {
        public static global::UnityEngine.Networking.UnityWebRequest GetAudioClip(string uri, global::UnityEngine.AudioType audioType) => throw null;
    }
    public class UploadHandler
    {
        protected UploadHandler() { }
    }
    public class UploadHandlerRaw : global::UnityEngine.Networking.UploadHandler
    {
        protected UploadHandlerRaw() { }
        public UploadHandlerRaw(byte[] data) => throw null;
    }
}
