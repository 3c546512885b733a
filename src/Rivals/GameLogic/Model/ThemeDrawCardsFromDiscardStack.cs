/*
 * Holds a request to draw cards from a discard stack as a Thrift struct: a required target amount
 * (field 1) and a list of selected integer indices (field 2). Read throws when the amount is
 * missing, and Write always emits it. The index list is optional and is left out when null. Unlike
 * the region structs, the list elements here are raw I32 values rather than nested structs, so no
 * element objects are created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class ThemeDrawCardsFromDiscardStack : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public int TargetAmount;
  /// <summary>
  /// Values are stored and written exactly as read, with no range check in this class.
  /// </summary>
  public List<int> SelectedCardIndices;

  public ThemeDrawCardsFromDiscardStack() {
  }

  public ThemeDrawCardsFromDiscardStack(int targetAmount) : this() {
    this.TargetAmount = targetAmount;
  }

  /// <summary>
  /// Starts the index list empty; TargetAmount remains 0.
  /// </summary>
  public static ThemeDrawCardsFromDiscardStack CreateEmpty()
  {
    ThemeDrawCardsFromDiscardStack ret = new ThemeDrawCardsFromDiscardStack();
    ret.SelectedCardIndices = new List<int>();
    return ret;
  }

  public ThemeDrawCardsFromDiscardStack Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public ThemeDrawCardsFromDiscardStack CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  /// <summary>
  /// Loops over fields until Stop, in any order, remembering in a local flag whether field 1 was
  /// seen.
  /// </summary>
  public void Read (Thrift.Protocol.TProtocol iprot)
  {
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
          // An amount with a non-I32 wire type is skipped and does not set the flag, which makes
          // the final check throw.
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
              // A fresh list is built each time, so a repeated field keeps only its last values;
              // each element is read directly as an I32.
              SelectedCardIndices = new List<int>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                int _elem2;
                _elem2 = iprot.ReadI32();
                SelectedCardIndices.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped so data with extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();

    // Runs after ReadStructEnd, so the whole struct is consumed before the INVALID_DATA exception
    // is raised.
    if (!isset_TargetAmount)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
  }

  /// <summary>
  /// Writes the amount unconditionally, then the index list if it is non-null, then the Stop
  /// marker.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("ThemeDrawCardsFromDiscardStack");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "targetAmount";
    field.Type = TType.I32;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(TargetAmount);
    oprot.WriteFieldEnd();
    if (SelectedCardIndices != null) {
      field.Name = "selectedCardIndices";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header declares I32 elements and the count, and Read uses that count as its loop
        // bound.
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.I32, SelectedCardIndices.Count));
        foreach (int _iter3 in SelectedCardIndices)
        {
          oprot.WriteI32(_iter3);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Amounts compare by value and index lists by TCollections.Equals.
  /// </summary>
  public override bool Equals(object that) {
    var other = that as ThemeDrawCardsFromDiscardStack;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return System.Object.Equals(TargetAmount, other.TargetAmount)
      && TCollections.Equals(SelectedCardIndices, other.SelectedCardIndices);
  }

  /// <summary>
  /// Applies multiply-by-397-then-XOR over both fields. Amount 3 with a null list gives 3, then
  /// 3*397 = 1191.
  /// </summary>
  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (TargetAmount.GetHashCode());
      hashcode = (hashcode * 397) ^ (SelectedCardIndices == null ? 0 : TCollections.GetHashCode(SelectedCardIndices));
    }
    return hashcode;
  }

  /// <summary>
  /// The amount always appears; the list appears only when non-null.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ThemeDrawCardsFromDiscardStack(");
    __sb.Append(", TargetAmount: ");
    __sb.Append(TargetAmount);
    if (SelectedCardIndices != null){
      __sb.Append(", SelectedCardIndices: ");
      __sb.Append(SelectedCardIndices);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
