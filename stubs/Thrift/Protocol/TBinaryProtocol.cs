// Replacement for the Apache Thrift runtime (stubs/Thrift): the Thrift binary encoding (big-endian, field type and id before each value).
using System;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
    internal class TBinaryProtocol : TProtocol
    {
        readonly byte[] buffer = new byte[8];

        internal TBinaryProtocol(TTransport transport) : base(transport)
        {
        }

        public override void WriteStructBegin(TStruct struc) { }
        public override void WriteStructEnd() { }

        public override void WriteFieldBegin(TField field)
        {
            WriteByte((byte)field.Type);
            WriteI16(field.ID);
        }

        public override void WriteFieldEnd() { }

        public override void WriteFieldStop()
        {
            WriteByte((byte)TType.Stop);
        }

        public override void WriteMapBegin(TMap map)
        {
            WriteByte((byte)map.KeyType);
            WriteByte((byte)map.ValueType);
            WriteI32(map.Count);
        }

        public override void WriteMapEnd() { }

        public override void WriteListBegin(TList list)
        {
            WriteByte((byte)list.ElementType);
            WriteI32(list.Count);
        }

        public override void WriteListEnd() { }

        public override void WriteSetBegin(TSet set)
        {
            WriteByte((byte)set.ElementType);
            WriteI32(set.Count);
        }

        public override void WriteSetEnd() { }

        public override void WriteBool(bool b)
        {
            WriteByte(b ? (byte)1 : (byte)0);
        }

        void WriteByte(byte b)
        {
            buffer[0] = b;
            Transport.Write(buffer, 0, 1);
        }

        void WriteI16(short i16)
        {
            WriteBigEndian(i16, 2);
        }

        public override void WriteI32(int i32)
        {
            WriteBigEndian(i32, 4);
        }

        public override void WriteI64(long i64)
        {
            WriteBigEndian(i64, 8);
        }

        public override void WriteDouble(double d)
        {
            WriteI64(BitConverter.DoubleToInt64Bits(d));
        }

        public override void WriteString(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            WriteI32(bytes.Length);
            Transport.Write(bytes, 0, bytes.Length);
        }

        void WriteBigEndian(long value, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                buffer[i] = (byte)value;
                value >>= 8;
            }
            Transport.Write(buffer, 0, size);
        }

        public override TStruct ReadStructBegin()
        {
            return new TStruct();
        }

        public override void ReadStructEnd() { }

        public override TField ReadFieldBegin()
        {
            TField field = new TField();
            field.Type = (TType)ReadByte();
            if (field.Type != TType.Stop)
                field.ID = ReadI16();
            return field;
        }

        public override void ReadFieldEnd() { }

        public override TMap ReadMapBegin()
        {
            TType keyType = (TType)ReadByte();
            TType valueType = (TType)ReadByte();
            return new TMap(keyType, valueType, ReadSize());
        }

        public override void ReadMapEnd() { }

        public override TList ReadListBegin()
        {
            TType elementType = (TType)ReadByte();
            return new TList(elementType, ReadSize());
        }

        public override void ReadListEnd() { }

        public override TSet ReadSetBegin()
        {
            TType elementType = (TType)ReadByte();
            return new TSet(elementType, ReadSize());
        }

        public override void ReadSetEnd() { }

        public override bool ReadBool()
        {
            return ReadByte() == 1;
        }

        internal override sbyte ReadByte()
        {
            Transport.ReadAll(buffer, 0, 1);
            return (sbyte)buffer[0];
        }

        internal override short ReadI16()
        {
            return (short)ReadBigEndian(2);
        }

        public override int ReadI32()
        {
            return (int)ReadBigEndian(4);
        }

        public override long ReadI64()
        {
            return ReadBigEndian(8);
        }

        public override double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(ReadI64());
        }

        public override string ReadString()
        {
            int size = ReadSize();
            byte[] bytes = new byte[size];
            Transport.ReadAll(bytes, 0, size);
            return Encoding.UTF8.GetString(bytes);
        }

        int ReadSize()
        {
            int size = ReadI32();
            if (size < 0)
                throw new TProtocolException(TProtocolException.NEGATIVE_SIZE, "Negative size " + size);
            return size;
        }

        long ReadBigEndian(int size)
        {
            Transport.ReadAll(buffer, 0, size);
            long value = 0;
            for (int i = 0; i < size; i++)
                value = (value << 8) | buffer[i];
            // sign-extend the shorter integers
            int shift = 64 - 8 * size;
            return (value << shift) >> shift;
        }
    }
}
