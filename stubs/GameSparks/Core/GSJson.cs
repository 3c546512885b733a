// Replacement for the GameSparks SDK (stubs/GameSparks): GSJson turns JSON text into the values that GSData holds
// (Dictionary<string, object>, List<object>, string, long, double, bool) and back, handing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace GameSparks.Core
{
    public static class GSJson
    {
        public static string To(object value)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static object From(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Read(document.RootElement);
            }
        }

        static void Write(Utf8JsonWriter writer, object value)
        {
            if (value is GSData) value = ((GSData)value).BaseData;
            if (value == null) writer.WriteNullValue();
            else if (value is string) writer.WriteStringValue((string)value);
            else if (value is bool) writer.WriteBooleanValue((bool)value);
            else if (value is Enum) writer.WriteStringValue(value.ToString());
            else if (value is IDictionary<string, object>)
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)value)
                {
                    writer.WritePropertyName(pair.Key);
                    Write(writer, pair.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key));
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value) Write(writer, item);
                writer.WriteEndArray();
            }
            else if (value is float || value is double || value is decimal)
                writer.WriteNumberValue(Convert.ToDouble(value));
            else if (value is IConvertible) writer.WriteNumberValue(Convert.ToInt64(value));
            else writer.WriteStringValue(value.ToString());
        }

        static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject()) dict[property.Name] = Read(property.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
