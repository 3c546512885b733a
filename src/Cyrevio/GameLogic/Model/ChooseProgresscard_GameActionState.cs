/*
 * Holds a choice among progress cards as a Thrift struct: a required map from CityImprovementType
 * to one ProgressCard, and an optional SelectedType. Read demands only the map, and Write leaves
 * the selection out when it is null, so an unset selection round-trips as null on a new instance.
 * Equals, GetHashCode and ToString all treat a null SelectedType as its own case. Copy and
 * CopyMeasured delegate to Serializer.Clone.
 */
namespace Cyrevio.GameLogic.Model
{
  [System.SerializableAttribute()]
  public class ChooseProgresscard_GameActionState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    
    #region Fields
    
    /// <summary>
    /// At most one card per improvement type, since the keys of a dictionary are unique.
    /// </summary>
    public System.Collections.Generic.Dictionary<CityImprovementType, ProgressCard> ProgressCards;
    /// <summary>
    /// Null means nothing has been chosen; it is not sent in that case.
    /// </summary>
    public System.Nullable<CityImprovementType> SelectedType;
    
    #endregion
    
    /// <summary>
    /// For initialization of all fields with default values.
    /// </summary>
    public ChooseProgresscard_GameActionState() : 
        base()
    {
    }
    
    /// <summary>
    /// For initialization of all fields with no default values.
    /// </summary>
    public ChooseProgresscard_GameActionState(
      System.Collections.Generic.Dictionary<CityImprovementType, ProgressCard> progressCards) : 
        this() // assure that all optional and default values are set
    {
      // Only the map is set; SelectedType stays null until assigned.
      this.ProgressCards = progressCards;
    }

    public static ChooseProgresscard_GameActionState CreateEmpty()
    {
      return new ChooseProgresscard_GameActionState()
      {
        ProgressCards = new System.Collections.Generic.Dictionary<CityImprovementType, ProgressCard>()
      };
    }

    /// <summary> Deep (!) copies this instance </summary>
    public ChooseProgresscard_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary> Deep (!) copies this instance AND calculates memory consumption in bytes </summary>
    public ChooseProgresscard_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Only the map has a flag, since field 2 is optional and its absence is not an error.
      bool isset_progressCards = false;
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
                ProgressCards = new System.Collections.Generic.Dictionary<CityImprovementType, ProgressCard>();
                Thrift.Protocol.TMap _map11 = iprot.ReadMapBegin();
                for( int _i12 = 0; _i12 < _map11.Count; ++_i12)
                {
                  CityImprovementType _key13;
                  ProgressCard _val14;
                  // Each entry is an I32 key read first, then a ProgressCard struct that reads
                  // itself.
                  _key13 = (CityImprovementType)iprot.ReadI32();
                  _val14 = new ProgressCard();
                  _val14.Read(iprot);
                  // A repeated key overwrites the earlier card.
                  ProgressCards[_key13] = _val14;
                }
                iprot.ReadMapEnd();
              }
              isset_progressCards = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              // The field is set only when present; Read never clears it, so reading into an
              // instance that already has a selection keeps the old value when field 2 is absent.
              SelectedType = (CityImprovementType)iprot.ReadI32();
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
      // Only field 1 is checked; a missing selection leaves SelectedType as it was.
      if (!isset_progressCards)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ChooseProgresscard_GameActionState");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "progressCards";
      field.Type = Thrift.Protocol.TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The map header declares I32 keys and Struct values; each key is followed by its card's
        // own Write output.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, ProgressCards.Count));
        foreach (CityImprovementType _iter15 in ProgressCards.Keys)
        {
          oprot.WriteI32((int)_iter15);
          ProgressCards[_iter15].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      // Field 2 is written only when a type is chosen, which matches Read treating it as optional.
      if (SelectedType != null) {
        field.Name = "selectedType";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SelectedType);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ChooseProgresscard_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        Thrift.Collections.TCollections.Equals(ProgressCards, other.ProgressCards) && 
        System.Object.Equals(SelectedType, other.SelectedType);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(ProgressCards);
        // A null selection adds 0; for example, with a map hash m the result is (m*397) XOR 0,
        // which equals m*397.
        hashcode = (hashcode * 397) ^ (SelectedType == null ? 0 : SelectedType.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new System.Text.StringBuilder("ChooseProgresscard_GameActionState(");
      __sb.Append(", ProgressCards: ");
      __sb.Append(ProgressCards);
      // The selection part is left out when null; the map is printed through Dictionary's
      // ToString, which shows its type name.
      if (SelectedType != null) {
        __sb.Append(", SelectedType: ");
        __sb.Append(SelectedType);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
