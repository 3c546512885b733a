/*
 * Carries a map from RivalsCardAttribute to an integer amount and moves it through a Thrift
 * protocol as field 1, a map of I32 keys to I32 values. Read rebuilds the dictionary entry by
 * entry, and Write walks its keys in the same format. Copy and CopyMeasured clone the state
 * through that pair. The map is optional both ways, and there is no required field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOTActionCardVoyageOfPlunderState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Null means absent: Write skips it, and Read leaves it null when field 1 is missing or has
  /// another wire type.
  /// </summary>
  public Dictionary<RivalsCardAttribute, int> ListGainResources;

  public EOTActionCardVoyageOfPlunderState() {
  }

  public static EOTActionCardVoyageOfPlunderState CreateEmpty()
  {
    EOTActionCardVoyageOfPlunderState ret = new EOTActionCardVoyageOfPlunderState();
    return ret;
  }

  public EOTActionCardVoyageOfPlunderState Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOTActionCardVoyageOfPlunderState CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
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
        case 1:
          if (field.Type == TType.Map) {
            {
              // Replaced, not merged, each time field 1 is read.
              ListGainResources = new Dictionary<RivalsCardAttribute, int>();
              Thrift.Protocol.TMap _map172 = iprot.ReadMapBegin();
              for( int _i173 = 0; _i173 < _map172.Count; ++_i173)
              {
                RivalsCardAttribute _key174;
                int _val175;
                // The enum key travels as its int value; a number with no named member still casts
                // and is stored as it is.
                _key174 = (RivalsCardAttribute)iprot.ReadI32();
                _val175 = iprot.ReadI32();
                // Assigns through the indexer, so a key repeated in the stream keeps its last
                // value instead of throwing as Add would.
                ListGainResources[_key174] = _val175;
              }
              iprot.ReadMapEnd();
            }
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
    // With no required fields there is nothing to check, so an empty struct reads back with
    // ListGainResources null.
    iprot.ReadStructEnd();

  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("EOTActionCardVoyageOfPlunderState");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (ListGainResources != null) {
      field.Name = "listGainResources";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(TType.I32, TType.I32, ListGainResources.Count));
        // Each key is written followed by its value, in the dictionary's enumeration order,
        // matching the key-then-value order Read expects.
        foreach (RivalsCardAttribute _iter176 in ListGainResources.Keys)
        {
          oprot.WriteI32((int)_iter176);
          oprot.WriteI32((int)ListGainResources[_iter176]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOTActionCardVoyageOfPlunderState;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // Compares the maps by content through TCollections, not by dictionary reference.
    return TCollections.Equals(ListGainResources, other.ListGainResources);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (ListGainResources == null ? 0 : TCollections.GetHashCode(ListGainResources));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOTActionCardVoyageOfPlunderState(");
    // __first suppresses the separator before the first printed field; with the map null the
    // output is only the type name and parentheses.
    bool __first = true;
    if (ListGainResources != null){
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ListGainResources: ");
      __sb.Append(ListGainResources);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
