/*
 * Holds a chosen set of dice values (white, red and event die) and moves it through Thrift
 * serialization. Write always emits the three values as I32 fields 1, 2 and 3. Read accepts them
 * in any order, skips unknown or mistyped fields, and rejects input that lacks any of the three.
 * Equals and GetHashCode compare by the three values, and Copy and CopyMeasured hand the object to
 * Serializer.Clone.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class SelectDiceValue_GameAction : TAbstractBase, TBase
    {
        /// <summary>
        /// The three dice are plain ints with no range check in this class, so any int round-trips
        /// through Write and Read.
        /// </summary>
        public int WhiteDice;
        public int RedDice;
        public int EventDice;

        public SelectDiceValue_GameAction()
        {
        }

        public SelectDiceValue_GameAction(int whiteDice, int redDice, int eventDice) : this()
        {
            this.WhiteDice = whiteDice;
            this.RedDice = redDice;
            this.EventDice = eventDice;
        }

        /// <summary>
        /// Returns an instance with all three dice at 0, the default for int fields.
        /// </summary>
        public static SelectDiceValue_GameAction CreateEmpty()
        {
            var ret = new SelectDiceValue_GameAction();
            return ret;
        }

        public SelectDiceValue_GameAction Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// The counter is passed by reference so Serializer.Clone can report memory use back to the
        /// caller.
        /// </summary>
        public SelectDiceValue_GameAction CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            // These flags record which required fields arrived, and a field counts only if its
            // wire type is I32.
            bool isset_whiteDice = false;
            bool isset_redDice = false;
            bool isset_eventDice = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                // A Stop field marks the end of the struct's fields.
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32) {
                            WhiteDice = iprot.ReadI32();
                            isset_whiteDice = true;
                        } else { 
                            // A known ID with the wrong wire type is skipped and leaves its flag
                            // false, so the checks after the loop throw.
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            RedDice = iprot.ReadI32();
                            isset_redDice = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            EventDice = iprot.ReadI32();
                            isset_eventDice = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs are skipped, so data that carries extra fields still parses.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Example: input with only fields 1 and 2 leaves isset_eventDice false and throws
            // INVALID_DATA, even though WhiteDice and RedDice were already assigned on this
            // object.
            if (!isset_whiteDice)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_redDice)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_eventDice)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Reuses one TField, setting its name, type and ID for each field in turn. These IDs must
        /// stay in step with the cases in Read.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("SelectDiceValue_GameAction");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "whiteDice";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(WhiteDice);
            oprot.WriteFieldEnd();
            field.Name = "redDice";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RedDice);
            oprot.WriteFieldEnd();
            field.Name = "eventDice";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(EventDice);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// True only for another SelectDiceValue_GameAction whose three dice are all equal.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as SelectDiceValue_GameAction;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(WhiteDice, other.WhiteDice) && System.Object.Equals(RedDice, other.RedDice) && System.Object.Equals(EventDice, other.EventDice);
        }

        /// <summary>
        /// Folds the values in field order with multiply-by-397 and XOR, unchecked so overflow
        /// wraps. Example for dice 1, 2, 3: step one gives 1, step two gives 1*397 ^ 2 = 399, and
        /// step three gives 399*397 ^ 3 = 158400.
        /// </summary>
        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                hashcode = (hashcode * 397) ^ WhiteDice.GetHashCode();
                hashcode = (hashcode * 397) ^ RedDice.GetHashCode();
                hashcode = (hashcode * 397) ^ EventDice.GetHashCode();
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("SelectDiceValue_GameAction(");
            __sb.Append(", WhiteDice: ");
            __sb.Append(WhiteDice);
            __sb.Append(", RedDice: ");
            __sb.Append(RedDice);
            __sb.Append(", EventDice: ");
            __sb.Append(EventDice);
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
