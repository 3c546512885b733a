/*
 * Three optional light settings kept as nullable doubles, where null means not set. Read assigns
 * only the fields that arrive with the Double type, Write emits only non-null ones, and equality
 * and hashing treat null as a distinct value. The three go over the wire as Thrift fields 1 to 3,
 * none of them required, so an empty struct is valid.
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
  public class SceneLightSetup : TAbstractBase, TBase {

    /// <summary>
    /// Null means unset, and an unset value is neither written nor shown by ToString.
    /// </summary>
    public double? Intensity;
    public double? Range;
    public double? SpotAngle;

    public SceneLightSetup() {
    }

    /// <summary>
    /// Read never resets fields first, so reading into a reused instance keeps the old value of any
    /// field absent from the data.
    /// </summary>
    public void Read (TProtocol iprot) {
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
            // A wrong-typed field 1 is skipped and Intensity keeps its current value.
            if (field.Type == TType.Double) {
              Intensity = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Double) {
              Range = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Double) {
              SpotAngle = iprot.ReadDouble();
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

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SceneLightSetup");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // For example, with only Range set to 5.0, the output holds just field 2 before the stop.
      if (Intensity != null) {
        field.Name = "intensity";
        field.Type = TType.Double;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Intensity.Value);
        oprot.WriteFieldEnd();
      }
      if (Range != null) {
        field.Name = "range";
        field.Type = TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Range.Value);
        oprot.WriteFieldEnd();
      }
      if (SpotAngle != null) {
        field.Name = "spotAngle";
        field.Type = TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(SpotAngle.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SceneLightSetup;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // object.Equals on nullables makes null equal to null and unequal to 0.0.
      return System.Object.Equals(this.Intensity, other.Intensity)
        && System.Object.Equals(this.Range, other.Range)
        && System.Object.Equals(this.SpotAngle, other.SpotAngle);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // A null field contributes 0, the same as a field of 0.0. That gives null and 0.0 equal
        // hashes, which is allowed because Equals still tells them apart.
        hashcode = (hashcode * 397) ^ (Intensity == null ? 0 : Intensity.GetHashCode());
        hashcode = (hashcode * 397) ^ (Range == null ? 0 : Range.GetHashCode());
        hashcode = (hashcode * 397) ^ (SpotAngle == null ? 0 : SpotAngle.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SceneLightSetup(");
      if (Intensity != null) {
        __sb.Append(", Intensity: ");
        __sb.Append(Intensity);
      }
      if (Range != null) {
        __sb.Append(", Range: ");
        __sb.Append(Range);
      }
      if (SpotAngle != null) {
        __sb.Append(", SpotAngle: ");
        __sb.Append(SpotAngle);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
