/*
 * Holds a card skill as three optional values, each nullable so that absence can be told apart
 * from zero, and moves it to and from a Thrift protocol. Write emits only the values that are set,
 * under IDs 1 to 3, and Read assigns only the ones it finds and never throws for missing data.
 * Equals, GetHashCode and ToString all treat a null value as absent.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Utilities;
using Thrift.Collections;
using Thrift;


namespace Rivals.GameLogic.Model {
  [Serializable]
  public class RivalsCardSkillDefinition : TAbstractBase, TBase
  {
    public RivalsCardSkillID? SkillID;
    public RivalsCardSkillTargetResource? SkillTargetResource;
    public int? SkillAddValue;

    public RivalsCardSkillDefinition() {
    }

    /// <summary>
    /// All three values start null, so writing a fresh instance emits only the stop marker.
    /// </summary>
    public static RivalsCardSkillDefinition CreateEmpty() {
      var result = new RivalsCardSkillDefinition {
      };
      return result;
    }
    public RivalsCardSkillDefinition Copy() {
      return Serializer.Clone(this);
    }

    public RivalsCardSkillDefinition CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// A field that is absent from the stream leaves its current value untouched rather than
    /// resetting it to null. Reading into a reused instance can therefore keep older values. Wrong
    /// wire types and unknown IDs are skipped, and nothing here throws for data that is missing.
    /// </summary>
    public void Read (TProtocol iprot)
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
            if (field.Type == TType.I32) {
              SkillID = (RivalsCardSkillID)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              SkillTargetResource = (RivalsCardSkillTargetResource)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              SkillAddValue = iprot.ReadI32();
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

    /// <summary>
    /// Each null value is left out of the stream entirely. The cast to int unwraps the nullable and
    /// is reached only when a value exists.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsCardSkillDefinition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (SkillID != null) {
        field.Name = "skillID";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SkillID);
        oprot.WriteFieldEnd();
      }
      if (SkillTargetResource != null) {
        field.Name = "skillTargetResource";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SkillTargetResource);
        oprot.WriteFieldEnd();
      }
      if (SkillAddValue != null) {
        field.Name = "skillAddValue";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SkillAddValue);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsCardSkillDefinition;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // System.Object.Equals treats two nulls as equal and a null paired with a value as unequal,
      // so an unset value matches only another unset value.
      return System.Object.Equals(SkillID, other.SkillID) && System.Object.Equals(SkillTargetResource, other.SkillTargetResource) && System.Object.Equals(SkillAddValue, other.SkillAddValue);
    }

    public override int GetHashCode() {
      unchecked {
        int result = 0;
        // An absent value adds 0, the same as SkillAddValue set to 0. Such instances share a hash,
        // but Equals still tells them apart.
        result = (result * 397) ^ (!SkillID.HasValue ? 0 : SkillID.GetHashCode());
        result = (result * 397) ^ (!SkillTargetResource.HasValue ? 0 : SkillTargetResource.GetHashCode());
        result = (result * 397) ^ (!SkillAddValue.HasValue ? 0 : SkillAddValue.GetHashCode());
        return result;
      }
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RivalsCardSkillDefinition(");
      // __first keeps the separator off the first printed value. With only SkillAddValue set to 4,
      // the result is RivalsCardSkillDefinition(SkillAddValue: 4).
      bool __first = true;
      if (SkillID != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SkillID: ");
        __sb.Append(SkillID);
      }
      if (SkillTargetResource != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SkillTargetResource: ");
        __sb.Append(SkillTargetResource);
      }
      if (SkillAddValue != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SkillAddValue: ");
        __sb.Append(SkillAddValue);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
