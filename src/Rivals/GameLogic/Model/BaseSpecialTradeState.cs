/*
 * Holds the state of a trade that pays a required amount and gains an amount. It keeps the
 * resource kinds allowed on each side, the grid positions that may pay, and per-position selected
 * counts for paying and for gaining. It moves this state through a Thrift protocol. Write emits
 * all seven fields in ID order, while Read accepts them in any order, skips unknown or mistyped
 * ones, and then throws if any of the seven never arrived. CreateEmpty, Equals, GetHashCode and
 * ToString work over the same seven fields, so a field added to one of them needs adding to each
 * of the others.
 */
using System;
using Thrift;
using Thrift.Collections;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Transport;
namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Every field is public and mutable, Read overwrites them in place, and Equals and GetHashCode
    /// read them, so an instance should not be changed while it serves as a key in a hashed
    /// collection.
    /// </summary>
    [Serializable]
    public class BaseSpecialTradeState : TAbstractBase, TBase
    {
        /// <summary>
        /// Wire field 1, a 32-bit integer; Read requires it to be present but accepts any value,
        /// including zero or negative.
        /// </summary>
        public int RequiredAmount;

        /// <summary>
        /// Wire field 2, an I32 read and checked the same way as RequiredAmount.
        /// </summary>
        public int GainedAmount;

        /// <summary>
        /// Wire field 3, written as a list of I32 by casting each enum value to int and read back
        /// with the opposite cast.
        /// </summary>
        public List<RivalsCardAttribute> PossibleResourcesForPay;

        /// <summary>
        /// Wire field 4, encoded exactly like PossibleResourcesForPay.
        /// </summary>
        public List<RivalsCardAttribute> PossibleResourcesForGain;

        /// <summary>
        /// Wire field 5, a list of nested structs that each position reads and writes through its
        /// own Read and Write.
        /// </summary>
        public List<CardGridPosition> PossibleFieldsForPay;

        /// <summary>
        /// Wire field 6, a map from position struct to I32 amount; lookups match keys through
        /// CardGridPosition's Equals and GetHashCode.
        /// </summary>
        public Dictionary<CardGridPosition, int> SelectedFieldsPay;

        /// <summary>
        /// Wire field 7, encoded the same way as SelectedFieldsPay.
        /// </summary>
        public Dictionary<CardGridPosition, int> SelectedFieldsGain;

        /// <summary>
        /// Leaves every collection null and both amounts zero, so the instance cannot be written
        /// until the collections are set, because Write reads Count on each of them.
        /// </summary>
        public BaseSpecialTradeState()
        {
        }

        /// <summary>
        /// Stores the given references as they are, so the caller and this object share the same
        /// lists and dictionaries, and null arguments are accepted without a check.
        /// </summary>
        public BaseSpecialTradeState(int requiredAmount, int gainedAmount, List<RivalsCardAttribute> possibleResourcesForPay, List<RivalsCardAttribute> possibleResourcesForGain, List<CardGridPosition> possibleFieldsForPay, Dictionary<CardGridPosition, int> selectedFieldsPay, Dictionary<CardGridPosition, int> selectedFieldsGain) : this()
        {
            this.RequiredAmount = requiredAmount;
            this.GainedAmount = gainedAmount;
            this.PossibleResourcesForPay = possibleResourcesForPay;
            this.PossibleResourcesForGain = possibleResourcesForGain;
            this.PossibleFieldsForPay = possibleFieldsForPay;
            this.SelectedFieldsPay = selectedFieldsPay;
            this.SelectedFieldsGain = selectedFieldsGain;
        }

        /// <summary>
        /// Returns a starting point with every collection present and empty and both amounts at
        /// zero, which Write can serialize as two zeros followed by zero-length lists and maps.
        /// </summary>
        public static BaseSpecialTradeState CreateEmpty() {
            return new BaseSpecialTradeState() {
                PossibleResourcesForPay = new List<RivalsCardAttribute>(),
                PossibleResourcesForGain = new List<RivalsCardAttribute>(),
                PossibleFieldsForPay = new List<CardGridPosition>(),
                SelectedFieldsPay = new Dictionary<CardGridPosition, int>(),
                SelectedFieldsGain = new Dictionary<CardGridPosition, int>()
            };
        }

        /// <summary>
        /// Delegates entirely to Serializer.Clone and returns its result typed as this class.
        /// </summary>
        public BaseSpecialTradeState Copy() {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// Works like Copy, but passes the caller's counter by reference so Clone can update it in
        /// place.
        /// </summary>
        public BaseSpecialTradeState CopyMeasured(ref int memoryConsumption) {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fills this instance from the protocol. A loop reads field headers until the Stop marker,
        /// and a switch on the field ID reads the value when its wire type matches, skipping
        /// anything else so the stream stays aligned. A field sent twice replaces its earlier
        /// value. The presence flags are checked only after ReadStructEnd, so when a field is
        /// missing the exception comes after the other fields have already been stored on this
        /// object.
        /// </summary>
        public void Read (TProtocol iprot)
        {

            // There is one flag per field, and each becomes true only when its field is read with
            // the expected type, so a field sent with the wrong type counts as missing.
            bool isset_requiredAmount = false;
            bool isset_gainedAmount = false;
            bool isset_possibleResourcesForPay = false;
            bool isset_possibleResourcesForGain = false;
            bool isset_possibleFieldsForPay = false;
            bool isset_selectedFieldsPay = false;
            bool isset_selectedFieldsGain = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                // Stop ends the struct and carries no usable ID, so it has to be tested before the
                // switch.
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        // When the ID matches but the wire type differs, the value is skipped
                        // rather than coerced, and the flag stays false.
                        if (field.Type == TType.I32) {
                            RequiredAmount = iprot.ReadI32();
                            isset_requiredAmount = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            GainedAmount = iprot.ReadI32();
                            isset_gainedAmount = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.List) {
                            {
                                // A new list is created instead of clearing the old one, so a list
                                // passed to the constructor or shared with another object keeps
                                // its old elements.
                                PossibleResourcesForPay = new List<RivalsCardAttribute>();
                                TList _list14 = iprot.ReadListBegin();
                                for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                                {
                                    RivalsCardAttribute _elem16;
                                    // The cast from int to the enum performs no range check, so a
                                    // number with no named member is stored as it is.
                                    _elem16 = (RivalsCardAttribute)iprot.ReadI32();
                                    PossibleResourcesForPay.Add(_elem16);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleResourcesForPay = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.List) {
                            {
                                PossibleResourcesForGain = new List<RivalsCardAttribute>();
                                TList _list17 = iprot.ReadListBegin();
                                for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
                                {
                                    RivalsCardAttribute _elem19;
                                    _elem19 = (RivalsCardAttribute)iprot.ReadI32();
                                    PossibleResourcesForGain.Add(_elem19);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleResourcesForGain = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.List) {
                            {
                                PossibleFieldsForPay = new List<CardGridPosition>();
                                TList _list20 = iprot.ReadListBegin();
                                for( int _i21 = 0; _i21 < _list20.Count; ++_i21)
                                {
                                    CardGridPosition _elem22;
                                    _elem22 = new CardGridPosition();
                                    // Each element reads its own nested struct, consuming exactly
                                    // those bytes before the next element starts.
                                    _elem22.Read(iprot);
                                    PossibleFieldsForPay.Add(_elem22);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleFieldsForPay = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.Map) {
                            {
                                SelectedFieldsPay = new Dictionary<CardGridPosition, int>();
                                TMap _map23 = iprot.ReadMapBegin();
                                for( int _i24 = 0; _i24 < _map23.Count; ++_i24)
                                {
                                    CardGridPosition _key25;
                                    int _val26;
                                    _key25 = new CardGridPosition();
                                    _key25.Read(iprot);
                                    _val26 = iprot.ReadI32();
                                    // This uses indexer assignment rather than Add, so a key
                                    // repeated in the stream keeps the last value and raises no
                                    // exception; three entries where two positions are equal give
                                    // a dictionary of two.
                                    SelectedFieldsPay[_key25] = _val26;
                                }
                                iprot.ReadMapEnd();
                            }
                            isset_selectedFieldsPay = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.Map) {
                            {
                                SelectedFieldsGain = new Dictionary<CardGridPosition, int>();
                                TMap _map27 = iprot.ReadMapBegin();
                                for( int _i28 = 0; _i28 < _map27.Count; ++_i28)
                                {
                                    CardGridPosition _key29;
                                    int _val30;
                                    _key29 = new CardGridPosition();
                                    _key29.Read(iprot);
                                    _val30 = iprot.ReadI32();
                                    SelectedFieldsGain[_key29] = _val30;
                                }
                                iprot.ReadMapEnd();
                            }
                            isset_selectedFieldsGain = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    default: 
                        // Unknown IDs are skipped according to their wire type, which lets data
                        // carrying extra fields still be read.
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Every field is required; the exception carries only INVALID_DATA, and the first
            // missing field in ID order is the one that triggers it.
            if (!isset_requiredAmount){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_gainedAmount){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_possibleResourcesForPay){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_possibleResourcesForGain){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_possibleFieldsForPay){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_selectedFieldsPay){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_selectedFieldsGain){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Emits all seven fields unconditionally in ID order, then Stop. Each ID and wire type
        /// here must match its case in Read, or the reader skips the field and then fails its
        /// required check.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("BaseSpecialTradeState");
            oprot.WriteStructBegin(struc);
            // A single TField is reused, with Name, Type and ID all reset before each
            // WriteFieldBegin.
            TField field = new TField();
            field.Name = "requiredAmount";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RequiredAmount);
            oprot.WriteFieldEnd();
            field.Name = "gainedAmount";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(GainedAmount);
            oprot.WriteFieldEnd();
            field.Name = "possibleResourcesForPay";
            field.Type = TType.List;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            {
                // The element type and count go into the list header before the elements, so the
                // list must not change while it is being written.
                oprot.WriteListBegin(new TList(TType.I32, PossibleResourcesForPay.Count));
                foreach (RivalsCardAttribute _iter31 in PossibleResourcesForPay)
                {
                    oprot.WriteI32((int)_iter31);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "possibleResourcesForGain";
            field.Type = TType.List;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.I32, PossibleResourcesForGain.Count));
                foreach (RivalsCardAttribute _iter32 in PossibleResourcesForGain)
                {
                    oprot.WriteI32((int)_iter32);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "possibleFieldsForPay";
            field.Type = TType.List;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.Struct, PossibleFieldsForPay.Count));
                foreach (CardGridPosition _iter33 in PossibleFieldsForPay)
                {
                    _iter33.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "selectedFieldsPay";
            field.Type = TType.Map;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteMapBegin(new TMap(TType.Struct, TType.I32, SelectedFieldsPay.Count));
                // Each key is written and then followed by its value, looked up again; entry order
                // follows the dictionary's enumeration order.
                foreach (CardGridPosition _iter34 in SelectedFieldsPay.Keys)
                {
                    _iter34.Write(oprot);
                    oprot.WriteI32(SelectedFieldsPay[_iter34]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "selectedFieldsGain";
            field.Type = TType.Map;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteMapBegin(new TMap(TType.Struct, TType.I32, SelectedFieldsGain.Count));
                foreach (CardGridPosition _iter35 in SelectedFieldsGain.Keys)
                {
                    _iter35.Write(oprot);
                    oprot.WriteI32(SelectedFieldsGain[_iter35]);
                }
                oprot.WriteMapEnd();
            }
            oprot.WriteFieldEnd();
            // The Stop marker ends Read's loop; without it, a reader would keep reading past the
            // struct.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Compares by value: a reference match returns true at once, and otherwise both amounts
        /// and all five collections must match through TCollections.Equals, while null or a
        /// different type gives false.
        /// </summary>
        public override bool Equals(object that) {
            var otherCasted = that as BaseSpecialTradeState;
            if (otherCasted == null)
                return false;
            if (ReferenceEquals(this, otherCasted))
                return true;

            return System.Object.Equals(RequiredAmount, otherCasted.RequiredAmount)
                && System.Object.Equals(GainedAmount, otherCasted.GainedAmount)
                && TCollections.Equals(PossibleResourcesForPay, otherCasted.PossibleResourcesForPay)
                && TCollections.Equals(PossibleResourcesForGain, otherCasted.PossibleResourcesForGain)
                && TCollections.Equals(PossibleFieldsForPay, otherCasted.PossibleFieldsForPay)
                && TCollections.Equals(SelectedFieldsPay, otherCasted.SelectedFieldsPay)
                && TCollections.Equals(SelectedFieldsGain, otherCasted.SelectedFieldsGain);
        }

        /// <summary>
        /// Mixes the fields in the same order as Equals by multiplying the running hash by 397 and
        /// XOR-ing in the next field's hash. With RequiredAmount 3 and GainedAmount 1, the first
        /// step gives 0*397 ^ 3 = 3 and the next gives 3*397 = 1191, then 1191 ^ 1 = 1190. Overflow
        /// in the multiply wraps silently in the default unchecked context.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ RequiredAmount.GetHashCode();
            hash = (hash * 397) ^ GainedAmount.GetHashCode();
            hash = (hash * 397) ^ TCollections.GetHashCode(PossibleResourcesForPay);
            hash = (hash * 397) ^ TCollections.GetHashCode(PossibleResourcesForGain);
            hash = (hash * 397) ^ TCollections.GetHashCode(PossibleFieldsForPay);
            hash = (hash * 397) ^ TCollections.GetHashCode(SelectedFieldsPay);
            hash = (hash * 397) ^ TCollections.GetHashCode(SelectedFieldsGain);
            return hash;
        }

        /// <summary>
        /// Collections are appended directly, so they print through their own ToString, which for
        /// List and Dictionary gives the type name rather than the contents.
        /// </summary>
        public override string ToString() {
            var __sb = new System.Text.StringBuilder("BaseSpecialTradeState(");
            __sb.Append(", RequiredAmount: ");
            __sb.Append(RequiredAmount);
            __sb.Append(", GainedAmount: ");
            __sb.Append(GainedAmount);
            __sb.Append(", PossibleResourcesForPay: ");
            __sb.Append(PossibleResourcesForPay);
            __sb.Append(", PossibleResourcesForGain: ");
            __sb.Append(PossibleResourcesForGain);
            __sb.Append(", PossibleFieldsForPay: ");
            __sb.Append(PossibleFieldsForPay);
            __sb.Append(", SelectedFieldsPay: ");
            __sb.Append(SelectedFieldsPay);
            __sb.Append(", SelectedFieldsGain: ");
            __sb.Append(SelectedFieldsGain);
            __sb.Append(")");
            return __sb.ToString();
        }

    }
}
