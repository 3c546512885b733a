/*
 * Describes a trade that pays required amounts for each resource kind from selected grid positions
 * and gains into one selected position, and serializes it through a Thrift protocol. It has five
 * required fields: a map from resource kind to amount, the positions that may pay, the amount for
 * each paying position, the positions that may gain, and the single chosen gain position. Read
 * accepts the fields in any order, skips unknown or mistyped ones, and throws INVALID_DATA if any
 * is missing, while Write emits all five in ID order. CreateEmpty returns an instance with every
 * field non-null.
 */
using System;
using Thrift;
using Thrift.Collections;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Transport;
using Rivals.GameLogic.Model;
namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// All fields are public and mutable; Equals and GetHashCode depend on every one of them, so an
    /// instance used as a hash key should not be mutated.
    /// </summary>
    [Serializable]
    public class BaseTradeResource : TAbstractBase, TBase
    {
        /// <summary>
        /// Wire field 1, an I32-to-I32 map; each key is an enum value cast to int on write and cast
        /// back on read, with no range check.
        /// </summary>
        public Dictionary<RivalsCardAttribute, int> RequiredAmountForResource;

        /// <summary>
        /// Wire field 2, a list of position structs.
        /// </summary>
        public List<CardGridPosition> PossibleFieldsForPay;

        /// <summary>
        /// Wire field 3, a map from position to amount whose keys are matched through
        /// CardGridPosition's Equals and GetHashCode.
        /// </summary>
        public Dictionary<CardGridPosition, int> SelectedFieldsPay;

        /// <summary>
        /// Wire field 4, encoded like PossibleFieldsForPay.
        /// </summary>
        public List<CardGridPosition> PossibleFieldsForGain;

        /// <summary>
        /// Wire field 5, a single nested struct rather than a collection.
        /// </summary>
        public CardGridPosition SelectedFieldGain;

        public BaseTradeResource()
        {
        }

        /// <summary>
        /// Stores every reference as given, without copying or null checks.
        /// </summary>
        public BaseTradeResource(Dictionary<RivalsCardAttribute, int> requiredAmountForResource, List<CardGridPosition> possibleFieldsForPay, Dictionary<CardGridPosition, int> selectedFieldsPay, List<CardGridPosition> possibleFieldsForGain, CardGridPosition selectedFieldGain) : this()
        {
            this.RequiredAmountForResource = requiredAmountForResource;
            this.PossibleFieldsForPay = possibleFieldsForPay;
            this.SelectedFieldsPay = selectedFieldsPay;
            this.PossibleFieldsForGain = possibleFieldsForGain;
            this.SelectedFieldGain = selectedFieldGain;
        }

        /// <summary>
        /// Fills SelectedFieldGain from CardGridPosition.CreateEmpty rather than leaving it null,
        /// so Write and GetHashCode can run on the result.
        /// </summary>
        public static BaseTradeResource CreateEmpty() {
            return new BaseTradeResource() {
                RequiredAmountForResource = new Dictionary<RivalsCardAttribute, int>(),
                PossibleFieldsForPay = new List<CardGridPosition>(),
                SelectedFieldsPay = new Dictionary<CardGridPosition, int>(),
                PossibleFieldsForGain = new List<CardGridPosition>(),
                SelectedFieldGain = CardGridPosition.CreateEmpty()
            };
        }

        public BaseTradeResource Copy() {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public BaseTradeResource CopyMeasured(ref int memoryConsumption) {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Reads the five fields with the same loop-and-switch pattern: the value is read only when
        /// its wire type matches, anything else is skipped, and a field repeated in the stream ends
        /// with its last value. The required checks run after ReadStructEnd, so fields read before
        /// a failure stay assigned.
        /// </summary>
        public void Read (TProtocol iprot)
        {

            bool isset_requiredAmountForResource = false;
            bool isset_possibleFieldsForPay = false;
            bool isset_selectedFieldsPay = false;
            bool isset_possibleFieldsForGain = false;
            bool isset_selectedFieldGain = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.Map) {
                            {
                                RequiredAmountForResource = new Dictionary<RivalsCardAttribute, int>();
                                TMap _map44 = iprot.ReadMapBegin();
                                for( int _i45 = 0; _i45 < _map44.Count; ++_i45)
                                {
                                    RivalsCardAttribute _key46;
                                    int _val47;
                                    // Keys and values alternate in the stream, key first, and a
                                    // repeated key keeps the last value, leaving fewer entries
                                    // than the header count.
                                    _key46 = (RivalsCardAttribute)iprot.ReadI32();
                                    _val47 = iprot.ReadI32();
                                    RequiredAmountForResource[_key46] = _val47;
                                }
                                iprot.ReadMapEnd();
                            }
                            isset_requiredAmountForResource = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.List) {
                            {
                                PossibleFieldsForPay = new List<CardGridPosition>();
                                TList _list48 = iprot.ReadListBegin();
                                for( int _i49 = 0; _i49 < _list48.Count; ++_i49)
                                {
                                    CardGridPosition _elem50;
                                    _elem50 = new CardGridPosition();
                                    _elem50.Read(iprot);
                                    PossibleFieldsForPay.Add(_elem50);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleFieldsForPay = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.Map) {
                            {
                                SelectedFieldsPay = new Dictionary<CardGridPosition, int>();
                                TMap _map51 = iprot.ReadMapBegin();
                                for( int _i52 = 0; _i52 < _map51.Count; ++_i52)
                                {
                                    CardGridPosition _key53;
                                    int _val54;
                                    _key53 = new CardGridPosition();
                                    _key53.Read(iprot);
                                    _val54 = iprot.ReadI32();
                                    // Duplicate positions collapse through the indexer in the same
                                    // way as in field 1.
                                    SelectedFieldsPay[_key53] = _val54;
                                }
                                iprot.ReadMapEnd();
                            }
                            isset_selectedFieldsPay = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.List) {
                            {
                                PossibleFieldsForGain = new List<CardGridPosition>();
                                TList _list55 = iprot.ReadListBegin();
                                for( int _i56 = 0; _i56 < _list55.Count; ++_i56)
                                {
                                    CardGridPosition _elem57;
                                    _elem57 = new CardGridPosition();
                                    _elem57.Read(iprot);
                                    PossibleFieldsForGain.Add(_elem57);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleFieldsForGain = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        // Field 5 must arrive as a Struct; a new position object is created and
                        // filled, so any position object held elsewhere from before is left
                        // unchanged.
                        if (field.Type == TType.Struct) {
                            SelectedFieldGain = new CardGridPosition();
                            SelectedFieldGain.Read(iprot);
                            isset_selectedFieldGain = true;
                        } else { 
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
            // Every field is required, including the single gain position, so data without field 5
            // cannot be read even when every collection is present.
            if (!isset_requiredAmountForResource){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_possibleFieldsForPay){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_selectedFieldsPay){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_possibleFieldsForGain){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_selectedFieldGain){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Emits the five fields in ID order, then Stop. The IDs and wire types must match the
        /// cases in Read, and every field must be non-null because each one is dereferenced.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("BaseTradeResource");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "requiredAmountForResource";
            field.Type = TType.Map;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                // The header declares I32 keys and values; each key is written as its int value,
                // followed by the amount looked up with that key.
                oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, RequiredAmountForResource.Count));
                foreach (RivalsCardAttribute _iter58 in RequiredAmountForResource.Keys)
                {
                    oprot.WriteI32((int)_iter58);
                    oprot.WriteI32(RequiredAmountForResource[_iter58]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "possibleFieldsForPay";
            field.Type = TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.Struct, PossibleFieldsForPay.Count));
                foreach (CardGridPosition _iter59 in PossibleFieldsForPay)
                {
                    _iter59.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "selectedFieldsPay";
            field.Type = TType.Map;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteMapBegin(new TMap(TType.Struct, TType.I32, SelectedFieldsPay.Count));
                foreach (CardGridPosition _iter60 in SelectedFieldsPay.Keys)
                {
                    _iter60.Write(oprot);
                    oprot.WriteI32(SelectedFieldsPay[_iter60]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "possibleFieldsForGain";
            field.Type = TType.List;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.Struct, PossibleFieldsForGain.Count));
                foreach (CardGridPosition _iter61 in PossibleFieldsForGain)
                {
                    _iter61.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "selectedFieldGain";
            field.Type = TType.Struct;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            // The nested struct writes itself between the field header and the field end, with no
            // presence marker of its own.
            SelectedFieldGain.Write(oprot);
            oprot.WriteFieldEnd();
            // The Stop marker ends Read's loop.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// The four collections are compared through TCollections.Equals; the single position uses
        /// Object.Equals, which returns true when both sides are null, false when only one is, and
        /// otherwise defers to CardGridPosition.Equals.
        /// </summary>
        public override bool Equals(object that) {
            var otherCasted = that as BaseTradeResource;
            if (otherCasted == null)
                return false;
            if (ReferenceEquals(this, otherCasted))
                return true;

            return TCollections.Equals(RequiredAmountForResource, otherCasted.RequiredAmountForResource)
                && TCollections.Equals(PossibleFieldsForPay, otherCasted.PossibleFieldsForPay)
                && TCollections.Equals(SelectedFieldsPay, otherCasted.SelectedFieldsPay)
                && TCollections.Equals(PossibleFieldsForGain, otherCasted.PossibleFieldsForGain)
                && System.Object.Equals(SelectedFieldGain, otherCasted.SelectedFieldGain);
        }

        /// <summary>
        /// Multiplies the running hash by 397 and XORs in each field's hash in Equals order;
        /// starting from 0, the first step reduces to the map's own hash, since 0*397 is 0.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ TCollections.GetHashCode(RequiredAmountForResource);
            hash = (hash * 397) ^ TCollections.GetHashCode(PossibleFieldsForPay);
            hash = (hash * 397) ^ TCollections.GetHashCode(SelectedFieldsPay);
            hash = (hash * 397) ^ TCollections.GetHashCode(PossibleFieldsForGain);
            hash = (hash * 397) ^ SelectedFieldGain.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Collections print as their type names through their own ToString.
        /// </summary>
        public override string ToString() {
            var __sb = new System.Text.StringBuilder("BaseTradeResource(");
            __sb.Append(", RequiredAmountForResource: ");
            __sb.Append(RequiredAmountForResource);
            __sb.Append(", PossibleFieldsForPay: ");
            __sb.Append(PossibleFieldsForPay);
            __sb.Append(", SelectedFieldsPay: ");
            __sb.Append(SelectedFieldsPay);
            __sb.Append(", PossibleFieldsForGain: ");
            __sb.Append(PossibleFieldsForGain);
            __sb.Append(", SelectedFieldGain: ");
            // SelectedFieldGain is the only field guarded here, printing as <null> when unset
            // instead of throwing.
            __sb.Append(SelectedFieldGain== null ? "<null>" : SelectedFieldGain.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }

    }
}
