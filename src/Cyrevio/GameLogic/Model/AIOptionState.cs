/*
 * Carries one optional AI option flag and its Thrift encoding. Read fills the flag from field 1
 * when that field arrives as a bool. Write emits field 1 only when the flag is set, so an unset
 * flag round-trips as absent. Copy and CopyMeasured duplicate the object through the Thrift
 * serializer's Clone.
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
  public class AIOptionState : TAbstractBase, TBase
  {
    /// <summary>
    /// Null means unset, which Write leaves out instead of sending false.
    /// </summary>
    public bool? DoubleFogAttraction;

    public AIOptionState() {
    }

    public static AIOptionState CreateEmpty() {
      AIOptionState ret = new AIOptionState();
      return ret;
    }

    public AIOptionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// Same clone as Copy, but it also passes memoryConsumption to the serializer by reference.
    /// </summary>
    public AIOptionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // A Stop field ends the struct; fields are read until then in whatever order they arrive.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Bool) {
              DoubleFogAttraction = iprot.ReadBool();
            } else { 
              // A field 1 of another type is skipped, leaving the flag unchanged instead of
              // failing.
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

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AIOptionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (DoubleFogAttraction != null) {
        field.Name = "doubleFogAttraction";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DoubleFogAttraction.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as AIOptionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(DoubleFogAttraction, other.DoubleFogAttraction);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // With one field the hash is just the flag's hash, or 0 when unset.
        hashcode = (hashcode * 397) ^ (DoubleFogAttraction == null ? 0 : DoubleFogAttraction.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("AIOptionState(");
      __sb.Append(", DoubleFogAttraction: ");
      __sb.Append(DoubleFogAttraction);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
