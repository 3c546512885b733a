// Replacement for the GameSparks SDK (stubs/GameSparks): GSData and its kin hold JSON-like values
// (strings, numbers, booleans, lists, nested data) and read them back through the typed getters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        internal IDictionary<string, object> _data;

        public GSData() : this(new Dictionary<string, object>()) { }

        public GSData(IDictionary<string, object> data)
        {
            _data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> BaseData { get { return _data; } }

        public string JSON { get { return GSJson.To(_data); } }

        public bool ContainsKey(string key) { return _data.ContainsKey(key); }

        object Value(string key)
        {
            object value;
            return key != null && _data.TryGetValue(key, out value) ? value : null;
        }

        public string GetString(string key)
        {
            object value = Value(key);
            return value == null ? null : value as string ?? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool? GetBoolean(string key)
        {
            object value = Value(key);
            if (value is bool) return (bool)value;
            return null;
        }

        public long? GetNumber(string key) { return GetLong(key); }

        public long? GetLong(string key)
        {
            double? value = GetDouble(key);
            return value.HasValue ? (long?)(long)value.Value : null;
        }

        public int? GetInt(string key)
        {
            double? value = GetDouble(key);
            return value.HasValue ? (int?)(int)value.Value : null;
        }

        public float? GetFloat(string key)
        {
            double? value = GetDouble(key);
            return value.HasValue ? (float?)(float)value.Value : null;
        }

        public double? GetDouble(string key) { return ToDouble(Value(key)); }

        internal static double? ToDouble(object value)
        {
            if (value == null || value is bool || value is string || !(value is IConvertible)) return null;
            return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public GSData GetGSData(string key) { return ToGSData(Value(key)); }

        internal static GSData ToGSData(object value)
        {
            if (value is GSData) return (GSData)value;
            IDictionary<string, object> dict = value as IDictionary<string, object>;
            return dict == null ? null : new GSData(dict);
        }

        IEnumerable<object> List(string key)
        {
            object value = Value(key);
            if (value == null || value is string || value is GSData || value is IDictionary<string, object>) return null;
            IEnumerable list = value as IEnumerable;
            return list == null ? null : list.Cast<object>();
        }

        public List<GSData> GetGSDataList(string key)
        {
            IEnumerable<object> list = List(key);
            return list == null ? null : list.Select(ToGSData).ToList();
        }

        public List<GSData> GetObjectList(string key) { return GetGSDataList(key); }

        public List<string> GetStringList(string key)
        {
            IEnumerable<object> list = List(key);
            return list == null ? null : list.Select(v => v == null ? null : v as string ?? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        }

        public List<int> GetIntList(string key)
        {
            IEnumerable<object> list = List(key);
            return list == null ? null : list.Select(v => (int)(ToDouble(v) ?? 0)).ToList();
        }
    }

    public class GSRequestData : GSData
    {
        public GSRequestData() { }

        public GSRequestData(IDictionary<string, object> data) : base(data) { }

        public GSRequestData Add(string key, object value)
        {
            GSData data = value as GSData;
            _data[key] = data != null ? data.BaseData : value;
            return this;
        }

        public GSRequestData AddString(string key, string value) { return Add(key, value); }

        public GSRequestData AddNumber(string key, long value) { return Add(key, value); }

        public GSRequestData AddBoolean(string key, bool value) { return Add(key, value); }

        public GSRequestData AddObject(string key, GSData value) { return Add(key, value); }

        public GSRequestData AddStringList(string key, List<string> value)
        {
            return Add(key, value == null ? null : new List<object>(value));
        }
    }

    // a message or response as it comes from the service; "@class" names its kind
    public class GSObject : GSData
    {
        internal GSObject(string type)
        {
            _data["@class"] = type;
        }

        internal GSObject(IDictionary<string, object> data) : base(data) { }

        public static GSObject FromJson(string json)
        {
            IDictionary<string, object> data = GSJson.From(json) as IDictionary<string, object>;
            return data == null ? null : new GSObject(data);
        }
    }

    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly IEnumerable<GSData> data;
        readonly Func<GSData, T> create;

        public GSEnumerable(IEnumerable<GSData> data, Func<GSData, T> create)
        {
            this.data = data ?? Enumerable.Empty<GSData>();
            this.create = create;
        }

        public IEnumerator<T> GetEnumerator() { return data.Select(create).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
