/*
 * Holds a list of protection dice possibilities and an optional dice result, and moves both in and
 * out of a Thrift protocol. Read rebuilds the list from field 1 and the nullable result from field
 * 2. Write emits them with the same IDs and types, so the two methods mirror each other. Equals,
 * GetHashCode and ToString cover both fields, and Copy and CopyMeasured hand the whole object to
 * Serializer.Clone.
 */
namespace Rivals.GameLogic.Model
{
  using System;
  using Thrift.Collections;
  using System.Collections.Generic;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Utilities;

  [Serializable]
  public class EOTProtectionAgainstActionCards : TAbstractBase, TBase
  {
    /// <summary>
    /// Field 1, required on the wire. Write reads its Count unconditionally, so it must be non-null
    /// before Write; CreateEmpty guarantees that, the parameterless constructor does not.
    /// </summary>
    public List<int> ProtectionDicePossibilities;

    /// <summary>
    /// Field 2, optional. Nullable so that "no result" can be told apart from a result of 0: null
    /// is left out by Write, and Read leaves it unchanged when the stream lacks it.
    /// </summary>
    public int? DiceResult;

    public EOTProtectionAgainstActionCards() {
    }

    public EOTProtectionAgainstActionCards(List<int> protectionDicePossibilities) : this() {
      this.ProtectionDicePossibilities = protectionDicePossibilities;
    }

    /// <summary>
    /// Gives an empty list and a null DiceResult, a state that Write can serialize and Read accepts
    /// back.
    /// </summary>
    public static EOTProtectionAgainstActionCards CreateEmpty() {
      return new EOTProtectionAgainstActionCards {
        ProtectionDicePossibilities = new List<int>()
      };
    }

    public EOTProtectionAgainstActionCards Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// The counter is passed by reference so Serializer.Clone can update the caller's variable.
    /// </summary>
    public EOTProtectionAgainstActionCards CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // Only field 1 needs a flag, because DiceResult is optional.
      bool isset_protectionDicePossibilities = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Unknown IDs, and known IDs with an unexpected wire type, are skipped rather than
        // rejected, so extra fields in the stream do not stop parsing.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, so reading into a reused object does not
                // append to old values.
                ProtectionDicePossibilities = new List<int>();
                TList _list127 = iprot.ReadListBegin();
                for( int _i128 = 0; _i128 < _list127.Count; ++_i128)
                {
                  int _elem129;
                  _elem129 = iprot.ReadI32();
                  ProtectionDicePossibilities.Add(_elem129);
                }
                iprot.ReadListEnd();
              }
              isset_protectionDicePossibilities = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              DiceResult = iprot.ReadI32();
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
      // The check runs after ReadStructEnd, so the whole struct has been consumed before
      // INVALID_DATA is thrown.
      if (!isset_protectionDicePossibilities)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOTProtectionAgainstActionCards");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "protectionDicePossibilities";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, ProtectionDicePossibilities.Count));
        foreach (int _iter130 in ProtectionDicePossibilities)
        {
          oprot.WriteI32(_iter130);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // Leaving the field out when null lets the receiving Read keep DiceResult null.
      if (DiceResult != null) {
        field.Name = "diceResult";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)DiceResult);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as EOTProtectionAgainstActionCards;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(ProtectionDicePossibilities, other.ProtectionDicePossibilities)
          && ((DiceResult == null && other.DiceResult == null) || (DiceResult != null && DiceResult.Equals(other.DiceResult)));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // unchecked lets the multiply wrap on overflow instead of throwing. For example, a list
        // hash of 2 and DiceResult 3 give (0*397 ^ 2)*397 ^ 3 = 794 ^ 3 = 793; a null DiceResult
        // contributes 0.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ProtectionDicePossibilities);
        hashcode = (hashcode * 397) ^ (DiceResult == null ? 0 : DiceResult.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var sb = new System.Text.StringBuilder("EOTProtectionAgainstActionCards(");
      sb.Append(", ProtectionDicePossibilities: ");
      // StringBuilder.Append on a List uses the list's own ToString, which prints its type name,
      // not its elements.
      sb.Append(ProtectionDicePossibilities);
      if (DiceResult != null) {
        sb.Append(", DiceResult: ");
        sb.Append(DiceResult);
      }
      sb.Append(")");
      return sb.ToString();
    }

  }
}
