/*
 * Holds the choices made so far while a development card is being played, and converts them to and
 * from the Thrift wire format. All five fields are optional: null means "not recorded", Write
 * leaves a null field off the wire, and Read assigns only the fields it finds. Copy and
 * CopyMeasured clone the whole object through the Thrift clone helper, including the nested
 * CardBundleModel. Equals and GetHashCode cover all five fields, and ToString prints only the ones
 * that are set.
 */
using Thrift;
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    /// <summary>
    /// The intermediateDevCardState is appended to the Development card(knight, bonus) popup to enable the intermediate actions 
    /// for development cards persistence. It defines the current state completely for the dev card. State cards are stored as part 
    /// of state only for replay and rejoin scenarios.
    /// 
    /// Knight Card:
    /// - DevCardPopup with/without CurrentRobberPlayerStealOverlay.
    /// - CardSelection Overlay - select cards & Confirm Button.
    /// 
    /// RoadBuilding Card:
    /// - DevCardPopup -> play card -> freeroads playing indicated count, each time decrement the count.
    /// 
    /// Monopoly Card:
    /// - DevCardPopup -> the dropdown resource selection -> Ok button
    ///
    /// YearOfPlenty:
    /// - Dev card popup -> player selection -> ok button
    ///
    /// </summary>
    [Serializable]
    public class IntermediateDevCardState : TAbstractBase, TBase
    {

        /// <summary>
        /// Stored as the enum but sent as its I32 number under field ID 1; null means no card play
        /// is in progress and the field is omitted.
        /// </summary>
        public DevelopmentCardType? PlayedDevCard;

        /// <summary>
        /// Null, not zero, marks "no count recorded": Write omits only null, so a count that has
        /// run down to 0 is still sent and read back as 0.
        /// </summary>
        public int? FreeRoadsLeft;

        /// <summary>
        /// Sent as its I32 number under field ID 3, using the same cast in both directions as
        /// PlayedDevCard.
        /// </summary>
        public BaseResourceType? ChosenResourceType;

        /// <summary>
        /// While knight - stolen player cards
        /// While Yearofplenty - selection of cards.
        /// while monopoly - cards collected from players.
        /// </summary>
        public CardBundleModel ChosenResources;

        /// <summary>
        /// Nullable so that "not recorded" stays distinct from false; only a non-null value is
        /// written, under field ID 5.
        /// </summary>
        public bool? ShowPurchaseMenu;

        /// <summary>
        /// Leaves all five fields null, so a new instance writes an empty struct made of just the
        /// stop marker.
        /// </summary>
        public IntermediateDevCardState()
        {
        }

        /// <summary>
        /// Creates an empty bean that can be used to initialize properties.
        /// </summary>
        /// <returns>An initialized instance of IntermediateDevCardState.</returns>
        public static IntermediateDevCardState CreateEmpty()
        {
            IntermediateDevCardState result = new IntermediateDevCardState();
            return result;
        }

        /// <summary>
        /// Creates a deep copy of the entire object hierarchy.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public IntermediateDevCardState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// Same clone as Copy, with the caller's counter passed by reference so the clone helper
        /// can add to it.
        /// </summary>
        public IntermediateDevCardState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Reads field headers until the Stop marker. Unlike the overlay state classes, it checks
        /// for no required fields, so a struct holding only a stop marker is valid input. Fields
        /// absent from the input are not reset, so reading into a reused instance keeps their
        /// earlier values.
        /// </summary>
        public void Read (TProtocol iprot)
        {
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
                    // Each case takes its field only with the expected wire type; a field with a
                    // mismatched type is skipped rather than rejected, and the property keeps its
                    // current value.
                    case 1:
                        if (field.Type == TType.I32) {
                            // The cast does not check the number against the members of
                            // DevelopmentCardType, so an unknown number becomes an unnamed enum
                            // value instead of an error.
                            PlayedDevCard = (DevelopmentCardType)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            FreeRoadsLeft = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            ChosenResourceType = (BaseResourceType)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.Struct) {
                            // A new bundle is built before reading, so nested data never merges
                            // into a bundle that was already present.
                            ChosenResources = new CardBundleModel();
                            ChosenResources.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Bool) {
                            ShowPurchaseMenu = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown field IDs are skipped whole, so data written with extra fields can
                    // still be read.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// Writes only the non-null fields, in ID order 1 to 5, reusing one TField header. Each ID
        /// and type must match its case in Read, or the reader will skip the value.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("IntermediateDevCardState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            if (PlayedDevCard != null) {
                field.Name = "playedDevCard";
                field.Type = TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)PlayedDevCard);
                oprot.WriteFieldEnd();
            }
            if (FreeRoadsLeft != null) {
                field.Name = "freeRoadsLeft";
                field.Type = TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)FreeRoadsLeft);
                oprot.WriteFieldEnd();
            }
            if (ChosenResourceType != null) {
                field.Name = "chosenResourceType";
                field.Type = TType.I32;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)ChosenResourceType);
                oprot.WriteFieldEnd();
            }
            if (ChosenResources != null) {
                field.Name = "chosenResources";
                field.Type = TType.Struct;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                ChosenResources.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (ShowPurchaseMenu != null) {
                field.Name = "showPurchaseMenu";
                field.Type = TType.Bool;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)ShowPurchaseMenu);
                oprot.WriteFieldEnd();
            }
            // The stop marker is what ends the field loop in Read; without it the reader would
            // take the bytes that follow as another field header.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Object.Equals treats two nulls as equal and a null as unequal to any set value; the
        /// bundle is compared through its own Equals.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as IntermediateDevCardState;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(PlayedDevCard, other.PlayedDevCard)
                && System.Object.Equals(FreeRoadsLeft, other.FreeRoadsLeft)
                && System.Object.Equals(ChosenResourceType, other.ChosenResourceType)
                && System.Object.Equals(ChosenResources, other.ChosenResources)
                && System.Object.Equals(ShowPurchaseMenu, other.ShowPurchaseMenu);
        }

        /// <summary>
        /// Each step multiplies the running hash by 397 and XORs in the next field, with null
        /// adding 0, so field order matters. Example: only FreeRoadsLeft = 2 gives 0, then 2, then
        /// 2*397 = 794, then 794*397 = 315218, then 315218*397 = 125141546.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ (PlayedDevCard == null ? (0) : (PlayedDevCard.GetHashCode()));
            hash = (hash * 397) ^ (FreeRoadsLeft == null ? (0) : (FreeRoadsLeft.GetHashCode()));
            hash = (hash * 397) ^ (ChosenResourceType == null ? (0) : (ChosenResourceType.GetHashCode()));
            hash = (hash * 397) ^ (ChosenResources == null ? (0) : (ChosenResources.GetHashCode()));
            hash = (hash * 397) ^ (ShowPurchaseMenu == null ? (0) : (ShowPurchaseMenu.GetHashCode()));
            return hash;
        }

        public override string ToString()
        {
            // __first adds ", " only between fields that are present, so an instance with every
            // field null prints "IntermediateDevCardState()".
            StringBuilder __sb = new StringBuilder("IntermediateDevCardState(");
            bool __first = true;
            if (PlayedDevCard != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("PlayedDevCard: ");
                __sb.Append(PlayedDevCard);
            }
            if (FreeRoadsLeft != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("FreeRoadsLeft: ");
                __sb.Append(FreeRoadsLeft);
            }
            if (ChosenResourceType != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("ChosenResourceType: ");
                __sb.Append(ChosenResourceType);
            }
            if (ChosenResources != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("ChosenResources: ");
                __sb.Append(ChosenResources== null ? "<null>" : ChosenResources.ToString());
            }
            if (ShowPurchaseMenu != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("ShowPurchaseMenu: ");
                __sb.Append(ShowPurchaseMenu);
            }
            __sb.Append(")");
            return __sb.ToString();
        }

    }

}
