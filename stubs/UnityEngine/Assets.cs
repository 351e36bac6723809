// Stand-in for Unity's assets and engine components (UnityEngine core, audio, particle, physics 2D
// and asset bundle modules). Nothing is drawn or heard: each keeps the state the game sets and reads.
//
// Asset bundle format of this stand-in: a UTF-8 text file, one asset a line.
//   name                       an asset (a texture, clip, shader... of the requested type)
//   name: Component, Component a prefab with these components (types found by their class name)
//   name/child: Component      a child object of the prefab "name"
//   # ...                      a comment
// In the manifest bundle each line is `bundle/path.unity3d: dependency, dependency`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        /// <summary>
        /// ReadPixels and Apply do nothing here, where Unity copies pixels from the active render
        /// target and uploads them; the texture keeps its size and holds no pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>Reads the size from a PNG header (placeholder art is blank PNG); other data keeps the size.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            // A JPEG takes its size from the first SOF0 or SOF2 marker, height then width, two
            // bytes each. Unlike Unity, no pixels are decoded for either format.
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 8 < data.Length; i++)
                    if (data[i] == 0xFF && (data[i + 1] == 0xC0 || data[i + 1] == 0xC2))
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture.name }; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always answers a new shader with the name asked for, where Unity gives null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Font : Object { }
    public class AudioClip : Object
    {
        public float length { get; set; } = 1;
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public class Camera : Behaviour
    {
        internal static Vector3 ScreenToCentred(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        /// <summary>Plain 2D map: the screen centre is the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = ScreenToCentred(position);
            return new Vector3(c.x + transform.position.x, c.y + transform.position.y, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x - transform.position.x + Screen.width / 2f, position.y - transform.position.y + Screen.height / 2f, position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        public bool playOnAwake { get; set; } = true;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float time { get; set; }
        /// <summary>
        /// Playing is judged from Time.time against clip.length, and time is never advanced by
        /// playback as Unity's is.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
        public static readonly List<AudioClip> PlayedAtPoint = new List<AudioClip>();
        /// <summary>
        /// No temporary GameObject is made as Unity does; the clip is only logged and kept in
        /// PlayedAtPoint.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("PlayClipAtPoint " + clip.name); PlayedAtPoint.Add(clip); }
    }

    public class ParticleSystem : Component
    {
        float size = 1, sizeMin = 1;
        [NonSerialized] readonly float started = Time.time;
        public float duration = 5;
        public float simulatedTime { get; private set; }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMin { get; set; }
        }
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startSize
            {
                get { return new MinMaxCurve { constant = ps.size, constantMin = ps.sizeMin }; }
                set { ps.size = value.constant; ps.sizeMin = value.constantMin; }
            }
        }
        public MainModule main { get { return new MainModule(this); } }
        public void Simulate(float t) { simulatedTime = t; }
        /// <summary>Plays from its creation for `duration` seconds.</summary>
        public bool IsAlive() { return Time.time - started < duration; }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public int sortingOrder { get; set; }
    }

    public class PolygonCollider2D : Behaviour
    {
        public Vector2[] points = new Vector2[0];
        /// <summary>
        /// Only the transform's position is applied, so rotation and scale are ignored, unlike
        /// Unity; the test counts even-odd ray crossings of the polygon's edges.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector2 p = point - (Vector2)transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    public class AssetBundle : Object
    {
        readonly List<string> lines;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public bool unloaded { get; private set; }

        internal AssetBundle(string text, string name)
        {
            this.name = name;
            lines = text.Replace("\r", "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
        }

        static string Key(string line) { int i = line.IndexOf(':'); return (i < 0 ? line : line.Substring(0, i)).Trim(); }
        static string[] Values(string line)
        {
            int i = line.IndexOf(':');
            return i < 0 ? new string[0] : line.Substring(i + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }
        static string Short(string path) { return Path.GetFileNameWithoutExtension(path).ToLowerInvariant(); }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded) return null;
            if (type == typeof(AssetBundleManifest))
                return new AssetBundleManifest(lines.ToDictionary(Key, Values)) { name = "AssetBundleManifest" };
            // Unlike Unity's case-insensitive match on name or path, an exact top-level key wins,
            // then any exact key, then a case-insensitive file-name match, so "icon" finds
            // "UI/Icon.png".
            string line = lines.FirstOrDefault(l => Key(l) == name && !Key(l).Contains("/"))
                ?? lines.FirstOrDefault(l => Key(l) == name)
                ?? lines.FirstOrDefault(l => Short(Key(l)) == Short(name));
            if (line == null) return null;
            string key = Key(line) + "|" + type.Name;
            if (loaded.TryGetValue(key, out var cached)) return cached;
            Object obj;
            if (type == typeof(GameObject) || type == typeof(Object) && Values(line).Length > 0) obj = Prefab(Key(line));
            else if (type == typeof(Texture2D)) obj = new Texture2D(100, 100);
            else if (type == typeof(Sprite)) obj = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Object)) obj = new TextAsset(line);
            else if (typeof(Component).IsAssignableFrom(type)) obj = Prefab(Key(line)).GetComponent(type);
            else obj = (Object)Activator.CreateInstance(type, true);
            if (obj == null) return null;
            if (!(obj is GameObject)) obj.name = Path.GetFileNameWithoutExtension(Key(line));
            loaded[key] = obj;
            return obj;
        }

        GameObject Prefab(string key)
        {
            var root = Build(key, Path.GetFileNameWithoutExtension(key), null);
            foreach (var l in lines.Where(l => Key(l).StartsWith(key + "/")))
            {
                Transform parent = root.transform;
                string[] parts = Key(l).Substring(key.Length + 1).Split('/');
                for (int i = 0; i < parts.Length; i++)
                {
                    Transform next = parent.Find(parts[i]);
                    if (next == null) next = Build(i == parts.Length - 1 ? Key(l) : null, parts[i], parent).transform;
                    parent = next;
                }
            }
            return root;
        }

        GameObject Build(string line, string name, Transform parent)
        {
            var go = GameObject.Asset(name);
            if (parent != null) go.transform.SetParent(parent, false);
            string full = line == null ? null : lines.First(l => Key(l) == line);
            if (full != null)
                foreach (var typeName in Values(full))
                {
                    Type t = FindType(typeName);
                    if (t == null) { Debug.LogError("AssetBundle: unknown component " + typeName); continue; }
                    go.AddComponent(t);
                }
            return go;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
            return types[name] = t;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) o.destroyed = true;
            loaded.Clear();
        }

        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            if (data == null || Array.IndexOf(data, (byte)0) >= 0) return null;  // not a bundle: a damaged file
            return new AssetBundle(System.Text.Encoding.UTF8.GetString(data), name);
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> deps;
        internal AssetBundleManifest(Dictionary<string, string[]> deps) { this.deps = deps; }
        public string[] GetAllAssetBundles() { return deps.Keys.ToArray(); }
        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            void Walk(string n)
            {
                if (n == null || !deps.TryGetValue(n, out var ds)) return;
                foreach (var d in ds) if (!result.Contains(d)) { result.Add(d); Walk(d); }
            }
            Walk(assetBundleName);
            return result.ToArray();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        /// <summary>
        /// The asset is loaded at once, so the request holds its result before any frame passes,
        /// unlike Unity's background load.
        /// </summary>
        internal AssetBundleRequest(Object asset) { this.asset = asset; }
        public Object asset { get; private set; }
    }
}
