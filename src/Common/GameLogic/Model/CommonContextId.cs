/*
 * Holds an optional context id for one of two games, Cyrevio or Rivals, and carries it over
 * Thrift. Read fills the two nullable enum fields from i32 fields 1 and 2, and Write emits only
 * the fields that have a value. Equals, GetHashCode and ToString all work on the same pair. The
 * factory methods set at most one field, but nothing prevents a caller from setting both.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

using Cyrevio.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Common.GameLogic.Model
{
    [Serializable]
    public class CommonContextId : TAbstractBase, TBase
    {
        /// <summary>
        /// Null means no Cyrevio context: Write and ToString skip the field, and Equals treats null
        /// on both sides as equal.
        /// </summary>
        public CyrevioGameActionContextId? CyrevioContextId;
        public RivalsGameActionContextId? RivalsContextId;

        public CommonContextId()
        {
        }

        /// <summary>
        /// Sets only the Cyrevio field and leaves RivalsContextId null, so Write emits a struct
        /// holding field 1 alone.
        /// </summary>
        public static CommonContextId AsCyrevioId(CyrevioGameActionContextId contextId)
        {
            CommonContextId id = new CommonContextId();
            id.CyrevioContextId = contextId;

            return id;
        }

        public static CommonContextId AsRivalsId(RivalsGameActionContextId contextId)
        {
            CommonContextId id = new CommonContextId();
            id.RivalsContextId = contextId;
            
            return id;
        }

        /// <summary>
        /// Both fields stay null, so Write produces only the stop marker and ToString returns
        /// "CommonContextId()".
        /// </summary>
        public static CommonContextId CreateEmpty()
        {
            CommonContextId id = new CommonContextId();
            return id;
        }

        public CommonContextId Copy()
        {
            return Serializer.Clone(this);
        }

        /// <summary>
        /// Works like Copy, but passes memoryConsumption by reference to Serializer.Clone, which
        /// may update it.
        /// </summary>
        public CommonContextId CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fields are matched by ID rather than by position, so their order on the wire does not
        /// matter. A known ID carrying a type other than i32 is skipped instead of failing, and so
        /// is any unknown ID. Fields absent from the input are not reset, so reading into a reused
        /// instance keeps its earlier values.
        /// </summary>
        public void Read(TProtocol iprot)
        {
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
                        if (field.Type == TType.I32)
                        {
                            // The i32 is cast to the enum without a range check, so an unknown
                            // number is stored as is.
                            CyrevioContextId = (CyrevioGameActionContextId)iprot.ReadI32();
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32)
                        {
                            RivalsContextId = (RivalsGameActionContextId)iprot.ReadI32();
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
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("CommonContextId");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            // The same TField instance is reused for each field, which is why name, type and ID
            // are all set again before every WriteFieldBegin.
            if (CyrevioContextId != null && CyrevioContextId.HasValue)
            {
                field.Name = "cyrevioContextId";
                field.Type = TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)CyrevioContextId.Value);
                oprot.WriteFieldEnd();
            }
            if (RivalsContextId != null && RivalsContextId.HasValue)
            {
                field.Name = "rivalsContextId";
                field.Type = TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)RivalsContextId.Value);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Object.Equals on the boxed nullables is true when both are null or both hold equal
        /// values, so two empty ids compare equal.
        /// </summary>
        public override bool Equals(object that)
        {
            CommonContextId other = that as CommonContextId;
            if (other == null)
            { 
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return System.Object.Equals(CyrevioContextId, other.CyrevioContextId) && System.Object.Equals(RivalsContextId, other.RivalsContextId);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Each step multiplies the running value by 397 and then applies XOR. For example,
                // with hash h for Cyrevio and Rivals null, the first step gives h and the second
                // gives h*397. Overflow wraps silently under unchecked.
                hashcode = (hashcode * 397) ^ (CyrevioContextId == null ? 0 : CyrevioContextId.GetHashCode());
                hashcode = (hashcode * 397) ^ (RivalsContextId == null ? 0 : RivalsContextId.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString() {
            StringBuilder __sb = new StringBuilder("CommonContextId(");
            bool __first = true;
            // Only fields with a value are listed, and a comma goes before every field except the
            // first. With only Rivals set, the text is "CommonContextId(RivalsContextId: X)".
            if (CyrevioContextId != null && CyrevioContextId.HasValue) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("CyrevioContextId: ");
                __sb.Append(CyrevioContextId);
            }
            if (RivalsContextId != null && RivalsContextId.HasValue) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("RivalsContextId: ");
                __sb.Append(RivalsContextId);
            }
            __sb.Append(")");
            return __sb.ToString();
        }

    }

}
