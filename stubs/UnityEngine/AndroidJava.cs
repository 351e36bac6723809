// Stand-in for Unity's bridge to the Android Java side (AndroidJavaObject/AndroidJavaClass): there is
// no device here. Every call and field access is logged in Calls; a call answers a new stand-in
// object where an object is asked for, an empty string where a string is, 0 or false otherwise,
// unless a test gave that method an answer in Answers. Set keeps a field's value for Get.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Answers by method or field name, set by a test (a value, or a Func&lt;object[], object&gt;).</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        /// <summary>"Class.method(args)" of every call made, in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        T Answer<T>(string kind, string name, object[] args)
        {
            string line = className + "." + name + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a is Array arr ? "[" + string.Join(", ", (object[])arr) + "]" : a.ToString())) + ")";
            lock (Calls) Calls.Add(line);
            Debug.Log("Android " + kind + " " + line);
            if (Answers.TryGetValue(name, out var a))
                return (T)(a is Func<object[], object> f ? f(args) : a);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + name);
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Answer<object>("call", methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>("call", methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>("static call", methodName, args); }
        public FieldType Get<FieldType>(string fieldName)
        {
            if (fields.TryGetValue(fieldName, out var v)) return (FieldType)v;
            return Answer<FieldType>("get", fieldName, null);
        }
        public void Set<FieldType>(string fieldName, FieldType val) { fields[fieldName] = val; Answer<object>("set", fieldName, new object[] { val }); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Get<FieldType>(fieldName); }
        public void Dispose() { }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
