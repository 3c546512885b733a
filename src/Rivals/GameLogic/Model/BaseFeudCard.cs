/*
 * Thrift-serialisable record of a feud card choice. It holds a candidate card list, a list of
 * selected candidates, one selected card and an optional stack index, all optional on the wire.
 * Read fills each field by ID and builds new RivalsCardData objects that read themselves from the
 * same protocol. Write emits only the fields that are non-null or have a value. CreateEmpty makes
 * both lists empty but leaves SelectedCard and StackIndex unset. No field is required, so an empty
 * struct reads without error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class BaseFeudCard : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Field ID 1, a list of structs. Elements are written and read back in list order, so order
  /// survives a round trip.
  /// </summary>
  public List<RivalsCardData> Candidates;
  /// <summary>
  /// Field ID 2. Nothing here checks whether its entries also appear in Candidates.
  /// </summary>
  public List<RivalsCardData> SelectedCandidates;
  /// <summary>
  /// Field ID 3, a single card kept apart from the two lists.
  /// </summary>
  public RivalsCardData SelectedCard;
  /// <summary>
  /// Field ID 4. Null means no stack is set and keeps the field off the wire.
  /// </summary>
  public int? StackIndex;

  public BaseFeudCard() {
  }

  public static BaseFeudCard CreateEmpty()
  {
    BaseFeudCard ret = new BaseFeudCard();
    ret.Candidates = new List<RivalsCardData>();
    ret.SelectedCandidates = new List<RivalsCardData>();
    return ret;
  }

  public BaseFeudCard Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public BaseFeudCard CopyMeasured(ref int memoryConsumption)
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
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any old one, so reading into a used instance does not append
              // to earlier entries.
              Candidates = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              // The loop runs exactly the count given in the list header, and each element
              // consumes its own fields from the stream.
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                Candidates.Add(_elem2);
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
              // Same scheme as Candidates. A field 2 of a non-list type is skipped and leaves
              // SelectedCandidates as it was.
              SelectedCandidates = new List<RivalsCardData>();
              Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
              for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
              {
                RivalsCardData _elem5;
                _elem5 = new RivalsCardData();
                _elem5.Read(iprot);
                SelectedCandidates.Add(_elem5);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A new card object is created before reading, so an earlier SelectedCard is never
            // modified.
            SelectedCard = new RivalsCardData();
            SelectedCard.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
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
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("BaseFeudCard");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Candidates != null) {
      field.Name = "candidates";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The element type and count go first. Each element must be non-null, because Write is
        // called on it directly.
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, Candidates.Count));
        foreach (RivalsCardData _iter6 in Candidates)
        {
          _iter6.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SelectedCandidates != null) {
      field.Name = "selectedCandidates";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, SelectedCandidates.Count));
        foreach (RivalsCardData _iter7 in SelectedCandidates)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SelectedCard != null) {
      field.Name = "selectedCard";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      SelectedCard.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // For example, StackIndex 0 is written, since the test is HasValue rather than a non-zero
    // value.
    if (StackIndex.HasValue) {
      field.Name = "stackIndex";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StackIndex.Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as BaseFeudCard;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // The lists compare through TCollections, and the card and index through Object.Equals, which
    // treats two nulls as equal.
    return TCollections.Equals(Candidates, other.Candidates)
      && TCollections.Equals(SelectedCandidates, other.SelectedCandidates)
      && System.Object.Equals(SelectedCard, other.SelectedCard)
      && System.Object.Equals(StackIndex, other.StackIndex);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (Candidates == null ? 0 : TCollections.GetHashCode(Candidates));
      hashcode = (hashcode * 397) ^ (SelectedCandidates == null ? 0 : TCollections.GetHashCode(SelectedCandidates));
      hashcode = (hashcode * 397) ^ (SelectedCard == null ? 0 : SelectedCard.GetHashCode());
      // Example: with only StackIndex = 3 set, the first three steps leave 0 and the last gives
      // (0*397)^3 = 3.
      hashcode = (hashcode * 397) ^ (!StackIndex.HasValue ? 0 : StackIndex.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BaseFeudCard(");
    if (Candidates != null){
      __sb.Append(", Candidates: ");
      __sb.Append(Candidates);
    }
    if (SelectedCandidates != null){
      __sb.Append(", SelectedCandidates: ");
      __sb.Append(SelectedCandidates);
    }
    if (SelectedCard != null){
      __sb.Append(", SelectedCard: ");
      __sb.Append(SelectedCard);
    }
    // For an int?, != null is the same test as HasValue, so a stack index of 0 is still shown.
    if (StackIndex != null){
      __sb.Append(", StackIndex: ");
      __sb.Append(StackIndex);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
