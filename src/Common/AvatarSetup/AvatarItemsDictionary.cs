/*
 * Holds four lists (colours, items, game pieces and tables) and reads and writes them as a Thrift
 * struct with field IDs 1 to 4, each a list of structs. Read and Write share the helpers ReadList
 * and WriteList. Equals and GetHashCode compare the lists element by element through TCollections.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Common.AvatarSetup
{
    /// <summary>The avatar items and colours the backend offers, kept on this machine by AvatarItemsDictSerializer.</summary>
    [Serializable]
    public class AvatarItemsDictionary : TAbstractBase, TBase
    {
        public List<ItemColor> Colors;

        public List<Item> Items;

        public List<Item> GamePieces;

        public List<Item> Tables;

        /// <summary>
        /// Sets all four lists to empty lists rather than null, so a fresh dictionary writes four
        /// empty list fields.
        /// </summary>
        public static AvatarItemsDictionary CreateEmpty()
        {
            return new AvatarItemsDictionary { Colors = new List<ItemColor>(), Items = new List<Item>(), GamePieces = new List<Item>(), Tables = new List<Item>() };
        }

        public void Read(TProtocol iprot)
        {
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                    break;
                // A field that is not a list, or has an ID outside 1..4, is skipped whole. A list
                // field missing from the input leaves its member as it was, which is null on an
                // instance made by new.
                if (field.Type != TType.List || field.ID < 1 || field.ID > 4)
                {
                    TProtocolUtil.Skip(iprot, field.Type);
                }
                else if (field.ID == 1)
                {
                    Colors = ReadList<ItemColor>(iprot);
                }
                else
                {
                    // IDs 2, 3 and 4 all hold Item lists and differ only in which member receives
                    // them; a repeated ID replaces the list read earlier.
                    List<Item> items = ReadList<Item>(iprot);
                    if (field.ID == 2) Items = items;
                    else if (field.ID == 3) GamePieces = items;
                    else Tables = items;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// T needs a parameterless constructor because each element is created empty and then fills
        /// itself from the protocol. The number of elements comes from the list header.
        /// </summary>
        private static List<T> ReadList<T>(TProtocol iprot) where T : TBase, new()
        {
            var list = new List<T>();
            TList tlist = iprot.ReadListBegin();
            for (int i = 0; i < tlist.Count; ++i)
            {
                T elem = new T();
                elem.Read(iprot);
                list.Add(elem);
            }
            iprot.ReadListEnd();
            return list;
        }

        public void Write(TProtocol oprot)
        {
            oprot.WriteStructBegin(new TStruct("AvatarItemsDictionary"));
            WriteList(oprot, "Colors", 1, Colors);
            WriteList(oprot, "Items", 2, Items);
            WriteList(oprot, "GamePieces", 3, GamePieces);
            WriteList(oprot, "Tables", 4, Tables);
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        private static void WriteList<T>(TProtocol oprot, string name, short id, List<T> list) where T : TBase
        {
            // A null list writes no field at all, so reading the output back leaves that member as
            // it was on the reading instance.
            if (list == null)
                return;
            oprot.WriteFieldBegin(new TField(name, TType.List, id));
            oprot.WriteListBegin(new TList(TType.Struct, list.Count));
            foreach (T elem in list)
                elem.Write(oprot);
            oprot.WriteListEnd();
            oprot.WriteFieldEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as AvatarItemsDictionary;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return TCollections.Equals(Colors, other.Colors) && TCollections.Equals(Items, other.Items)
                && TCollections.Equals(GamePieces, other.GamePieces) && TCollections.Equals(Tables, other.Tables);
        }

        public override int GetHashCode()
        {
            int hashcode = 0;
            // unchecked lets the multiplication by 397 wrap on overflow instead of throwing. The
            // lists are folded in a fixed order, so swapping the contents of two lists changes the
            // result.
            unchecked
            {
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Colors);
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Items);
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(GamePieces);
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Tables);
            }
            return hashcode;
        }
    }
}
