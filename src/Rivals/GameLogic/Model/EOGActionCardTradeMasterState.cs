/*
 * Holds an optional map from RivalsCardAttribute to an integer count and moves it through a Thrift
 * protocol. Read and Write mirror each other on field ID 1, and each key is encoded as its enum's
 * I32 value. Equals and GetHashCode compare and hash the map by contents through TCollections.
 * Copy and CopyMeasured hand the whole object to Serializer.Clone, and CopyMeasured also passes
 * along a ref counter.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
  [Serializable]
  public class EOGActionCardTradeMasterState : TAbstractBase, TBase
  {
    /// <summary>
    /// Stays null until it is assigned or read; a null map is left out by Write and hashes as 0.
    /// </summary>
    public Dictionary <RivalsCardAttribute, int> ListGainResources;

    public EOGActionCardTradeMasterState() {
    }

    public static EOGActionCardTradeMasterState CreateEmpty()
    {
      // The map is left null, so Write emits no field 1 for an instance built here.
      var lhs = new EOGActionCardTradeMasterState();
      return lhs;
    }

    public EOGActionCardTradeMasterState Copy() {
      return Serializer.Clone<EOGActionCardTradeMasterState>(this);
    }
    public EOGActionCardTradeMasterState CopyMeasured( ref int memoryConsumption) {
      return Serializer.Clone<EOGActionCardTradeMasterState>( this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Map) {
              // A fresh dictionary replaces any earlier one, so a repeated field 1 keeps only the
              // last map read. If the field never appears, the previous value is kept.
              ListGainResources = new Dictionary<RivalsCardAttribute, int>();
              {
                TMap _map18 = iprot.ReadMapBegin();
                for( int _i19 = 0; _i19 < _map18.Count; ++_i19)
                {
                  RivalsCardAttribute _key20;
                  int _val21;
                  // The I32 is cast straight to the enum, so a number with no named member still
                  // becomes a key. A key that occurs twice is overwritten by the later entry
                  // through the indexer.
                  _key20 = (RivalsCardAttribute)iprot.ReadI32();
                  _val21 = iprot.ReadI32();
                  ListGainResources[_key20] = _val21;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              // A field 1 with the wrong wire type is skipped and leaves ListGainResources
              // unchanged.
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
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGActionCardTradeMasterState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (ListGainResources != null) {
        field.Name = "listGainResources";
        field.Type = TType.Map;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The count goes into the header before the loop runs, so the map must not change while
          // it is being written.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, ListGainResources.Count));
          foreach (RivalsCardAttribute _iter22 in ListGainResources.Keys)
          {
            oprot.WriteI32((int)_iter22);
            oprot.WriteI32(ListGainResources[_iter22]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as EOGActionCardTradeMasterState;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return 
        TCollections.Equals( ListGainResources, other.ListGainResources);
    }

    public override int GetHashCode() {
      int hash = 0;
      unchecked {
        // Because hash starts at 0, the result is just the map's hash: (0 * 397) ^ h = h, or 0 for
        // a null map.
        hash = (hash * 397) ^ (( ListGainResources == null) ? 0 : TCollections.GetHashCode(ListGainResources));
      }
      return hash;
    }
    public override string ToString() {
      var __sb = new StringBuilder( "EOGActionCardTradeMasterState(");
      bool __first = true;
      if (ListGainResources != null) {
        // __first is always true here, so no separator is added; with a null map the output is
        // only the name and parentheses.
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ListGainResources: ");
        __sb.Append( ListGainResources);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
