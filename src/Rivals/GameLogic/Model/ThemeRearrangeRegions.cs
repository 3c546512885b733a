/*
 * Carries one list of RivalsGameCardState entries as Thrift field 1. Write emits the list only
 * when it is not null, Read rebuilds it from the stream, and Equals, GetHashCode and ToString look
 * at that list alone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class ThemeRearrangeRegions : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public List<RivalsGameCardState> Regions;

  public ThemeRearrangeRegions() {
  }

  /// <summary>
  /// Gives Regions an empty list, so Write sends field 1 with zero elements. The plain constructor
  /// leaves it null, and then field 1 is not written at all.
  /// </summary>
  public static ThemeRearrangeRegions CreateEmpty()
  {
    ThemeRearrangeRegions ret = new ThemeRearrangeRegions();
    ret.Regions = new List<RivalsGameCardState>();
    return ret;
  }

  public ThemeRearrangeRegions Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public ThemeRearrangeRegions CopyMeasured(ref int memoryConsumption)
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
          // A field 1 of any type other than List is skipped and leaves Regions unchanged, as does
          // every other field ID.
          if (field.Type == TType.List) {
            {
              // The list is replaced, not appended to, so reading into a used object drops its old
              // regions.
              Regions = new List<RivalsGameCardState>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsGameCardState _elem2;
                _elem2 = new RivalsGameCardState();
                _elem2.Read(iprot);
                Regions.Add(_elem2);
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
    TStruct struc = new TStruct("ThemeRearrangeRegions");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Regions != null) {
      field.Name = "regions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, Regions.Count));
        foreach (RivalsGameCardState _iter3 in Regions)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the read loop on the reading side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as ThemeRearrangeRegions;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return TCollections.Equals(Regions, other.Regions);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // With a single field the result is (0 * 397) ^ h, which is just the list's hash h, or 0
      // when Regions is null.
      hashcode = (hashcode * 397) ^ (Regions == null ? 0 : TCollections.GetHashCode(Regions));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ThemeRearrangeRegions(");
    if (Regions != null){
      __sb.Append(", Regions: ");
      __sb.Append(Regions);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
