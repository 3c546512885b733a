/*
 * Declares five serializable records that carry action data: board positions, card states, card
 * stacks and integer lists. Each implements Thrift's TBase interface so it can be encoded and
 * decoded field by field, keyed by numeric field IDs. Read walks the incoming fields, fills the
 * matching members and throws INVALID_DATA if a required field never arrived. Write emits required
 * fields unconditionally and optional ones only when non-null, so required members must be set
 * before Write runs; CreateEmpty exists to provide such an instance. Copy, value Equals,
 * GetHashCode and ToString sit on top of these same members.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Rivals.GameLogic.Model {
	  /// <summary>
	  /// Holds a required list of candidate positions (field 1), plus an optional list of selected
	  /// positions (field 2) and an optional integer (field 3); an absent optional is represented
	  /// as null.
	  /// </summary>
	  [Serializable]
    public class BaseInventionCard : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
        /// <summary>
        /// Required field 1. Write reads its Count directly, so it must be non-null whenever Write
        /// is called.
        /// </summary>
        public List<CardGridPosition> Candidates;

        /// <summary>
        /// Optional field 2; null means absent, so it is not written, adds 0 to the hash and is
        /// left out of ToString.
        /// </summary>
        public List<CardGridPosition> Selected;

        /// <summary>
        /// Optional I32 field 3; nullable so that "not sent" stays distinct from 0 after a round
        /// trip.
        /// </summary>
        public int? ResourcesToChoose;

        public BaseInventionCard() {
        }

        /// <summary>
        /// Sets only the required field; both optionals stay null until assigned.
        /// </summary>
        public BaseInventionCard(List<CardGridPosition> candidates) : this() {
            this.Candidates = candidates;
        }

        /// <summary>
        /// An empty list rather than null lets Write emit a zero-length list instead of failing on
        /// Candidates.Count.
        /// </summary>
        public static BaseInventionCard CreateEmpty() {
            return new BaseInventionCard() { Candidates = new List<CardGridPosition>() };
        }

        /// <summary>
        /// Delegates the whole copy to Serializer.Clone; this class does no field copying of its
        /// own.
        /// </summary>
        public BaseInventionCard Copy() { return Thrift.Utilities.Serializer.Clone(this); }
        /// <summary>
        /// Same as Copy, but passes memoryConsumption by reference so Clone can update the caller's
        /// counter.
        /// </summary>
        public BaseInventionCard CopyMeasured(ref int memoryConsumption) { return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption); }


        /// <summary>
        /// Reads field headers until a Stop field, dispatching on field ID; a known ID with the
        /// wrong wire type is skipped like an unknown one. Members absent from the input keep
        /// whatever value this instance already held, so reusing an instance can carry old optional
        /// values over.
        /// </summary>
        public void Read (Thrift.Protocol.TProtocol iprot) {
            bool isset_candidates = false;
            iprot.ReadStructBegin();
            while (true)
            {
                Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                if (field.Type == Thrift.Protocol.TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                  // A fresh list is allocated on each occurrence, so a repeated field 1 replaces
                  // earlier entries instead of appending to them. The element count comes from the
                  // list header, and elements are decoded in order through CardGridPosition.Read.
                  case 1:
                    if (field.Type == Thrift.Protocol.TType.List) {
                      {
                        Candidates = new List<CardGridPosition>();
                        Thrift.Protocol.TList _list647 = iprot.ReadListBegin();
                        for( int _i648 = 0; _i648 < _list647.Count; ++_i648)
                        {
                          CardGridPosition _elem649;
                          _elem649 = new CardGridPosition();
                          _elem649.Read(iprot);
                          Candidates.Add(_elem649);
                        }
                        iprot.ReadListEnd();
                      }
                      // Set only when the type matched: a field 1 sent with any other type is
                      // skipped, and the check after the loop then throws.
                      isset_candidates = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  // No presence flag is kept for field 2 because it is optional; its absence never
                  // causes an error.
                  case 2:
                    if (field.Type == Thrift.Protocol.TType.List) {
                      {
                        Selected = new List<CardGridPosition>();
                        Thrift.Protocol.TList _list650 = iprot.ReadListBegin();
                        for( int _i651 = 0; _i651 < _list650.Count; ++_i651)
                        {
                          CardGridPosition _elem652;
                          _elem652 = new CardGridPosition();
                          _elem652.Read(iprot);
                          Selected.Add(_elem652);
                        }
                        iprot.ReadListEnd();
                      }
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  case 3:
                    // Only an I32 is accepted; any other type for ID 3 is skipped and
                    // ResourcesToChoose keeps its prior value.
                    if (field.Type == Thrift.Protocol.TType.I32) {
                      ResourcesToChoose = iprot.ReadI32();
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  // Skipping consumes the whole value of an unrecognized field, so input carrying
                  // extra fields still parses.
                  default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
                }
                // Called after every field, including skipped ones, to keep the protocol reader in
                // step with the field framing.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Checked only after ReadStructEnd, so the whole struct has been consumed from the
            // stream before the exception is raised.
            if (!isset_candidates) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Writes the struct header, field 1 always, fields 2 and 3 only when non-null, and then
        /// the Stop marker that ends Read's loop. One TField object is reused, with its name, type
        /// and ID reset before each field.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
          Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseInventionCard");
          oprot.WriteStructBegin(struc);
          Thrift.Protocol.TField field = new Thrift.Protocol.TField();
          field.Name = "candidates";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The list header carries the element type and count ahead of the elements; Read
            // relies on that count. An empty list writes a header with count 0 and no elements.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Candidates.Count));
            foreach (CardGridPosition _iter653 in Candidates)
            {
              _iter653.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
          // A null Selected is omitted entirely; a reader then leaves its own Selected untouched
          // rather than clearing it.
          if (Selected != null) {
            field.Name = "selected";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
              oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Selected.Count));
              foreach (CardGridPosition _iter654 in Selected)
              {
                _iter654.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
          // Written from .Value only after the null check, since a null int? would throw on
          // .Value.
          if (ResourcesToChoose != null) {
            field.Name = "resourcesToChoose";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(ResourcesToChoose.Value);
            oprot.WriteFieldEnd();
          }
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }

        /// <summary>
        /// Value equality: null or another type gives false, and the same reference gives true at
        /// once. Lists are compared with TCollections.Equals, and the nullable through
        /// object.Equals, so two nulls match but null and any value do not.
        /// </summary>
        public override bool Equals(object that) {
            var other = that as BaseInventionCard;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Thrift.Collections.TCollections.Equals(Candidates, other.Candidates)
                && Thrift.Collections.TCollections.Equals(Selected, other.Selected)
                && object.Equals(ResourcesToChoose, other.ResourcesToChoose);
        }

        /// <summary>
        /// Folds each member as hash*397 XOR memberHash, with unchecked arithmetic so overflow
        /// wraps instead of throwing. For example, with list hash c, Selected null and
        /// ResourcesToChoose 2: c, then c*397^0, then c*157609^2.
        /// </summary>
        public override int GetHashCode() {
          unchecked {
            int hash = 0;
            hash = (hash * 397) ^ (Thrift.Collections.TCollections.GetHashCode(Candidates));
            hash = (hash * 397) ^ (Selected == null ? 0 : Thrift.Collections.TCollections.GetHashCode(Selected));
            hash = (hash * 397) ^ (!ResourcesToChoose.HasValue ? 0 : ResourcesToChoose.GetHashCode());
            return hash;
          }
        }

        /// <summary>
        /// Optional members are appended only when set, so the text mirrors which fields Write
        /// would send.
        /// </summary>
        public override string ToString() {
            var __sb = new StringBuilder("BaseInventionCard(");
            __sb.Append(", Candidates: ");__sb.Append(this.Candidates);
            if (Selected != null) {
              __sb.Append(", Selected: ");__sb.Append(this.Selected);
            }
            if (ResourcesToChoose != null) {
              __sb.Append(", ResourcesToChoose: ");__sb.Append(this.ResourcesToChoose);
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
namespace Rivals.GameLogic.Model {
	  /// <summary>
	  /// Holds four required members: a map from a position to a list of positions, a list of
	  /// positions, and two single positions. Read throws unless all four arrive, and Write emits
	  /// all four unconditionally, so none may be null when it runs.
	  /// </summary>
	  [Serializable]
    public class BaseLargeTradeShipData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
        /// <summary>
        /// Required field 1. Write dereferences both the map and each value list, so neither the
        /// map nor any value in it may be null.
        /// </summary>
        public Dictionary<CardGridPosition, List<CardGridPosition>> PossibleLargeTradeShipTrades;

        public List<CardGridPosition> PossibleFieldsForSelectedLargeTradeShip;

        /// <summary>
        /// Required struct field 3. Write and GetHashCode call methods on it directly, so it must
        /// be non-null for both.
        /// </summary>
        public CardGridPosition SelectedCardPay;

        /// <summary>
        /// Required struct field 4, under the same non-null rule as SelectedCardPay.
        /// </summary>
        public CardGridPosition SelectedCardGain;

        public BaseLargeTradeShipData() {
        }

        /// <summary>
        /// Stores the four references exactly as given; the collections stay shared with the
        /// caller.
        /// </summary>
        public BaseLargeTradeShipData(Dictionary<CardGridPosition, List<CardGridPosition>> possibleLargeTradeShipTrades, List<CardGridPosition> possibleFieldsForSelectedLargeTradeShip, CardGridPosition selectedCardPay, CardGridPosition selectedCardGain) : this() {
            this.PossibleLargeTradeShipTrades = possibleLargeTradeShipTrades;
            this.PossibleFieldsForSelectedLargeTradeShip = possibleFieldsForSelectedLargeTradeShip;
            this.SelectedCardPay = selectedCardPay;
            this.SelectedCardGain = selectedCardGain;
        }

        /// <summary>
        /// Fills every member with an empty instance, including empty positions from
        /// CardGridPosition.CreateEmpty, so Write and GetHashCode can run on the result.
        /// </summary>
        public static BaseLargeTradeShipData CreateEmpty() {
            return new BaseLargeTradeShipData() { PossibleLargeTradeShipTrades = new Dictionary<CardGridPosition, List<CardGridPosition>>(), PossibleFieldsForSelectedLargeTradeShip = new List<CardGridPosition>(), SelectedCardPay = CardGridPosition.CreateEmpty(), SelectedCardGain = CardGridPosition.CreateEmpty() };
        }

        public BaseLargeTradeShipData Copy() { return Thrift.Utilities.Serializer.Clone(this); }
        public BaseLargeTradeShipData CopyMeasured(ref int memoryConsumption) { return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption); }


        /// <summary>
        /// Same loop as in the other records, but with four presence flags. Every flag must be set
        /// by the end, or INVALID_DATA is thrown.
        /// </summary>
        public void Read (Thrift.Protocol.TProtocol iprot) {
            bool isset_possibleLargeTradeShipTrades = false;
            bool isset_possibleFieldsForSelectedLargeTradeShip = false;
            bool isset_selectedCardPay = false;
            bool isset_selectedCardGain = false;
            iprot.ReadStructBegin();
            while (true)
            {
                Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                if (field.Type == Thrift.Protocol.TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                  case 1:
                    if (field.Type == Thrift.Protocol.TType.Map) {
                      {
                        // Each entry is read as a key struct followed by its value list, in the
                        // order Write emits them. The map is allocated fresh on each occurrence of
                        // field 1.
                        PossibleLargeTradeShipTrades = new Dictionary<CardGridPosition, List<CardGridPosition>>();
                        Thrift.Protocol.TMap _map656 = iprot.ReadMapBegin();
                        for( int _i657 = 0; _i657 < _map656.Count; ++_i657)
                        {
                          CardGridPosition _key658;
                          List<CardGridPosition> _val659;
                          _key658 = new CardGridPosition();
                          _key658.Read(iprot);
                          {
                            _val659 = new List<CardGridPosition>();
                            Thrift.Protocol.TList _list660 = iprot.ReadListBegin();
                            for( int _i661 = 0; _i661 < _list660.Count; ++_i661)
                            {
                              CardGridPosition _elem662;
                              _elem662 = new CardGridPosition();
                              _elem662.Read(iprot);
                              _val659.Add(_elem662);
                            }
                            iprot.ReadListEnd();
                          }
                          // Indexer assignment rather than Add: a key that equals an earlier one,
                          // by CardGridPosition equality, replaces that entry's list instead of
                          // throwing.
                          PossibleLargeTradeShipTrades[_key658] = _val659;
                        }
                        iprot.ReadMapEnd();
                      }
                      isset_possibleLargeTradeShipTrades = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  case 2:
                    if (field.Type == Thrift.Protocol.TType.List) {
                      {
                        PossibleFieldsForSelectedLargeTradeShip = new List<CardGridPosition>();
                        Thrift.Protocol.TList _list663 = iprot.ReadListBegin();
                        for( int _i664 = 0; _i664 < _list663.Count; ++_i664)
                        {
                          CardGridPosition _elem665;
                          _elem665 = new CardGridPosition();
                          _elem665.Read(iprot);
                          PossibleFieldsForSelectedLargeTradeShip.Add(_elem665);
                        }
                        iprot.ReadListEnd();
                      }
                      isset_possibleFieldsForSelectedLargeTradeShip = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  case 3:
                    // A new CardGridPosition is created and filled from the stream, so the
                    // previously held instance is not modified.
                    if (field.Type == Thrift.Protocol.TType.Struct) {
                      SelectedCardPay = new CardGridPosition();
                      SelectedCardPay.Read(iprot);
                      isset_selectedCardPay = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  case 4:
                    if (field.Type == Thrift.Protocol.TType.Struct) {
                      SelectedCardGain = new CardGridPosition();
                      SelectedCardGain.Read(iprot);
                      isset_selectedCardGain = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // All four checks throw the same exception, so a caller cannot tell which member was
            // missing.
            if (!isset_possibleLargeTradeShipTrades) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_possibleFieldsForSelectedLargeTradeShip) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_selectedCardPay) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_selectedCardGain) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Writes all four members in field-ID order, then Stop; no member is optional here.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
          Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseLargeTradeShipData");
          oprot.WriteStructBegin(struc);
          Thrift.Protocol.TField field = new Thrift.Protocol.TField();
          field.Name = "possibleLargeTradeShipTrades";
          field.Type = Thrift.Protocol.TType.Map;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The map header declares the key type Struct, the value type List and the entry
            // count, which Read uses to know how many key/list pairs follow.
            oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.Struct, Thrift.Protocol.TType.List, PossibleLargeTradeShipTrades.Count));
            // Each key is written and then looked up again to reach its list. The dictionary must
            // not change during Write, because modifying it while foreach runs makes the
            // enumeration throw.
            foreach (CardGridPosition _iter666 in PossibleLargeTradeShipTrades.Keys)
            {
              _iter666.Write(oprot);
              {
                oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, PossibleLargeTradeShipTrades[_iter666].Count));
                foreach (CardGridPosition _iter667 in PossibleLargeTradeShipTrades[_iter666])
                {
                  _iter667.Write(oprot);
                }
                oprot.WriteListEnd();
              }
            }
            oprot.WriteMapEnd();
          }
          oprot.WriteFieldEnd();
          field.Name = "possibleFieldsForSelectedLargeTradeShip";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, PossibleFieldsForSelectedLargeTradeShip.Count));
            foreach (CardGridPosition _iter668 in PossibleFieldsForSelectedLargeTradeShip)
            {
              _iter668.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
          field.Name = "selectedCardPay";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          // Nested struct members encode themselves between this field's begin and end markers.
          SelectedCardPay.Write(oprot);
          oprot.WriteFieldEnd();
          field.Name = "selectedCardGain";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          SelectedCardGain.Write(oprot);
          oprot.WriteFieldEnd();
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }

        /// <summary>
        /// The map and list use TCollections.Equals, and the two positions use object.Equals, which
        /// defers to CardGridPosition's own Equals when both are non-null.
        /// </summary>
        public override bool Equals(object that) {
            var other = that as BaseLargeTradeShipData;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Thrift.Collections.TCollections.Equals(PossibleLargeTradeShipTrades, other.PossibleLargeTradeShipTrades)
                && Thrift.Collections.TCollections.Equals(PossibleFieldsForSelectedLargeTradeShip, other.PossibleFieldsForSelectedLargeTradeShip)
                && object.Equals(SelectedCardPay, other.SelectedCardPay)
                && object.Equals(SelectedCardGain, other.SelectedCardGain);
        }

        /// <summary>
        /// The same 397 multiply-and-XOR folding over four members; the two positions are hashed by
        /// direct calls, so a null one throws NullReferenceException here.
        /// </summary>
        public override int GetHashCode() {
          unchecked {
            int hash = 0;
            hash = (hash * 397) ^ (Thrift.Collections.TCollections.GetHashCode(PossibleLargeTradeShipTrades));
            hash = (hash * 397) ^ (Thrift.Collections.TCollections.GetHashCode(PossibleFieldsForSelectedLargeTradeShip));
            hash = (hash * 397) ^ (SelectedCardPay.GetHashCode());
            hash = (hash * 397) ^ (SelectedCardGain.GetHashCode());
            return hash;
          }
        }

        /// <summary>
        /// Null positions are printed as "&lt;null&gt;" instead of failing; collections are
        /// appended through their own ToString.
        /// </summary>
        public override string ToString() {
            var __sb = new StringBuilder("BaseLargeTradeShipData(");
            __sb.Append(", PossibleLargeTradeShipTrades: ");__sb.Append(this.PossibleLargeTradeShipTrades);
            __sb.Append(", PossibleFieldsForSelectedLargeTradeShip: ");__sb.Append(this.PossibleFieldsForSelectedLargeTradeShip);
            __sb.Append(", SelectedCardPay: ");__sb.Append(this.SelectedCardPay== null ? "<null>" : this.SelectedCardPay.ToString());
            __sb.Append(", SelectedCardGain: ");__sb.Append(this.SelectedCardGain== null ? "<null>" : this.SelectedCardGain.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
namespace Rivals.GameLogic.Model {
	  /// <summary>
	  /// Holds two required lists, one of card states and one of plain integers. Both must be
	  /// present on read and non-null on write.
	  /// </summary>
	  [Serializable]
    public class BaseSelectedFields : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
        public List<RivalsGameCardState> SelectedFields;

        /// <summary>
        /// Required field 2, encoded as a list of I32 values rather than structs.
        /// </summary>
        public List<int> GoldToDistributeLaterOnByPlayer;

        public BaseSelectedFields() {
        }

        /// <summary>
        /// Stores both list references as given, without copying them.
        /// </summary>
        public BaseSelectedFields(List<RivalsGameCardState> selectedFields, List<int> goldToDistributeLaterOnByPlayer) : this() {
            this.SelectedFields = selectedFields;
            this.GoldToDistributeLaterOnByPlayer = goldToDistributeLaterOnByPlayer;
        }

        /// <summary>
        /// Gives both lists empty values so Write emits two zero-length lists.
        /// </summary>
        public static BaseSelectedFields CreateEmpty() {
            return new BaseSelectedFields() { SelectedFields = new List<RivalsGameCardState>(), GoldToDistributeLaterOnByPlayer = new List<int>() };
        }

        public BaseSelectedFields Copy() { return Thrift.Utilities.Serializer.Clone(this); }
        public BaseSelectedFields CopyMeasured(ref int memoryConsumption) { return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption); }


        public void Read (Thrift.Protocol.TProtocol iprot) {
            bool isset_selectedFields = false;
            bool isset_goldToDistributeLaterOnByPlayer = false;
            iprot.ReadStructBegin();
            while (true)
            {
                Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                if (field.Type == Thrift.Protocol.TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                  case 1:
                    if (field.Type == Thrift.Protocol.TType.List) {
                      {
                        // Each card state is decoded by its own Read, in list order; a repeated
                        // field 1 replaces the earlier list.
                        SelectedFields = new List<RivalsGameCardState>();
                        Thrift.Protocol.TList _list770 = iprot.ReadListBegin();
                        for( int _i771 = 0; _i771 < _list770.Count; ++_i771)
                        {
                          RivalsGameCardState _elem772;
                          _elem772 = new RivalsGameCardState();
                          _elem772.Read(iprot);
                          SelectedFields.Add(_elem772);
                        }
                        iprot.ReadListEnd();
                      }
                      isset_selectedFields = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  case 2:
                    if (field.Type == Thrift.Protocol.TType.List) {
                      {
                        // Integers are read with ReadI32 directly, with no nested struct framing,
                        // to match Write's I32 element type.
                        GoldToDistributeLaterOnByPlayer = new List<int>();
                        Thrift.Protocol.TList _list773 = iprot.ReadListBegin();
                        for( int _i774 = 0; _i774 < _list773.Count; ++_i774)
                        {
                          int _elem775;
                          _elem775 = iprot.ReadI32();
                          GoldToDistributeLaterOnByPlayer.Add(_elem775);
                        }
                        iprot.ReadListEnd();
                      }
                      isset_goldToDistributeLaterOnByPlayer = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // A list that arrived with the wrong wire type was skipped, so it also ends up here as
            // missing.
            if (!isset_selectedFields) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_goldToDistributeLaterOnByPlayer) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Both lists are written unconditionally, and a null list throws on its Count.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
          Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseSelectedFields");
          oprot.WriteStructBegin(struc);
          Thrift.Protocol.TField field = new Thrift.Protocol.TField();
          field.Name = "selectedFields";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, SelectedFields.Count));
            foreach (RivalsGameCardState _iter776 in SelectedFields)
            {
              _iter776.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
          field.Name = "goldToDistributeLaterOnByPlayer";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            // The element type in this header is I32, which is what tells a reader to expect raw
            // integers.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, GoldToDistributeLaterOnByPlayer.Count));
            foreach (int _iter777 in GoldToDistributeLaterOnByPlayer)
            {
              oprot.WriteI32(_iter777);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }

        /// <summary>
        /// Both lists are compared through TCollections.Equals; the same reference short-circuits
        /// to true.
        /// </summary>
        public override bool Equals(object that) {
            var other = that as BaseSelectedFields;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Thrift.Collections.TCollections.Equals(SelectedFields, other.SelectedFields)
                && Thrift.Collections.TCollections.Equals(GoldToDistributeLaterOnByPlayer, other.GoldToDistributeLaterOnByPlayer);
        }

        /// <summary>
        /// With list hashes a and b, the result is (0*397^a)*397^b, that is a*397^b, wrapping on
        /// overflow.
        /// </summary>
        public override int GetHashCode() {
          unchecked {
            int hash = 0;
            hash = (hash * 397) ^ (Thrift.Collections.TCollections.GetHashCode(SelectedFields));
            hash = (hash * 397) ^ (Thrift.Collections.TCollections.GetHashCode(GoldToDistributeLaterOnByPlayer));
            return hash;
          }
        }

        /// <summary>
        /// Both lists are always appended because both are required.
        /// </summary>
        public override string ToString() {
            var __sb = new StringBuilder("BaseSelectedFields(");
            __sb.Append(", SelectedFields: ");__sb.Append(this.SelectedFields);
            __sb.Append(", GoldToDistributeLaterOnByPlayer: ");__sb.Append(this.GoldToDistributeLaterOnByPlayer);
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
namespace Rivals.GameLogic.Model {
	  /// <summary>
	  /// Wraps one required list of card stacks as field 1.
	  /// </summary>
	  [Serializable]
    public class BaseShuffleDrawStacks : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
        public List<RivalsCardStack> ShuffledStacks;

        public BaseShuffleDrawStacks() {
        }

        /// <summary>
        /// Keeps the caller's list reference as the member.
        /// </summary>
        public BaseShuffleDrawStacks(List<RivalsCardStack> shuffledStacks) : this() {
            this.ShuffledStacks = shuffledStacks;
        }

        public static BaseShuffleDrawStacks CreateEmpty() {
            // An empty list lets Write emit a zero-length list rather than throw on a null.
            return new BaseShuffleDrawStacks() { ShuffledStacks = new List<RivalsCardStack>() };
        }

        public BaseShuffleDrawStacks Copy() { return Thrift.Utilities.Serializer.Clone(this); }
        public BaseShuffleDrawStacks CopyMeasured(ref int memoryConsumption) { return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption); }


        /// <summary>
        /// The only field that is read is ID 1 as a list; any other ID or type is skipped.
        /// </summary>
        public void Read (Thrift.Protocol.TProtocol iprot) {
            bool isset_shuffledStacks = false;
            iprot.ReadStructBegin();
            while (true)
            {
                Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                if (field.Type == Thrift.Protocol.TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                  case 1:
                    if (field.Type == Thrift.Protocol.TType.List) {
                      {
                        // Each stack is decoded through RivalsCardStack.Read in list order, into a
                        // newly allocated list.
                        ShuffledStacks = new List<RivalsCardStack>();
                        Thrift.Protocol.TList _list778 = iprot.ReadListBegin();
                        for( int _i779 = 0; _i779 < _list778.Count; ++_i779)
                        {
                          RivalsCardStack _elem780;
                          _elem780 = new RivalsCardStack();
                          _elem780.Read(iprot);
                          ShuffledStacks.Add(_elem780);
                        }
                        iprot.ReadListEnd();
                      }
                      isset_shuffledStacks = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Thrown when no list-typed field 1 was seen before the Stop marker.
            if (!isset_shuffledStacks) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Writes the list header with element type Struct and its count, then each stack, then
        /// Stop.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
          Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseShuffleDrawStacks");
          oprot.WriteStructBegin(struc);
          Thrift.Protocol.TField field = new Thrift.Protocol.TField();
          field.Name = "shuffledStacks";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ShuffledStacks.Count));
            foreach (RivalsCardStack _iter781 in ShuffledStacks)
            {
              _iter781.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }

        /// <summary>
        /// Equality rests entirely on the single list, compared through TCollections.Equals.
        /// </summary>
        public override bool Equals(object that) {
            var other = that as BaseShuffleDrawStacks;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Thrift.Collections.TCollections.Equals(ShuffledStacks, other.ShuffledStacks);
        }

        /// <summary>
        /// With one member the fold gives 0*397^h, which is h, so the result equals the list's own
        /// collection hash.
        /// </summary>
        public override int GetHashCode() {
          unchecked {
            int hash = 0;
            hash = (hash * 397) ^ (Thrift.Collections.TCollections.GetHashCode(ShuffledStacks));
            return hash;
          }
        }

        /// <summary>
        /// The output names the record and then its single list.
        /// </summary>
        public override string ToString() {
            var __sb = new StringBuilder("BaseShuffleDrawStacks(");
            __sb.Append(", ShuffledStacks: ");__sb.Append(this.ShuffledStacks);
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
namespace Rivals.GameLogic.Model {
	  /// <summary>
	  /// Wraps one required card stack, stored as a struct in field 1.
	  /// </summary>
	  [Serializable]
    public class BaseShuffleEventStack : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
        public RivalsCardStack ShuffledCards;

        public BaseShuffleEventStack() {
        }

        /// <summary>
        /// Stores the given stack reference directly.
        /// </summary>
        public BaseShuffleEventStack(RivalsCardStack shuffledCards) : this() {
            this.ShuffledCards = shuffledCards;
        }

        /// <summary>
        /// Uses RivalsCardStack.CreateEmpty so that Write and GetHashCode have a non-null stack to
        /// work on.
        /// </summary>
        public static BaseShuffleEventStack CreateEmpty() {
            return new BaseShuffleEventStack() { ShuffledCards = RivalsCardStack.CreateEmpty() };
        }

        public BaseShuffleEventStack Copy() { return Thrift.Utilities.Serializer.Clone(this); }
        public BaseShuffleEventStack CopyMeasured(ref int memoryConsumption) { return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption); }


        /// <summary>
        /// Accepts field 1 only as a struct; any other type or ID is skipped, and without field 1
        /// the read throws.
        /// </summary>
        public void Read (Thrift.Protocol.TProtocol iprot) {
            bool isset_shuffledCards = false;
            iprot.ReadStructBegin();
            while (true)
            {
                Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                if (field.Type == Thrift.Protocol.TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                  case 1:
                    if (field.Type == Thrift.Protocol.TType.Struct) {
                      // A new stack instance receives the decoded data, so a stack held before
                      // Read is not modified.
                      ShuffledCards = new RivalsCardStack();
                      ShuffledCards.Read(iprot);
                      isset_shuffledCards = true;
                    } else { 
                      Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                  default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            if (!isset_shuffledCards) {
              throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// The nested stack writes itself between field 1's begin and end markers, so ShuffledCards
        /// must be non-null here.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
          Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BaseShuffleEventStack");
          oprot.WriteStructBegin(struc);
          Thrift.Protocol.TField field = new Thrift.Protocol.TField();
          field.Name = "shuffledCards";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          ShuffledCards.Write(oprot);
          oprot.WriteFieldEnd();
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }

        /// <summary>
        /// Defers to object.Equals, so two null stacks count as equal and otherwise
        /// RivalsCardStack's Equals decides.
        /// </summary>
        public override bool Equals(object that) {
            var other = that as BaseShuffleEventStack;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return object.Equals(ShuffledCards, other.ShuffledCards);
        }

        /// <summary>
        /// Reduces to ShuffledCards.GetHashCode(), since 0*397 is 0; a null stack throws
        /// NullReferenceException here.
        /// </summary>
        public override int GetHashCode() {
          unchecked {
            int hash = 0;
            hash = (hash * 397) ^ (ShuffledCards.GetHashCode());
            return hash;
          }
        }

        /// <summary>
        /// A null stack is printed as "&lt;null&gt;" rather than throwing.
        /// </summary>
        public override string ToString() {
            var __sb = new StringBuilder("BaseShuffleEventStack(");
            __sb.Append(", ShuffledCards: ");__sb.Append(this.ShuffledCards== null ? "<null>" : this.ShuffledCards.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
