using Thrift;
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    /// <summary>
    /// - The Harbor master's current selected state is defined by the player position.
    /// - The Needtoshowoverlay is set/unset based on the player's trigger of the powercard.
    /// - Harbor master overlay with the dropdown of player and Save button for the selected player.
    /// - Persist the Overlay state with the player and position all the time.
    /// 
    /// Replay:
    /// - The overlay replays the statement from the networkknowledge delegates. The state management is handled
    ///   by the mixer and the delegates to avoid dependencies.
    /// - When the action has been performed the needtoshow overlay isn't set for the selected player and the logged
    ///   in player is not the harbormaster.
    /// </summary>
    [Serializable]
    public class HarborMaster_GameActionState : TAbstractBase, TBase
    {

        /// <summary>
        /// HarborMaster player id.
        /// </summary>
        public int CurrentHarborMasterPlayerId;

        /// <summary>
        /// Need to show the Harbor master overlay or not.
        /// </summary>
        public bool NeedToShowOverlay;

        /// <summary>
        /// The previous harbor master player id.
        /// </summary>
        public int PreviousHarborMasterPlayerId;

        /// <summary>
        /// Read and CreateEmpty start from this constructor, so all three fields hold 0, false and
        /// 0 until they are set.
        /// </summary>
        public HarborMaster_GameActionState()
        {
        }

        public HarborMaster_GameActionState(int currentHarborMasterPlayerId, bool needToShowOverlay, int previousHarborMasterPlayerId) : this()
        {
            CurrentHarborMasterPlayerId = currentHarborMasterPlayerId;
            NeedToShowOverlay = needToShowOverlay;
            PreviousHarborMasterPlayerId = previousHarborMasterPlayerId;
        }

        /// <summary>
        /// Creates an empty bean that can be used to initialize properties.
        /// </summary>
        /// <returns>An initialized instance of HarborMaster_GameActionState.</returns>
        public static HarborMaster_GameActionState CreateEmpty()
        {
            // Both player ids are 0 and the overlay flag is false here. Write always emits all
            // three fields, so these defaults go out as real values and cannot be told apart from
            // a player id of 0.
            HarborMaster_GameActionState result = new HarborMaster_GameActionState();
            return result;
        }

        /// <summary>
        /// Creates a deep copy of the entire object hierarchy.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public HarborMaster_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public HarborMaster_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// All three fields are required. A missing field is only detected after ReadStructEnd, so
        /// the whole struct is consumed from the stream before the exception is thrown.
        /// </summary>
        public void Read (TProtocol iprot)
        {
            bool isset_currentHarborMasterPlayerId = false;
            bool isset_needToShowOverlay = false;
            bool isset_previousHarborMasterPlayerId = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) { 
                    break;
                }
                // Fields may arrive in any order. If an ID repeats, the last value read wins.
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32) {
                            CurrentHarborMasterPlayerId = iprot.ReadI32();
                            isset_currentHarborMasterPlayerId = true;
                        } else { 
                            // A known ID with an unexpected wire type is skipped, not read. Its
                            // isset flag stays false, so the check below throws INVALID_DATA.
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
                            PreviousHarborMasterPlayerId = iprot.ReadI32();
                            isset_previousHarborMasterPlayerId = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs are skipped, so data that carries extra fields still reads.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            if (!isset_currentHarborMasterPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_needToShowOverlay)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_previousHarborMasterPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// The IDs and wire types written here must match the cases in Read. Changing either one
        /// makes states that were already stored or sent unreadable.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("HarborMaster_GameActionState");
            oprot.WriteStructBegin(struc);
            // The same TField is reused for each field, with only its name, type and ID changed
            // before each WriteFieldBegin.
            TField field = new TField();
            field.Name = "currentHarborMasterPlayerId";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(CurrentHarborMasterPlayerId);
            oprot.WriteFieldEnd();
            field.Name = "needToShowOverlay";
            field.Type = TType.Bool;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(NeedToShowOverlay);
            oprot.WriteFieldEnd();
            field.Name = "previousHarborMasterPlayerId";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(PreviousHarborMasterPlayerId);
            oprot.WriteFieldEnd();
            // This stop marker is what ends the loop in Read.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Equals compares the same three fields that GetHashCode mixes. A new field must be added
        /// to both.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as HarborMaster_GameActionState;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(CurrentHarborMasterPlayerId, other.CurrentHarborMasterPlayerId)
                && System.Object.Equals(NeedToShowOverlay, other.NeedToShowOverlay)
                && System.Object.Equals(PreviousHarborMasterPlayerId, other.PreviousHarborMasterPlayerId);
        }

        /// <summary>
        /// Example for (1, true, 2): (0*397)^1 = 1, then (1*397)^1 = 396, then (396*397)^2 =
        /// 157214. Larger ids overflow the multiplication, which wraps in an unchecked context.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ CurrentHarborMasterPlayerId.GetHashCode();
            hash = (hash * 397) ^ NeedToShowOverlay.GetHashCode();
            hash = (hash * 397) ^ PreviousHarborMasterPlayerId.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("HarborMaster_GameActionState(");
            __sb.Append(", CurrentHarborMasterPlayerId: ");
            __sb.Append(CurrentHarborMasterPlayerId);
            __sb.Append(", NeedToShowOverlay: ");
            __sb.Append(NeedToShowOverlay);
            __sb.Append(", PreviousHarborMasterPlayerId: ");
            __sb.Append(PreviousHarborMasterPlayerId);
            __sb.Append(")");
            return __sb.ToString();
        }

    }

}
