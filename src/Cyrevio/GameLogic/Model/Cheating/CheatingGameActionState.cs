/*
 * Holds a cheat action as a Thrift struct: the action code, a list of CheatingParameter entries,
 * development and progress cards grouped by GameStateValues, and a target player id. Read and
 * Write map these to Thrift field IDs 1 to 5. Read requires all five fields and Write emits all
 * five, so every collection must be non-null before an instance is written. Copy and CopyMeasured
 * pass the whole object to Serializer.Clone. Equals and GetHashCode cover the same five fields,
 * using TCollections for the list and the two maps.
 */
namespace Cyrevio.GameLogic.Model.Cheating
{
  [System.SerializableAttribute()]
  public class CheatingGameActionState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    
    #region Fields
    
    /// <summary>
    /// Sent as Thrift field 1 in the form of its underlying int value, and cast back on Read.
    /// </summary>
    public CheatAction CheatAction;
    /// <summary>
    /// Field 2; each entry is a CheatingParameter that reads and writes itself as a nested struct
    /// inside the list.
    /// </summary>
    public System.Collections.Generic.List<CheatingParameter> ParameterList;
    /// <summary>
    /// Field 3; on the wire each key is an I32 and each value is a list of DevelopmentCard structs,
    /// so the two levels are read and written together.
    /// </summary>
    public System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<DevelopmentCard>> DevCards;
    public System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<ProgressCard>> ProgressCards;
    /// <summary>
    /// Field 5, a plain int; nothing here checks that it names an existing player.
    /// </summary>
    public int TargetPlayerId;
    
    #endregion
    
    /// <summary>
    /// For initialization of all fields with default values.
    /// </summary>
    public CheatingGameActionState() : 
        base()
    {
    }
    
    /// <summary>
    /// For initialization of all fields with no default values.
    /// </summary>
    public CheatingGameActionState(
      CheatAction cheatAction, 
      System.Collections.Generic.List<CheatingParameter> parameterList, 
      System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<DevelopmentCard>> devCards, 
      System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<ProgressCard>> progressCards, 
      int TargetPlayerId) : 
        this() // assure that all optional and default values are set
    {
      // Only references are stored, so the caller's lists and dictionaries are shared with this
      // instance, and later changes to them show up here and in what Write sends.
      this.CheatAction = cheatAction;
      this.ParameterList = parameterList;
      this.DevCards = devCards;
      this.ProgressCards = progressCards;
      this.TargetPlayerId = TargetPlayerId;
    }

    /// <summary>
    /// Unlike the parameterless constructor, which leaves the three collections null, this gives
    /// empty ones, so Write, GetHashCode and Equals can run at once; CheatAction keeps the enum
    /// value 0 and TargetPlayerId keeps 0.
    /// </summary>
    public static CheatingGameActionState CreateEmpty()
    {
      return new CheatingGameActionState()
      {
        ParameterList = new System.Collections.Generic.List<CheatingParameter>(),
        DevCards = new System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<DevelopmentCard>>(),
        ProgressCards = new System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<ProgressCard>>()
      };
    }

