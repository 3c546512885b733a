/*
 * Records the partial progress of a progress card being played (the chosen resources or commodity,
 * the repeats left, the candidate players and the picked player) and converts it to and from the
 * Thrift wire format. Every field is optional: null means "not recorded", Write skips null fields,
 * and Read assigns only the fields present in the input. The one list field is written with an I32
 * element header and read back into a newly built list. Equality and hashing cover all seven
 * fields, with the list compared element by element.
 */
using Thrift;
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    /// <summary>
    /// The IntermediateProgressState is appended to the Progress popup(expansion) to enable the intermediate actions 
    /// for cak progress persistence.
    /// 
    /// Invention: 
    /// OpeningOverlay -> Pick 2 resources from dropdown -> OkButton
    /// 
    /// Medicine:
    /// OpeningOverlay -> PickCommodityAndXLogic -> PlayButton -> OpenPickResourcesOverlay -> Pick 2(x-3) resources from dropdown -> OkButton
    /// 
    /// Monopoly:
    /// OpeningOverlay -> Play -> Confirm Button
    ///
    /// Road building:
    /// OpeningOverlay -> Playing Indicated count each time decrement unless the count is zero.
    ///
    /// Lists:
    /// PlayerList for Espionage, SabotageMonopoly, ThirstyForKnowledge.
    /// </summary>
    [Serializable]
    public class IntermediateProgressState : TAbstractBase, TBase
    {

        /// <summary>
        /// A reference to a nested GameCard struct under field ID 1; Read builds a new GameCard
        /// each time the field appears instead of filling an existing one.
        /// </summary>
        public GameCard PlayedProgressCard;

        /// <summary>
        /// While roadbuilding.
        /// </summary>
        public int? RepeatsLeft;

        /// <summary>
        /// While invention and medicine entering to 2
        /// </summary>
        public BaseResourceType? ChosenResourceType;

        /// <summary>
        /// While doing monopoly
        /// </summary>
        public CardBundleModel ChosenResources;

        /// <summary>
        /// While doing mining 
        /// </summary>
        public CakResourceType? ChosenCommodityType;

        /// <summary>
        /// List of players for a given progress card.
        /// </summary>
        public List<int> PlayerList;

        /// <summary>
        /// Selected player player id for espionage.
        /// </summary>
        public int? SelectedPlayer;

        /// <summary>
        /// Leaves all seven fields null, PlayerList included, so code that adds players must create
        /// the list first.
        /// </summary>
        public IntermediateProgressState()
        {
        }

        /// <summary>
        /// Creates an empty bean that can be used to initialize properties.
        /// </summary>
        /// <returns>An initialized instance of IntermediateProgressState.</returns>
        public static IntermediateProgressState CreateEmpty()
        {
            IntermediateProgressState result = new IntermediateProgressState();
            return result;
        }

        /// <summary>
        /// Creates a deep copy of the entire object hierarchy.
        /// </summary>
        /// <returns>A deep copy of the current instance.</returns>
        public IntermediateProgressState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// Same clone as Copy, with the caller's counter passed by reference so the clone helper
        /// can add to it.
        /// </summary>
        public IntermediateProgressState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Reads field headers until the Stop marker, with no required-field check, so an empty
        /// struct is accepted. Properties whose IDs are absent are left untouched, so reading into
        /// a reused instance keeps their earlier values.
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
                    // A case accepts its field only when the wire type matches; otherwise the
                    // value is skipped and the property keeps its current value.
                    case 1:
                        if (field.Type == TType.Struct) {
                            PlayedProgressCard = new GameCard();
                            PlayedProgressCard.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            RepeatsLeft = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            // The cast to the enum does not validate the number, so an unknown
                            // value becomes an unnamed BaseResourceType instead of an error.
                            ChosenResourceType = (BaseResourceType)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.Struct) {
                            // A new bundle is built before reading, so nested data never merges
                            // into one that was already present.
                            ChosenResources = new CardBundleModel();
                            ChosenResources.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.I32) {
                            // The same unchecked cast as ChosenResourceType, here to
                            // CakResourceType under field ID 5.
                            ChosenCommodityType = (CakResourceType)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.List) {
                            {
                                // A new list replaces any earlier one, so a repeated read never
                                // appends to old entries. The loop runs exactly the count given by
                                // the list header, and a header with count 0 yields an empty list
                                // rather than null. The header's element type is not checked, and
                                // each element is read as I32.
                                PlayerList = new List<int>();
                                TList _list0 = iprot.ReadListBegin();
                                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                                {
                                    int _elem2;
                                    _elem2 = iprot.ReadI32();
                                    PlayerList.Add(_elem2);
                                }
                                iprot.ReadListEnd();
                            }
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.I32) {
                            SelectedPlayer = iprot.ReadI32();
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
        /// Writes only the non-null fields, in ID order 1 to 7, reusing one TField header whose
        /// name, type and ID are reset for each field. Each ID and type must match its case in
        /// Read.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("IntermediateProgressState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            if (PlayedProgressCard != null) {
                field.Name = "playedProgressCard";
                field.Type = TType.Struct;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                PlayedProgressCard.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (RepeatsLeft != null) {
                field.Name = "repeatsLeft";
                field.Type = TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)RepeatsLeft);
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
            if (ChosenCommodityType != null) {
                field.Name = "chosenCommodityType";
                field.Type = TType.I32;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)ChosenCommodityType);
                oprot.WriteFieldEnd();
            }
            if (PlayerList != null) {
                field.Name = "playerList";
                field.Type = TType.List;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                // The header carries the element type I32 and the current Count, so Read knows how
                // many values follow. An empty list still writes a header with count 0, which
                // reads back as an empty list, not null.
                oprot.WriteListBegin(new TList(TType.I32, PlayerList.Count));
                foreach (int _iter3 in PlayerList)
                {
                    oprot.WriteI32(_iter3);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }
            if (SelectedPlayer != null) {
                field.Name = "selectedPlayer";
                field.Type = TType.I32;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)SelectedPlayer);
                oprot.WriteFieldEnd();
            }
            // The stop marker ends the field loop in Read; without it the reader would take the
            // bytes that follow as another field header.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Scalars and structs use Object.Equals, where two nulls are equal. PlayerList goes
        /// through TCollections.Equals, so two separate lists holding the same ids in the same
        /// order count as equal.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as IntermediateProgressState;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return System.Object.Equals(PlayedProgressCard, other.PlayedProgressCard)
                && System.Object.Equals(RepeatsLeft, other.RepeatsLeft)
                && System.Object.Equals(ChosenResourceType, other.ChosenResourceType)
                && System.Object.Equals(ChosenResources, other.ChosenResources)
                && System.Object.Equals(ChosenCommodityType, other.ChosenCommodityType)
                && Thrift.Collections.TCollections.Equals(PlayerList, other.PlayerList)
                && System.Object.Equals(SelectedPlayer, other.SelectedPlayer);
        }

        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field, with null adding 0; the list
        /// contributes a hash of its contents. Example: with only SelectedPlayer = 4 set, six zero
        /// steps leave 0 and the last step gives 4. With only RepeatsLeft = 3 set, the value is
        /// multiplied by 397 five more times and wraps around the int range in unchecked
        /// arithmetic.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash = (hash * 397) ^ (PlayedProgressCard == null ? (0) : (PlayedProgressCard.GetHashCode()));
            hash = (hash * 397) ^ (RepeatsLeft == null ? (0) : (RepeatsLeft.GetHashCode()));
            hash = (hash * 397) ^ (ChosenResourceType == null ? (0) : (ChosenResourceType.GetHashCode()));
            hash = (hash * 397) ^ (ChosenResources == null ? (0) : (ChosenResources.GetHashCode()));
            hash = (hash * 397) ^ (ChosenCommodityType == null ? (0) : (ChosenCommodityType.GetHashCode()));
            hash = (hash * 397) ^ (PlayerList == null ? (0) : (Thrift.Collections.TCollections.GetHashCode(PlayerList)));
            hash = (hash * 397) ^ (SelectedPlayer == null ? (0) : (SelectedPlayer.GetHashCode()));
            return hash;
        }

        public override string ToString()
        {
            // __first adds ", " only between fields that are present, so an instance with every
            // field null prints "IntermediateProgressState()".
            StringBuilder __sb = new StringBuilder("IntermediateProgressState(");
            bool __first = true;
            if (PlayedProgressCard != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("PlayedProgressCard: ");
                __sb.Append(PlayedProgressCard== null ? "<null>" : PlayedProgressCard.ToString());
            }
            if (RepeatsLeft != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("RepeatsLeft: ");
                __sb.Append(RepeatsLeft);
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
            if (ChosenCommodityType != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("ChosenCommodityType: ");
                __sb.Append(ChosenCommodityType);
            }
            if (PlayerList != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("PlayerList: ");
                __sb.Append(PlayerList);
            }
            if (SelectedPlayer != null) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("SelectedPlayer: ");
                __sb.Append(SelectedPlayer);
            }
            __sb.Append(")");
            return __sb.ToString();
        }

    }

}
