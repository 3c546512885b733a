/*
 * Holds four 64-bit values, X, Y, Z and W, and carries them as a Thrift struct whose fields 1 to 4
 * are all required. Read accepts them in any order but throws unless each one arrives as an I64,
 * while Write always emits all four. Equals and GetHashCode compare the four values, so two states
 * holding the same numbers are interchangeable as keys or in comparisons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Common.GameLogic.Model
{
  [Serializable]
  public class RandomNumberState : TAbstractBase, TBase {

    public long X;
    public long Y;
    public long Z;
    public long W;

    public RandomNumberState() {
    }

    public void Read (TProtocol iprot) {
      // One flag per field; only the I64 branches set them.
      bool isset_x = false;
      bool isset_y = false;
      bool isset_z = false;
      bool isset_w = false;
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
            // A field with the right id but the wrong type is skipped, which keeps the old value
            // and leaves the flag false.
            if (field.Type == TType.I64) {
              X = iprot.ReadI64();
              isset_x = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              Y = iprot.ReadI64();
              isset_y = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64) {
              Z = iprot.ReadI64();
              isset_z = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64) {
              W = iprot.ReadI64();
              isset_w = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped, so extra fields in the data do not break reading.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // For example, data holding x, y and z but no w passes the loop and is then rejected here,
      // with X, Y and Z already overwritten on this object.
      if (!isset_x)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_y)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_z)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_w)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writing all four fields unconditionally, in order 1 to 4, means the output always passes
    /// Read's required checks.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RandomNumberState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "x";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(X);
      oprot.WriteFieldEnd();
      field.Name = "y";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Y);
      oprot.WriteFieldEnd();
      field.Name = "z";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Z);
      oprot.WriteFieldEnd();
      field.Name = "w";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(W);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RandomNumberState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(this.X, other.X)
        && System.Object.Equals(this.Y, other.Y)
        && System.Object.Equals(this.Z, other.Z)
        && System.Object.Equals(this.W, other.W);
    }

    /// <summary>
    /// long.GetHashCode folds each 64-bit value into an int. The folded values are combined with a
    /// multiply by 397 and an XOR, and unchecked lets that arithmetic wrap.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (this.X.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.Y.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.Z.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.W.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RandomNumberState(");
      __sb.Append(", X: ");
      __sb.Append(X);
      __sb.Append(", Y: ");
      __sb.Append(Y);
      __sb.Append(", Z: ");
      __sb.Append(Z);
      __sb.Append(", W: ");
      __sb.Append(W);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
