/*
 * Models a pending hand-over to the robber as a Thrift struct: a required count in field 1, an
 * optional chosen bundle in field 2 and an optional player index in field 3. Read fills fields by
 * ID, skips unknown or mistyped ones, and throws TProtocolException INVALID_DATA if the count
 * never arrived. Write always emits the count and adds the other two only when set. Equals,
 * GetHashCode and ToString cover the same three fields.
 */
using System;
using System.Text;

using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class HandOverResourcesToRobber_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Required on the wire. The parameterless constructor and CreateEmpty leave it at 0, which
        /// Write still sends, so an empty instance serialises as a count of 0 rather than failing.
        /// </summary>
        public int ResourcesToHandOver;
        public CardBundleModel ChosenResources;
        /// <summary>
        /// Null means no player is selected; the field is then omitted on the wire and contributes
        /// 0 to the hash.
        /// </summary>
        public int? SelectedPlayer;

        public HandOverResourcesToRobber_GameActionState()
        {
        }

        public HandOverResourcesToRobber_GameActionState(int resourcesToHandOver) : this()
        {
            ResourcesToHandOver = resourcesToHandOver;
        }

        public static HandOverResourcesToRobber_GameActionState CreateEmpty()
        {
            return new HandOverResourcesToRobber_GameActionState();
        }

        public HandOverResourcesToRobber_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone<HandOverResourcesToRobber_GameActionState>(this);
        }

        public HandOverResourcesToRobber_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone<HandOverResourcesToRobber_GameActionState>(this, ref memoryConsumption);
        }

        public void Read(TProtocol iprot)
        {
            // Only the count is checked after ReadStructEnd. An absent ChosenResources or
            // SelectedPlayer is accepted and keeps whatever the object already held.
            bool isset_ResourcesToHandOver = false;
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
                            ResourcesToHandOver = iprot.ReadI32();
                            isset_ResourcesToHandOver = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Struct)
                        {
                            // Each read builds a new CardBundleModel and fills it from the nested
                            // struct, replacing any previous reference.
                            ChosenResources = new CardBundleModel();
                            ChosenResources.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32)
                        {
                            SelectedPlayer = iprot.ReadI32();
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
            if (!isset_ResourcesToHandOver)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("HandOverResourcesToRobber_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "resourcesToHandOver";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(ResourcesToHandOver);
            oprot.WriteFieldEnd();
            if (ChosenResources != null)
            {
                field.Name = "chosenResources";
                field.Type = TType.Struct;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                ChosenResources.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (SelectedPlayer.HasValue)
            {
                field.Name = "selectedPlayer";
                field.Type = TType.I32;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(SelectedPlayer.Value);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// The static object.Equals handles a null ChosenResources on either side and otherwise
        /// calls CardBundleModel's own Equals.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as HandOverResourcesToRobber_GameActionState;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(ResourcesToHandOver, other.ResourcesToHandOver)
                && Equals(ChosenResources, other.ChosenResources)
                && Equals(SelectedPlayer, other.SelectedPlayer);
        }

        /// <summary>
        /// Example: count 3, no bundle, SelectedPlayer 2 gives 0*397 XOR 3 = 3, then 3*397 XOR 0 =
        /// 1191, then 1191*397 = 472827 and 472827 XOR 2 = 472825.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ ResourcesToHandOver.GetHashCode();
            hashcode = (hashcode * 397) ^ (ChosenResources == null ? 0 : ChosenResources.GetHashCode());
            hashcode = (hashcode * 397) ^ (!SelectedPlayer.HasValue ? 0 : SelectedPlayer.GetHashCode());
            return hashcode;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("HandOverResourcesToRobber_GameActionState(");
            sb.Append(", ResourcesToHandOver: ");
            sb.Append(ResourcesToHandOver);
            if (ChosenResources != null)
            {
                sb.Append(", ChosenResources: ");
                sb.Append(ChosenResources == null ? "<null>" : ChosenResources.ToString());
            }
            if (SelectedPlayer.HasValue)
            {
                sb.Append(", SelectedPlayer: ");
                sb.Append((object)SelectedPlayer);
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
