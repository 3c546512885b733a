using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model.Cheating
{
  /// <summary>
  /// Used to cheat
  /// </summary>
  #if (!SILVERLIGHT)
  [Serializable]
  #endif
  public class RivalsCheatingGameActionState : TAbstractBase, TBase
  {
    public CheatAction CheatAction;

    public List<CheatingParameter> ParameterList;

    public int TargetPlayerId;

    public RivalsCheatingGameActionState() {
    }

    public RivalsCheatingGameActionState(CheatAction cheatAction, List<CheatingParameter> parameterList, int TargetPlayerId) : this() {
      this.CheatAction = cheatAction;
      this.ParameterList = parameterList;
      this.TargetPlayerId = TargetPlayerId;
    }

    public static RivalsCheatingGameActionState CreateEmpty() {
      return new RivalsCheatingGameActionState()
      {
          ParameterList = new List<CheatingParameter>(),
      };
    }

    public RivalsCheatingGameActionState Copy() {
      return Serializer.Clone(this);
    }

    public RivalsCheatingGameActionState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_cheatAction = false;
      bool isset_parameterList = false;
      bool isset_TargetPlayerId = false;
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
              CheatAction = (CheatAction)iprot.ReadI32();
              isset_cheatAction = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                ParameterList = new List<CheatingParameter>();
                TList _list358 = iprot.ReadListBegin();
                for( int _i359 = 0; _i359 < _list358.Count; ++_i359)
                {
                  CheatingParameter _elem360 = new CheatingParameter();
                  _elem360.Read(iprot);
                  ParameterList.Add(_elem360);
                }
                iprot.ReadListEnd();
              }
              isset_parameterList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              TargetPlayerId = iprot.ReadI32();
              isset_TargetPlayerId = true;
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
      if (!isset_cheatAction)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_parameterList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_TargetPlayerId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsCheatingGameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "cheatAction";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CheatAction);
      oprot.WriteFieldEnd();
      field.Name = "parameterList";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ParameterList.Count));
        foreach (CheatingParameter _iter361 in ParameterList)
        {
          _iter361.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "TargetPlayerId";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetPlayerId);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsCheatingGameActionState;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return CheatAction.Equals(other.CheatAction)
        && TCollections.Equals(ParameterList, other.ParameterList)
        && TargetPlayerId.Equals(other.TargetPlayerId);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ CheatAction.GetHashCode();
        hash = (hash * 397) ^ TCollections.GetHashCode(ParameterList);
        hash = (hash * 397) ^ TargetPlayerId.GetHashCode();
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("RivalsCheatingGameActionState(");
      __sb.Append(", CheatAction: ");
      __sb.Append(CheatAction);
      __sb.Append(", ParameterList: ");
      __sb.Append(ParameterList);
      __sb.Append(", TargetPlayerId: ");
      __sb.Append(TargetPlayerId);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
