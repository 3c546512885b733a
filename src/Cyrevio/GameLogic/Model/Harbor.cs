/*
 * Describes a harbor by its kind and the hex edge it faces, held as a Thrift struct with two
 * required I32 fields. Read accepts the two fields in any order and casts each integer straight to
 * its enum without a range check. It throws TProtocolException INVALID_DATA if either field is
 * missing. Write always emits both, so a default-constructed Harbor writes the enums' zero values.
 * Equals, GetHashCode and ToString cover the same pair.
 */
using System;
using System.Text;

using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class Harbor : TAbstractBase, TBase
    {
        public HarborType HarborTypeValue;
        public HexGridEdgeDirections Direction;

        public Harbor()
        {
        }

        public Harbor(HarborType harborTypeValue, HexGridEdgeDirections direction) : this()
        {
            HarborTypeValue = harborTypeValue;
            Direction = direction;
        }

        public static Harbor CreateEmpty()
        {
            return new Harbor();
        }

        public Harbor Copy()
        {
            return Thrift.Utilities.Serializer.Clone<Harbor>(this);
        }

        public Harbor CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone<Harbor>(this, ref memoryConsumption);
        }

        public void Read(TProtocol iprot)
        {
            // Both flags must be set once the Stop marker is reached. A field that arrives with a
            // type other than I32 is skipped and therefore counts as missing.
            bool isset_HarborTypeValue = false;
            bool isset_Direction = false;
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
                            HarborTypeValue = (HarborType)iprot.ReadI32();
                            isset_HarborTypeValue = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32)
                        {
                            Direction = (HexGridEdgeDirections)iprot.ReadI32();
                            isset_Direction = true;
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
            if (!isset_HarborTypeValue)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_Direction)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Field IDs 1 and 2 and their I32 wire type must match the cases in Read, or reading the
        /// data back fails the required-field check.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("Harbor");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "harborTypeValue";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)HarborTypeValue);
            oprot.WriteFieldEnd();
            field.Name = "direction";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Direction);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as Harbor;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(HarborTypeValue, other.HarborTypeValue)
                && Equals(Direction, other.Direction);
        }

        /// <summary>
        /// Example: if HarborTypeValue hashed to 2 and Direction to 5, the result is 2*397 XOR 5 =
        /// 794 XOR 5 = 799, since the two share no set bits. Swapping the values gives 5*397 XOR 2
        /// = 1985 XOR 2 = 1987, so field order changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ HarborTypeValue.GetHashCode();
            hashcode = (hashcode * 397) ^ Direction.GetHashCode();
            return hashcode;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("Harbor(");
            sb.Append(", HarborTypeValue: ");
            sb.Append(HarborTypeValue);
            sb.Append(", Direction: ");
            sb.Append(Direction);
            sb.Append(")");
            return sb.ToString();
        }
    }
}
