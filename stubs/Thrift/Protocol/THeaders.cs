// Replacement for the Apache Thrift runtime (stubs/Thrift): the headers that the generated code writes before structs, fields and collections.
namespace Thrift.Protocol
{
    public struct TStruct
    {
        public TStruct(string name)
        {
            Name = name;
        }

        internal string Name { get; set; }
    }

    public struct TField
    {
        public TField(string name, TType type, short id)
        {
            Name = name;
            Type = type;
            ID = id;
        }

        public string Name { get; set; }
        public TType Type { get; set; }
        public short ID { get; set; }
    }

    public struct TList
    {
        public TList(TType elementType, int count)
        {
            ElementType = elementType;
            Count = count;
        }

        /// <summary>
        /// ElementType is internal here, unlike in Thrift's TList, where it is public; the same
        /// holds for TSet's and TMap's types and TStruct's Name.
        /// </summary>
        internal TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TSet
    {
        public TSet(TType elementType, int count)
        {
            ElementType = elementType;
            Count = count;
        }

        internal TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TMap
    {
        public TMap(TType keyType, TType valueType, int count)
        {
            KeyType = keyType;
            ValueType = valueType;
            Count = count;
        }

        internal TType KeyType { get; set; }
        internal TType ValueType { get; set; }
        public int Count { get; set; }
    }
}
