/*
 * Records one unit chosen from a list of candidate units, plus an optional index, and maps them to
 * Thrift fields 1 to 3. Read fills the fields by ID, then throws INVALID_DATA unless both the
 * candidate list and the chosen unit arrived with the right wire types. Write emits those two
 * unconditionally and the index only when it has a value. CreateEmpty yields an instance that
 * Write can handle at once, and Copy and CopyMeasured clone through Read and Write.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOTArcherDestroyUnit : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Required field 1. Write and GetHashCode use it without a null check, so it must be set before
  /// either one runs.
  /// </summary>
  public List<RivalsCardData> PossibleUnits;
  /// <summary>
  /// Required field 2. Write and GetHashCode call into it directly, while ToString prints
  /// &lt;null&gt; when it is missing.
  /// </summary>
  public RivalsCardData ChosenUnit;
  /// <summary>
  /// Optional field 3. Null means not set; it is then never written and reads back as null.
  /// </summary>
  public int? StackIndex;

  public EOTArcherDestroyUnit() {
  }

  /// <summary>
  /// Sets the two required fields and leaves StackIndex null.
  /// </summary>
  public EOTArcherDestroyUnit(List<RivalsCardData> possibleUnits, RivalsCardData chosenUnit) : this() {
    this.PossibleUnits = possibleUnits;
    this.ChosenUnit = chosenUnit;
  }

  /// <summary>
  /// Fills both required fields with empty values, so the instance can be written or hashed
  /// straight away.
  /// </summary>
  public static EOTArcherDestroyUnit CreateEmpty()
  {
    EOTArcherDestroyUnit ret = new EOTArcherDestroyUnit();
    ret.PossibleUnits = new List<RivalsCardData>();
    ret.ChosenUnit = RivalsCardData.CreateEmpty();
    return ret;
  }

  public EOTArcherDestroyUnit Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOTArcherDestroyUnit CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    bool isset_PossibleUnits = false;
    bool isset_ChosenUnit = false;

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
              PossibleUnits = new List<RivalsCardData>();
              Thrift.Protocol.TList _list180 = iprot.ReadListBegin();
              for( int _i181 = 0; _i181 < _list180.Count; ++_i181)
              {
                RivalsCardData _elem182;
                _elem182 = new RivalsCardData();
                _elem182.Read(iprot);
                PossibleUnits.Add(_elem182);
              }
              iprot.ReadListEnd();
            }
            // Marked as set only when the wire type is a list; a field 1 of another type is
            // skipped and then fails the required check.
            isset_PossibleUnits = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new instance is built on each read and filled from the nested struct by
            // RivalsCardData.Read.
            ChosenUnit = new RivalsCardData();
            ChosenUnit.Read(iprot);
            isset_ChosenUnit = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // No set flag is kept: a missing field 3 leaves StackIndex unchanged, which is null on
            // a new instance.
            StackIndex = iprot.ReadI32();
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

    // Both required checks run after ReadStructEnd, so the struct is fully consumed from the
    // stream even when the result is rejected.
    if (!isset_PossibleUnits)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    if (!isset_ChosenUnit)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("EOTArcherDestroyUnit");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "possibleUnits";
    field.Type = TType.List;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    {
      // The count header comes from the list size; an empty list goes out as count 0 with no
      // elements.
      oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleUnits.Count));
      foreach (RivalsCardData _iter183 in PossibleUnits)
      {
        _iter183.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    field.Name = "chosenUnit";
    field.Type = TType.Struct;
    field.ID = 2;
    oprot.WriteFieldBegin(field);
    ChosenUnit.Write(oprot);
    oprot.WriteFieldEnd();
    if (StackIndex.HasValue) {
      field.Name = "stackIndex";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StackIndex.Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOTArcherDestroyUnit;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // StackIndex is compared as a Nullable through object.Equals: null equals null, and null never
    // equals 0.
    return TCollections.Equals(PossibleUnits, other.PossibleUnits)
      && System.Object.Equals(ChosenUnit, other.ChosenUnit)
      && System.Object.Equals(StackIndex, other.StackIndex);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleUnits);
      hashcode = (hashcode * 397) ^ (ChosenUnit.GetHashCode());
      // An index with no value adds 0; StackIndex 5 adds 5, mixed after the candidate list and the
      // chosen unit.
      hashcode = (hashcode * 397) ^ (!StackIndex.HasValue ? 0 : StackIndex.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOTArcherDestroyUnit(");
    __sb.Append(", PossibleUnits: ");
    __sb.Append(PossibleUnits);
    __sb.Append(", ChosenUnit: ");
    __sb.Append(ChosenUnit== null ? "<null>" : ChosenUnit.ToString());
    if (StackIndex != null) {
      __sb.Append(", StackIndex: ");
      __sb.Append(StackIndex);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
