/*
 * Describes one treasure by a required TreasureType at field 1 and an optional integer group
 * number at field 2. Read decodes those tagged fields and throws INVALID_DATA if the type never
 * arrived. Write emits the type every time and the group number only when it has a value. A null
 * group number leaves no trace: it is absent on the wire, adds 0 to the hash and is omitted from
 * ToString.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class Treasure : TAbstractBase, TBase
    {
        /// <summary>
        /// Required; it is sent as its integer value under field ID 1.
        /// </summary>
        public TreasureType CurrentType;

        /// <summary>
        /// Optional; null means field 2 is left out on write.
        /// </summary>
        public int? ShuffleGroupNumber;

        public Treasure()
        {
        }

        /// <summary>
        /// Sets only the required type; ShuffleGroupNumber stays null.
        /// </summary>
        public Treasure(TreasureType currentType) : this()
        {
            this.CurrentType = currentType;
        }

        /// <summary>
        /// CurrentType holds the enum's zero value and ShuffleGroupNumber is null.
        /// </summary>
        public static Treasure CreateEmpty()
        {
            var ret = new Treasure();
            return ret;
        }

        public Treasure Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public Treasure CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            bool isset_currentType = false;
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
                            // Casting from I32 accepts any integer, including one with no named
                            // TreasureType member.
                            CurrentType = (TreasureType)iprot.ReadI32();
                            isset_currentType = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Field 2 has no isset flag because it is optional. Read fills the existing
                    // object, so a value already in ShuffleGroupNumber stays unchanged when the
                    // stream lacks field 2.
                    case 2:
                        if (field.Type == TType.I32) {
                            ShuffleGroupNumber = iprot.ReadI32();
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
            if (!isset_currentType)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Treasure");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "currentType";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)CurrentType);
            oprot.WriteFieldEnd();
            // Skipping the field when null is what lets the reader's missing-field case map back
            // to null.
            if (ShuffleGroupNumber != null) {
                field.Name = "shuffleGroupNumber";
                field.Type = TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)ShuffleGroupNumber);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as Treasure;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(CurrentType, other.CurrentType)
                && System.Object.Equals(ShuffleGroupNumber, other.ShuffleGroupNumber)
;
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // If CurrentType's underlying value is 2 and ShuffleGroupNumber is null, the hash
                // is (2 * 397) ^ 0 = 794. With group number 3 it becomes 794 ^ 3 = 793.
                hashcode = (hashcode * 397) ^ CurrentType.GetHashCode();
                hashcode = (hashcode * 397) ^ (ShuffleGroupNumber == null ? 0 : ShuffleGroupNumber.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("Treasure(");
            __sb.Append(", CurrentType: ");
            __sb.Append(CurrentType);
            if (ShuffleGroupNumber != null) {
                __sb.Append(", ShuffleGroupNumber: ");
                __sb.Append(ShuffleGroupNumber);
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
