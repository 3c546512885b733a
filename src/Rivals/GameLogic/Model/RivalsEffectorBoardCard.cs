/*
 * Holds a board-card effector as an enum ID and two ints, and moves it to and from a Thrift
 * protocol. All three fields are required: Write always emits them as IDs 1 to 3, and Read throws
 * unless each one arrives as I32. Equals and GetHashCode cover the same three fields, so equal
 * instances hash alike.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Utilities;
using Thrift.Collections;
using Thrift;


namespace Rivals.GameLogic.Model {
  [Serializable]
  public class RivalsEffectorBoardCard : TAbstractBase, TBase
  {
    public BoardCardEffectorID EffectorID;
    public int FixValue;
    public int AddValue;

    public RivalsEffectorBoardCard() {
    }

    /// <summary>
    /// Sets all three fields. The parameterless constructor and CreateEmpty leave them at zero
    /// defaults, and Write still sends those defaults because no field is optional.
    /// </summary>
    public RivalsEffectorBoardCard(BoardCardEffectorID effectorID, int fixValue, int addValue) : this() {
      this.EffectorID = effectorID;
      this.FixValue = fixValue;
      this.AddValue = addValue;
    }

    public static RivalsEffectorBoardCard CreateEmpty() {
      var result = new RivalsEffectorBoardCard {
      };
      return result;
    }
    public RivalsEffectorBoardCard Copy() {
      return Serializer.Clone(this);
    }

    public RivalsEffectorBoardCard CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields in any order and flags each one that arrives as I32. A field with a mismatched
    /// type is skipped and its flag stays false, which makes the checks after ReadStructEnd throw
    /// INVALID_DATA. A repeated ID overwrites the earlier value.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_effectorID = false;
      bool isset_fixValue = false;
      bool isset_addValue = false;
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
              EffectorID = (BoardCardEffectorID)iprot.ReadI32();
              isset_effectorID = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              FixValue = iprot.ReadI32();
              isset_fixValue = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              AddValue = iprot.ReadI32();
              isset_addValue = true;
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
      // Throws only after the whole struct has been consumed, so any fields read before the
      // failure stay assigned on this instance.
      if (!isset_effectorID)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_fixValue)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_addValue)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Emits the three fields unconditionally, reusing one TField whose name, type and ID are reset
    /// before each write, and ends with the stop marker that Read loops until.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsEffectorBoardCard");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "effectorID";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)EffectorID);
      oprot.WriteFieldEnd();
      field.Name = "fixValue";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(FixValue);
      oprot.WriteFieldEnd();
      field.Name = "addValue";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AddValue);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsEffectorBoardCard;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Each field is compared through System.Object.Equals, so all three must match; a null
      // argument or an object of another type returns false.
      return System.Object.Equals(EffectorID, other.EffectorID) && System.Object.Equals(FixValue, other.FixValue) && System.Object.Equals(AddValue, other.AddValue);
    }

    /// <summary>
    /// Combines the hashes in field order; an int hashes to itself. If the three hashes are 1, 2
    /// and 3, the result goes 1, then 1*397 ^ 2 = 399, then 399*397 ^ 3 = 158403 ^ 3 = 158400.
    /// unchecked lets the multiplication wrap for large values.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 0;
        result = (result * 397) ^ EffectorID.GetHashCode();
        result = (result * 397) ^ FixValue.GetHashCode();
        result = (result * 397) ^ AddValue.GetHashCode();
        return result;
      }
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RivalsEffectorBoardCard(");
      __sb.Append(", EffectorID: ");
      __sb.Append(EffectorID);
      __sb.Append(", FixValue: ");
      __sb.Append(FixValue);
      __sb.Append(", AddValue: ");
      __sb.Append(AddValue);
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
