// Stand-in for Unity's assets and media: Texture2D, Sprite, AudioClip, AudioSource, AudioListener,
// Camera, Renderer, Material, Animator, Animation, GUI, Resources and AssetBundle. Nothing is drawn
// or heard: a clip plays for its length, the screen reads blank, prefabs are small JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        /// <summary>Reads the screen, which is blank: nothing is drawn.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>Takes the image's size from its PNG or JPEG header.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize(data, out w, out h)) return false;
            width = w; height = h;
            return true;
        }
        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int i = 2; i + 9 < d.Length;)
                {
                    if (d[i] != 0xFF) return false;
                    int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) { h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8]; return true; }
                    i += 2 + len;
                }
            }
            return false;
        }
        /// <summary>A blank (black) image of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 3], 0, width * 3); }
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8]; BigEndian(head, 0, data.Length);
            var t = System.Text.Encoding.ASCII.GetBytes(type); Array.Copy(t, 0, head, 4, 4);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in t.Concat(data)) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            var c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c, 0, 4);
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture.name };
        }
    }

    public enum AudioType { UNKNOWN, WAV, MPEG, OGGVORBIS }
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public sealed class AudioClip : Object
    {
        public float length;
        /// <summary>
        /// Always Loaded here; in Unity a clip's data can still be loading, unloaded or failed.
        /// </summary>
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        /// <summary>A clip whose length comes from WAV bytes (data size over byte rate).</summary>
        internal static AudioClip FromWav(byte[] d, string name)
        {
            if (d == null || d.Length < 44 || d[0] != 'R' || d[1] != 'I' || d[2] != 'F' || d[3] != 'F') return null;
            int byteRate = 0, at = 12;
            while (at + 8 <= d.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, at, 4);
                int size = BitConverter.ToInt32(d, at + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(d, at + 12);
                if (id == "data") return new AudioClip { name = name, length = byteRate > 0 ? Math.Min(size, d.Length - at - 8) / (float)byteRate : 0 };
                at += 8 + size + (size & 1);
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        /// <summary>
        /// A plain field that playback never updates; in Unity, timeSamples follows the play
        /// position.
        /// </summary>
        public int timeSamples;
        float startedAt = -1;
        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); }
        }
        public float time { get { return isPlaying ? (Time.time - startedAt) % Math.Max(clip.length, 1e-6f) : 0; } }
        public void Play() { startedAt = clip != null ? Time.time : -1; }
        public void Stop() { startedAt = -1; }
    }

    public sealed class AudioListener : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always a perspective mapping: z is the distance along the camera's forward axis, so
            // the screen centre at z 10 maps to position plus rotation times (0, 0, 10); Unity
            // maps orthographic cameras differently.
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = Screen.width / (float)Screen.height;
            float x = (p.x / Screen.width * 2 - 1) * tan * aspect * p.z, y = (p.y / Screen.height * 2 - 1) * tan * p.z;
            return transform.position + transform.rotation * new Vector3(x, y, p.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
    }

    /// <summary>Holds its parameters; its current state is the one last given to Play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (var ch in name) { h ^= ch; h *= 16777619; }
            return (int)h;
        }
        public void Play(string stateName) { Play(stateName, -1); }
        /// <summary>
        /// The layer argument is ignored and one state is kept for all layers, while Unity's
        /// Animator keeps a state per layer.
        /// </summary>
        public void Play(string stateName, int layer) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + state), shortNameHash = StringToHash(state) };
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        /// <summary>
        /// The trigger stays true until it is overwritten; in Unity a trigger resets once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from then on, whereas Unity's Animation stops playing when its clip
        /// ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    /// <summary>Immediate-mode GUI: a button is pressed when the host's tap of this frame falls in it.</summary>
    public static class GUI
    {
        public static int depth;
        public static bool Button(Rect rect, string text) { return Button(rect, text, null); }
        public static bool Button(Rect rect, string text, GUIStyle style) { return Input.guiTap.HasValue && rect.Contains(Input.guiTap.Value); }
        public static void Label(Rect rect, string text, GUIStyle style) { }
        public static void DrawTexture(Rect rect, Texture image) { }
    }

    /// <summary>Resources/&lt;name&gt;.json under dataPath: a prefab written as JSON.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            // The type does not choose the asset, and each call builds a new GameObject; Unity
            // returns the one loaded asset of that type. Load<T> gives null for any T that a
            // GameObject is not.
            var file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file))) return Prefabs.Read(doc.RootElement);
        }
        /// <summary>
        /// Done on return; Unity's unload finishes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }

    /// <summary>A bundle file: {"prefabs": [prefab, ...]}, each prefab as Resources writes it.</summary>
    public sealed class AssetBundle : Object
    {
        internal readonly List<GameObject> prefabs = new List<GameObject>();
        internal static AssetBundle FromBytes(byte[] data)
        {
            try
            {
                using (var doc = JsonDocument.Parse(data))
                {
                    var b = new AssetBundle();
                    foreach (var p in doc.RootElement.GetProperty("prefabs").EnumerateArray()) b.prefabs.Add(Prefabs.Read(p));
                    return b;
                }
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException) { return null; }
        }
        public Object LoadAsset(string name) { return prefabs.FirstOrDefault(p => string.Equals(p.name, name, StringComparison.OrdinalIgnoreCase)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }
        /// <summary>
        /// The argument is ignored, so objects already loaded from the bundle stay; Unity destroys
        /// them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    /// <summary>{"name": ..., "components": [{"type": ..., "fields": {...}}], "children": [...]}: an asset, outside any scene.</summary>
    internal static class Prefabs
    {
        internal static GameObject Read(JsonElement e)
        {
            var g = GameObject.Asset(e.TryGetProperty("name", out var n) ? n.GetString() : "");
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(c.GetProperty("type").GetString())).FirstOrDefault(t => t != null);
                    if (type == null) continue;
                    var comp = g.AddComponent(type);
                    if (c.TryGetProperty("fields", out var f)) Serialization.Overwrite(f, comp);
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Read(c).transform.SetParent(g.transform, false);
            return g;
        }
    }
}

namespace UnityEngine
{
    /// <summary>A device microphone: its clip fills from the moment it starts.</summary>
    public static class Microphone
    {
        static float startedAt = -1;
        static int frequency;
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            startedAt = Time.realtimeSinceStartup; Microphone.frequency = frequency;
            return new AudioClip { name = "Microphone", length = lengthSec };
        }
        /// <summary>
        /// The position grows without limit: at 44100 Hz, half a second after Start gives 1 + 22050
        /// = 22051, past lengthSec * frequency if it runs long, while Unity's stays within the clip
        /// and wraps when looping.
        /// </summary>
        public static int GetPosition(string deviceName) { return startedAt < 0 ? 0 : 1 + (int)((Time.realtimeSinceStartup - startedAt) * frequency); }
    }
}
