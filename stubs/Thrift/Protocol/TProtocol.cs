// Replacement for the Apache Thrift runtime (stubs/Thrift): the synchronous protocol API that the generated Read/Write code calls.
using Thrift.Transport;

namespace Thrift.Protocol
{
    public abstract class TProtocol
    {
        internal TProtocol(TTransport transport)
        {
            Transport = transport;
        }

        internal TTransport Transport { get; private set; }

        public abstract void WriteStructBegin(TStruct struc);
        public abstract void WriteStructEnd();
        public abstract void WriteFieldBegin(TField field);
        public abstract void WriteFieldEnd();
        public abstract void WriteFieldStop();
        public abstract void WriteMapBegin(TMap map);
        public abstract void WriteMapEnd();
        public abstract void WriteListBegin(TList list);
        public abstract void WriteListEnd();
        public abstract void WriteSetBegin(TSet set);
        public abstract void WriteSetEnd();
        public abstract void WriteBool(bool b);
        public abstract void WriteI32(int i32);
        public abstract void WriteI64(long i64);
        public abstract void WriteDouble(double d);
        public abstract void WriteString(string s);

        public abstract TStruct ReadStructBegin();
        public abstract void ReadStructEnd();
        public abstract TField ReadFieldBegin();
        public abstract void ReadFieldEnd();
        public abstract TMap ReadMapBegin();
        public abstract void ReadMapEnd();
        public abstract TList ReadListBegin();
        public abstract void ReadListEnd();
        public abstract TSet ReadSetBegin();
        public abstract void ReadSetEnd();
        public abstract bool ReadBool();
        /// <summary>
        /// ReadByte and ReadI16 are internal in this stub, unlike Thrift's TProtocol, where they
        /// are public and paired with WriteByte and WriteI16, which are not declared here.
        /// </summary>
        internal abstract sbyte ReadByte();
        internal abstract short ReadI16();
        public abstract int ReadI32();
        public abstract long ReadI64();
        public abstract double ReadDouble();
        public abstract string ReadString();
    }
}
