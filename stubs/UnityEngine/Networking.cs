// Stand-in for UnityEngine.Networking (UnityWebRequest, its upload and download handlers,
// UnityWebRequestMultimedia and UnityWebRequestAssetBundle). Requests do real HTTP through one shared
// HttpClient, on a pool thread; file:// URLs and plain local paths read the disk. Completion sets
// UnityWebRequestAsyncOperation.isDone, which the frame loop's scheduler waits on.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One transfer: built on the caller's thread, run on a pool thread, read back once Done.
    internal sealed class HttpTransfer
    {
        internal static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            UseCookies = true,
            CookieContainer = new CookieContainer(),
            AllowAutoRedirect = true,
            MaxAutomaticRedirections = 32,
            AutomaticDecompression = DecompressionMethods.All,
        })
        { Timeout = Timeout.InfiniteTimeSpan };

        private readonly List<KeyValuePair<string, string>> entetes = new List<KeyValuePair<string, string>>();
        private readonly CancellationTokenSource annulation = new CancellationTokenSource();
        private volatile bool termine;
        private volatile bool demarre;
        private volatile bool abandonne;
        private long attendus = -1;

        internal HttpTransfer(string url, string method)
        {
            Url = url;
            Method = method;
        }

        internal string Url;
        internal string Method;
        internal byte[] Body;
        internal string BodyContentType;
        internal int TimeoutSeconds;

        internal bool Done => termine;
        internal UnityWebRequest.Result Result = UnityWebRequest.Result.InProgress;
        internal long ResponseCode;
        internal string ReasonPhrase = "";
        internal string ErrorText;
        internal byte[] Data;
        internal string ContentType;
        internal long DownloadedBytes;
        internal long UploadedBytes;

        internal float DownloadProgress
        {
            get
            {
                if (termine) return 1f;
                long a = Interlocked.Read(ref attendus);
                return a > 0 ? Math.Min(1f, (float)Interlocked.Read(ref DownloadedBytes) / a) : 0f;
            }
        }

        /// <summary>
        /// Only ever 0 or 1, with no values in between, unlike Unity, which reports the fraction of
        /// the request body sent so far.
        /// </summary>
        internal float UploadProgress => termine || UploadedBytes > 0 ? 1f : 0f;

        internal void SetHeader(string name, string value)
        {
            entetes.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            entetes.Add(new KeyValuePair<string, string>(name, value));
        }

        internal string GetHeader(string name)
        {
            foreach (KeyValuePair<string, string> h in entetes)
            {
                if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
            }
            return null;
        }

        // Runs the transfer on a pool thread; bodyIn runs there before Done turns true, afterDone after.
        internal void Start(Action bodyIn, Action afterDone = null)
        {
            demarre = true;
            Task.Run(async () =>
            {
                try
                {
                    await Executer().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Echec(TexteErreur(e));
                }
                try
                {
                    bodyIn?.Invoke();
                }
                catch (Exception e)
                {
                    Result = UnityWebRequest.Result.DataProcessingError;
                    ErrorText = e.Message;
                }
                termine = true;
                afterDone?.Invoke();
            });
        }

        internal void Abort()
        {
            if (demarre && !termine)
            {
                abandonne = true;
                annulation.Cancel();
            }
        }

        internal string DecodeText()
        {
            if (Data == null) return "";
            Encoding encodage = Encoding.UTF8;
            if (ContentType != null)
            {
                try
                {
                    string jeu = MediaTypeHeaderValue.Parse(ContentType).CharSet;
                    if (!string.IsNullOrEmpty(jeu)) encodage = Encoding.GetEncoding(jeu.Trim('"'));
                }
                catch (Exception)
                {
                    encodage = Encoding.UTF8;
                }
            }
            return encodage.GetString(Data);
        }

        private void Echec(string texte)
        {
            Result = UnityWebRequest.Result.ConnectionError;
            ErrorText = texte;
            ResponseCode = 0;
        }

        private async Task Executer()
        {
            Uri uri;
            if (string.IsNullOrEmpty(Url) || !Uri.TryCreate(Url, UriKind.Absolute, out uri))
            {
                Echec("Malformed URL");
                return;
            }
            if (uri.IsFile)
            {
                LireFichier(uri);
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                Echec("Unsupported Protocol");
                return;
            }

            using HttpRequestMessage requete = new HttpRequestMessage(new HttpMethod(Method ?? "GET"), uri);
            if (Body != null)
            {
                requete.Content = new ByteArrayContent(Body);
                string type = GetHeader("Content-Type") ?? BodyContentType ?? "application/octet-stream";
                requete.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            foreach (KeyValuePair<string, string> h in entetes)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                if (!requete.Headers.TryAddWithoutValidation(h.Key, h.Value) && requete.Content != null)
                {
                    requete.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }

            CancellationTokenSource delai = TimeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(TimeoutSeconds)) : new CancellationTokenSource();
            using CancellationTokenSource lien = CancellationTokenSource.CreateLinkedTokenSource(annulation.Token, delai.Token);
            try
            {
                using HttpResponseMessage reponse = await Client.SendAsync(requete, HttpCompletionOption.ResponseHeadersRead, lien.Token).ConfigureAwait(false);
                UploadedBytes = Body == null ? 0 : Body.Length;
                ContentType = reponse.Content.Headers.ContentType?.ToString();
                Interlocked.Exchange(ref attendus, reponse.Content.Headers.ContentLength ?? -1);

                MemoryStream corps = new MemoryStream();
                using (Stream flux = await reponse.Content.ReadAsStreamAsync(lien.Token).ConfigureAwait(false))
                {
                    byte[] tampon = new byte[81920];
                    int lu;
                    while ((lu = await flux.ReadAsync(tampon, 0, tampon.Length, lien.Token).ConfigureAwait(false)) > 0)
                    {
                        corps.Write(tampon, 0, lu);
                        Interlocked.Add(ref DownloadedBytes, lu);
                    }
                }
                Data = corps.ToArray();
                ResponseCode = (long)reponse.StatusCode;
                ReasonPhrase = string.IsNullOrEmpty(reponse.ReasonPhrase) ? PhraseStatut(reponse.StatusCode) : reponse.ReasonPhrase;
                if (ResponseCode >= 400)
                {
                    Result = UnityWebRequest.Result.ProtocolError;
                    ErrorText = "HTTP/1.1 " + ResponseCode + " " + ReasonPhrase;
                }
                else
                {
                    Result = UnityWebRequest.Result.Success;
                }
            }
            catch (OperationCanceledException) when (abandonne)
            {
                Echec("Request aborted");
            }
            catch (OperationCanceledException) when (delai.IsCancellationRequested)
            {
                Echec("Request timeout");
            }
            finally
            {
                delai.Dispose();
            }
        }

        private void LireFichier(Uri uri)
        {
            string chemin = uri.LocalPath;
            if (Url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                // "file:///" + an absolute path gives extra slashes ("file:////tmp/a", "file:///C:/a").
                string sansSlash = Uri.UnescapeDataString(Url.Substring(5)).TrimStart('/');
                chemin = sansSlash.Length > 1 && sansSlash[1] == ':' ? sansSlash : "/" + sansSlash;
            }
            if (!File.Exists(chemin))
            {
                Echec("Cannot connect to destination host");
                return;
            }
            Data = File.ReadAllBytes(chemin);
            Interlocked.Exchange(ref attendus, Data.Length);
            DownloadedBytes = Data.Length;
            ResponseCode = 200;
            ReasonPhrase = "OK";
            Result = UnityWebRequest.Result.Success;
        }

        private static string PhraseStatut(HttpStatusCode code)
        {
            string nom = code.ToString();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < nom.Length; i++)
            {
                if (i > 0 && char.IsUpper(nom[i])) sb.Append(' ');
                sb.Append(nom[i]);
            }
            return sb.ToString();
        }

        // The texts Unity gives for transport failures.
        private static string TexteErreur(Exception e)
        {
            for (Exception x = e; x != null; x = x.InnerException)
            {
                if (x is SocketException s)
                {
                    switch (s.SocketErrorCode)
                    {
                        case SocketError.HostNotFound:
                        case SocketError.NoData:
                        case SocketError.TryAgain:
                            return "Cannot resolve destination host";
                        case SocketError.TimedOut:
                            return "Request timeout";
                        default:
                            return "Cannot connect to destination host";
                    }
                }
                if (x is System.Security.Authentication.AuthenticationException)
                {
                    return "Unable to complete SSL connection";
                }
            }
            return e.Message;
        }
    }

    public class DownloadHandler : global::System.IDisposable
    {
        protected DownloadHandler() { }

        internal byte[] donnees;
        internal string typeContenu;
        internal HttpTransfer transfert;

        // Called on the transfer's thread once the whole body is in.
        internal virtual void Recevoir(byte[] corps, string contentType)
        {
            donnees = corps;
            typeContenu = contentType;
        }

        public virtual byte[] data => donnees;

        public virtual string text
        {
            get
            {
                if (donnees == null) return "";
                if (transfert != null) return transfert.DecodeText();
                return Encoding.UTF8.GetString(donnees);
            }
        }

        public virtual void Dispose() { }
    }

    public class DownloadHandlerBuffer : global::UnityEngine.Networking.DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }

    public class DownloadHandlerFile : global::UnityEngine.Networking.DownloadHandler
    {
        private readonly string chemin;

        protected DownloadHandlerFile() { }

        public DownloadHandlerFile(string path)
        {
            chemin = path;
        }

        /// <summary>
        /// The whole body is written in one go, and only after it is all held in memory; Unity's
        /// file handler writes to disk as the data arrives.
        /// </summary>
        internal override void Recevoir(byte[] corps, string contentType)
        {
            typeContenu = contentType;
            string dossier = Path.GetDirectoryName(Path.GetFullPath(chemin));
            if (!string.IsNullOrEmpty(dossier)) Directory.CreateDirectory(dossier);
            using FileStream f = new FileStream(chemin, FileMode.Create, FileAccess.Write);
            f.Write(corps, 0, corps.Length);
        }

        // Unity gives no raw access to a file download.
        public override byte[] data => null;

        public override string text => null;
    }

    public class DownloadHandlerAudioClip : global::UnityEngine.Networking.DownloadHandler
    {
        private readonly string adresse;
        private readonly global::UnityEngine.AudioType typeAudio;
        private global::UnityEngine.AudioClip clip;

        protected DownloadHandlerAudioClip() { }

        public DownloadHandlerAudioClip(string url, global::UnityEngine.AudioType audioType)
        {
            adresse = url;
            typeAudio = audioType;
        }

        /// <summary>
        /// Stored but never read here: the clip is only built once the whole body is in, whereas in
        /// Unity true lets the clip play while data is still arriving.
        /// </summary>
        public bool streamAudio { get; set; }

        // Built when first read, on the reader's (main) thread.
        public global::UnityEngine.AudioClip audioClip
        {
            get
            {
                if (clip == null && donnees != null)
                {
                    clip = global::UnityEngine.AudioClip.FromFileBytes(donnees, typeAudio, "");
                }
                return clip;
            }
        }

        public override string text => null;

        public static global::UnityEngine.AudioClip GetContent(global::UnityEngine.Networking.UnityWebRequest www)
        {
            if (www.downloadHandler is DownloadHandlerAudioClip dh)
            {
                return dh.audioClip;
            }
            throw new InvalidOperationException("The UnityWebRequest has no DownloadHandlerAudioClip.");
        }
    }

    public class DownloadHandlerAssetBundle : global::UnityEngine.Networking.DownloadHandler
    {
        private readonly string adresse;
        private global::UnityEngine.AssetBundle bundle;

        protected DownloadHandlerAssetBundle() { }

        public DownloadHandlerAssetBundle(string url, uint crc)
        {
            // The crc argument is ignored, so a nonzero value is never checked; Unity compares it
            // with the downloaded bundle's checksum and fails the load on a mismatch.
            adresse = url;
        }

        public global::UnityEngine.AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && donnees != null)
                {
                    bundle = global::UnityEngine.AssetBundle.FromBytes(donnees, NomDepuisAdresse(adresse));
                }
                return bundle;
            }
        }

        public override string text => null;

        public static global::UnityEngine.AssetBundle GetContent(global::UnityEngine.Networking.UnityWebRequest www)
        {
            if (www.downloadHandler is DownloadHandlerAssetBundle dh)
            {
                return dh.assetBundle;
            }
            throw new InvalidOperationException("The UnityWebRequest has no DownloadHandlerAssetBundle.");
        }

        private static string NomDepuisAdresse(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string chemin = url;
            int q = chemin.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) chemin = chemin.Substring(0, q);
            return Path.GetFileName(chemin.TrimEnd('/'));
        }
    }

    public class UploadHandler : global::System.IDisposable
    {
        protected UploadHandler() { }

        internal byte[] donnees;

        public byte[] data => donnees;

        public string contentType { get; set; }

        public void Dispose() { }
    }

    public class UploadHandlerRaw : global::UnityEngine.Networking.UploadHandler
    {
        protected UploadHandlerRaw() { }

        public UploadHandlerRaw(byte[] data)
        {
            donnees = data;
        }
    }

    public class UnityWebRequest : global::System.IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private HttpTransfer transfert;
        private UnityWebRequestAsyncOperation operation;
        private readonly List<KeyValuePair<string, string>> entetes = new List<KeyValuePair<string, string>>();
        private string adresse;
        private string verbe = kHttpVerbGET;

        public UnityWebRequest() { }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            adresse = url;
            verbe = method;
        }

        public UnityWebRequest(string url, string method, global::UnityEngine.Networking.DownloadHandler downloadHandler, global::UnityEngine.Networking.UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public string url
        {
            get => adresse;
            set { VerifierNonEnvoye(); adresse = value; }
        }

        public string method
        {
            get => verbe;
            set { VerifierNonEnvoye(); verbe = value; }
        }

        public int timeout { get; set; }

        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public global::UnityEngine.Networking.DownloadHandler downloadHandler { get; set; }

        public global::UnityEngine.Networking.UploadHandler uploadHandler { get; set; }

        public void SetRequestHeader(string name, string value)
        {
            VerifierNonEnvoye();
            // Only a null or empty name is refused here; Unity also throws for headers it sets
            // itself and will not let the caller override.
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            entetes.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            entetes.Add(new KeyValuePair<string, string>(name, value));
        }

        public global::UnityEngine.Networking.UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (transfert != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again");
            }
            transfert = new HttpTransfer(adresse, verbe) { TimeoutSeconds = timeout };
            if (uploadHandler != null && uploadHandler.data != null)
            {
                transfert.Body = uploadHandler.data;
                transfert.BodyContentType = uploadHandler.contentType;
            }
            foreach (KeyValuePair<string, string> h in entetes)
            {
                transfert.SetHeader(h.Key, h.Value);
            }
            DownloadHandler dh = downloadHandler;
            if (dh != null) dh.transfert = transfert;
            operation = new UnityWebRequestAsyncOperation(this);
            UnityWebRequestAsyncOperation op = operation;
            HttpTransfer t = transfert;
            t.Start(() =>
            {
                if (dh != null && t.Data != null && t.Result != Result.ConnectionError)
                {
                    dh.Recevoir(t.Data, t.ContentType);
                }
            }, op.Terminer);
            return operation;
        }

        public void Abort()
        {
            transfert?.Abort();
        }

        public bool isDone => transfert != null && transfert.Done;

        public Result result => transfert == null || !transfert.Done ? Result.InProgress : transfert.Result;

        public string error => transfert == null || !transfert.Done || transfert.Result == Result.Success ? null : transfert.ErrorText;

        public long responseCode => transfert != null && transfert.Done ? transfert.ResponseCode : -1;

        [Obsolete("Use result == Result.ConnectionError.")]
        public bool isNetworkError => result == Result.ConnectionError;

        [Obsolete("Use result == Result.ProtocolError.")]
        public bool isHttpError => result == Result.ProtocolError;

        public float downloadProgress => transfert == null ? 0f : transfert.DownloadProgress;

        public float uploadProgress => transfert == null ? 0f : transfert.UploadProgress;

        public void Dispose()
        {
            transfert?.Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }

        private void VerifierNonEnvoye()
        {
            if (transfert != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its properties cannot be changed");
        }

        public static global::UnityEngine.Networking.UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static global::UnityEngine.Networking.UnityWebRequest Post(string uri, global::UnityEngine.WWWForm formData)
        {
            UnityWebRequest requete = new UnityWebRequest(uri, kHttpVerbPOST);
            byte[] corps = formData?.data;
            if (corps != null && corps.Length > 0)
            {
                requete.uploadHandler = new UploadHandlerRaw(corps);
            }
            requete.downloadHandler = new DownloadHandlerBuffer();
            if (formData != null)
            {
                foreach (KeyValuePair<string, string> h in formData.headers)
                {
                    requete.SetRequestHeader(h.Key, h.Value);
                }
            }
            return requete;
        }

        // The two-argument form url-escapes the string and sends it as a form body, as Unity does.
        public static global::UnityEngine.Networking.UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest requete = new UnityWebRequest(uri, kHttpVerbPOST);
            if (!string.IsNullOrEmpty(postData))
            {
                byte[] corps = Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData));
                requete.uploadHandler = new UploadHandlerRaw(corps) { contentType = "application/x-www-form-urlencoded" };
            }
            requete.downloadHandler = new DownloadHandlerBuffer();
            return requete;
        }

    }

    public class UnityWebRequestAsyncOperation : global::UnityEngine.AsyncOperation
    {
        protected UnityWebRequestAsyncOperation() { }

        internal UnityWebRequestAsyncOperation(UnityWebRequest requete)
        {
            webRequest = requete;
        }

        public global::UnityEngine.Networking.UnityWebRequest webRequest { get; }
    }

    public static class UnityWebRequestMultimedia
    {
        public static global::UnityEngine.Networking.UnityWebRequest GetAudioClip(string uri, global::UnityEngine.AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static global::UnityEngine.Networking.UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0u);

        public static global::UnityEngine.Networking.UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        }
    }

}
