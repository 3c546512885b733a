/*
 * Holds game statistics as a Thrift struct: counts keyed by resource dice value, counts keyed by
 * EventDiceState, and a PlayerStatisticState per int key. All three maps are required by Read and
 * always written by Write, as fields 1 to 3, so each must be non-null before writing; CreateEmpty
 * gives empty ones. Read rebuilds each map from scratch, and a repeated key keeps its last value.
 * Copy and CopyMeasured delegate to Serializer.Clone, and Equals and GetHashCode cover the three
 * maps through TCollections.
 */
namespace Cyrevio.GameLogic.Model
{
  [System.SerializableAttribute()]
  public class CyrevioStatisticState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    
    #region Fields
    
    /// <summary>
    /// Int keys mapped to int values; both sides are sent as plain I32s.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> ResourceDiceValues;
    /// <summary>
    /// Enum keys sent as their int values, mapped to int counts.
    /// </summary>
    public System.Collections.Generic.Dictionary<EventDiceState, int> EventDiceValues;
    /// <summary>
    /// Int keys mapped to nested PlayerStatisticState structs that read and write themselves.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, PlayerStatisticState> PlayerStatistics;
    
    #endregion
    
    /// <summary>
    /// For initialization of all fields with default values.
    /// </summary>
    public CyrevioStatisticState() : 
        base()
    {
    }
    
    /// <summary>
    /// For initialization of all fields with no default values.
    /// </summary>
    public CyrevioStatisticState(
      System.Collections.Generic.Dictionary<int, int> resourceDiceValues, 
      System.Collections.Generic.Dictionary<EventDiceState, int> eventDiceValues, 
      System.Collections.Generic.Dictionary<int, PlayerStatisticState> playerStatistics) : 
        this() // assure that all optional and default values are set
    {
      // The three dictionaries are stored by reference, so the caller's later changes show up
      // here.
      this.ResourceDiceValues = resourceDiceValues;
      this.EventDiceValues = eventDiceValues;
      this.PlayerStatistics = playerStatistics;
    }

    /// <summary>
    /// The parameterless constructor leaves all three maps null, which would make Write and
    /// GetHashCode fail; this returns empty maps instead.
    /// </summary>
    public static CyrevioStatisticState CreateEmpty()
    {
      return new CyrevioStatisticState()
      {
        ResourceDiceValues = new System.Collections.Generic.Dictionary<int, int>(),
        EventDiceValues = new System.Collections.Generic.Dictionary<EventDiceState, int>(),
        PlayerStatistics = new System.Collections.Generic.Dictionary<int, PlayerStatisticState>()
      };
    }

