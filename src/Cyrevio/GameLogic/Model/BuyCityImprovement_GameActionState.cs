/*
 * Carries a CityImprovementType together with an integer extension level and converts both to and
 * from a Thrift protocol as required I32 fields. Read and Write agree on IDs 1 and 2 and send the
 * enum as its underlying int, so a value round-trips unchanged. Equality and hashing use both
 * fields, and Copy and CopyMeasured delegate to Serializer.Clone.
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
  public class BuyCityImprovement_GameActionState : TAbstractBase, TBase
  {

    /// <summary>
    /// Sent on the wire as its int value in field 1.
    /// </summary>
    public CityImprovementType Type;

    /// <summary>
    /// Field 2; a plain int, and this class enforces no range on it.
    /// </summary>
    public int CurrentExtensionLevel;
    public BuyCityImprovement_GameActionState()
    {
    }

    /// <summary>
    /// Assigns both fields directly, without any checks.
    /// </summary>
    public BuyCityImprovement_GameActionState(CityImprovementType type, int currentExtensionLevel) : this()
    {
      this.Type = type;
      this.CurrentExtensionLevel = currentExtensionLevel;
    }

    public static BuyCityImprovement_GameActionState CreateEmpty() {
        return new BuyCityImprovement_GameActionState();
    }

    public BuyCityImprovement_GameActionState Copy() {
      return Serializer.Clone<BuyCityImprovement_GameActionState>(this);
    }

    public BuyCityImprovement_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone<BuyCityImprovement_GameActionState>(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields until Stop and dispatches on ID. Fields with the wrong type or an unknown ID
    /// are skipped, and both required flags are checked afterwards.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_type = false;
      bool isset_currentExtensionLevel = false;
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
              // The cast accepts any int, so a number that names no CityImprovementType member
              // still loads and keeps its raw value.
              Type = (CityImprovementType)iprot.ReadI32();
              isset_type = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              CurrentExtensionLevel = iprot.ReadI32();
              isset_currentExtensionLevel = true;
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
      // INVALID_DATA is thrown if a field is absent or arrived only with a non-I32 type.
      if (!isset_type)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_currentExtensionLevel)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("BuyCityImprovement_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Cast back to int, mirroring the cast in Read.
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
      field.Name = "currentExtensionLevel";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(CurrentExtensionLevel);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      BuyCityImprovement_GameActionState other = that as BuyCityImprovement_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Boxing both sides and calling Equals compares values, not references.
      return ((object)this.Type).Equals(other.Type)
        && ((object)this.CurrentExtensionLevel).Equals(other.CurrentExtensionLevel);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // The enum's hash comes from its underlying value and is mixed in with the same 397
        // multiply-and-xor step.
        hashcode = (hashcode * 397) ^ Type.GetHashCode();
        hashcode = (hashcode * 397) ^ CurrentExtensionLevel.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      // Output begins "BuyCityImprovement_GameActionState(, Type: " and shows the enum's member
      // name where one exists, otherwise its number.
      StringBuilder __sb = new StringBuilder("BuyCityImprovement_GameActionState(");
      __sb.Append(", Type: ");
      __sb.Append(Type);
      __sb.Append(", CurrentExtensionLevel: ");
      __sb.Append(CurrentExtensionLevel);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
