/*
 * Wraps one ProgressCardStacks value as a required Thrift struct field with ID 1. Write hands the
 * nested encoding to Stacks.Write. Read builds a fresh ProgressCardStacks, calls its Read, and
 * throws INVALID_DATA if the field never arrived. Equals and GetHashCode defer to Stacks.Equals
 * and Stacks.GetHashCode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class Shuffle_ProgressCards_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// Required on the wire. CreateEmpty fills it through ProgressCardStacks.CreateEmpty, while the
    /// parameterless constructor leaves it null.
    /// </summary>
    public ProgressCardStacks Stacks;

    public Shuffle_ProgressCards_GameActionState() {
    }

    public Shuffle_ProgressCards_GameActionState(ProgressCardStacks stacks) : this() {
      this.Stacks = stacks;
    }

    public static Shuffle_ProgressCards_GameActionState CreateEmpty() {
      Shuffle_ProgressCards_GameActionState ret = new Shuffle_ProgressCards_GameActionState();
      ret.Stacks = ProgressCardStacks.CreateEmpty();
      return ret;
    }

    public Shuffle_ProgressCards_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public Shuffle_ProgressCards_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_stacks = false;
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
            if (field.Type == TType.Struct) {
              // The nested struct consumes its own fields up to its own Stop marker before this
              // loop moves on to the outer fields.
              Stacks = new ProgressCardStacks();
              Stacks.Read(iprot);
              isset_stacks = true;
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
      // A struct that lacks field 1, or carries it with a non-struct type, ends here with
      // INVALID_DATA.
      if (!isset_stacks)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Shuffle_ProgressCards_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "stacks";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The nested fields are written between this field's begin and end markers, mirroring the
      // nested Read above.
      Stacks.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Shuffle_ProgressCards_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Object.Equals returns true when both are null, false when only one is, and otherwise calls
      // Stacks.Equals.
      return System.Object.Equals(Stacks, other.Stacks);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (Stacks == null ? 0 : Stacks.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("Shuffle_ProgressCards_GameActionState(");
      __sb.Append(", Stacks: ");
      __sb.Append(Stacks);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
