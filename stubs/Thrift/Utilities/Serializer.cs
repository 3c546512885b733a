// Replacement for the Apache Thrift runtime (stubs/Thrift): the game's Thrift helper that copies, saves and loads model classes.
// Format.binary is the Thrift binary encoding (as text: base64 of it); Format.text is a readable JSON encoding.
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

namespace Thrift.Utilities
{
    public static class Serializer
    {
        public enum Format
        {
            binary,
            text
        }

        public static Format CurrentFormat { get; set; }

        // A deep copy: the object is written and read back in the binary encoding.
        public static T Clone<T>(T obj) where T : TBase
        {
            int memoryConsumption = 0;
            return Clone(obj, ref memoryConsumption);
        }

        // As Clone(obj); memoryConsumption grows by the bytes the copy took.
        public static T Clone<T>(T obj, ref int memoryConsumption) where T : TBase
        {
            byte[] bytes = Save(obj, Format.binary);
            memoryConsumption += bytes.Length;
            return Load<T>(bytes, Format.binary);
        }

        public static byte[] Save<T>(T obj) where T : TAbstractBase
        {
            return Save(obj, CurrentFormat);
        }

        public static T Load<T>(byte[] data) where T : TBase
        {
            return Load<T>(data, CurrentFormat);
        }

        public static string SaveAsText<T>(T obj) where T : TAbstractBase
        {
            byte[] bytes = Save(obj, CurrentFormat);
            return CurrentFormat == Format.binary ? Convert.ToBase64String(bytes) : Encoding.UTF8.GetString(bytes);
        }

        public static T LoadAsText<T>(string text) where T : TBase
        {
            byte[] bytes = CurrentFormat == Format.binary ? Convert.FromBase64String(text) : Encoding.UTF8.GetBytes(text);
            return Load<T>(bytes, CurrentFormat);
        }

        static byte[] Save<T>(T obj, Format format) where T : TAbstractBase
        {
            TMemoryBuffer buffer = new TMemoryBuffer();
            obj.Write(CreateProtocol(buffer, format));
            return buffer.GetBuffer();
        }

        static T Load<T>(byte[] data, Format format) where T : TBase
        {
            T obj = (T)Activator.CreateInstance(typeof(T), true);
            obj.Read(CreateProtocol(new TMemoryBuffer(data), format));
            return obj;
        }

        static TProtocol CreateProtocol(TTransport transport, Format format)
        {
            if (format == Format.text)
                return new TJSONProtocol(transport);
            return new TBinaryProtocol(transport);
        }
    }
}
