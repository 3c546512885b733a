/*
 * Thrift-serialisable map from a selected hand card index to a stack index, both plain ints. Read
 * rebuilds the map from a Thrift map field, and Write emits it pair by pair. The field is left out
 * entirely when the map is null. CreateEmpty gives a ready empty map, while the parameterless
 * constructor leaves it null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class BaseEventCardFraternalFeuds : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Each pair is read key first, then value, matching the Write order. A null map and an empty map
  /// differ on the wire, because only the empty one is written.
  /// </summary>
  public Dictionary<int, int> SelectedHandCardToStackDict;

  public BaseEventCardFraternalFeuds() {
  }

  public static BaseEventCardFraternalFeuds CreateEmpty()
  {
    BaseEventCardFraternalFeuds ret = new BaseEventCardFraternalFeuds();
    ret.SelectedHandCardToStackDict = new Dictionary<int, int>();
    return ret;
  }

  public BaseEventCardFraternalFeuds Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public BaseEventCardFraternalFeuds CopyMeasured(ref int memoryConsumption)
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
              // A fresh dictionary replaces any existing one, so entries from before the read are
              // dropped.
              SelectedHandCardToStackDict = new Dictionary<int, int>();
              Thrift.Protocol.TMap _map0 = iprot.ReadMapBegin();
              for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
              {
                int _key2;
                int _val3;
                _key2 = iprot.ReadI32();
                _val3 = iprot.ReadI32();
                // Assigning through the indexer means a key repeated in the stream keeps its last
                // value instead of throwing, as Add would. For example, pairs (0,2) then (0,5)
                // leave {0:5}.
                SelectedHandCardToStackDict[_key2] = _val3;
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
    iprot.ReadStructEnd();
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("BaseEventCardFraternalFeuds");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (SelectedHandCardToStackDict != null) {
      field.Name = "selectedHandCardToStackDict";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The key type, value type and count are written before the entries. Reading back expects
        // exactly that many key/value pairs to follow.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(TType.I32, TType.I32, SelectedHandCardToStackDict.Count));
        // Entries go out in the dictionary's enumeration order, which need not be key order.
        foreach (int _iter4 in SelectedHandCardToStackDict.Keys)
        {
          oprot.WriteI32(_iter4);
          oprot.WriteI32(SelectedHandCardToStackDict[_iter4]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as BaseEventCardFraternalFeuds;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return TCollections.Equals(SelectedHandCardToStackDict, other.SelectedHandCardToStackDict);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // A null map contributes 0. Any non-null map, empty or not, is hashed through TCollections.
      hashcode = (hashcode * 397) ^ (SelectedHandCardToStackDict == null ? 0 : TCollections.GetHashCode(SelectedHandCardToStackDict));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BaseEventCardFraternalFeuds(");
    if (SelectedHandCardToStackDict != null){
      __sb.Append(", SelectedHandCardToStackDict: ");
      __sb.Append(SelectedHandCardToStackDict);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
