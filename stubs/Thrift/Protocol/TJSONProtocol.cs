// Replacement for the Apache Thrift runtime (stubs/Thrift): a readable JSON encoding for Serializer.Format.text.
// A struct is {"<field id>": {"<type>": value}}, a list or set ["<type>", count, values...], a map ["<key type>", "<value type>", count, key, value, ...].
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using Thrift.Transport;

namespace Thrift.Protocol
{
    internal class TJSONProtocol : TProtocol
    {
        static readonly Dictionary<TType, string> TypeNames = new Dictionary<TType, string>
        {
            { TType.Bool, "tf" }, { TType.Byte, "i8" }, { TType.I16, "i16" }, { TType.I32, "i32" }, { TType.I64, "i64" },
            { TType.Double, "dbl" }, { TType.String, "str" }, { TType.Struct, "rec" }, { TType.Map, "map" },
            { TType.Set, "set" }, { TType.List, "lst" }
        };

        class Frame
        {
            public JsonNode Node;
            public IEnumerator<KeyValuePair<string, JsonNode>> Fields; // reading a struct
            public JsonNode FieldValue; // the value of the current field
            public int Index; // reading a list, set or map
            public string FieldKey; // writing a struct: the current field's id
            public string FieldType; // and its type
        }

        readonly Stack<Frame> frames = new Stack<Frame>();
        bool rootRead;

        internal TJSONProtocol(TTransport transport) : base(transport)
        {
        }

        static string TypeName(TType type)
        {
            return TypeNames[type];
        }

        static TType TypeOf(JsonNode name)
        {
            foreach (KeyValuePair<TType, string> pair in TypeNames)
            {
                if (pair.Value == name.GetValue<string>())
                    return pair.Key;
            }
            throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown type " + name);
        }

        // Writing

        void Add(JsonNode value)
        {
            // A value written while no struct, list, set or map is open is dropped in this stub;
            // Thrift's TJSONProtocol writes it to the transport.
            if (frames.Count == 0)
                return;
            Frame top = frames.Peek();
            if (top.Node is JsonObject)
                top.Node[top.FieldKey] = new JsonObject { [top.FieldType] = value };
            else
                ((JsonArray)top.Node).Add(value);
        }

        void Begin(JsonNode node)
        {
            Add(node);
            frames.Push(new Frame { Node = node });
        }

        void End()
        {
            Frame frame = frames.Pop();
            // Nothing reaches the transport until the outermost struct or collection ends, and
            // then the whole document is written at once; Thrift's TJSONProtocol writes as it
            // goes.
            if (frames.Count == 0)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(frame.Node.ToJsonString());
                Transport.Write(bytes, 0, bytes.Length);
            }
        }

        public override void WriteStructBegin(TStruct struc)
        {
            Begin(new JsonObject());
        }

        public override void WriteStructEnd()
        {
            End();
        }

        public override void WriteFieldBegin(TField field)
        {
            Frame top = frames.Peek();
            top.FieldKey = field.ID.ToString();
            top.FieldType = TypeName(field.Type);
        }

        public override void WriteFieldEnd() { }

        public override void WriteFieldStop() { }

        public override void WriteMapBegin(TMap map)
        {
            // Keys and values follow the count directly, whereas Thrift's TJSONProtocol puts the
            // entries in a nested JSON object keyed by strings.
            Begin(new JsonArray(TypeName(map.KeyType), TypeName(map.ValueType), map.Count));
        }

        public override void WriteMapEnd()
        {
            End();
        }

        public override void WriteListBegin(TList list)
        {
            Begin(new JsonArray(TypeName(list.ElementType), list.Count));
        }

        public override void WriteListEnd()
        {
            End();
        }

        public override void WriteSetBegin(TSet set)
        {
            Begin(new JsonArray(TypeName(set.ElementType), set.Count));
        }

        public override void WriteSetEnd()
        {
            End();
        }