    /// <summary> Deep (!) copies this instance </summary>
    public CyrevioStatisticState Copy()
    {
      // The copy comes from Serializer.Clone; the summary marks it as deep, so the nested player
      // statistics are not shared.
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary> Deep (!) copies this instance AND calculates memory consumption in bytes </summary>
    public CyrevioStatisticState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields until Stop, takes IDs 1 to 3 when their wire type is Map and skips everything
    /// else, then throws INVALID_DATA for any of the three maps not seen.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_resourceDiceValues = false;
      bool isset_eventDiceValues = false;
      bool isset_playerStatistics = false;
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
                // A new dictionary is made on each appearance of field 1, so a repeated field
                // replaces the map instead of merging into it.
                ResourceDiceValues = new System.Collections.Generic.Dictionary<int, int>();
                Thrift.Protocol.TMap _map21 = iprot.ReadMapBegin();
                for( int _i22 = 0; _i22 < _map21.Count; ++_i22)
                {
                  int _key23;
                  int _val24;
                  // Key and value are read in that order for every entry, matching Write, which
                  // emits each key immediately before its value.
                  _key23 = iprot.ReadI32();
                  _val24 = iprot.ReadI32();
                  // Assignment through the indexer lets a repeated key overwrite; for example,
                  // entries (7, 3) then (7, 5) leave 7 mapped to 5.
                  ResourceDiceValues[_key23] = _val24;
                }
                iprot.ReadMapEnd();
              }
              isset_resourceDiceValues = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.Map) {
              {
                EventDiceValues = new System.Collections.Generic.Dictionary<EventDiceState, int>();
                Thrift.Protocol.TMap _map25 = iprot.ReadMapBegin();
                for( int _i26 = 0; _i26 < _map25.Count; ++_i26)
                {
                  EventDiceState _key27;
                  int _val28;
                  // The key's int is cast to EventDiceState without checking that it is a defined
                  // member.
                  _key27 = (EventDiceState)iprot.ReadI32();
                  _val28 = iprot.ReadI32();
                  EventDiceValues[_key27] = _val28;
                }
                iprot.ReadMapEnd();
              }
              isset_eventDiceValues = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.Map) {
              {
                PlayerStatistics = new System.Collections.Generic.Dictionary<int, PlayerStatisticState>();
                Thrift.Protocol.TMap _map29 = iprot.ReadMapBegin();
                for( int _i30 = 0; _i30 < _map29.Count; ++_i30)
                {
                  int _key31;
                  PlayerStatisticState _val32;
                  _key31 = iprot.ReadI32();
                  // Each value is a full nested struct read, so a failure inside it aborts the
                  // whole Read with some maps already replaced.
                  _val32 = new PlayerStatisticState();
                  _val32.Read(iprot);
                  PlayerStatistics[_key31] = _val32;
                }
                iprot.ReadMapEnd();
              }
              isset_playerStatistics = true;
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
      // Checks run after ReadStructEnd, so the struct is fully consumed before a missing map is
      // reported.
      if (!isset_resourceDiceValues)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_eventDiceValues)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_playerStatistics)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }
    
    /// <summary>
    /// Emits the three maps as fields 1, 2 and 3 followed by Stop; every one is written even when
    /// empty, since Read treats all three as required.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CyrevioStatisticState");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "resourceDiceValues";
      field.Type = Thrift.Protocol.TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header gives I32 as both key and value type and the entry count; exactly that many
        // key/value pairs follow.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.I32, ResourceDiceValues.Count));
        foreach (int _iter33 in ResourceDiceValues.Keys)
        {
          oprot.WriteI32(_iter33);
          oprot.WriteI32(ResourceDiceValues[_iter33]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "eventDiceValues";
      field.Type = Thrift.Protocol.TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.I32, EventDiceValues.Count));
        // Entries are written in the dictionary's enumeration order, and each value is fetched by
        // its key.
        foreach (EventDiceState _iter34 in EventDiceValues.Keys)
        {
          oprot.WriteI32((int)_iter34);
          oprot.WriteI32(EventDiceValues[_iter34]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "playerStatistics";
      field.Type = Thrift.Protocol.TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // Values here are declared as Struct, and each PlayerStatisticState writes its own fields
        // right after its key.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.Struct, PlayerStatistics.Count));
        foreach (int _iter35 in PlayerStatistics.Keys)
        {
          oprot.WriteI32(_iter35);
          PlayerStatistics[_iter35].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      // Stop closes the struct, which ends Read's field loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two instances are equal only if all three maps match under TCollections.Equals; reference
    /// equality short-cuts to true.
    /// </summary>
    public override bool Equals(object that)
    {
      var other = that as CyrevioStatisticState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        Thrift.Collections.TCollections.Equals(ResourceDiceValues, other.ResourceDiceValues) && 
        Thrift.Collections.TCollections.Equals(EventDiceValues, other.EventDiceValues) && 
        Thrift.Collections.TCollections.Equals(PlayerStatistics, other.PlayerStatistics);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // The three map hashes are folded as (h1*397 XOR h2)*397 XOR h3, starting from 0;
        // unchecked allows the multiplication to wrap.
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(ResourceDiceValues);
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(EventDiceValues);
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(PlayerStatistics);
      }
      return hashcode;
    }

    public override string ToString()
    {
      // Each map is appended through Dictionary's ToString, which yields its type name rather than
      // its entries.
      var __sb = new System.Text.StringBuilder("CyrevioStatisticState(");
      __sb.Append(", ResourceDiceValues: ");
      __sb.Append(ResourceDiceValues);
      __sb.Append(", EventDiceValues: ");
      __sb.Append(EventDiceValues);
      __sb.Append(", PlayerStatistics: ");
      __sb.Append(PlayerStatistics);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
