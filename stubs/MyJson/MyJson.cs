// Replacement for the MyJson library: one global class holding Parse and the node types the game
// uses, parsing through .NET's System.Text.Json. ToString of a string node gives its text; of an
// object or array, JSON text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

public class MyJson
{
    public enum jsontype { Object, Array, Value_Number, Value_String, Value_Bool, Value_Null }

    public interface IJsonNode
    {
        jsontype type { get; }
        IJsonNode Get(string path);
        void SetDictValue(string key, string value);
        int AsInt();
        string AsString();
        IList<IJsonNode> AsList();
        IDictionary<string, IJsonNode> asDict();
    }

    public static IJsonNode Parse(string json)
    {
        using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            return From(doc.RootElement);
    }

    static IJsonNode From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var o = new JsonNode_Object();
                foreach (var p in e.EnumerateObject()) o[p.Name] = From(p.Value);
                return o;
            case JsonValueKind.Array:
                var a = new JsonNode_Array();
                foreach (var item in e.EnumerateArray()) a.Add(From(item));
                return a;
            case JsonValueKind.String: return new JsonNode_ValueString(e.GetString());
            case JsonValueKind.Number: return new JsonNode_ValueNumber(e.GetDouble());
            case JsonValueKind.True: return new JsonNode_ValueBool(true);
            case JsonValueKind.False: return new JsonNode_ValueBool(false);
            default: return new JsonNode_ValueNull();
        }
    }

    static string Quote(string s) { return JsonSerializer.Serialize(s); }
    static string Json(IJsonNode n) { return n is JsonNode_ValueString s ? Quote(s.AsString()) : n.ToString(); }

    public abstract class JsonNode : IJsonNode
    {
        public abstract jsontype type { get; }
        public virtual IJsonNode Get(string path) { return null; }
        public virtual void SetDictValue(string key, string value) { throw new InvalidOperationException("not an object"); }
        public virtual int AsInt() { return (int)double.Parse(AsString(), CultureInfo.InvariantCulture); }
        public abstract string AsString();
        public virtual IList<IJsonNode> AsList() { throw new InvalidOperationException("not an array"); }
        public virtual IDictionary<string, IJsonNode> asDict() { throw new InvalidOperationException("not an object"); }
        public override string ToString() { return AsString(); }
    }

    public class JsonNode_Object : JsonNode, IEnumerable<KeyValuePair<string, IJsonNode>>
    {
        readonly Dictionary<string, IJsonNode> members = new Dictionary<string, IJsonNode>();
        public override jsontype type { get { return jsontype.Object; } }
        public IJsonNode this[string key] { set { members[key] = value; } }
        public void Add(string key, IJsonNode value) { members.Add(key, value); }
        public override IJsonNode Get(string path) { return members.TryGetValue(path, out var v) ? v : null; }
        public override void SetDictValue(string key, string value) { members[key] = new JsonNode_ValueString(value); }
        public override IDictionary<string, IJsonNode> asDict() { return members; }
        public override string AsString() { return "{" + string.Join(",", members.Select(kv => Quote(kv.Key) + ":" + Json(kv.Value))) + "}"; }
        public IEnumerator<KeyValuePair<string, IJsonNode>> GetEnumerator() { return members.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class JsonNode_Array : JsonNode
    {
        readonly List<IJsonNode> items = new List<IJsonNode>();
        public override jsontype type { get { return jsontype.Array; } }
        public void Add(IJsonNode value) { items.Add(value); }
        public override IList<IJsonNode> AsList() { return items; }
        public override string AsString() { return "[" + string.Join(",", items.Select(Json)) + "]"; }
    }

    public class JsonNode_ValueString : JsonNode
    {
        readonly string value;
        public JsonNode_ValueString(string value) { this.value = value; }
        public override jsontype type { get { return jsontype.Value_String; } }
        public override string AsString() { return value; }
    }

    public class JsonNode_ValueNumber : JsonNode
    {
        readonly double value;
        public JsonNode_ValueNumber(double value) { this.value = value; }
        public override jsontype type { get { return jsontype.Value_Number; } }
        public override int AsInt() { return (int)value; }
        public override string AsString() { return value.ToString("R", CultureInfo.InvariantCulture); }
    }

    public class JsonNode_ValueBool : JsonNode
    {
        readonly bool value;
        public JsonNode_ValueBool(bool value) { this.value = value; }
        public override jsontype type { get { return jsontype.Value_Bool; } }
        public override int AsInt() { return value ? 1 : 0; }
        public override string AsString() { return value ? "true" : "false"; }
    }

    public class JsonNode_ValueNull : JsonNode
    {
        public override jsontype type { get { return jsontype.Value_Null; } }
        public override string AsString() { return "null"; }
    }
}
