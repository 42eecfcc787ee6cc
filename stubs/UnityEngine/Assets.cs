// Stand-in for Unity's assets and media: Resources from the folder beside the program, the .prefab JSON format, TextAsset, Sprite, Texture2D, audio, Animator, Animation and Camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        byte[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            // The format is ignored: every texture holds three bytes a pixel, so EncodeToPNG
            // writes RGB without alpha even for RGBA32, unlike Unity.
            pixels = new byte[this.width * this.height * 3];
        }
        /// <summary>The stand-in screen is blank, so the pixels read are black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { Array.Clear(pixels, 0, pixels.Length); }
        /// <summary>
        /// Compress and Apply do nothing here; in Unity they compress the texture and upload its
        /// pixels to the GPU.
        /// </summary>
        public void Compress(bool highQuality) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * 3, width * 3);
            }
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteInt(len, 0, data.Length);
            s.Write(len);
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(len, 0, (int)~crc);
            s.Write(len);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1, spatialBlend;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source played, in order.</summary>
        [NonSerialized] public readonly List<AudioClip> History = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop here, even when a non-looping clip has ended; in Unity
        /// it turns false at the clip's end.
        /// </summary>
        public void Play() { if (clip != null) { isPlaying = true; History.Add(clip); } }
        public void PlayOneShot(AudioClip c) { if (c != null) History.Add(c); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>An animation clip as the prefab gives it: its length and the method sent at its end.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public string message;
    }

    public class Animation : MonoBehaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        float elapsed = -1;
        public bool isPlaying { get { return elapsed >= 0; } }
        void OnEnable() { if (playAutomatically) Play(); }
        public bool Play() { elapsed = 0; return clip != null; }
        void Update()
        {
            if (elapsed < 0 || clip == null) return;
            elapsed += Time.deltaTime;
            if (elapsed < clip.length) return;
            elapsed = -1;
            if (!string.IsNullOrEmpty(clip.message)) gameObject.SendMessage(clip.message);
        }
    }

    /// <summary>An Animator whose states are entered by an int parameter; each state's clip may send a method at its end.</summary>
    public class Animator : MonoBehaviour
    {
        [Serializable]
        public class State
        {
            public string parameter;
            public int value;
            public AnimationClip clip;
        }
        public List<State> states;
        [NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        AnimationClip playing;
        float elapsed;

        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetInteger(string name, int value)
        {
            ints[name] = value;
            State state = states.FirstOrDefault(s => s.parameter == name && s.value == value);
            if (state != null) { playing = state.clip; elapsed = 0; }
        }
        /// <summary>
        /// ResetTrigger does nothing here; in Unity it clears the named trigger parameter.
        /// </summary>
        public void ResetTrigger(string name) { }
        void Update()
        {
            if (playing == null) return;
            elapsed += Time.deltaTime;
            if (elapsed < playing.length) return;
            string message = playing.message;
            playing = null;
            if (!string.IsNullOrEmpty(message)) gameObject.SendMessage(message);
        }
    }

    /// <summary>The camera sees the 1080 x 1920 screen as a canvas of 100 pixels a world unit, centred on the origin.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * 100f + Screen.width / 2f, p.y * 100f + Screen.height / 2f, p.z); }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera argument is ignored; Unity projects through the given camera.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Camera().WorldToScreenPoint(worldPoint); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".prefab", ".json", ".csv", ".txt", ".png", ".wav" };
        /// <summary>The Resources folder beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Root, path + ext);
                if (!File.Exists(file)) continue;
                Object asset = LoadFile(file, type);
                if (asset != null) return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                            .Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file);
            string key = file + "|" + (ext == ".png" && type == typeof(Texture2D) ? "tex" : "");
            if (cache.TryGetValue(key, out Object cached)) return type.IsInstanceOfType(cached) ? cached : null;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (ext == ".prefab") asset = PrefabLoader.Load(file, name);
            else if (ext == ".png")
            {
                byte[] b = File.ReadAllBytes(file);
                // Only the size is read from the PNG header, so the pixels stay black; Unity loads
                // the image itself.
                Texture2D tex = new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]) { name = name };
                asset = type == typeof(Texture2D) ? tex : new Sprite { name = name, texture = tex };
            }
            else if (ext == ".wav") asset = new AudioClip { name = name, length = (new FileInfo(file).Length - 44) / 88200f };
            else if (ext != "") asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
            if (asset == null) return null;
            cache[key] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>
    /// Reads a .prefab: one JSON object whose keys are node paths below the root ("" is the root) and whose
    /// values name the node's components with their field values, plus @tag and @active for the node.
    /// </summary>
    internal static class PrefabLoader
    {
        internal static GameObject Load(string file, string name)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            GameObject root = new GameObject(name, true);
            List<(Component, JsonElement)> fields = new List<(Component, JsonElement)>();
            foreach (JsonProperty node in doc.RootElement.EnumerateObject())
            {
                GameObject go = Node(root, node.Name);
                foreach (JsonProperty entry in node.Value.EnumerateObject())
                {
                    if (entry.Name == "@tag") go.tag = entry.Value.GetString();
                    else if (entry.Name == "@active") go.activeSelfValue = entry.Value.GetBoolean();
                    else
                    {
                        Type type = FindType(entry.Name) ?? throw new InvalidDataException(file + ": no component type " + entry.Name);
                        Component c = type == typeof(RectTransform) || type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponentSilently(type);
                        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                            if (go.GetComponent(req.m_Type0) == null) go.AddComponentSilently(req.m_Type0);
                        fields.Add((c, entry.Value));
                    }
                }
            }
            foreach (Transform t in root.transform.SelfAndDescendants())
                foreach (Component c in t.gameObject.components) if (!(c is Transform)) Cloner.FillSerializedDefaults(c);
            foreach (var (component, values) in fields) Assign(component, values, root);
            return root;
        }

        static GameObject Node(GameObject root, string path)
        {
            if (path == "") return root;
            Transform current = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, true).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current.gameObject;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return types[name] = t;
        }

        static void Assign(object target, JsonElement values, GameObject root)
        {
            foreach (JsonProperty p in values.EnumerateObject())
            {
                MemberInfo member = FindMember(target.GetType(), p.Name) ?? throw new InvalidDataException(target.GetType().Name + " has no member " + p.Name);
                if (member is FieldInfo f) f.SetValue(target, Convert(p.Value, f.FieldType, root));
                else if (member is PropertyInfo prop) prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                               ?? t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            return null;
        }

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(float)) return v.GetSingle();
            if (type == typeof(double)) return v.GetDouble();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Quaternion))
            {
                float[] n = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                float At(int i, float d) { return i < n.Length ? n[i] : d; }
                if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (type == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (type == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
                return new Color(At(0, 1), At(1, 1), At(2, 1), At(3, 1));
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v.ValueKind == JsonValueKind.Object)
                {
                    object asset = Activator.CreateInstance(type, true);
                    Assign(asset, v, root);
                    return asset;
                }
                string path = v.GetString();
                if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D)) return Resources.Load(path, type);
                GameObject node = path == "" ? root : root.transform.Find(path)?.gameObject ?? throw new InvalidDataException("no node " + path + " in " + root.name);
                if (type == typeof(GameObject)) return node;
                if (typeof(Transform).IsAssignableFrom(type)) return node.transform;
                return node.GetComponent(type) ?? throw new InvalidDataException("no " + type.Name + " on " + path + " in " + root.name);
            }
            if (type.IsArray || type.IsGenericType)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, element, root));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object instance = Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(instance);
            Assign(instance, v, root);
            return instance;
        }
    }
}