    /// <summary> Deep (!) copies this instance </summary>
    public CheatingGameActionState Copy()
    {
      // Produces the copy through Serializer.Clone; the summary above marks it as deep, so nested
      // lists and cards are not shared with the original.
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary> Deep (!) copies this instance AND calculates memory consumption in bytes </summary>
    public CheatingGameActionState CopyMeasured(ref int memoryConsumption)
    {
      // Same as Copy, but Clone also reports the copy's memory use in bytes through the ref
      // parameter.
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fills this instance from the protocol: it reads fields until a Stop marker, dispatches on
    /// field ID, and at the end rejects data that lacked any of the five required fields.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Each flag turns true only when its field arrives with the expected wire type, so a field
      // sent with the wrong type counts as missing.
      bool isset_cheatAction = false;
      bool isset_parameterList = false;
      bool isset_devCards = false;
      bool isset_progressCards = false;
      bool isset_TargetPlayerId = false;
      iprot.ReadStructBegin();
      // Fields are matched by ID rather than by position, so any order on the wire is accepted;
      // the loop ends only on a Stop field.
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              // The raw int is cast to the enum without checking that it is a defined member, so
              // unknown codes pass through as numbers.
              CheatAction = (CheatAction)iprot.ReadI32();
              isset_cheatAction = true;
            } else { 
              // Skipping a field of the wrong type consumes its bytes, so the next ReadFieldBegin
              // stays aligned with the stream.
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A fresh list is made each time field 2 appears, so if the field is repeated the
                // last copy replaces earlier ones rather than being appended.
                ParameterList = new System.Collections.Generic.List<CheatingParameter>();
                Thrift.Protocol.TList _list7 = iprot.ReadListBegin();
                for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
                {
                  CheatingParameter _elem9;
                  _elem9 = new CheatingParameter();
                  _elem9.Read(iprot);
                  ParameterList.Add(_elem9);
                }
                iprot.ReadListEnd();
              }
              isset_parameterList = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.Map) {
              {
                DevCards = new System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<DevelopmentCard>>();
                // Each map entry is an I32 key followed by a whole list: header, that many
                // DevelopmentCard structs, then the list end, all before the next key.
                Thrift.Protocol.TMap _map10 = iprot.ReadMapBegin();
                for( int _i11 = 0; _i11 < _map10.Count; ++_i11)
                {
                  GameStateValues _key12;
                  System.Collections.Generic.List<DevelopmentCard> _val13;
                  _key12 = (GameStateValues)iprot.ReadI32();
                  {
                    _val13 = new System.Collections.Generic.List<DevelopmentCard>();
                    Thrift.Protocol.TList _list14 = iprot.ReadListBegin();
                    for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                    {
                      DevelopmentCard _elem16;
                      _elem16 = new DevelopmentCard();
                      _elem16.Read(iprot);
                      _val13.Add(_elem16);
                    }
                    iprot.ReadListEnd();
                  }
                  // Assigning through the indexer means a repeated key overwrites the earlier
                  // list; for example, two entries with the same key leave only the second list.
                  DevCards[_key12] = _val13;
                }
                iprot.ReadMapEnd();
              }
              isset_devCards = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.Map) {
              {
                ProgressCards = new System.Collections.Generic.Dictionary<GameStateValues, System.Collections.Generic.List<ProgressCard>>();
                Thrift.Protocol.TMap _map17 = iprot.ReadMapBegin();
                for( int _i18 = 0; _i18 < _map17.Count; ++_i18)
                {
                  GameStateValues _key19;
                  System.Collections.Generic.List<ProgressCard> _val20;
                  _key19 = (GameStateValues)iprot.ReadI32();
                  {
                    _val20 = new System.Collections.Generic.List<ProgressCard>();
                    Thrift.Protocol.TList _list21 = iprot.ReadListBegin();
                    for( int _i22 = 0; _i22 < _list21.Count; ++_i22)
                    {
                      ProgressCard _elem23;
                      _elem23 = new ProgressCard();
                      _elem23.Read(iprot);
                      _val20.Add(_elem23);
                    }
                    iprot.ReadListEnd();
                  }
                  ProgressCards[_key19] = _val20;
                }
                iprot.ReadMapEnd();
              }
              isset_progressCards = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.I32) {
              TargetPlayerId = iprot.ReadI32();
              isset_TargetPlayerId = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped rather than rejected, so extra fields in the data do not
          // break reading.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks run after ReadStructEnd, so the whole struct is consumed before any exception;
      // fields already read stay assigned on this instance even when one is missing.
      if (!isset_cheatAction)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_parameterList)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_devCards)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_progressCards)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_TargetPlayerId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }
    
    /// <summary>
    /// Writes fields 1 to 5 in order with a closing Stop, matching what Read requires; a null
    /// ParameterList, DevCards or ProgressCards fails at its Count access.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CheatingGameActionState");
      oprot.WriteStructBegin(struc);
      // One TField object is reused, with Name, Type and ID reset before each WriteFieldBegin.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "cheatAction";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CheatAction);
      oprot.WriteFieldEnd();
      field.Name = "parameterList";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The list header states the element type as Struct and the count from ParameterList, and
        // exactly that many elements follow, as Read expects.
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ParameterList.Count));
        foreach (CheatingParameter _iter24 in ParameterList)
        {
          _iter24.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "devCards";
      field.Type = Thrift.Protocol.TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The map header declares I32 keys and List values with DevCards.Count entries; each key
        // is followed at once by its complete list of cards.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.List, DevCards.Count));
        foreach (GameStateValues _iter25 in DevCards.Keys)
        {
          oprot.WriteI32((int)_iter25);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, DevCards[_iter25].Count));
            foreach (DevelopmentCard _iter26 in DevCards[_iter25])
            {
              _iter26.Write(oprot);
            }
            oprot.WriteListEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "progressCards";
      field.Type = Thrift.Protocol.TType.Map;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.List, ProgressCards.Count));
        foreach (GameStateValues _iter27 in ProgressCards.Keys)
        {
          oprot.WriteI32((int)_iter27);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ProgressCards[_iter27].Count));
            foreach (ProgressCard _iter28 in ProgressCards[_iter27])
            {
              _iter28.Write(oprot);
            }
            oprot.WriteListEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "TargetPlayerId";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetPlayerId);
      oprot.WriteFieldEnd();
      // The Stop field is what ends Read's loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares the enum and the int by value and the three collections through TCollections.Equals
    /// instead of by reference.
    /// </summary>
    public override bool Equals(object that)
    {
      var other = that as CheatingGameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        System.Object.Equals(CheatAction, other.CheatAction) && 
        Thrift.Collections.TCollections.Equals(ParameterList, other.ParameterList) && 
        Thrift.Collections.TCollections.Equals(DevCards, other.DevCards) && 
        Thrift.Collections.TCollections.Equals(ProgressCards, other.ProgressCards) && 
        System.Object.Equals(TargetPlayerId, other.TargetPlayerId);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each field is folded in as hashcode * 397 XOR its hash; for example, after the first
        // step hashcode equals CheatAction's hash h, and the next step gives h*397 XOR the list
        // hash. unchecked lets the products wrap instead of throwing.
        hashcode = (hashcode * 397) ^ (CheatAction.GetHashCode());
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(ParameterList);
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(DevCards);
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(ProgressCards);
        hashcode = (hashcode * 397) ^ (TargetPlayerId.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      // StringBuilder.Append(object) uses each value's own ToString, so for the list and the
      // dictionaries this prints their type names, not their contents.
      var __sb = new System.Text.StringBuilder("CheatingGameActionState(");
      __sb.Append(", CheatAction: ");
      __sb.Append(CheatAction);
      __sb.Append(", ParameterList: ");
      __sb.Append(ParameterList);
      __sb.Append(", DevCards: ");
      __sb.Append(DevCards);
      __sb.Append(", ProgressCards: ");
      __sb.Append(ProgressCards);
      __sb.Append(", TargetPlayerId: ");
      __sb.Append(TargetPlayerId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
