// Stand-in for Unity's media and asset types: Texture/Texture2D (a Color[] pixel buffer; PNG/JPEG
// decoded and encoded with StbImageSharp/StbImageWriteSharp), AudioClip (length read from WAV, Ogg
// Vorbis or MP3 headers), AudioSource (no sound: its time follows Time.time while it plays),
// Animator (inert), ScreenCapture (writes a blank PNG), AssetBundle (an in-memory fake holding the
// loaded bytes), and UnityEngine.Video.VideoPlayer (stored state only).
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : global::UnityEngine.Behaviour
    {
        public Animator() { }

        // No animation runs here, so no state is ever current.
        public global::UnityEngine.AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        public global::UnityEngine.RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// IsName always returns false in this stub. Unity instead compares the name with the
        /// layer's current state.
        /// </summary>
        public bool IsName(string name) => false;
    }

    public class RuntimeAnimatorController : global::UnityEngine.Object
    {
        protected RuntimeAnimatorController() { }
    }

    public class AssetBundle : global::UnityEngine.Object
    {
        private static readonly List<AssetBundle> chargees = new List<AssetBundle>();
        private readonly Dictionary<string, global::UnityEngine.Object> contenu = new Dictionary<string, global::UnityEngine.Object>(StringComparer.OrdinalIgnoreCase);
        private byte[] octets;

        protected AssetBundle() { }

        // The bundle's assets cannot be read from Unity's binary format: the fake holds the bytes
        // and answers for the assets that were put in it (none when loaded from a file).
        internal static AssetBundle FromBytes(byte[] donnees, string nom)
        {
            lock (chargees)
            {
                foreach (AssetBundle b in chargees)
                {
                    if (b.name == nom)
                    {
                        Debug.LogError("The AssetBundle '" + nom + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                        return null;
                    }
                }
                AssetBundle bundle = new AssetBundle();
                bundle.name = nom;
                bundle.octets = donnees;
                chargees.Add(bundle);
                return bundle;
            }
        }

        public static global::UnityEngine.AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
        }

        public bool Contains(string name) => name != null && contenu.ContainsKey(name);

        public T LoadAsset<T>(string name) where T : global::UnityEngine.Object
        {
            return name != null && contenu.TryGetValue(name, out global::UnityEngine.Object o) ? o as T : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (chargees)
            {
                chargees.Remove(this);
            }
            octets = null;
            if (unloadAllLoadedObjects)
            {
                contenu.Clear();
            }
            // As in Unity, the unloaded bundle itself is destroyed (== null afterwards).
            DestroyImmediate(this, true);
        }
    }

    public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20, AUDIOQUEUE = 24 }

    public class AudioClip : global::UnityEngine.Object
    {
        // Used when the file's header gives no length (an unknown or unreadable format).
        internal const float DureeParDefaut = 60f;

        protected AudioClip() { }

        public int frequency { get; private set; }

        public int samples { get; private set; }

        public int channels { get; private set; }

        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>
        /// Nothing is freed and the call always reports success. Unity unloads the clip's sample
        /// data.
        /// </summary>
        public bool UnloadAudioData() => true;

        /// <summary>
        /// The stream argument is ignored in this stub. Unity uses it to decide whether the clip's
        /// data is streamed.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip { frequency = frequency, samples = lengthSamples, channels = channels };
            clip.name = name;
            return clip;
        }

        // A clip for a downloaded or read file: sample rate, channels and length from its header.
        internal static AudioClip FromFileBytes(byte[] donnees, AudioType type, string nom)
        {
            int frequence = 44100, canaux = 2;
            long echantillons = -1;
            if (donnees.Length == 0)
            {
                echantillons = 0;
            }
            else if (!EnteteWav(donnees, ref frequence, ref canaux, ref echantillons)
                && !EnteteOgg(donnees, ref frequence, ref canaux, ref echantillons))
            {
                EnteteMp3(donnees, ref frequence, ref canaux, ref echantillons);
            }
            if (echantillons < 0)
            {
                echantillons = (long)(DureeParDefaut * frequence);
            }
            return Create(nom, (int)Math.Min(int.MaxValue, echantillons), canaux, frequence, false);
        }

        private static bool Ascii(byte[] d, int pos, string s)
        {
            if (pos < 0 || pos + s.Length > d.Length) return false;
            for (int i = 0; i < s.Length; i++)
            {
                if (d[pos + i] != s[i]) return false;
            }
            return true;
        }

        private static int U16(byte[] d, int p) => d[p] | (d[p + 1] << 8);

        private static uint U32(byte[] d, int p) => (uint)(d[p] | (d[p + 1] << 8) | (d[p + 2] << 16) | (d[p + 3] << 24));

        private static bool EnteteWav(byte[] d, ref int frequence, ref int canaux, ref long echantillons)
        {
            if (!Ascii(d, 0, "RIFF") || !Ascii(d, 8, "WAVE")) return false;
            int alignement = 0;
            int p = 12;
            while (p + 8 <= d.Length)
            {
                uint taille = U32(d, p + 4);
                if (Ascii(d, p, "fmt ") && p + 24 <= d.Length)
                {
                    canaux = Math.Max(1, U16(d, p + 10));
                    frequence = (int)U32(d, p + 12);
                    alignement = U16(d, p + 20);
                }
                else if (Ascii(d, p, "data"))
                {
                    long octetsAudio = Math.Min(taille, (long)d.Length - (p + 8));
                    if (alignement > 0) echantillons = octetsAudio / alignement;
                    return true;
                }
                p += 8 + (int)Math.Min(taille + (taille & 1), int.MaxValue - 16);
            }
            return alignement > 0;
        }

        private static bool EnteteOgg(byte[] d, ref int frequence, ref int canaux, ref long echantillons)
        {
            if (!Ascii(d, 0, "OggS") || d.Length < 28) return false;
            int debutPaquet = 27 + d[26];
            if (!Ascii(d, debutPaquet, "\u0001vorbis") || debutPaquet + 16 > d.Length) return true;
            canaux = Math.Max(1, (int)d[debutPaquet + 11]);
            frequence = (int)U32(d, debutPaquet + 12);
            // The last page's granule position is the stream's length in samples.
            for (int p = d.Length - 27; p >= 0; p--)
            {
                if (Ascii(d, p, "OggS"))
                {
                    long granule = (long)(U32(d, p + 6) | ((ulong)U32(d, p + 10) << 32));
                    if (granule >= 0) echantillons = granule;
                    break;
                }
            }
            return true;
        }

        private static readonly int[,] debitsMp3 =
        {
            // MPEG-1 layer III, then MPEG-2/2.5 layer III, in kbit/s.
            { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 },
            { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 },
        };

        private static void EnteteMp3(byte[] d, ref int frequence, ref int canaux, ref long echantillons)
        {
            int p = 0;
            if (Ascii(d, 0, "ID3") && d.Length > 10)
            {
                p = 10 + ((d[6] & 0x7f) << 21 | (d[7] & 0x7f) << 14 | (d[8] & 0x7f) << 7 | (d[9] & 0x7f));
                if ((d[5] & 0x10) != 0) p += 10;
            }
            for (; p + 4 <= d.Length; p++)
            {
                if (d[p] != 0xFF || (d[p + 1] & 0xE0) != 0xE0) continue;
                int version = (d[p + 1] >> 3) & 3;   // 3 = MPEG-1, 2 = MPEG-2, 0 = MPEG-2.5
                int couche = (d[p + 1] >> 1) & 3;    // 1 = layer III
                int indexDebit = d[p + 2] >> 4;
                int indexFrequence = (d[p + 2] >> 2) & 3;
                if (version == 1 || couche != 1 || indexDebit == 0 || indexDebit == 15 || indexFrequence == 3) continue;
                int[] frequences = { 44100, 48000, 32000 };
                frequence = frequences[indexFrequence] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
                canaux = (d[p + 3] >> 6) == 3 ? 1 : 2;
                int echantillonsParTrame = version == 3 ? 1152 : 576;
                int debit = debitsMp3[version == 3 ? 0 : 1, indexDebit] * 1000;
                // A Xing/Info header (VBR) gives the frame count.
                int decalage = p + 4 + (version == 3 ? (canaux == 1 ? 17 : 32) : (canaux == 1 ? 9 : 17));
                if ((Ascii(d, decalage, "Xing") || Ascii(d, decalage, "Info")) && decalage + 12 <= d.Length && (d[decalage + 7] & 1) != 0)
                {
                    long trames = (long)d[decalage + 8] << 24 | (long)d[decalage + 9] << 16 | (long)d[decalage + 10] << 8 | d[decalage + 11];
                    echantillons = trames * echantillonsParTrame;
                }
                else if (debit > 0)
                {
                    echantillons = (long)((double)(d.Length - p) * 8 / debit * frequence);
                }
                return;
            }
        }
    }

    public class AudioSource : global::UnityEngine.Behaviour
    {
        private global::UnityEngine.AudioClip clipCourant;
        private bool enLecture;
        private float position;        // seconds into the clip when playback last (re)started or stopped
        private float horlogeDepart;   // Time.time at that moment

        public AudioSource() { }

        public global::UnityEngine.AudioClip clip
        {
            get => clipCourant;
            set
            {
                if (!ReferenceEquals(value, clipCourant))
                {
                    enLecture = false;
                    position = 0f;
                }
                clipCourant = value;
            }
        }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        /// <summary>
        /// Volume and mute are only stored here because no sound is produced. In Unity they change
        /// what is heard.
        /// </summary>
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                MettreAJour();
                return enLecture;
            }
        }

        public float time
        {
            get
            {
                MettreAJour();
                return enLecture ? position + (Time.time - horlogeDepart) : position;
            }
            set
            {
                float duree = clipCourant != null ? clipCourant.length : 0f;
                position = Math.Max(0f, duree > 0f ? Math.Min(value, duree) : value);
                horlogeDepart = Time.time;
            }
        }

        // Play resumes a paused clip where it was; after Stop or the clip's end it starts at 0.
        public void Play()
        {
            if (clipCourant == null)
            {
                return;
            }
            if (enLecture)
            {
                position = 0f;
            }
            enLecture = true;
            horlogeDepart = Time.time;
        }

        public void Pause()
        {
            if (enLecture)
            {
                position = time;
                enLecture = false;
            }
        }

        public void UnPause()
        {
            if (!enLecture && clipCourant != null && position > 0f)
            {
                enLecture = true;
                horlogeDepart = Time.time;
            }
        }

        public void Stop()
        {
            enLecture = false;
            position = 0f;
        }

        private void MettreAJour()
        {
            if (!enLecture || clipCourant == null)
            {
                return;
            }
            float duree = clipCourant.length;
            float t = position + (Time.time - horlogeDepart);
            if (duree > 0f && t >= duree)
            {
                if (loop)
                {
                    position = t % duree;
                    horlogeDepart = Time.time;
                }
                else
                {
                    enLecture = false;
                    position = 0f;
                }
            }
        }
    }

    public static class ScreenCapture
    {
        // No renderer here: the capture is a blank (white) PNG the size of the screen. Unity always
        // writes PNG, whatever the extension; a relative path is taken from the current folder.
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);

        public static void CaptureScreenshot(string filename, int superSize)
        {
            int facteur = Math.Max(1, superSize);
            Texture2D image = new Texture2D(Math.Max(1, Screen.width) * facteur, Math.Max(1, Screen.height) * facteur);
            Color blanc = default;
            blanc.r = 1f; blanc.g = 1f; blanc.b = 1f; blanc.a = 1f;
            Color[] pixels = new Color[image.width * image.height];
            Array.Fill(pixels, blanc);
            image.SetPixels(pixels);
            try
            {
                File.WriteAllBytes(Path.GetFullPath(filename), image.EncodeToPNG());
            }
            catch (IOException e)
            {
                Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message);
            }
        }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : global::UnityEngine.Object
    {
        protected Texture() { }

        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : global::UnityEngine.Texture
    {
        // Row 0 is the bottom of the image, as in Unity.
        private Color[] pixels;

        protected Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipChain argument is ignored, so no mipmap levels are kept. Unity builds them when
        /// mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, global::UnityEngine.TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
        }

        public global::UnityEngine.TextureFormat format { get; private set; }

        /// <summary>
        /// Out-of-range coordinates are always clamped here. Unity clamps or repeats them according
        /// to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (width <= 0 || height <= 0) return default;
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + ")");
            }
            Color[] bloc = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(pixels, (y + j) * width + x, bloc, j * blockWidth, blockWidth);
            }
            return bloc;
        }

        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
            }
        }

        // Nothing to upload to a GPU.
        public void Apply() { }

        public bool Reinitialize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
            return true;
        }

        public bool Resize(int width, int height) => Reinitialize(width, height);

        // Decodes PNG or JPEG bytes into the pixel buffer; like Unity, an unreadable image leaves
        // an 8x8 texture and returns false.
        public bool LoadImage(byte[] data) => LoadImage(data, false);

        /// <summary>
        /// The markNonReadable argument is ignored, so the pixels stay readable. In Unity, true
        /// drops the CPU copy, and reading pixels afterwards fails.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            StbImageSharp.ImageResult image = null;
            if (data != null && data.Length > 0)
            {
                try
                {
                    image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                }
                catch (Exception)
                {
                    image = null;
                }
            }
            if (image == null)
            {
                Reinitialize(8, 8);
                return false;
            }
            format = image.SourceComp == StbImageSharp.ColorComponents.RedGreenBlueAlpha || image.SourceComp == StbImageSharp.ColorComponents.GreyAlpha
                ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            Reinitialize(image.Width, image.Height);
            byte[] rgba = image.Data;
            for (int y = 0; y < height; y++)
            {
                int ligneSource = (height - 1 - y) * width * 4;
                for (int x = 0; x < width; x++)
                {
                    int i = ligneSource + x * 4;
                    Color c;
                    c.r = rgba[i] / 255f;
                    c.g = rgba[i + 1] / 255f;
                    c.b = rgba[i + 2] / 255f;
                    c.a = rgba[i + 3] / 255f;
                    pixels[y * width + x] = c;
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using MemoryStream ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(OctetsRgba(), Math.Max(1, width), Math.Max(1, height), StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using MemoryStream ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(OctetsRgba(), Math.Max(1, width), Math.Max(1, height), StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, Math.Clamp(quality, 1, 100));
            return ms.ToArray();
        }

        // Top row first, as image files store it.
        private byte[] OctetsRgba()
        {
            int l = Math.Max(1, width), h = Math.Max(1, height);
            byte[] rgba = new byte[l * h * 4];
            for (int y = 0; y < height; y++)
            {
                int ligne = (height - 1 - y) * l * 4;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = ligne + x * 4;
                    rgba[i] = Octet(c.r);
                    rgba[i + 1] = Octet(c.g);
                    rgba[i + 2] = Octet(c.b);
                    rgba[i + 3] = Octet(c.a);
                }
            }
            return rgba;
        }

        private static byte Octet(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
    }
}

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { Direct = 2 }

    // No video decoding: the player keeps the state it is given.
    public class VideoPlayer : global::UnityEngine.Behaviour
    {
        public VideoPlayer() { }

        public global::UnityEngine.Video.VideoAudioOutputMode audioOutputMode { get; set; }

        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }

        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }

        public event global::UnityEngine.Video.VideoPlayer.ErrorEventHandler errorReceived;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Length is never assigned, so it stays 0. In Unity it is the duration of the loaded
        /// video.
        /// </summary>
        public double length { get; private set; }

        /// <summary>
        /// Time is only stored and does not advance while isPlaying is true. Unity's player
        /// advances it during playback.
        /// </summary>
        public double time { get; set; }

        public string url { get; set; }

        /// <summary>
        /// Prepare does nothing, and errorReceived is never raised, even when url is empty or names
        /// no file.
        /// </summary>
        public void Prepare() { }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public delegate void ErrorEventHandler(global::UnityEngine.Video.VideoPlayer source, string message);
    }
}
