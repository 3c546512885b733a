/*
 * Carries a list of possible region cards, the regions chosen from them, and a target amount, and
 * reads and writes all three through a Thrift protocol as required fields 1 to 3. Read takes the
 * fields in any order, skips unknown IDs and mismatched types, and throws INVALID_DATA once the
 * struct ends if any field is absent. Write always emits all three fields. Equals, GetHashCode and
 * ToString cover the same three fields in the same order.
 */
using System;
using Thrift;
using Thrift.Collections;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Transport;
namespace Rivals.GameLogic.Model
{
    [Serializable]
    public class BaseTradeAdvanceData : TAbstractBase, TBase
    {
        /// <summary>
        /// Wire field 1, a list of RivalsCardData structs that each element reads and writes
        /// through its own Read and Write.
        /// </summary>
        public List<RivalsCardData> PossibleRegions;

        /// <summary>
        /// Wire field 2, with the same element type as PossibleRegions; nothing here checks that
        /// the chosen entries also appear among the possible ones.
        /// </summary>
        public List<RivalsCardData> ChosenRegions;

        /// <summary>
        /// Wire field 3, an I32 that CreateEmpty leaves at zero.
        /// </summary>
        public int TargetAmount;

        public BaseTradeAdvanceData()
        {
        }

        /// <summary>
        /// Stores the references without copying them, so later changes to the caller's lists show
        /// up here.
        /// </summary>
        public BaseTradeAdvanceData(List<RivalsCardData> possibleRegions, List<RivalsCardData> chosenRegions, int targetAmount) : this()
        {
            this.PossibleRegions = possibleRegions;
            this.ChosenRegions = chosenRegions;
            this.TargetAmount = targetAmount;
        }

        /// <summary>
        /// Gives both lists a non-null, empty value, as Write needs, and leaves TargetAmount at
        /// zero.
        /// </summary>
        public static BaseTradeAdvanceData CreateEmpty() {
            return new BaseTradeAdvanceData() {
                PossibleRegions = new List<RivalsCardData>(),
                ChosenRegions = new List<RivalsCardData>()
            };
        }

        public BaseTradeAdvanceData Copy() {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// Clone receives the counter by reference and may add to it.
        /// </summary>
        public BaseTradeAdvanceData CopyMeasured(ref int memoryConsumption) {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Reads the struct with a loop that runs until Stop, a switch on the field ID, and a skip
        /// for any mismatch, then requires all three flags after ReadStructEnd. A list field that
        /// appears twice ends up holding the second list's contents.
        /// </summary>
        public void Read (TProtocol iprot)
        {

            bool isset_possibleRegions = false;
            bool isset_chosenRegions = false;
            bool isset_targetAmount = false;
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
                        if (field.Type == TType.List) {
                            {
                                // A fresh list is created on every read, so references held
                                // elsewhere to the previous list keep their old elements.
                                PossibleRegions = new List<RivalsCardData>();
                                TList _list36 = iprot.ReadListBegin();
                                for( int _i37 = 0; _i37 < _list36.Count; ++_i37)
                                {
                                    RivalsCardData _elem38;
                                    _elem38 = new RivalsCardData();
                                    // The element consumes its nested struct from the stream; if
                                    // it throws, this Read stops with the earlier fields already
                                    // assigned.
                                    _elem38.Read(iprot);
                                    PossibleRegions.Add(_elem38);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleRegions = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.List) {
                            {
                                ChosenRegions = new List<RivalsCardData>();
                                TList _list39 = iprot.ReadListBegin();
                                for( int _i40 = 0; _i40 < _list39.Count; ++_i40)
                                {
                                    RivalsCardData _elem41;
                                    _elem41 = new RivalsCardData();
                                    _elem41.Read(iprot);
                                    ChosenRegions.Add(_elem41);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_chosenRegions = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            TargetAmount = iprot.ReadI32();
                            isset_targetAmount = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    default: 
                        // Unknown IDs are skipped by wire type, so data with extra fields still
                        // reads.
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // All three fields are required, and the first one missing in ID order raises
            // INVALID_DATA.
            if (!isset_possibleRegions){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_chosenRegions){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_targetAmount){
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// The field IDs and wire types here must match the switch in Read; both lists are written
        /// with element type Struct and their current Count, so neither may be null.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("BaseTradeAdvanceData");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "possibleRegions";
            field.Type = TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
                foreach (RivalsCardData _iter42 in PossibleRegions)
                {
                    _iter42.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "chosenRegions";
            field.Type = TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.Struct, ChosenRegions.Count));
                foreach (RivalsCardData _iter43 in ChosenRegions)
                {
                    _iter43.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            field.Name = "targetAmount";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(TargetAmount);
            oprot.WriteFieldEnd();
            // Stop is what ends the reader's loop.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// The lists are compared before TargetAmount, and a difference in either list returns
        /// false without TargetAmount being checked; a reference match returns true at once.
        /// </summary>
        public override bool Equals(object that) {
            var otherCasted = that as BaseTradeAdvanceData;
            if (otherCasted == null)
                return false;
            if (ReferenceEquals(this, otherCasted))
                return true;

            return TCollections.Equals(PossibleRegions, otherCasted.PossibleRegions)
                && TCollections.Equals(ChosenRegions, otherCasted.ChosenRegions)
                && System.Object.Equals(TargetAmount, otherCasted.TargetAmount);
        }

        /// <summary>
        /// Worked example: with both lists hashing to 0 and TargetAmount 5, the steps give 0, then
        /// 0, then 0*397 ^ 5 = 5.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ TCollections.GetHashCode(PossibleRegions);
            hash = (hash * 397) ^ TCollections.GetHashCode(ChosenRegions);
            hash = (hash * 397) ^ TargetAmount.GetHashCode();
            return hash;
        }

        /// <summary>
        /// The lists print through their own ToString, which gives the type name rather than the
        /// elements.
        /// </summary>
        public override string ToString() {
            var __sb = new System.Text.StringBuilder("BaseTradeAdvanceData(");
            __sb.Append(", PossibleRegions: ");
            __sb.Append(PossibleRegions);
            __sb.Append(", ChosenRegions: ");
            __sb.Append(ChosenRegions);
            __sb.Append(", TargetAmount: ");
            __sb.Append(TargetAmount);
            __sb.Append(")");
            return __sb.ToString();
        }

    }
}
