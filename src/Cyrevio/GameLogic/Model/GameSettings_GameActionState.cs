/*
 * Wraps a single optional start-player number as a Thrift struct whose only field, ID 1, is
 * written, hashed and printed only when it has a value. Read accepts any field list, including an
 * empty one, because nothing is required. Copy and CopyMeasured duplicate the object through
 * Serializer.Clone.
 */
using System;
using System.Text;

using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class GameSettings_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Null means no start player was set; Write then emits an empty struct holding only the
        /// stop marker, and GetHashCode returns 0.
        /// </summary>
        public int? StartPlayerId;

        public GameSettings_GameActionState()
        {
        }

        public static GameSettings_GameActionState CreateEmpty()
        {
            return new GameSettings_GameActionState();
        }

        public GameSettings_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone<GameSettings_GameActionState>(this);
        }

        public GameSettings_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone<GameSettings_GameActionState>(this, ref memoryConsumption);
        }

        /// <summary>
        /// Anything other than field 1 with wire type I32 is skipped. A mismatched or absent field
        /// leaves StartPlayerId unchanged rather than clearing it.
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
                            StartPlayerId = iprot.ReadI32();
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

        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("GameSettings_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            if (StartPlayerId.HasValue)
            {
                field.Name = "startPlayerId";
                field.Type = TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(StartPlayerId.Value);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as GameSettings_GameActionState;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(StartPlayerId, other.StartPlayerId);
        }

        public override int GetHashCode()
        {
            int hashcode = 0;
            // With a value, 0*397 XOR hash leaves just the integer's hash, so a StartPlayerId of 4
            // hashes to 4.
            hashcode = (hashcode * 397) ^ (!StartPlayerId.HasValue ? 0 : StartPlayerId.GetHashCode());
            return hashcode;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("GameSettings_GameActionState(");
            // The first flag only inserts a separator between present fields. With one field it
            // never adds one, so a set value prints as StartPlayerId: 4 inside the parentheses,
            // and an unset one as empty parentheses.
            bool first = true;
            if (StartPlayerId.HasValue)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                first = false;
                sb.Append("StartPlayerId: ");
                sb.Append((object)StartPlayerId);
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
