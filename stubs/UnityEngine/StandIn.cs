// Stand-in for Unity's player loop. Not Unity API: StandIn is the entry through which the host and
// the tests drive frames (Awake, Start, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys),
// press keys, click GUI buttons, move the clock and reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastReal, skipped;

        /// <summary>Called once a frame after Update (DOTween's stand-in hangs on it).</summary>
        public static event Action FrameUpdate;
        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>URLs given to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Every line logged through Debug, for the host to show and tests to read.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static bool Echo = true;

        internal static void Write(string kind, object message)
        {
            string line = "[" + kind + "] " + message;
            lock (Logs) Logs.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>Moves the clock on without waiting (real and game time alike).</summary>
        public static void Skip(float seconds) { skipped += seconds; }
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
        public static void ClickGUI(string buttonText) { GUI.clicks.Add(buttonText); }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds + skipped;
            float real = (float)(now - lastReal);
            lastReal = now;
            Time.realTime = (float)now;
            Time.unscaledDelta = real;
            // Delta is not clamped, so Skip(10) gives a deltaTime of 10. Unity caps deltaTime at
            // Time.maximumDeltaTime.
            Time.delta = real * Time.timeScale;
            Time.scaledTime += Time.delta;
            Time.frameCount++;

            var live = Behaviours();
            foreach (var mb in live)
                if (!mb.started && Runs(mb)) { mb.started = true; mb.Message("Start"); }
            foreach (var mb in live) if (mb.started && Runs(mb)) mb.Message("Update");
            FrameUpdate?.Invoke();
            StepCoroutines(false);
            foreach (var mb in live) if (mb.started && Runs(mb)) mb.Message("LateUpdate");
            // OnGUI is sent once a frame. Unity can call it several times a frame, once for each
            // GUI event such as layout and repaint.
            foreach (var mb in live) if (mb.started && Runs(mb)) mb.Message("OnGUI");
            GUI.clicks.Clear();
            StepCoroutines(true);
            FlushDestroys();
            Input.pressed.Clear();
        }

        /// <summary>Runs frames until the condition holds or the time is up; true if it holds.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.Elapsed.TotalSeconds > timeoutSeconds || QuitRequested) return condition();
                Frame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>Destroys every object and clears all engine state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) QueueDestroy(g);
            FlushDestroys();
            objects.Clear();
            coroutines.Clear();
            QuitRequested = false;
            OpenedUrls.Clear();
            Input.pressed.Clear();
            GUI.clicks.Clear();
            Time.timeScale = 1;
            lock (Logs) Logs.Clear();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToArray())
                if (!g.destroyed)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            mb.Message("Awake");
            if (mb.enabled) mb.Message("OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (var c in go.AllInTree().ToArray())
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awake(mb);
        }

        internal static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (messages.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            messages[key] = m;
            return m;
        }

        public static void Quit()
        {
            QuitRequested = true;
            foreach (var mb in Behaviours()) mb.Message("OnApplicationQuit");
        }

        /// <summary>Sends OnApplicationPause(paused) as the device would.</summary>
        public static void Pause(bool paused)
        {
            foreach (var mb in Behaviours()) mb.Message("OnApplicationPause", paused);
        }

        #region destroy
        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyQueued) return;
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) mb.Message("OnDisable");
                mb.Message("OnDestroy");
            }
            c.destroyed = true;
            coroutines.RemoveAll(co => ReferenceEquals(co.owner, c));
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || co.owner.gameObject.destroyed) { coroutines.Remove(co); continue; }
                // A coroutine on an inactive GameObject is only paused and resumes once the object
                // is active again. Unity stops the coroutines when the GameObject is deactivated.
                if (!co.owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, endOfFrame)) Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return co.yieldedFrame < Time.frameCount;
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.yieldedFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                return;
            }
            co.done = true;
        }
        #endregion
    }

    /// <summary>Instantiate: copies a GameObject tree with what Unity would serialize, references into the tree pointing into the copy.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(original, null, map, pairs);
            copy.name = original.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            StandIn.WakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) dst.SetActive(false);
            if (src.transform is RectTransform) dst.AddComponent<RectTransform>();
            dst.transform.CopyFrom(src.transform);
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null) { dst.transform.parentTr = parent; parent.children.Add(dst.transform); }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = dst;
                dst.components.Add(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Cloner).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    // Every UnityEvent in the copy starts empty. Unity's Instantiate copies the
                    // event's persistent listeners.
                    if (v is Events.UnityEventBase) v = Activator.CreateInstance(v.GetType(), true);
                    else if (v is Delegate) v = null;
                    else if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    else if (v is IList list && !(v is Array) && v.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var m) ? m : item);
                        v = copy;
                    }
                    f.SetValue(dst, v);
                }
            }
        }

        /// <summary>
        /// Only built-in kinds pass this check, so fields holding a user-defined class or struct
        /// are left at their default in the copy. Unity also copies fields whose type is marked
        /// [Serializable].
        /// </summary>
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.Namespace == "UnityEngine" && t.IsValueType;
        }
    }
}
