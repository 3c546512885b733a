/*
 * Records one building chosen from a list of candidate buildings, with an optional index, as
 * Thrift fields 1 to 3. Read takes the fields by ID in any order, skips unknown or mistyped ones,
 * and finally throws INVALID_DATA if the candidate list or the chosen building is missing. Write
 * always emits those two and writes the index only when it has a value. Copy and CopyMeasured
 * produce deep copies by running this Read/Write pair through the Thrift serializer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOTArsonistDestroyBuilding : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Required field 1. Write reads Count and iterates it without a null check, as GetHashCode does,
  /// so it must not be null when either runs.
  /// </summary>
  public List<RivalsCardData> PossibleBuildings;
  /// <summary>
  /// Required field 2. It is dereferenced in Write and GetHashCode, while ToString copes with null
  /// by printing &lt;null&gt;.
  /// </summary>
  public RivalsCardData ChosenBuilding;
  /// <summary>
  /// Optional field 3. It stays null unless set or read, and null is never put on the wire.
  /// </summary>
  public int? StackIndex;

  public EOTArsonistDestroyBuilding() {
  }

  /// <summary>
  /// Takes the two required values; StackIndex is left null.
  /// </summary>
  public EOTArsonistDestroyBuilding(List<RivalsCardData> possibleBuildings, RivalsCardData chosenBuilding) : this() {
    this.PossibleBuildings = possibleBuildings;
    this.ChosenBuilding = chosenBuilding;
  }

  /// <summary>
  /// Starts with an empty candidate list and an empty card, which is enough for Write to succeed
  /// before any choice is made.
  /// </summary>
  public static EOTArsonistDestroyBuilding CreateEmpty()
  {
    EOTArsonistDestroyBuilding ret = new EOTArsonistDestroyBuilding();
    ret.PossibleBuildings = new List<RivalsCardData>();
    ret.ChosenBuilding = RivalsCardData.CreateEmpty();
    return ret;
  }

  public EOTArsonistDestroyBuilding Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOTArsonistDestroyBuilding CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    bool isset_PossibleBuildings = false;
    bool isset_ChosenBuilding = false;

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
              PossibleBuildings = new List<RivalsCardData>();
              Thrift.Protocol.TList _list194 = iprot.ReadListBegin();
              for( int _i195 = 0; _i195 < _list194.Count; ++_i195)
              {
                RivalsCardData _elem196;
                _elem196 = new RivalsCardData();
                _elem196.Read(iprot);
                PossibleBuildings.Add(_elem196);
              }
              iprot.ReadListEnd();
            }
            // Set only after a list-typed field 1 has been read in full; any other type for ID 1
            // is skipped and leaves the flag false.
            isset_PossibleBuildings = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Replaces any earlier chosen building with a freshly read one.
          if (field.Type == TType.Struct) {
            ChosenBuilding = new RivalsCardData();
            ChosenBuilding.Read(iprot);
            isset_ChosenBuilding = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // Read without a set flag, so its absence never fails the read.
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

    // Checked once the stop marker has ended the loop; a stream with neither required field fails
    // on the candidate list first.
    if (!isset_PossibleBuildings)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    if (!isset_ChosenBuilding)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("EOTArsonistDestroyBuilding");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "possibleBuildings";
    field.Type = TType.List;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    {
      // Writes a list header with the element type and count, then each building as a nested
      // struct; Read relies on that count to know how many to read.
      oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleBuildings.Count));
      foreach (RivalsCardData _iter197 in PossibleBuildings)
      {
        _iter197.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    field.Name = "chosenBuilding";
    field.Type = TType.Struct;
    field.ID = 2;
    oprot.WriteFieldBegin(field);
    ChosenBuilding.Write(oprot);
    oprot.WriteFieldEnd();
    // HasValue distinguishes an unset index from an explicit 0, which is written like any other
    // value.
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
    var other = that as EOTArsonistDestroyBuilding;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // Candidate lists are compared by content, the chosen building through its own Equals, and the
    // index as a Nullable, so null and 0 differ.
    return TCollections.Equals(PossibleBuildings, other.PossibleBuildings)
      && System.Object.Equals(ChosenBuilding, other.ChosenBuilding)
      && System.Object.Equals(StackIndex, other.StackIndex);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleBuildings);
      hashcode = (hashcode * 397) ^ (ChosenBuilding.GetHashCode());
      // The unchecked multiply by 397 lets the value wrap on overflow; an unset index contributes
      // 0.
      hashcode = (hashcode * 397) ^ (!StackIndex.HasValue ? 0 : StackIndex.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOTArsonistDestroyBuilding(");
    __sb.Append(", PossibleBuildings: ");
    __sb.Append(PossibleBuildings);
    __sb.Append(", ChosenBuilding: ");
    // The leading separator follows the opening parenthesis even for the first field, and the list
    // is appended through its own ToString.
    __sb.Append(ChosenBuilding== null ? "<null>" : ChosenBuilding.ToString());
    if (StackIndex != null) {
      __sb.Append(", StackIndex: ");
      __sb.Append(StackIndex);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
