/*
 * Records a treasure event as one Thrift struct: a player id, a TreasureType and a
 * HexGridPosition, at field IDs 1 to 3. All three are required. Read consumes tagged fields until
 * the stop marker, skipping unknown or mistyped ones. It throws INVALID_DATA afterwards if any
 * required field never arrived. Write emits the three fields in ID order. Equals, GetHashCode and
 * ToString combine all three, and Copy and CopyMeasured go through the serializer's Clone.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class Treasures_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Required int at field ID 1; 0 until set.
        /// </summary>
        public int PlayerId;

        /// <summary>
        /// Required enum carried as I32 at field ID 2.
        /// </summary>
        public TreasureType TreasureType;

        /// <summary>
        /// Required struct at field ID 3. Write and GetHashCode use it without a null check.
        /// </summary>
        public HexGridPosition Position;

        public Treasures_GameActionState()
        {
        }

        public Treasures_GameActionState(int playerId, TreasureType treasureType, HexGridPosition position) : this()
        {
            this.PlayerId = playerId;
            this.TreasureType = treasureType;
            this.Position = position;
        }

        /// <summary>
        /// Only Position gets an instance. PlayerId stays 0 and TreasureType holds the enum's zero
        /// value.
        /// </summary>
        public static Treasures_GameActionState CreateEmpty()
        {
            return new Treasures_GameActionState()
            {
                Position = HexGridPosition.CreateEmpty()
            };
        }

        public Treasures_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public Treasures_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fills this instance in place; a successful read overwrites every member because all are
        /// required.
        /// </summary>
        public void Read (TProtocol iprot)
        {
            bool isset_playerId = false;
            bool isset_treasureType = false;
            bool isset_position = false;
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
                            PlayerId = iprot.ReadI32();
                            isset_playerId = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            // The int-to-enum cast accepts any integer value, named member or not.
                            TreasureType = (TreasureType)iprot.ReadI32();
                            isset_treasureType = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        // A new HexGridPosition is created for each occurrence, so a repeated
                        // field 3 keeps only the last one read.
                        if (field.Type == TType.Struct) {
                            Position = new HexGridPosition();
                            Position.Read(iprot);
                            isset_position = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs are skipped with their whole payload, so the stream stays
                    // aligned for the next header.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // The checks run after ReadStructEnd, so on failure the struct has already been fully
            // consumed.
            if (!isset_playerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_treasureType)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_position)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Treasures_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "playerId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // PlayerId is written as is, with no range check; a negative id round-trips unchanged.
            oprot.WriteI32(PlayerId);
            oprot.WriteFieldEnd();
            field.Name = "treasureType";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)TreasureType);
            oprot.WriteFieldEnd();
            field.Name = "position";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            Position.Write(oprot);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as Treasures_GameActionState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // PlayerId and TreasureType compare by value. Position compares through its own
            // Equals, reached via Object.Equals after its null checks.
            return System.Object.Equals(PlayerId, other.PlayerId)
                && System.Object.Equals(TreasureType, other.TreasureType)
                && System.Object.Equals(Position, other.Position)
;
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Worked case: with PlayerId 2, a TreasureType whose underlying value is 1, and a
                // Position hash p, the result is ((2 * 397) ^ 1) * 397 ^ p = 795 * 397 ^ p =
                // 315615 ^ p.
                hashcode = (hashcode * 397) ^ PlayerId.GetHashCode();
                hashcode = (hashcode * 397) ^ TreasureType.GetHashCode();
                hashcode = (hashcode * 397) ^ Position.GetHashCode();
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("Treasures_GameActionState(");
            __sb.Append(", PlayerId: ");
            __sb.Append(PlayerId);
            __sb.Append(", TreasureType: ");
            __sb.Append(TreasureType);
            __sb.Append(", Position: ");
            __sb.Append(Position== null ? "<null>" : Position.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
