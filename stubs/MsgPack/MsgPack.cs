// Replacement for MsgPack.Cli (namespaces MsgPack, MsgPack.Serialization), written from the game's
// calls: MessagePackObject values and maps, read and written as real msgpack bytes through the reader
// and writer of the MessagePack package. ToString gives a string's own text, and JSON text for maps
// and arrays.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MessagePack;

namespace MsgPack
{
    public struct MessagePackObject : IEquatable<MessagePackObject>
    {
        readonly object value;
        public MessagePackObject(MessagePackObjectDictionary dictionary) { value = dictionary; }
        public MessagePackObject(IList<MessagePackObject> array) { value = array; }
        MessagePackObject(object v) { value = v; }

        public static readonly MessagePackObject Nil = new MessagePackObject((object)null);

        public static implicit operator MessagePackObject(string value) { return new MessagePackObject((object)value); }
        public static implicit operator MessagePackObject(int value) { return new MessagePackObject((object)(long)value); }
        public static implicit operator MessagePackObject(long value) { return new MessagePackObject((object)value); }
        public static implicit operator MessagePackObject(double value) { return new MessagePackObject((object)value); }
        public static implicit operator MessagePackObject(bool value) { return new MessagePackObject((object)value); }
        public static implicit operator MessagePackObject(byte[] value) { return new MessagePackObject((object)value); }

        public MessagePackObjectDictionary AsDictionary()
        {
            if (value == null) return null;
            return value as MessagePackObjectDictionary ?? throw new InvalidOperationException("Not a map: " + this);
        }
        public IList<MessagePackObject> AsList()
        {
            if (value == null) return null;
            return value as IList<MessagePackObject> ?? throw new InvalidOperationException("Not an array: " + this);
        }
        public string AsString()
        {
            if (value == null || value is string) return (string)value;
            if (value is byte[] b) return Encoding.UTF8.GetString(b);
            throw new InvalidOperationException("Not a string: " + this);
        }
        public int AsInt32()
        {
            switch (value)
            {
                case long l: return checked((int)l);
                case ulong u: return checked((int)u);
                case double d when d == Math.Floor(d): return checked((int)d);
            }
            throw new InvalidOperationException("Not an integer: " + this);
        }

        public static bool operator ==(MessagePackObject left, MessagePackObject right) { return left.Equals(right); }
        public static bool operator !=(MessagePackObject left, MessagePackObject right) { return !left.Equals(right); }
        public bool Equals(MessagePackObject other)
        {
            if (value == null || other.value == null) return value == null && other.value == null;
            if (IsNumber(value) && IsNumber(other.value)) return Convert.ToDouble(value) == Convert.ToDouble(other.value);
            if (value is byte[] a && other.value is byte[] b) return a.SequenceEqual(b);
            return value.Equals(other.value);
        }
        public override bool Equals(object obj) { return obj is MessagePackObject o && Equals(o); }
        public override int GetHashCode() { return value == null ? 0 : IsNumber(value) ? Convert.ToDouble(value).GetHashCode() : value.GetHashCode(); }
        static bool IsNumber(object v) { return v is long || v is ulong || v is double; }

        public override string ToString()
        {
            if (value is string s) return s;
            var sb = new StringBuilder();
            Json(sb, this);
            return sb.ToString();
        }

