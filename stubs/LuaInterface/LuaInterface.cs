// Replacement for tolua's C# side (namespace LuaInterface), written from the game's calls, over a
// real Lua 5.4 state from the KeraLua package. C# objects go to Lua as full userdata and come back
// as the same object; a class registered with BeginClass is reachable from Lua by its full type
// name, its base class's table behind it. C# errors and failed argument checks come back to Lua as
// Lua errors (raised by a small Lua trampoline, never by a long jump across C# frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    public enum LuaGCOptions { LUA_GCSTOP = 0, LUA_GCRESTART = 1, LUA_GCCOLLECT = 2, LUA_GCCOUNT = 3 }
    public enum EventOp { None = 0, Add = 1, Sub = 2 }

    public class EventObject
    {
        public EventOp op = EventOp.None;
        public LuaFunction func = null;
        public string type = string.Empty;
        public EventObject(string t) { type = t; }
        public override string ToString() { return "event:" + type; }
    }

    public class LuaState : IDisposable
    {
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        internal readonly Lua L;
        readonly List<string> searchPaths = new List<string>();
        readonly List<KeraLua.LuaFunction> keepAlive = new List<KeraLua.LuaFunction>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<IntPtr, LuaBaseRef> refs = new Dictionary<IntPtr, LuaBaseRef>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceComparer.Instance);
        int nextId = 1, markerRef, wrapRef, boxRef, plainMetaRef;
        int classRef;
        readonly KeraLua.LuaFunction gcFunction;

        public LuaState()
        {
            // This is Lua 5.4 rather than the LuaJIT under tolua: the globals setfenv, unpack and
            // module and the bit library are missing. Float results also print with a decimal
            // point here, so 6/2 gives 3.0.
            L = new Lua(true);
            states[L.Handle] = this;
            gcFunction = OnGC;
            L.DoString(@"local marker = {}
                local function check(first, ...)
                  if first == marker then error(select(1, ...), 2) end
                  return first, ...
                end
                return marker, function(f) return function(...) return check(f(...)) end end");
            wrapRef = L.Ref(LuaRegistry.Index);
            markerRef = L.Ref(LuaRegistry.Index);
            L.NewTable();
            L.NewTable();
            L.PushString("v");
            L.SetField(-2, "__mode");
            L.SetMetaTable(-2);
            boxRef = L.Ref(LuaRegistry.Index);
            L.NewTable();
            L.PushCFunction(gcFunction);
            L.SetField(-2, "__gc");
            PushCFunction(ToLua.op_ToString);
            L.SetField(-2, "__tostring");
            plainMetaRef = L.Ref(LuaRegistry.Index);
        }

        internal static LuaState Get(IntPtr ptr)
        {
            if (states.TryGetValue(ptr, out var s)) return s;
            var l = Lua.FromIntPtr(ptr);
            return states[l.MainThread.Handle];
        }

        /// <summary>
        /// Does nothing here. tolua's Start also loads its own Lua library scripts, so anything Lua
        /// code expects from them is absent.
        /// </summary>
        public void Start() { }

        public void AddSearchPath(string fullPath)
        {
            // There is no check for a rooted path; tolua throws on a relative one. Here a relative
            // path goes into package.path as given.
            fullPath = fullPath.TrimEnd('/', '\\');
            if (searchPaths.Contains(fullPath)) return;
            searchPaths.Add(fullPath);
            L.GetGlobal("package");
            L.PushString(string.Join(";", searchPaths.Select(p => p + "/?.lua")) + ";" + "./?.lua");
            L.SetField(-2, "path");
            L.Pop(1);
        }

        public void DoFile(string fileName)
        {
            string path = fileName;
            if (!File.Exists(path))
            {
                string name = fileName.EndsWith(".lua") ? fileName : fileName + ".lua";
                path = searchPaths.Select(p => Path.Combine(p, name)).FirstOrDefault(File.Exists);
                if (path == null) throw new LuaException("cannot open " + fileName);
            }
            DoString(File.ReadAllText(path), "@" + path);
        }

        public object[] DoString(string chunk, string chunkName = "LuaState.cs")
        {
            int top = L.GetTop();
            if (L.LoadString(chunk, chunkName) != LuaStatus.OK)
            {
                string err = L.ToString(-1);
                L.SetTop(top);
                throw new LuaException(err);
            }
            return PCall(top, 0);
        }

        public T DoString<T>(string chunk, string chunkName = "LuaState.cs")
        {
            object[] r = DoString(chunk, chunkName);
            return r.Length > 0 ? (T)ToLua.Convert(r[0], typeof(T)) : default(T);
        }

        /// <summary>The function at a dotted global path ("Network.OnSocket"), or null.</summary>
        public LuaFunction GetFunction(string funcName, bool beLogMiss = true)
        {
            // beLogMiss is ignored: a missing function gives null without the log line tolua
            // writes.
            PushPath(funcName);
            var f = L.Type(-1) == LuaType.Function ? (LuaFunction)Reference(-1) : null;
            L.Pop(1);
            return f;
        }

        public LuaTable GetTable(string tableName)
        {
            PushPath(tableName);
            var t = L.Type(-1) == LuaType.Table ? (LuaTable)Reference(-1) : null;
            L.Pop(1);
            return t;
        }

        void PushPath(string path)
        {
            string[] parts = path.Split('.');
            L.GetGlobal(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                if (L.Type(-1) != LuaType.Table) { L.Pop(1); L.PushNil(); return; }
                L.GetField(-1, parts[i]);
                L.Remove(-2);
            }
        }

        public int LuaGC(LuaGCOptions what, int data = 0) { return L.GarbageCollector((LuaGC)(int)what, data); }

        #region class registration
        public int BeginClass(Type t, Type baseType, string name = null)
        {
            L.NewTable();
            int cls = L.GetTop();
            L.PushCopy(cls);
            L.SetField(cls, "__index");
            L.PushString(t.FullName);
            L.SetField(cls, "__name");
            L.PushCFunction(gcFunction);
            L.SetField(cls, "__gc");
            if (baseType != null && classRefs.TryGetValue(baseType, out int baseRef))
            {
                L.NewTable();
                L.RawGetInteger(LuaRegistry.Index, baseRef);
                L.SetField(-2, "__index");
                L.SetMetaTable(cls);
            }
            // reachable by the full type name: LuaFramework.SDKManager
            string[] parts = (name ?? t.FullName).Split('.');
            L.PushGlobalTable();
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (L.GetField(-1, parts[i]) != LuaType.Table)
                {
                    L.Pop(1);
                    L.NewTable();
                    L.PushCopy(-1);
                    L.SetField(-3, parts[i]);
                }
                L.Remove(-2);
            }
            L.PushCopy(cls);
            L.SetField(-2, parts[parts.Length - 1]);
            L.Pop(1);
            classRef = L.Ref(LuaRegistry.Index);
            classRefs[t] = classRef;
            return classRef;
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            L.RawGetInteger(LuaRegistry.Index, classRef);
            PushCFunction(func);
            L.SetField(-2, name);
            L.Pop(1);
        }

        public void EndClass() { }

        /// <summary>Pushes a C# function wrapped so that an error it reports is raised in Lua.</summary>
        internal void PushCFunction(LuaCSFunction func)
        {
            KeraLua.LuaFunction f = p => func(p);
            keepAlive.Add(f);
            L.RawGetInteger(LuaRegistry.Index, wrapRef);
            L.PushCFunction(f);
            L.Call(1, 1);
        }
        #endregion

        #region values
        internal void PushError(string message)
        {
            L.RawGetInteger(LuaRegistry.Index, markerRef);
            L.PushString(message);
        }

        internal void Push(object o)
        {
            switch (o)
            {
                case null: L.PushNil(); return;
                case bool b: L.PushBoolean(b); return;
                case string s: L.PushString(s); return;
                // Integral numbers arrive as Lua integers, so math.type gives "integer". Under
                // tolua's LuaJIT every number is a double.
                case int or long or short or byte or sbyte or uint or ushort: L.PushInteger(System.Convert.ToInt64(o)); return;
                case float or double or decimal or ulong: L.PushNumber(System.Convert.ToDouble(o)); return;
                // Enums go over as plain integers. tolua pushes them as userdata of the enum type,
                // so Lua code that calls methods on them, such as ToInt, fails here.
                case Enum e: L.PushInteger(System.Convert.ToInt64(e)); return;
                case LuaBaseRef r: L.RawGetInteger(LuaRegistry.Index, r.reference); return;
                case LuaCSFunction f: PushCFunction(f); return;
            }
            if (ids.TryGetValue(o, out int id))
            {
                L.RawGetInteger(LuaRegistry.Index, boxRef);
                if (L.RawGetInteger(-1, id) == LuaType.UserData) { L.Remove(-2); return; }
                L.Pop(2);
            }
            // Any other value becomes a userdata, Unity structs such as Vector3 and Color
            // included. tolua instead pushes those structs as Lua tables carrying x, y, z (or r,
            // g, b, a) fields. Here such a userdata has no such fields: with the plain metatable,
            // indexing it raises an error, and with a registered class it finds only that class's
            // functions.
            id = nextId++;
            objects[id] = o;
            ids[o] = id;
            IntPtr block = L.NewUserData(sizeof(int));
            Marshal.WriteInt32(block, id);
            int meta = plainMetaRef;
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (classRefs.TryGetValue(t, out int r)) { meta = r; break; }
            L.RawGetInteger(LuaRegistry.Index, meta);
            L.SetMetaTable(-2);
            L.RawGetInteger(LuaRegistry.Index, boxRef);
            L.PushCopy(-2);
            L.RawSetInteger(-2, id);
            L.Pop(1);
        }

        internal object ToObject(int index)
        {
            switch (L.Type(index))
            {
                case LuaType.Nil:
                case LuaType.None: return null;
                case LuaType.Boolean: return L.ToBoolean(index);
                case LuaType.Number: return L.ToNumber(index);
                case LuaType.String: return L.ToString(index, false);
                case LuaType.Table:
                case LuaType.Function:
                    return Reference(index);
                case LuaType.UserData:
                    IntPtr block = L.ToUserData(index);
                    return block == IntPtr.Zero ? null : objects.TryGetValue(Marshal.ReadInt32(block), out var o) ? o : null;
                default: return null;
            }
        }

        /// <summary>
        /// As tolua, one LuaFunction or LuaTable per Lua value, counted: each fetch adds a
        /// reference that a Dispose gives back.
        /// </summary>
        LuaBaseRef Reference(int index)
        {
            IntPtr key = L.ToPointer(index);
            if (refs.TryGetValue(key, out var r) && r.IsAlive)
            {
                r.count++;
                return r;
            }
            L.PushCopy(index);
            int reference = L.Ref(LuaRegistry.Index);
            r = L.Type(index) == LuaType.Function ? (LuaBaseRef)new LuaFunction(this, reference) : new LuaTable(this, reference);
            r.key = key;
            refs[key] = r;
            return r;
        }

        internal bool closed;

        internal void Release(LuaBaseRef r)
        {
            if (closed) return;
            L.Unref(LuaRegistry.Index, r.reference);
            if (refs.TryGetValue(r.key, out var cur) && ReferenceEquals(cur, r)) refs.Remove(r.key);
        }

        int OnGC(IntPtr p)
        {
            try
            {
                IntPtr block = L.ToUserData(1);
                if (block == IntPtr.Zero) return 0;
                int id = Marshal.ReadInt32(block);
                if (objects.TryGetValue(id, out var o))
                {
                    objects.Remove(id);
                    if (ids.TryGetValue(o, out int cur) && cur == id) ids.Remove(o);
                }
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>Calls the function under its arguments above `top`, returning its results.</summary>
        internal object[] PCall(int top, int nargs)
        {
            LuaStatus status = L.PCall(nargs, -1, 0);
            if (status != LuaStatus.OK)
            {
                string err = L.ToString(-1) ?? status.ToString();
                L.SetTop(top);
                throw new LuaException(err);
            }
            int n = L.GetTop() - top;
            var result = new object[n];
            for (int i = 0; i < n; i++) result[i] = ToObject(top + 1 + i);
            L.SetTop(top);
            return result;
        }
        #endregion

        public void Dispose()
        {
            if (closed) return;
            closed = true;
            states.Remove(L.Handle);
            L.Close();
        }

        class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }

    public abstract class LuaBaseRef : IDisposable
    {
        internal LuaState state;
        internal int reference, count = 1;
        internal IntPtr key;
        protected LuaBaseRef(LuaState state, int reference) { this.state = state; this.reference = reference; }
        public bool IsAlive { get { return reference > 0; } }
        public virtual void Dispose()
        {
            if (reference <= 0 || --count > 0) return;
            state.Release(this);
            reference = -1;
        }
        internal void CheckAlive() { if (reference <= 0 || state.closed) throw new LuaException(GetType().Name + " already disposed"); }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, int reference) : base(state, reference) { }

        /// <summary>Calls the function and gives back its results (tolua's Invoke/LazyCall).</summary>
        public object[] Invoke(params object[] args)
        {
            CheckAlive();
            var L = state.L;
            int top = L.GetTop();
            L.RawGetInteger(LuaRegistry.Index, reference);
            foreach (var a in args) state.Push(a);
            return state.PCall(top, args.Length);
        }

        public void Call() { Invoke(); }
        public void Call<T1>(T1 arg1) { Invoke(arg1); }
        public void Call<T1, T2>(T1 arg1, T2 arg2) { Invoke(arg1, arg2); }
        public void Call<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3) { Invoke(arg1, arg2, arg3); }
        public void Call<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4) { Invoke(arg1, arg2, arg3, arg4); }
    }

    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, int reference) : base(state, reference) { }

        public object this[string key]
        {
            get
            {
                CheckAlive();
                var L = state.L;
                L.RawGetInteger(LuaRegistry.Index, reference);
                L.GetField(-1, key);
                object v = state.ToObject(-1);
                L.Pop(2);
                return v;
            }
        }

        public LuaFunction GetLuaFunction(string name) { return this[name] as LuaFunction; }

        object[] CallField(string func, params object[] args)
        {
            LuaFunction f = GetLuaFunction(func);
            if (f == null) throw new LuaException("no function " + func + " in table");
            try { return f.Invoke(args); } finally { f.Dispose(); }
        }

        public void Call<T1>(string func, T1 arg1) { CallField(func, arg1); }
        public void Call<T1, T2>(string func, T1 arg1, T2 arg2) { CallField(func, arg1, arg2); }
    }

    public static class ToLua
    {
        internal static object Convert(object v, Type type)
        {
            if (v == null || type.IsInstanceOfType(v)) return v;
            if (type == typeof(string)) return v is double d ? ((long)d == d ? ((long)d).ToString() : d.ToString(System.Globalization.CultureInfo.InvariantCulture)) : v.ToString();
            if (type.IsEnum && v is double de) return Enum.ToObject(type, (int)de);
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
            throw new InvalidCastException(v.GetType().Name + " to " + type.Name);
        }

        static string TypeName(IntPtr L, int pos)
        {
            var l = LuaState.Get(L).L;
            return l.Type(pos) == LuaType.UserData ? (LuaState.Get(L).ToObject(pos)?.GetType().FullName ?? "userdata") : l.TypeName(l.Type(pos));
        }

        static Exception ArgError(IntPtr L, int pos, string expected)
        {
            return new LuaException("bad argument #" + pos + " (" + expected + " expected, got " + TypeName(L, pos) + ")");
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaState.Get(L).L.GetTop();
            if (n != count) throw new LuaException("no overload for method takes '" + n + "' arguments");
        }

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            var s = LuaState.Get(L);
            if (s.L.IsNoneOrNil(stackPos)) return null;
            object o = s.ToObject(stackPos);
            if (o != null && type.IsInstanceOfType(o)) return o;
            throw ArgError(L, stackPos, type.FullName);
        }

        public static object CheckObject<T>(IntPtr L, int stackPos) where T : class { return CheckObject(L, stackPos, typeof(T)); }
        public static object ToObject(IntPtr L, int stackPos) { return LuaState.Get(L).ToObject(stackPos); }

        public static string CheckString(IntPtr L, int stackPos)
        {
            var l = LuaState.Get(L).L;
            if (l.IsNoneOrNil(stackPos)) return null;
            if (l.Type(stackPos) == LuaType.String) return l.ToString(stackPos, false);
            if (l.Type(stackPos) == LuaType.Number) return (string)Convert(l.ToNumber(stackPos), typeof(string));
            throw ArgError(L, stackPos, "string");
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            var s = LuaState.Get(L);
            if (s.L.IsNoneOrNil(stackPos)) return null;
            if (s.L.Type(stackPos) != LuaType.Function) throw ArgError(L, stackPos, "function");
            return (LuaFunction)s.ToObject(stackPos);
        }

        /// <summary>A Vector2 as a table with x and y (or a Vector2 userdata).</summary>
        public static UnityEngine.Vector2 ToVector2(IntPtr L, int stackPos)
        {
            var s = LuaState.Get(L);
            object o = s.ToObject(stackPos);
            if (o is UnityEngine.Vector2 v) return v;
            if (o is UnityEngine.Vector3 v3) return v3;
            if (o is LuaTable t)
            {
                using (t) return new UnityEngine.Vector2(System.Convert.ToSingle(t["x"] ?? 0.0), System.Convert.ToSingle(t["y"] ?? 0.0));
            }
            throw ArgError(L, stackPos, "Vector2");
        }

        public static void PushObject(IntPtr L, object o) { LuaState.Get(L).Push(o); }
        public static void Push(IntPtr L, object o) { LuaState.Get(L).Push(o); }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            try
            {
                object o = ToObject(L, 1);
                LuaState.Get(L).L.PushString(o == null ? "null" : o.ToString());
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e);
            }
        }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr luaState) { return LuaState.Get(luaState).L.GetTop(); }

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            var l = LuaState.Get(L).L;
            if (!l.IsNumber(stackPos)) throw new LuaException("bad argument #" + stackPos + " (number expected, got " + l.TypeName(l.Type(stackPos)) + ")");
            return l.ToNumber(stackPos);
        }

        public static bool luaL_checkboolean(IntPtr luaState, int index)
        {
            var l = LuaState.Get(luaState).L;
            if (!l.IsBoolean(index)) throw new LuaException("bad argument #" + index + " (boolean expected, got " + l.TypeName(l.Type(index)) + ")");
            return l.ToBoolean(index);
        }

        public static void lua_pushnumber(IntPtr luaState, double number) { LuaState.Get(luaState).L.PushNumber(number); }
        public static void lua_pushstring(IntPtr luaState, string str) { LuaState.Get(luaState).L.PushString(str); }
        public static void lua_pushboolean(IntPtr luaState, bool value) { LuaState.Get(luaState).L.PushBoolean(value); }

        /// <summary>Reports an error to the calling Lua code; the C# function returns what this gives.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            // In tolua this raises the error at once and never returns. Here it only pushes the
            // marker and the message, so statements after the call still run. The error is raised
            // only when the C# function returns this 2 with those two values still on top of the
            // stack. The message also carries no traceback, unlike tolua's.
            LuaState.Get(L).PushError(message);
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            return luaL_throw(L, e is LuaException ? e.Message : e.GetType().Name + ": " + e.Message);
        }
    }
}
