/*
 * Identifies a hint with either a Cyrevio hint id or a Rivals hint id, and reads and writes it as
 * a Thrift struct with optional fields 1 and 2. The factories set exactly one field, but reading
 * can set both, one or neither. Equality, hashing and ToString all treat an unset field as absent.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Utilities;

namespace Common.GameLogic.Model
{
  [Serializable]
  public class CommonHintId : TAbstractBase, TBase {

    /// <summary>
    /// Null means the hint is not a Cyrevio hint. Only a set value is written, as field 1.
    /// </summary>
    public Cyrevio.GameLogic.Model.CyrevioHintId? CyrevioId;
    public Rivals.GameLogic.Model.RivalsHintId? RivalsId;

    public static CommonHintId AsCyrevioHint(Cyrevio.GameLogic.Model.CyrevioHintId hintId)
    {
      var commonHintId = CreateEmpty();
      commonHintId.CyrevioId = hintId;
      return commonHintId;
    }

    public static CommonHintId AsRivalsHint(Rivals.GameLogic.Model.RivalsHintId hintId)
    {
      var commonHintId = CreateEmpty();
      commonHintId.RivalsId = hintId;
      return commonHintId;
    }

    /// <summary>
    /// Both ids are null, so Write emits only the stop marker.
    /// </summary>
    public static CommonHintId CreateEmpty()
    {
      var commonHintId = new CommonHintId();
      return commonHintId;
    }

    public CommonHintId Copy()
    {
      return Serializer.Clone(this);
    }

    public CommonHintId CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Neither field is required: a struct with only the stop marker reads fine and leaves both ids
    /// null. A field with an unknown ID or an unexpected type is skipped, not rejected.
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
                      // The raw int is cast without checking it against the enum's defined values.
                      CyrevioId = (Cyrevio.GameLogic.Model.CyrevioHintId)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
                      RivalsId = (Rivals.GameLogic.Model.RivalsHintId)iprot.ReadI32();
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
      TStruct struc = new TStruct("CommonHintId");
      oprot.WriteStructBegin(struc);

      TField field = new TField();
          // Writing the same TField object again is fine because each field's name, type and ID
          // are set before it is written.
          if (CyrevioId != null)
      { 
        field.Name = "cyrevioId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)CyrevioId);
        oprot.WriteFieldEnd();
      }
          if (RivalsId != null)
      { 
        field.Name = "rivalsId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)RivalsId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CommonHintId;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Nullable Equals treats two nulls as equal, so two empty ids are equal.
      return System.Object.Equals(CyrevioId, other.CyrevioId) && System.Object.Equals(RivalsId, other.RivalsId);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // An unset id adds 0, so two empty ids both hash to 0. With only CyrevioId set, the result
        // is 397 times its hash.
        hashcode = (hashcode * 397) ^ (!CyrevioId.HasValue ? 0 : (CyrevioId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!RivalsId.HasValue ? 0 : (RivalsId.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("CommonHintId(");
      bool __first = true;
      if (CyrevioId != null)
      { 
        // Adds the comma only before the second field, e.g. "CommonHintId(CyrevioId: X, RivalsId:
        // Y)". An empty id prints "CommonHintId()".
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CyrevioId: ");
        __sb.Append(CyrevioId);
      }
      if (RivalsId != null)
      { 
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RivalsId: ");
        __sb.Append(RivalsId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
