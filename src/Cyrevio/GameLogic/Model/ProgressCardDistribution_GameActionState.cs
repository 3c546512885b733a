/*
 * Keeps a map from integer keys to ProgressCard values as a game action state. It moves the map
 * through a Thrift protocol stream as field 1, a map of 32-bit keys to structs. Read rebuilds the
 * dictionary entry by entry and throws if the map field is absent. Write emits the entries in the
 * dictionary's enumeration order. Equality and hashing are delegated to TCollections over the
 * whole map.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class ProgressCardDistribution_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// The map must be non-null for Write and GetHashCode. Every value must be non-null too,
    /// because Write calls Write on each card.
    /// </summary>
    public Dictionary<int, ProgressCard> ProgressCards;

    public ProgressCardDistribution_GameActionState()
    {
    }

    public ProgressCardDistribution_GameActionState(Dictionary<int, ProgressCard> progressCards) : this()
    {
      this.ProgressCards = progressCards;
    }

    /// <summary>
    /// An empty map is written as a zero-length map field, which Read accepts and marks as present.
    /// </summary>
    public static ProgressCardDistribution_GameActionState CreateEmpty()
    {
      return new ProgressCardDistribution_GameActionState
      {
        ProgressCards =  new Dictionary<int, ProgressCard>()
      };
    }
    public ProgressCardDistribution_GameActionState Copy()
    {
      return Serializer.Clone(this);
    }

    public ProgressCardDistribution_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_ProgressCards = false;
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
          case 1:
            if (field.Type == TType.Map) {
              {
                // A repeated key in the stream overwrites the earlier entry through the indexer,
                // so the map can end with fewer entries than the wire count. That count still
                // decides how many pairs are read.
                ProgressCards = new Dictionary<int, ProgressCard>();
                TMap _map407 = iprot.ReadMapBegin();
                for( int _i408 = 0; _i408 < _map407.Count; ++_i408)
                {
                  int _key409;
                  ProgressCard _val410;
                  _key409 = iprot.ReadI32();
                  _val410 = new ProgressCard();
                  _val410.Read(iprot);
                  ProgressCards[_key409] = _val410;
                }
                iprot.ReadMapEnd();
              }
              isset_ProgressCards = true;
            } else { 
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
      if (!isset_ProgressCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProgressCardDistribution_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "progressCards";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header count comes from ProgressCards.Count, so keys must not be added or removed
        // while writing. Each key is followed directly by its card struct.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ProgressCards.Count));
        foreach (int _iter411 in ProgressCards.Keys)
        {
          oprot.WriteI32(_iter411);
          ProgressCards[_iter411].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProgressCardDistribution_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(ProgressCards, other.ProgressCards);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      // Starting from 0, the result is just the TCollections hash of the map.
      hashcode = (hashcode * 397) ^ ( TCollections.GetHashCode(ProgressCards));
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ProgressCardDistribution_GameActionState(");
      __sb.Append(", ProgressCards: ");
      // The dictionary is appended through its own ToString, which gives its type name rather than
      // its entries.
      __sb.Append(ProgressCards);
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
