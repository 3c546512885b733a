/*
 * Carries a required map from hex grid positions to per-position choose-resource states as a
 * Thrift struct under field 1. Read rebuilds the dictionary entry by entry from the wire map and
 * fails if the field never appears. Write always emits the map, so GoldFields must be non-null
 * before writing: CreateEmpty supplies an empty dictionary, whereas the parameterless constructor
 * leaves it null. Equality and hashing of the map go through the TCollections helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Thrift.Collections;
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class GoldfieldChooseResources_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Keys are HexGridPosition instances, so lookups and duplicate detection depend on that
        /// type's Equals and GetHashCode.
        /// </summary>
        public Dictionary<HexGridPosition, ResourcesToChoose_GameActionState> GoldFields;

        public GoldfieldChooseResources_GameActionState()
        {
        }

        /// <summary>
        /// Stores the caller's dictionary reference as given, so later changes to that dictionary
        /// are visible here.
        /// </summary>
        public GoldfieldChooseResources_GameActionState(Dictionary<HexGridPosition, ResourcesToChoose_GameActionState> goldFields) : this()
        {
            GoldFields = goldFields;
        }

        public static GoldfieldChooseResources_GameActionState CreateEmpty()
        {
            return new GoldfieldChooseResources_GameActionState
            {
                GoldFields = new Dictionary<HexGridPosition, ResourcesToChoose_GameActionState>()
            };
        }

        public GoldfieldChooseResources_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone<GoldfieldChooseResources_GameActionState>(this);
        }

        public GoldfieldChooseResources_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone<GoldfieldChooseResources_GameActionState>(this, ref memoryConsumption);
        }

        public void Read(TProtocol iprot)
        {
            bool isset_GoldFields = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.Map)
                        {
                            // A new dictionary replaces any existing one. Entries go in through
                            // the indexer, so a key repeated in the stream overwrites the earlier
                            // entry instead of throwing. A map with count 0 yields an empty
                            // dictionary that still counts as present.
                            GoldFields = new Dictionary<HexGridPosition, ResourcesToChoose_GameActionState>();
                            TMap map = iprot.ReadMapBegin();
                            for (int i = 0; i < map.Count; i++)
                            {
                                var key = new HexGridPosition();
                                key.Read(iprot);
                                var value = new ResourcesToChoose_GameActionState();
                                value.Read(iprot);
                                GoldFields[key] = value;
                            }
                            iprot.ReadMapEnd();
                            isset_GoldFields = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            if (!isset_GoldFields)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("GoldfieldChooseResources_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "goldFields";
            field.Type = TType.Map;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // Key and value types are both declared as Struct and the count is taken from the
            // dictionary. Each entry is written key first, then value, matching the order Read
            // consumes them.
            oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GoldFields.Count));
            foreach (HexGridPosition key in GoldFields.Keys)
            {
                key.Write(oprot);
                GoldFields[key].Write(oprot);
            }
            oprot.WriteMapEnd();
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as GoldfieldChooseResources_GameActionState;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return TCollections.Equals(GoldFields, other.GoldFields);
        }

        public override int GetHashCode()
        {
            int hashcode = 0;
            // Since 0*397 XOR h is h, the result is exactly TCollections.GetHashCode of the map.
            hashcode = (hashcode * 397) ^ TCollections.GetHashCode(GoldFields);
            return hashcode;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("GoldfieldChooseResources_GameActionState(");
            sb.Append(", GoldFields: ");
            sb.Append(GoldFields);
            sb.Append(")");
            return sb.ToString();
        }
    }
}