        static void Json(StringBuilder sb, MessagePackObject o)
        {
            switch (o.value)
            {
                case null: sb.Append("null"); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); break;
                case long or ulong: sb.Append(Convert.ToString(o.value, CultureInfo.InvariantCulture)); break;
                case string str: sb.Append(System.Text.Json.JsonSerializer.Serialize(str)); break;
                case byte[] bytes: sb.Append(System.Text.Json.JsonSerializer.Serialize(Encoding.UTF8.GetString(bytes))); break;
                case MessagePackObjectDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (var kv in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        sb.Append(System.Text.Json.JsonSerializer.Serialize(kv.Key.value is string ks ? ks : kv.Key.ToString()));
                        sb.Append(':');
                        Json(sb, kv.Value);
                    }
                    sb.Append('}');
                    break;
                case IList<MessagePackObject> list:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Json(sb, list[i]); }
                    sb.Append(']');
                    break;
            }
        }

        internal static MessagePackObject Read(ref MessagePackReader r)
        {
            switch (r.NextMessagePackType)
            {
                case MessagePackType.Nil: r.ReadNil(); return Nil;
                case MessagePackType.Boolean: return r.ReadBoolean();
                case MessagePackType.Integer:
                    if (r.NextCode == MessagePackCode.UInt64) return new MessagePackObject((object)r.ReadUInt64());
                    return r.ReadInt64();
                case MessagePackType.Float: return r.ReadDouble();
                case MessagePackType.String: return r.ReadString();
                case MessagePackType.Binary: return r.ReadBytes()?.ToArray();
                case MessagePackType.Array:
                    int n = r.ReadArrayHeader();
                    var list = new List<MessagePackObject>(n);
                    for (int i = 0; i < n; i++) list.Add(Read(ref r));
                    return new MessagePackObject(list);
                case MessagePackType.Map:
                    int m = r.ReadMapHeader();
                    var dict = new MessagePackObjectDictionary();
                    for (int i = 0; i < m; i++) { var k = Read(ref r); dict[k] = Read(ref r); }
                    return new MessagePackObject(dict);
                // Extension values and any other type not listed above are skipped and read as Nil
                // in this stub, unlike MsgPack.Cli, which keeps extension values as
                // MessagePackExtendedTypeObject.
                default: r.Skip(); return Nil;
            }
        }

        internal static void Write(ref MessagePackWriter w, MessagePackObject o)
        {
            switch (o.value)
            {
                case null: w.WriteNil(); break;
                case bool b: w.Write(b); break;
                case long l: w.Write(l); break;
                case ulong u: w.Write(u); break;
                case double d: w.Write(d); break;
                case string s: w.Write(s); break;
                case byte[] bytes: w.Write(bytes); break;
                case MessagePackObjectDictionary dict:
                    w.WriteMapHeader(dict.Count);
                    foreach (var kv in dict) { Write(ref w, kv.Key); Write(ref w, kv.Value); }
                    break;
                case IList<MessagePackObject> list:
                    w.WriteArrayHeader(list.Count);
                    foreach (var item in list) Write(ref w, item);
                    break;
            }
        }
    }

    public class MessagePackObjectDictionary : Dictionary<MessagePackObject, MessagePackObject> { }
}

namespace MsgPack.Serialization
{
    public interface IMessagePackSingleObjectSerializer
    {
        object Unpack(Stream stream);
        void Pack(Stream stream, object objectTree);
    }

    public class MessagePackSerializer<T> : IMessagePackSingleObjectSerializer
    {
        /// <summary>Reads one msgpack object from the stream's position, leaving the stream after it.</summary>
        public object Unpack(Stream stream)
        {
            var ms = new MemoryStream();
            long start = stream.Position;
            stream.CopyTo(ms);
            var reader = new MessagePackReader(new ReadOnlySequence<byte>(ms.ToArray()));
            object result = MessagePackObject.Read(ref reader);
            stream.Position = start + reader.Consumed;
            return result;
        }

        public void Pack(Stream stream, T objectTree) { Pack(stream, (object)objectTree); }

        public void Pack(Stream stream, object objectTree)
        {
            var buffer = new ArrayBufferWriter<byte>();
            var writer = new MessagePackWriter(buffer);
            // The tree is cast to MessagePackObject, so any other object throws
            // InvalidCastException here, unlike MsgPack.Cli, whose serializer for T packs the
            // members of T itself.
            MessagePackObject.Write(ref writer, (MessagePackObject)objectTree);
            writer.Flush();
            stream.Write(buffer.WrittenSpan);
        }
    }

    public static class MessagePackSerializer
    {
        public static IMessagePackSingleObjectSerializer Get(Type targetType)
        {
            // Only MessagePackObject is served; any other type throws NotSupportedException in
            // this stub, whereas MsgPack.Cli builds a serializer for arbitrary types.
            if (targetType != typeof(MessagePackObject)) throw new NotSupportedException(targetType.FullName);
            return new MessagePackSerializer<MessagePackObject>();
        }
    }

    public class SerializationContext
    {
        public static SerializationContext Default { get; } = new SerializationContext();
        /// <summary>
        /// Returns a serializer for any T without checking T, but it only packs and unpacks
        /// MessagePackObject values, unlike MsgPack.Cli, which generates a serializer for T itself.
        /// </summary>
        public MessagePackSerializer<T> GetSerializer<T>() { return new MessagePackSerializer<T>(); }
    }
}
