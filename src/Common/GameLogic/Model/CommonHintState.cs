using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Common.GameLogic.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class CommonHintState : TAbstractBase, TBase {

    public CommonHintId Id;
    public CommonActionId ActionId;
    public HintType HintType;
    public string Description;

    public CommonHintState() {
      this.HintType = Common.GameLogic.Model.HintType.ActionNotAvailable;
    }

    public CommonHintState(CommonHintId id, CommonActionId actionId, HintType hintType) : this() {
      this.Id = id;
      this.ActionId = actionId;
      this.HintType = hintType;
    }

    public static CommonHintState CreateCyrevioHint(Cyrevio.GameLogic.Model.CyrevioGameActionId actionId, Cyrevio.GameLogic.Model.CyrevioHintId hintId, HintType hintType)
    {
      return new CommonHintState(CommonHintId.AsCyrevioHint(hintId), CommonActionId.AsCyrevioId(actionId), hintType);
    }

    public static CommonHintState CreateRivalsHint(Rivals.GameLogic.Model.RivalsGameActionId actionId, Rivals.GameLogic.Model.RivalsHintId hintId, HintType hintType)
    {
      return new CommonHintState(CommonHintId.AsRivalsHint(hintId), CommonActionId.AsRivalsId(actionId), hintType);
    }

    public static CommonHintState CreateEmpty()
    {
      return new CommonHintState() { Id = CommonHintId.CreateEmpty(), ActionId = CommonActionId.CreateEmpty() };
    }

    public CommonHintState Copy()
    {
      return Serializer.Clone(this);
    }

    public CommonHintState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_actionId = false;
      bool isset_hintType = false;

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
              Id = new CommonHintId();
              Id.Read(iprot);
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              ActionId = new CommonActionId();
              ActionId.Read(iprot);
              isset_actionId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              this.HintType = (HintType)iprot.ReadI32();
              isset_hintType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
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
      if (!isset_id) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_actionId) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_hintType) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }

    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CommonHintState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Id.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "actionId";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ActionId.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "hintType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)this.HintType);
      oprot.WriteFieldEnd();
      if (Description != null) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CommonHintState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(Id, other.Id) && System.Object.Equals(ActionId, other.ActionId) && System.Object.Equals(this.HintType, other.HintType) && System.Object.Equals(Description, other.Description);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
        hashcode = (hashcode * 397) ^ ActionId.GetHashCode();
        hashcode = (hashcode * 397) ^ this.HintType.GetHashCode();
        hashcode = (hashcode * 397) ^ (Description == null ? 0 : Description.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("CommonHintState(");
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(", ActionId: ");
      __sb.Append(ActionId == null ? "<null>" : ActionId.ToString());
      __sb.Append(", HintType: ");
      __sb.Append(this.HintType);
      if (Description != null) {
        __sb.Append(", Description: ");
        __sb.Append(Description);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
