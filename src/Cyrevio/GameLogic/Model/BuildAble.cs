/*
 * Holds two required 32-bit turn counters and moves them through a Thrift protocol: Write emits
 * them as fields 1 and 2, and Read rebuilds them, rejecting input that lacks either one. Equals
 * and GetHashCode cover exactly these two values, so instances that compare equal also hash
 * equally. Copy and CopyMeasured hand the whole object to Serializer.Clone instead of copying
 * fields by hand.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class BuildAble : TAbstractBase, TBase
  {

    /// <summary>
    /// Serialized as field 1 with type I32; Read throws if it never arrives.
    /// </summary>
    public int TurnNumber;

    /// <summary>
    /// Serialized as field 2 with type I32; Read requires it just as strictly.
    /// </summary>
    public int StartPhaseTurnNumber;
    /// <summary>
    /// Leaves both counters at 0 until Read or an object initializer fills them.
    /// </summary>
    public BuildAble()
    {
    }

    public BuildAble(int turnNumber, int startPhaseTurnNumber) : this()
    {
      this.TurnNumber = turnNumber;
      this.StartPhaseTurnNumber = startPhaseTurnNumber;
    }

    public static BuildAble CreateEmpty() {
        return new BuildAble();
    }

    public BuildAble Copy() {
      return Serializer.Clone<BuildAble>(this);
    }

    /// <summary>
    /// Like Copy, but passes memoryConsumption by reference so Serializer.Clone can update the
    /// caller's running total.
    /// </summary>
    public BuildAble CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone<BuildAble>(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields until the Stop marker and matches them by ID rather than by position, so field
    /// order in the input does not matter. A known ID with the wrong type is skipped and does not
    /// count as set. Unknown IDs are skipped too, and a repeated ID overwrites the earlier value.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_turnNumber = false;
      bool isset_startPhaseTurnNumber = false;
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
              TurnNumber = iprot.ReadI32();
              isset_turnNumber = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              StartPhaseTurnNumber = iprot.ReadI32();
              isset_startPhaseTurnNumber = true;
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
      // Checked only after the struct end, so a missing field fails the whole read with
      // INVALID_DATA even though the other field was already assigned.
      if (!isset_turnNumber)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_startPhaseTurnNumber)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes both fields in ID order, then the Stop marker that ends Read's loop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("BuildAble");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused; Name, Type and ID are overwritten before each
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "turnNumber";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TurnNumber);
      oprot.WriteFieldEnd();
      field.Name = "startPhaseTurnNumber";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartPhaseTurnNumber);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      BuildAble other = that as BuildAble;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return ((object)this.TurnNumber).Equals(other.TurnNumber)
        && ((object)this.StartPhaseTurnNumber).Equals(other.StartPhaseTurnNumber);
    }

    /// <summary>
    /// Example: TurnNumber 1 and StartPhaseTurnNumber 2 give (0*397)^1 = 1, then (1*397)^2 = 399;
    /// unchecked lets large products wrap instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ TurnNumber.GetHashCode();
        hashcode = (hashcode * 397) ^ StartPhaseTurnNumber.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      // The first Append starts with a comma, so the output reads like "BuildAble(, TurnNumber: 1,
      // StartPhaseTurnNumber: 2)".
      StringBuilder __sb = new StringBuilder("BuildAble(");
      __sb.Append(", TurnNumber: ");
      __sb.Append(TurnNumber);
      __sb.Append(", StartPhaseTurnNumber: ");
      __sb.Append(StartPhaseTurnNumber);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
