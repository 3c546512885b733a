/*
 * Holds a list of possible bath-house cards, the one chosen card, and that card's neighbor cards,
 * and serializes them through a Thrift protocol as fields 1, 2 and 3. Every field is optional:
 * Write skips nulls, and Read only assigns fields that appear with the expected wire type.
 * CreateEmpty makes both lists empty but leaves ChosenBathHouse null. An empty instance therefore
 * writes fields 1 and 3 with count 0 and no field 2. Equals and GetHashCode use all three fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOPDoctorBathHouseRegion : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public List<RivalsCardData> PossibleBathHouses;
  /// <summary>
  /// A single struct in field 2; unlike the two lists, it stays null after CreateEmpty until a
  /// choice is assigned.
  /// </summary>
  public RivalsCardData ChosenBathHouse;
  public List<RivalsCardData> ChosenBathHouseNeighbors;

  public EOPDoctorBathHouseRegion() {
  }

  /// <summary>
  /// Pre-fills only the two lists, so ChosenBathHouse is still null on the returned instance.
  /// </summary>
  public static EOPDoctorBathHouseRegion CreateEmpty()
  {
    EOPDoctorBathHouseRegion ret = new EOPDoctorBathHouseRegion();
    ret.PossibleBathHouses = new List<RivalsCardData>();
    ret.ChosenBathHouseNeighbors = new List<RivalsCardData>();
    return ret;
  }

  public EOPDoctorBathHouseRegion Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOPDoctorBathHouseRegion CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      // Each pass reads one field header, and the Stop type ends the struct.
      field = iprot.ReadFieldBegin();
      
      if (field.Type == TType.Stop) { 
        break;
      }
      
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.List) {
            {
              PossibleBathHouses = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                PossibleBathHouses.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // A field 2 sent with a different wire type is skipped, which leaves ChosenBathHouse as
          // it was.
          if (field.Type == TType.Struct) {
            ChosenBathHouse = new RivalsCardData();
            ChosenBathHouse.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // Starts a new list rather than appending, so reading replaces any neighbors held
              // before.
              ChosenBathHouseNeighbors = new List<RivalsCardData>();
              Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
              for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
              {
                RivalsCardData _elem5;
                _elem5 = new RivalsCardData();
                _elem5.Read(iprot);
                ChosenBathHouseNeighbors.Add(_elem5);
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
    TStruct struc = new TStruct("EOPDoctorBathHouseRegion");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (PossibleBathHouses != null) {
      field.Name = "possibleBathHouses";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleBathHouses.Count));
        foreach (RivalsCardData _iter6 in PossibleBathHouses)
        {
          _iter6.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Leaving the field out when null means Read on the other side keeps its ChosenBathHouse
    // unchanged rather than clearing it.
    if (ChosenBathHouse != null) {
      field.Name = "chosenBathHouse";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ChosenBathHouse.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ChosenBathHouseNeighbors != null) {
      field.Name = "chosenBathHouseNeighbors";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, ChosenBathHouseNeighbors.Count));
        foreach (RivalsCardData _iter7 in ChosenBathHouseNeighbors)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOPDoctorBathHouseRegion;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // The chosen card uses Object.Equals, which handles a null on either side before calling
    // RivalsCardData's own Equals.
    return TCollections.Equals(PossibleBathHouses, other.PossibleBathHouses)
      && System.Object.Equals(ChosenBathHouse, other.ChosenBathHouse)
      && TCollections.Equals(ChosenBathHouseNeighbors, other.ChosenBathHouseNeighbors);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (PossibleBathHouses == null ? 0 : TCollections.GetHashCode(PossibleBathHouses));
      // Field order matters here: each step multiplies the running value by 397 first, so swapping
      // the two lists' steps would change the hash.
      hashcode = (hashcode * 397) ^ (ChosenBathHouse == null ? 0 : ChosenBathHouse.GetHashCode());
      hashcode = (hashcode * 397) ^ (ChosenBathHouseNeighbors == null ? 0 : TCollections.GetHashCode(ChosenBathHouseNeighbors));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOPDoctorBathHouseRegion(");
    if (PossibleBathHouses != null){
      __sb.Append(", PossibleBathHouses: ");
      __sb.Append(PossibleBathHouses);
    }
    // Null fields are left out of the text entirely.
    if (ChosenBathHouse != null){
      __sb.Append(", ChosenBathHouse: ");
      __sb.Append(ChosenBathHouse);
    }
    if (ChosenBathHouseNeighbors != null){
      __sb.Append(", ChosenBathHouseNeighbors: ");
      __sb.Append(ChosenBathHouseNeighbors);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
