/*
 * Carries a list of affected player ids, an optional improvement type, an optional slot number and
 * an optional map from improvement type to progress card, and converts it to and from a Thrift
 * protocol stream. Read walks the stream's tagged fields in any order and rejects input that lacks
 * the player list. Write always emits the list and emits each optional field only when it is set,
 * so a written instance reads back the same way. Equals, GetHashCode and ToString treat an unset
 * optional as absent. CreateEmpty supplies the empty list that Write depends on.
 */
namespace Cyrevio.GameLogic.Model {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Collections;
  using Thrift.Utilities;
  
  
  [Serializable]
  public class DefeatedBarbarians_GameActionState : TAbstractBase, TBase
  {
    
    // PlayerId of the players that were affected by this.
    public List<int> PlayersAffected;
    
    // Selected type in the round
    public CityImprovementType? SelectedType;
    
    public int? ChoosingSlot;
    
    /// <summary>
    /// Null means absent, and Write skips it. Each improvement type maps to at most one card.
    /// </summary>
    public Dictionary<CityImprovementType, ProgressCard> ProgressCards;
    public DefeatedBarbarians_GameActionState() {
    }
    
    public DefeatedBarbarians_GameActionState(List<int> playersAffected) : this() {
      this.PlayersAffected = playersAffected;
    }
    
    public static DefeatedBarbarians_GameActionState CreateEmpty() {
      // Starts with an empty list rather than null so that Write can run on a fresh instance.
      return new DefeatedBarbarians_GameActionState(){PlayersAffected = new List<int>(), };
    }

    public DefeatedBarbarians_GameActionState Copy() {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Works like Copy, but passes the caller's counter to Serializer.Clone by reference.
    /// </summary>
    public DefeatedBarbarians_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot) {
      // Records whether field 1 arrived. It is checked only after the stop marker, so fields may
      // appear in any order.
      bool isset_playersAffected = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Every field carries an id and a wire type, and a Stop type ends the struct.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // If a known id arrives with the wrong wire type, the field is skipped instead of
            // failing, and the member keeps its earlier value.
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, so if field 1 repeats, only its last
                // occurrence survives.
                PlayersAffected = new List<int>();
                TList _list47 = iprot.ReadListBegin();
                for( int _i48 = 0; _i48 < _list47.Count; ++_i48)
                {
                  int _elem49 = 0;
                  _elem49 = iprot.ReadI32();
                  PlayersAffected.Add(_elem49);
                }
                iprot.ReadListEnd();
              }
              isset_playersAffected = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // The cast accepts any int, including values outside the enum's members. Fields
              // missing from the stream keep whatever this instance already held, because Read
              // never resets them.
              SelectedType = (CityImprovementType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              ChoosingSlot = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                ProgressCards = new Dictionary<CityImprovementType, ProgressCard>();
                TMap _map50 = iprot.ReadMapBegin();
                for( int _i51 = 0; _i51 < _map50.Count; ++_i51)
                {
                  CityImprovementType _key52;
                  ProgressCard _val53;
                  // Keys are stored through the indexer, so a duplicate key in the stream
                  // overwrites the earlier card instead of throwing.
                  _key52 = (CityImprovementType)iprot.ReadI32();
                  _val53 = new ProgressCard();
                  _val53.Read(iprot);
                  ProgressCards[_key52] = _val53;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped, so a stream with extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Only the player list is required. A stream holding nothing but a Stop fails here with
      // INVALID_DATA.
      if (!isset_playersAffected) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }
    
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("DefeatedBarbarians_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "playersAffected";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The list header states the element type and the count before any elements are written.
        oprot.WriteListBegin(new TList(TType.I32, PlayersAffected.Count));
        foreach (int _iter54 in PlayersAffected)
        {
          oprot.WriteI32(_iter54);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // Optional fields are written only when set, which matches Read leaving them unset when they
      // are absent.
      if (SelectedType.HasValue) {
        field.Name = "selectedType";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SelectedType.Value);
        oprot.WriteFieldEnd();
      }
      if (ChoosingSlot.HasValue) {
        field.Name = "choosingSlot";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ChoosingSlot.Value);
        oprot.WriteFieldEnd();
      }
      if (ProgressCards != null) {
        field.Name = "progressCards";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ProgressCards.Count));
          foreach (CityImprovementType _iter55 in ProgressCards.Keys)
          {
            oprot.WriteI32((int)_iter55);
            ProgressCards[_iter55].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that) {
      var other = that as DefeatedBarbarians_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Lists and maps compare by their contents through TCollections. Nullable values compare by
      // value, and two unset values count as equal.
      return TCollections.Equals(PlayersAffected, other.PlayersAffected)
        && object.Equals(SelectedType, other.SelectedType)
        && object.Equals(ChoosingSlot, other.ChoosingSlot)
        && TCollections.Equals(ProgressCards, other.ProgressCards);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each step multiplies the running hash by 397 and XORs in the next field's hash.
        // Unchecked lets the product wrap on overflow instead of throwing, and unset optionals
        // contribute 0.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PlayersAffected);
        hashcode = (hashcode * 397) ^ (SelectedType.HasValue ? SelectedType.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (ChoosingSlot.HasValue ? ChoosingSlot.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (ProgressCards == null ? 0 : TCollections.GetHashCode(ProgressCards));
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("DefeatedBarbarians_GameActionState(");
      __sb.Append(", PlayersAffected: ");
      __sb.Append(this.PlayersAffected);
      if (SelectedType.HasValue)
      {
        __sb.Append(", SelectedType: ");
        __sb.Append(this.SelectedType);
      }
      if (ChoosingSlot.HasValue)
      {
        __sb.Append(", ChoosingSlot: ");
        __sb.Append(this.ChoosingSlot);
      }
      if (ProgressCards != null)
      {
        __sb.Append(", ProgressCards: ");
        __sb.Append(this.ProgressCards);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
