// Stand-in for the Unity engine (UnityEngine core module): objects, components, the transform
// tree and the MonoBehaviour messages, driven by the frame loop in StandIn.cs. Not Unity itself:
// nothing is drawn, and only the members the game calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyQueued;
        [NonSerialized] string objName = string.Empty;

        public virtual string name { get { return objName; } set { objName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (!IsNull(obj)) StandIn.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return Cloner.Clone(go) as T;
            if (original is Component c)
            {
                GameObject clone = Cloner.Clone(c.gameObject);
                int index = c.gameObject.components.IndexOf(c);
                return clone.components[index] as T;
            }
            T copy = (T)original.MemberwiseClone();
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponentInChildren(Type t) { return go.FindInChildren(t); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        /// <summary>
        /// This walk checks every ancestor, inactive ones included. Unity's GetComponentInParent
        /// skips components on inactive GameObjects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy) mb.Message(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }

        internal object Message(string method, params object[] args)
        {
            MethodInfo m = StandIn.FindMessage(GetType(), method, args.Length);
            if (m == null) return null;
            try { return m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        bool active = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            StandIn.objects.Add(this);
            tr = new Transform();
            Attach(tr);
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

        /// <summary>A prefab held by an asset bundle: outside the scene, never updated.</summary>
        internal static GameObject Asset(string name)
        {
            var g = new GameObject(name) { isAsset = true };
            StandIn.objects.Remove(g);
            return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (activeInHierarchy && !isAsset) StandIn.WakeTree(this);
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform rt0) return rt0;
                var rt = new RectTransform();
                rt.TakeOver(tr);
                components[components.IndexOf(tr)] = rt;
                rt.go = this;
                tr = rt;
                return rt;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !isAsset) StandIn.Awake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            foreach (var c in AllInTree()) if (c is T t) return t;
            return default(T);
        }
        internal Component FindInChildren(Type type)
        {
            foreach (var c in AllInTree()) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return AllInTree().OfType<T>().ToArray(); }

        /// <summary>
        /// The walk yields components on inactive children too, so GetComponentInChildren and
        /// GetComponentsInChildren here also return them. In Unity both skip inactive GameObjects
        /// unless asked to include them.
        /// </summary>
        internal IEnumerable<Component> AllInTree()
        {
            foreach (var c in components.ToArray()) if (!c.destroyed) yield return c;
            foreach (var child in tr.children.ToArray())
                foreach (var c in child.gameObject.AllInTree()) yield return c;
        }

        /// <summary>
        /// In this stub a message that no component receives passes silently. Unity's SendMessage
        /// logs an error by default when nothing picks the message up.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (StandIn.FindMessage(mb.GetType(), methodName, 1) != null) mb.Message(methodName, value);
                    else mb.Message(methodName);
                }
        }

        /// <summary>
        /// Any tag is accepted: a tag that is not defined gives null in this stub. Unity throws in
        /// that case.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in StandIn.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        /// <summary>
        /// The name is compared whole. Unity's GameObject.Find treats a name with '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in StandIn.objects) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTr;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This gives and sets the local rotation and ignores the parents. Unity's eulerAngles is
        /// the rotation in world space.
        /// </summary>
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

        public Transform parent { get { return parentTr; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetAsLastSibling() { if (parentTr != null) { parentTr.children.Remove(this); parentTr.children.Add(this); } }

        /// <summary>World position: the parents' positions added up (no rotation or scale).</summary>
        public Vector3 position
        {
            get { return parentTr == null ? localPosition : parentTr.position + localPosition; }
            set { localPosition = parentTr == null ? value : value - parentTr.position; }
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this);
            parentTr = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (!wasActive && gameObject.activeInHierarchy) StandIn.WakeTree(gameObject);
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in cur.children) if (!c.destroyed && c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal virtual void CopyFrom(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            localRotation = src.localRotation;
        }

        internal void TakeOver(Transform old)
        {
            CopyFrom(old);
            parentTr = old.parentTr;
            children = old.children;
            foreach (var c in children) c.parentTr = this;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOf(old)] = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = new Vector2(max.x - value.x, max.y - value.y);
                anchoredPosition = new Vector2(value.x + sizeDelta.x * pivot.x, value.y + sizeDelta.y * pivot.y);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = new Vector2(value.x - min.x, value.y - min.y);
                anchoredPosition = new Vector2(min.x + sizeDelta.x * pivot.x, min.y + sizeDelta.y * pivot.y);
            }
        }
        /// <summary>Size: sizeDelta plus the anchors' share of the parent rect (the screen at the root).</summary>
        public Rect rect
        {
            get
            {
                Vector2 parentSize = parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : new Vector2(Screen.width, Screen.height);
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentSize.x;
                float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentSize.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
            }
        }
    }

    public static class RectTransformUtility
    {
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            var rt = child as RectTransform;
            Rect r = rt != null ? rt.rect : new Rect(0, 0, 0, 0);
            Vector3 offset = child.position - root.position;
            Vector3 min = new Vector3(offset.x + r.xMin, offset.y + r.yMin, 0);
            Vector3 max = new Vector3(offset.x + r.xMax, offset.y + r.yMax, 0);
            var b = new Bounds((min + max) * 0.5f, max - min);
            return b;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : Camera.ScreenToCentred(screenPoint);
            Vector3 local = world - rect.position;
            Rect r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldedFrame;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) { StandIn.Write("Log", message); }
        public static void LogWarning(object message) { StandIn.Write("Warning", message); }
        public static void LogError(object message) { StandIn.Write("Error", message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { StandIn.Write("Exception", e); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { None = 0, Escape = 27, Home = 278 }

    /// <summary>Paths beside the program; platform, version, persistent data folder and reachability are set by the host or a test.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// This is fixed to false here. Unity answers true when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string version { get; set; } = "1.0.0";
        public static string identifier { get; } = "com.zworld.client";
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        static string persistent;
        public static string persistentDataPath
        {
            get { return persistent ?? (persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zworld-persistent")); }
            set { persistent = value; PlayerPrefs.Reload(); }
        }
        public static int targetFrameRate { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() { StandIn.Quit(); }
        /// <summary>
        /// Nothing is opened; the URL is only logged and recorded. Unity hands the URL to the
        /// system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); StandIn.OpenedUrls.Add(url); }
    }

    public static class Time
    {
        internal static float scaledTime, delta, unscaledDelta, realTime;
        public static float time { get { return scaledTime; } }
        public static float deltaTime { get { return delta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float realtimeSinceStartup { get { return realTime; } }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1334;
        public static int height { get; set; } = 750;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    /// <summary>Kept in a file in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(FilePath))
                    foreach (var line in System.IO.File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        static void Save()
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        }
        public static int GetInt(string key) { int v; return Values.TryGetValue(key, out var s) && int.TryParse(s, out v) ? v : 0; }
        /// <summary>
        /// Each set writes the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static string GetString(string key) { return Values.TryGetValue(key, out var s) ? s : string.Empty; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }
    }

    /// <summary>Resources folder beside the program; a text file loads as a TextAsset.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var ext in new[] { ".txt", ".json", ".bytes", "" })
            {
                string f = System.IO.Path.Combine(dir, path + ext);
                if (System.IO.File.Exists(f)) return new TextAsset(System.IO.File.ReadAllText(f)) { name = System.IO.Path.GetFileName(path) };
            }
            return null;
        }
        /// <summary>
        /// Nothing is freed here: the operation returned is already done. Unity unloads
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
        /// <summary>
        /// An unknown name is added as a new layer and its index is returned. Unity returns -1 for
        /// a layer name that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            names.Add(layerName);
            return names.Count - 1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] ?? string.Empty : string.Empty; }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>
        /// NextDouble never reaches 1. Unity's Random.value can return 1, as its range is
        /// inclusive.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    /// <summary>No keyboard: a key counts as pressed only in the frame a test presses it.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    /// <summary>Nothing is drawn: a button answers true when the host or a test queued a click on its text.</summary>
    public static class GUI
    {
        internal static readonly List<string> clicks = new List<string>();
        public static bool Button(Rect position, string text) { return clicks.Remove(text); }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are not loaded here; the host builds the scene's objects.</summary>
    public static class SceneManager { }
}
