/*
 * Holds a list of candidate RivalsCardData entries and one chosen RivalsCardData, and moves them
 * through a Thrift protocol. Write emits each non-null field under IDs 1 and 2, and Read fills the
 * fields back from those IDs. Equals and GetHashCode work on the contents, and Copy goes through
 * Serializer.Clone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class ThemePirateShipDestroyShip : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public List<RivalsCardData> PossibleShips;
  public RivalsCardData SelectedShip;

  public ThemePirateShipDestroyShip() {
  }

  /// <summary>
  /// The bare constructor leaves PossibleShips null, so Write drops field 1; this gives an empty
  /// list instead, which Write still emits as a list of zero elements. SelectedShip stays null in
  /// both cases.
  /// </summary>
  public static ThemePirateShipDestroyShip CreateEmpty()
  {
    ThemePirateShipDestroyShip ret = new ThemePirateShipDestroyShip();
    ret.PossibleShips = new List<RivalsCardData>();
    return ret;
  }

  public ThemePirateShipDestroyShip Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public ThemePirateShipDestroyShip CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  /// <summary>
  /// Reads fields until the Stop marker. A field whose ID or type does not match is skipped, and a
  /// field that never arrives keeps whatever value the object already had.
  /// </summary>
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
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, so the elements read become the whole list
              // rather than being appended to it.
              PossibleShips = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                PossibleShips.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            SelectedShip = new RivalsCardData();
            SelectedShip.Read(iprot);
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
    TStruct struc = new TStruct("ThemePirateShipDestroyShip");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (PossibleShips != null) {
      field.Name = "possibleShips";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleShips.Count));
        foreach (RivalsCardData _iter3 in PossibleShips)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SelectedShip != null) {
      field.Name = "selectedShip";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      SelectedShip.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Matches on contents: TCollections.Equals compares the two lists, and Object.Equals counts two
  /// null SelectedShip values as equal.
  /// </summary>
  public override bool Equals(object that) {
    var other = that as ThemePirateShipDestroyShip;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return TCollections.Equals(PossibleShips, other.PossibleShips)
      && System.Object.Equals(SelectedShip, other.SelectedShip);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // With both fields null the hash is 0. With only PossibleShips set to hash h, it is h * 397,
      // since the second step multiplies by 397 and XORs 0. Unchecked lets the products wrap
      // instead of throwing.
      hashcode = (hashcode * 397) ^ (PossibleShips == null ? 0 : TCollections.GetHashCode(PossibleShips));
      hashcode = (hashcode * 397) ^ (SelectedShip == null ? 0 : SelectedShip.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ThemePirateShipDestroyShip(");
    // Null fields are left out. The list is appended through List's own ToString, which gives its
    // type name rather than its elements.
    if (PossibleShips != null){
      __sb.Append(", PossibleShips: ");
      __sb.Append(PossibleShips);
    }
    if (SelectedShip != null){
      __sb.Append(", SelectedShip: ");
      __sb.Append(SelectedShip);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