        /// <summary>
        /// Bools become JSON true and false here, and ReadBool accepts only those; Thrift's
        /// TJSONProtocol writes them as 1 and 0.
        /// </summary>
        public override void WriteBool(bool b) { Add(JsonValue.Create(b)); }
        public override void WriteI32(int i32) { Add(JsonValue.Create(i32)); }
        public override void WriteI64(long i64) { Add(JsonValue.Create(i64)); }
        public override void WriteDouble(double d) { Add(JsonValue.Create(d)); }
        public override void WriteString(string s) { Add(JsonValue.Create(s)); }

        // Reading

        JsonNode Next()
        {
            if (frames.Count == 0)
            {
                if (rootRead)
                    throw new TProtocolException(TProtocolException.INVALID_DATA, "No more data");
                rootRead = true;
                return ReadRoot();
            }
            Frame top = frames.Peek();
            if (top.Fields != null)
                return top.FieldValue;
            JsonArray array = (JsonArray)top.Node;
            if (top.Index >= array.Count)
                throw new TProtocolException(TProtocolException.INVALID_DATA, "Fewer values than the count says");
            return array[top.Index++];
        }

        JsonNode ReadRoot()
        {
            MemoryStream stream = new MemoryStream();
            byte[] buf = new byte[4096];
            int read;
            // The whole transport is read until Read returns 0 and is parsed as one document;
            // Thrift's TJSONProtocol reads from the transport as it parses.
            while ((read = Transport.Read(buf, 0, buf.Length)) > 0)
                stream.Write(buf, 0, read);
            return JsonNode.Parse(Encoding.UTF8.GetString(stream.ToArray()));
        }

        public override TStruct ReadStructBegin()
        {
            JsonObject obj = Next().AsObject();
            frames.Push(new Frame { Node = obj, Fields = obj.GetEnumerator() });
            return new TStruct();
        }

        public override void ReadStructEnd()
        {
            frames.Pop();
        }

        public override TField ReadFieldBegin()
        {
            Frame top = frames.Peek();
            if (!top.Fields.MoveNext())
                return new TField(null, TType.Stop, 0);
            KeyValuePair<string, JsonNode> field = top.Fields.Current;
            foreach (KeyValuePair<string, JsonNode> typed in field.Value.AsObject())
            {
                top.FieldValue = typed.Value;
                return new TField(null, TypeOf(JsonValue.Create(typed.Key)), short.Parse(field.Key));
            }
            throw new TProtocolException(TProtocolException.INVALID_DATA, "Field " + field.Key + " has no value");
        }

        public override void ReadFieldEnd() { }

        Frame BeginArray(int header)
        {
            JsonArray array = Next().AsArray();
            Frame frame = new Frame { Node = array, Index = header };
            frames.Push(frame);
            return frame;
        }

        public override TMap ReadMapBegin()
        {
            JsonArray array = (JsonArray)BeginArray(3).Node;
            return new TMap(TypeOf(array[0]), TypeOf(array[1]), array[2].GetValue<int>());
        }

        public override void ReadMapEnd()
        {
            frames.Pop();
        }

        public override TList ReadListBegin()
        {
            JsonArray array = (JsonArray)BeginArray(2).Node;
            return new TList(TypeOf(array[0]), array[1].GetValue<int>());
        }

        public override void ReadListEnd()
        {
            frames.Pop();
        }

        public override TSet ReadSetBegin()
        {
            JsonArray array = (JsonArray)BeginArray(2).Node;
            return new TSet(TypeOf(array[0]), array[1].GetValue<int>());
        }

        public override void ReadSetEnd()
        {
            frames.Pop();
        }

        public override bool ReadBool() { return Next().GetValue<bool>(); }
        internal override sbyte ReadByte() { return Next().GetValue<sbyte>(); }
        internal override short ReadI16() { return Next().GetValue<short>(); }
        public override int ReadI32() { return Next().GetValue<int>(); }
        public override long ReadI64() { return Next().GetValue<long>(); }
        public override double ReadDouble() { return Next().GetValue<double>(); }
        public override string ReadString() { return Next().GetValue<string>(); }
    }
}
