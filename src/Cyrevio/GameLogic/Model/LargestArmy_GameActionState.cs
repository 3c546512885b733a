using Thrift;
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    /// <summary>
    /// - The largest army's current selected state is defined by the player position.
    /// - The Needtoshowoverlay is set/unset based on the player's trigger of the dev card.
    /// - Largest army overlay needs no complex UI with only status as more Knights played.
    /// - Persist the Overlay state with the player and position all the time, until the button is clicked.
    /// 
    /// Replay:
    /// - The overlay replays the statement from the networkknowledge delegates. The state management is handled
    ///   by the mixer and the delegates to avoid dependencies.
    /// - When the action has been performed the needtoshow overlay isn't set for the selected player and the logged
    ///   in player does not hold the largest army.
    /// </summary>
    [Serializable]
    public class LargestArmy_GameActionState : TAbstractBase, TBase
    {

        /// <summary>
        /// Largest army player id.
        /// </summary>
        public int CurrentLargestArmyPlayerId;

        /// <summary>
        /// Need to show the largest army overlay or not.
        /// </summary>
        public bool NeedToShowOverlay;

        /// <summary>
        /// The previous largest army player id.
        /// </summary>
        public int PreviousLargestArmyPlayerId;

        /// <summary>
        /// Read and CreateEmpty start from this constructor. Both ids stay 0 and the flag stays
        /// false until assigned.
        /// </summary>
        public LargestArmy_GameActionState()
        {
        }

        public LargestArmy_GameActionState(int currentLargestArmyPlayerId, bool needToShowOverlay, int previousLargestArmyPlayerId) : this()
        {
            CurrentLargestArmyPlayerId = currentLargestArmyPlayerId;
            NeedToShowOverlay = needToShowOverlay;
            PreviousLargestArmyPlayerId = previousLargestArmyPlayerId;
        }

        /// <summary>
        /// Creates an empty bean that can be used to initialize properties.
        /// </summary>
        /// <returns>An initialized instance of LargestArmy_GameActionState.</returns>
        public static LargestArmy_GameActionState CreateEmpty()
        {
            // An empty instance still serializes all three fields: ids of 0 and a false flag are
            // written as real values.
            LargestArmy_GameActionState result = new LargestArmy_GameActionState();
            return result;
        }

        /// <summary>
        /// Creates a deep copy of the entire object hierarchy.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public LargestArmy_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public LargestArmy_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Every field is required. The isset flags are checked only after ReadStructEnd, so a
        /// missing field throws once the full struct has been consumed.
        /// </summary>
        public void Read (TProtocol iprot)
        {
            bool isset_currentLargestArmyPlayerId = false;
            bool isset_needToShowOverlay = false;
            bool isset_previousLargestArmyPlayerId = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                // Field order on the wire is free. A repeated ID overwrites the earlier value.
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32) {
                            CurrentLargestArmyPlayerId = iprot.ReadI32();
                            isset_currentLargestArmyPlayerId = true;
                        } else { 
                            // A wrong wire type for a known ID is skipped. The flag then stays
                            // unset, and the checks below reject the struct.
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Bool) {
                            NeedToShowOverlay = iprot.ReadBool();
                            isset_needToShowOverlay = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            PreviousLargestArmyPlayerId = iprot.ReadI32();
                            isset_previousLargestArmyPlayerId = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs are skipped, so data carrying extra fields still reads.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            if (!isset_currentLargestArmyPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_needToShowOverlay)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_previousLargestArmyPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// IDs 1 to 3 and their wire types must stay in step with Read. Altering them breaks
        /// reading of previously stored states.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("LargestArmy_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "currentLargestArmyPlayerId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(CurrentLargestArmyPlayerId);
            oprot.WriteFieldEnd();
            field.Name = "needToShowOverlay";
            field.Type = TType.Bool;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(NeedToShowOverlay);
            oprot.WriteFieldEnd();
            field.Name = "previousLargestArmyPlayerId";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(PreviousLargestArmyPlayerId);
            oprot.WriteFieldEnd();
            // This stop marker terminates the field loop in Read.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Equals checks the same three fields that GetHashCode combines, and the two must change
        /// together.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as LargestArmy_GameActionState;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(CurrentLargestArmyPlayerId, other.CurrentLargestArmyPlayerId)
                && System.Object.Equals(NeedToShowOverlay, other.NeedToShowOverlay)
                && System.Object.Equals(PreviousLargestArmyPlayerId, other.PreviousLargestArmyPlayerId);
        }

        /// <summary>
        /// Example for (2, false, 3): (0*397)^2 = 2, then (2*397)^0 = 794, then (794*397)^3 =
        /// 315218^3 = 315217. Large ids wrap on overflow in an unchecked context.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ CurrentLargestArmyPlayerId.GetHashCode();
            hash = (hash * 397) ^ NeedToShowOverlay.GetHashCode();
            hash = (hash * 397) ^ PreviousLargestArmyPlayerId.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("LargestArmy_GameActionState(");
            __sb.Append(", CurrentLargestArmyPlayerId: ");
            __sb.Append(CurrentLargestArmyPlayerId);
            __sb.Append(", NeedToShowOverlay: ");
            __sb.Append(NeedToShowOverlay);
            __sb.Append(", PreviousLargestArmyPlayerId: ");
            __sb.Append(PreviousLargestArmyPlayerId);
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
