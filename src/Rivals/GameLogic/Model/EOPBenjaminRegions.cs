/*
 * Pairs a list of region cards with a list of integers and moves both through a Thrift protocol.
 * Both fields are optional: Write omits a null list, and Read leaves a list unchanged when its
 * field is absent. CreateEmpty starts both as empty lists, so they are written with count 0. Field
 * 2 is a flat list of I32 values rather than structs, so it is read and written directly without
 * nested Read or Write calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOPBenjaminRegions : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public List<RivalsCardData> Regions;
  /// <summary>
  /// Read and Write keep element order, so each value's position in the list is preserved across a
  /// round trip.
  /// </summary>
  public List<int> GoldToDistributeLaterOnByPlayer;

  public EOPBenjaminRegions() {
  }

  public static EOPBenjaminRegions CreateEmpty()
  {
    EOPBenjaminRegions ret = new EOPBenjaminRegions();
    ret.Regions = new List<RivalsCardData>();
    ret.GoldToDistributeLaterOnByPlayer = new List<int>();
    return ret;
  }

  public EOPBenjaminRegions Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOPBenjaminRegions CopyMeasured(ref int memoryConsumption)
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
      
      // IDs other than 1 and 2 fall to the default case and are skipped.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.List) {
            {
              Regions = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                Regions.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // Replaced with a new list whenever field 2 is present; values are appended in
              // stream order.
              GoldToDistributeLaterOnByPlayer = new List<int>();
              Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
              for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
              {
                int _elem5;
                _elem5 = iprot.ReadI32();
                GoldToDistributeLaterOnByPlayer.Add(_elem5);
              }
              iprot.ReadListEnd();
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
    TStruct struc = new TStruct("EOPBenjaminRegions");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Regions != null) {
      field.Name = "regions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, Regions.Count));
        foreach (RivalsCardData _iter6 in Regions)
        {
          _iter6.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (GoldToDistributeLaterOnByPlayer != null) {
      field.Name = "goldToDistributeLaterOnByPlayer";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header declares the element type as I32, matching the ReadI32 calls in Read.
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.I32, GoldToDistributeLaterOnByPlayer.Count));
        foreach (int _iter7 in GoldToDistributeLaterOnByPlayer)
        {
          oprot.WriteI32(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOPBenjaminRegions;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // Both lists are compared by content, so separately built instances with equal data are equal.
    return TCollections.Equals(Regions, other.Regions)
      && TCollections.Equals(GoldToDistributeLaterOnByPlayer, other.GoldToDistributeLaterOnByPlayer);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // A null list adds 0, so with both lists null the hash stays 0.
      hashcode = (hashcode * 397) ^ (Regions == null ? 0 : TCollections.GetHashCode(Regions));
      hashcode = (hashcode * 397) ^ (GoldToDistributeLaterOnByPlayer == null ? 0 : TCollections.GetHashCode(GoldToDistributeLaterOnByPlayer));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOPBenjaminRegions(");
    if (Regions != null){
      __sb.Append(", Regions: ");
      __sb.Append(Regions);
    }
    if (GoldToDistributeLaterOnByPlayer != null){
      __sb.Append(", GoldToDistributeLaterOnByPlayer: ");
      __sb.Append(GoldToDistributeLaterOnByPlayer);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
