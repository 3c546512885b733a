/*
 * Holds a single required step counter with its Thrift encoding. Read demands field 1 and throws
 * when it is missing or arrives with the wrong type. Write always sends it, so a written Barbar
 * reads back. Copy and CopyMeasured clone through the Thrift serializer.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class Barbar : TAbstractBase, TBase
    {
        /// <summary>
        /// No range is enforced here; any int, negative included, is stored and sent.
        /// </summary>
        public int CurrentBarbarStep;

        public Barbar()
        {
        }

        public Barbar(int currentBarbarStep) : this()
        {
            this.CurrentBarbarStep = currentBarbarStep;
        }

        public static Barbar CreateEmpty()
        {
            var ret = new Barbar();
            return ret;
        }

        public Barbar Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public Barbar CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            // Tracks whether field 1 arrived, because an int has no null to mark absence.
            bool isset_currentBarbarStep = false;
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
                            CurrentBarbarStep = iprot.ReadI32();
                            isset_currentBarbarStep = true;
                        } else { 
                            // A field 1 of a non-I32 type is skipped without setting the flag, so
                            // the read still fails at the end.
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
            // An empty struct, or one without field 1, throws INVALID_DATA after the whole struct
            // has been consumed.
            if (!isset_currentBarbarStep)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Barbar");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            // Written unconditionally: a fresh Barbar sends step 0.
            field.Name = "currentBarbarStep";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(CurrentBarbarStep);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as Barbar;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Two instances compare by the step alone.
            return System.Object.Equals(CurrentBarbarStep, other.CurrentBarbarStep);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // The hash equals the step's int hash, since 0 × 397 is 0 and XOR with 0 changes
                // nothing.
                hashcode = (hashcode * 397) ^ CurrentBarbarStep.GetHashCode();
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("Barbar(");
            __sb.Append(", CurrentBarbarStep: ");
            __sb.Append(CurrentBarbarStep);
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
