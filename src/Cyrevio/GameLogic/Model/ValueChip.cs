/*
 * Wraps a single required ValueChipTypes value as a Thrift struct at field ID 1. Read decodes that
 * field and throws INVALID_DATA if it never arrived. Write emits it as I32. Equals, GetHashCode
 * and ToString depend on that one value alone.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class ValueChip : TAbstractBase, TBase
    {
        /// <summary>
        /// Required enum, sent as its integer value.
        /// </summary>
        public ValueChipTypes Value;

        public ValueChip()
        {
        }

        /// <summary>
        /// Sets the only member, so the instance is fully initialized.
        /// </summary>
        public ValueChip(ValueChipTypes value) : this()
        {
            this.Value = value;
        }

        /// <summary>
        /// Value holds the enum's zero value, which Write sends as 0.
        /// </summary>
        public static ValueChip CreateEmpty()
        {
            var ret = new ValueChip();
            return ret;
        }

        public ValueChip Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public ValueChip CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            bool isset_value = false;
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
                        if (field.Type == TType.I32) {
                            // The cast accepts any integer, even one with no named ValueChipTypes
                            // member.
                            Value = (ValueChipTypes)iprot.ReadI32();
                            isset_value = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Any other field ID is skipped whole.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // A struct containing only unknown fields, or field 1 with a non-I32 type, fails here.
            if (!isset_value)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("ValueChip");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "value";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Value);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as ValueChip;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(Value, other.Value);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Because the seed is 0, the result equals Value.GetHashCode(); an enum whose
                // underlying value is 5 hashes to 5.
                hashcode = (hashcode * 397) ^ Value.GetHashCode();
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("ValueChip(");
            __sb.Append(", Value: ");
            // The enum is appended through its ToString, so the member name is printed, or the
            // number if it has no name.
            __sb.Append(Value);
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
