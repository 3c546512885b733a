/*
 * Holds a region-gain choice as a Thrift struct: a list of candidate region cards (field 1) and
 * one chosen region card (field 2). Read and Write use the same field IDs and wire types: 1 is a
 * list of structs and 2 is a single struct. Both fields are optional. A null field is left out on
 * write, and a field absent on read keeps whatever the instance already held. Copy and
 * CopyMeasured go through the shared Thrift serializer rather than copying fields by hand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class ThemeBrigandsGainRegions : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public List<RivalsCardData> PossibleRegions;
  public RivalsCardData ChosenRegion;

  public ThemeBrigandsGainRegions() {
  }

  /// <summary>
  /// Starts PossibleRegions as an empty list so callers can add to it at once; ChosenRegion stays
  /// null and so is not written until set.
  /// </summary>
  public static ThemeBrigandsGainRegions CreateEmpty()
  {
    ThemeBrigandsGainRegions ret = new ThemeBrigandsGainRegions();
    ret.PossibleRegions = new List<RivalsCardData>();
    return ret;
  }

  public ThemeBrigandsGainRegions Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  /// <summary>
  /// Same as Copy, but hands a running counter to the serializer by reference so it can be updated
  /// during the clone.
  /// </summary>
  public ThemeBrigandsGainRegions CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  /// <summary>
  /// Parses fields until the Stop marker, dispatching on field ID. Fields may come in any order and
  /// none is required, so a missing field leaves the current value untouched.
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
              // A fresh list replaces any earlier one, so a repeated field 1 keeps only the last
              // list's elements rather than appending.
              PossibleRegions = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                PossibleRegions.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            // A known ID with an unexpected wire type is skipped rather than rejected, so the
            // field stays as it was.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            ChosenRegion = new RivalsCardData();
            ChosenRegion.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field IDs are skipped, so data carrying extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits the struct using one TField object, resetting its name, type and ID for each field. It
  /// ends with the Stop marker that Read's loop waits for.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("ThemeBrigandsGainRegions");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null list is omitted entirely; an empty list is written with count zero, and Read then
    // sets an empty list.
    if (PossibleRegions != null) {
      field.Name = "possibleRegions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The list header records element type Struct and the count, which Read uses as its loop
        // bound; each element then serializes itself.
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleRegions.Count));
        foreach (RivalsCardData _iter3 in PossibleRegions)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ChosenRegion != null) {
      field.Name = "chosenRegion";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ChosenRegion.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Compares the lists with TCollections.Equals and the chosen card with Object.Equals, so two
  /// null chosen cards count as equal.
  /// </summary>
  public override bool Equals(object that) {
    var other = that as ThemeBrigandsGainRegions;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return TCollections.Equals(PossibleRegions, other.PossibleRegions)
      && System.Object.Equals(ChosenRegion, other.ChosenRegion);
  }

  /// <summary>
  /// Combines field hashes by multiplying the running value by 397 and XOR-ing in the next one,
  /// with null fields adding 0; with both fields null the result is 0.
  /// </summary>
  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (PossibleRegions == null ? 0 : TCollections.GetHashCode(PossibleRegions));
      hashcode = (hashcode * 397) ^ (ChosenRegion == null ? 0 : ChosenRegion.GetHashCode());
    }
    return hashcode;
  }

  /// <summary>
  /// Prints only the non-null fields, each prefixed by a comma and space; with both null the output
  /// is just the type name and parentheses.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ThemeBrigandsGainRegions(");
    if (PossibleRegions != null){
      __sb.Append(", PossibleRegions: ");
      __sb.Append(PossibleRegions);
    }
    if (ChosenRegion != null){
      __sb.Append(", ChosenRegion: ");
      __sb.Append(ChosenRegion);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
