/*
 * Holds a target count with a chosen-region list and a candidate-region list, and moves them
 * through a Thrift protocol as fields 1 to 3. Here the chosen list is field 2 and the candidate
 * list field 3, the reverse of EOPThreeFieldSystemRegions, so the IDs in Read and Write must be
 * kept matched. Only the count is required: Read throws INVALID_DATA without it, and both lists
 * may be null. Equals and GetHashCode cover all three fields, and Copy and CopyMeasured clone
 * through Read and Write.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOTIrmgardContainer : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Required field 1; always written, even while still 0.
  /// </summary>
  public int TargetAmount;
  /// <summary>
  /// Optional field 2, a list even though its name is singular. Null means absent and is not
  /// written.
  /// </summary>
  public List<RivalsCardData> ChosenRegion;
  /// <summary>
  /// Optional field 3; null is handled the same way as for ChosenRegion.
  /// </summary>
  public List<RivalsCardData> PossibleRegions;

  public EOTIrmgardContainer() {
  }

  /// <summary>
  /// Sets only the count; both lists stay null.
  /// </summary>
  public EOTIrmgardContainer(int targetAmount) : this() {
    this.TargetAmount = targetAmount;
  }

  /// <summary>
  /// Gives TargetAmount 0 with both lists null; unlike the required fields of other types, nothing
  /// needs filling for Write to work.
  /// </summary>
  public static EOTIrmgardContainer CreateEmpty()
  {
    EOTIrmgardContainer ret = new EOTIrmgardContainer();
    return ret;
  }

  public EOTIrmgardContainer Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOTIrmgardContainer CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    // The only set flag here, because the count is the only field Read insists on.
    bool isset_TargetAmount = false;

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
          if (field.Type == TType.I32) {
            TargetAmount = iprot.ReadI32();
            isset_TargetAmount = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A new list on each read of field 2, so earlier contents are dropped rather than
              // extended.
              ChosenRegion = new List<RivalsCardData>();
              Thrift.Protocol.TList _list185 = iprot.ReadListBegin();
              // Loops exactly as many times as the header's count; a count of 0 leaves an empty,
              // non-null list.
              for( int _i186 = 0; _i186 < _list185.Count; ++_i186)
              {
                RivalsCardData _elem187;
                _elem187 = new RivalsCardData();
                _elem187.Read(iprot);
                ChosenRegion.Add(_elem187);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // Field 3 is read like field 2, into its own fresh list.
              PossibleRegions = new List<RivalsCardData>();
              Thrift.Protocol.TList _list188 = iprot.ReadListBegin();
              for( int _i189 = 0; _i189 < _list188.Count; ++_i189)
              {
                RivalsCardData _elem190;
                _elem190 = new RivalsCardData();
                _elem190.Read(iprot);
                PossibleRegions.Add(_elem190);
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

    // Raised only after the struct end has been read, so the stream stays aligned for the caller
    // even on failure.
    if (!isset_TargetAmount)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("EOTIrmgardContainer");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "targetAmount";
    field.Type = TType.I32;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(TargetAmount);
    oprot.WriteFieldEnd();
    // Skipped when null; an empty list is still written, so null and empty stay distinguishable
    // after a round trip.
    if (ChosenRegion != null) {
      field.Name = "chosenRegion";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, ChosenRegion.Count));
        foreach (RivalsCardData _iter191 in ChosenRegion)
        {
          _iter191.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The candidate list follows the chosen list, in field-ID order.
    if (PossibleRegions != null) {
      field.Name = "possibleRegions";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleRegions.Count));
        foreach (RivalsCardData _iter192 in PossibleRegions)
        {
          _iter192.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOTIrmgardContainer;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // Lists are compared element-wise through TCollections, so separate but equal lists make the
    // instances equal.
    return System.Object.Equals(TargetAmount, other.TargetAmount)
      && TCollections.Equals(ChosenRegion, other.ChosenRegion)
      && TCollections.Equals(PossibleRegions, other.PossibleRegions);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // Example with the count only, both lists null: TargetAmount 1 gives 1, then 397, then
      // 157609.
      hashcode = (hashcode * 397) ^ (TargetAmount.GetHashCode());
      hashcode = (hashcode * 397) ^ (ChosenRegion == null ? 0 : TCollections.GetHashCode(ChosenRegion));
      hashcode = (hashcode * 397) ^ (PossibleRegions == null ? 0 : TCollections.GetHashCode(PossibleRegions));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOTIrmgardContainer(");
    __sb.Append(", TargetAmount: ");
    __sb.Append(TargetAmount);
    // A null list is left out of the text rather than printed as null.
    if (ChosenRegion != null){
      __sb.Append(", ChosenRegion: ");
      __sb.Append(ChosenRegion);
    }
    if (PossibleRegions != null){
      __sb.Append(", PossibleRegions: ");
      __sb.Append(PossibleRegions);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
