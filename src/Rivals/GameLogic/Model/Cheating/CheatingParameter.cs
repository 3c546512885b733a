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
  #if (!SILVERLIGHT)
  [Serializable]
  #endif
  public class CheatingParameter : TAbstractBase, TBase
  {
    public GameStateValues GameStateValue;

    public List<int> Amount;

    public CheatingParameter() {
    }

    public CheatingParameter(GameStateValues gameStateValue, List<int> amount) : this() {
      this.GameStateValue = gameStateValue;
      this.Amount = amount;
    }

    public static CheatingParameter CreateEmpty() {
      return new CheatingParameter()
      {
          Amount = new List<int>(),
      };
    }

    public CheatingParameter Copy() {
      return Serializer.Clone(this);
    }

    public CheatingParameter CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_gameStateValue = false;
      bool isset_amount = false;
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
              GameStateValue = (GameStateValues)iprot.ReadI32();
              isset_gameStateValue = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                Amount = new List<int>();
                TList _list559 = iprot.ReadListBegin();
                for( int _i560 = 0; _i560 < _list559.Count; ++_i560)
                {
                  int _elem561 = 0;
                  _elem561 = iprot.ReadI32();
                  Amount.Add(_elem561);
                }
                iprot.ReadListEnd();
              }
              isset_amount = true;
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
      if (!isset_gameStateValue)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_amount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CheatingParameter");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "gameStateValue";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)GameStateValue);
      oprot.WriteFieldEnd();
      field.Name = "amount";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, Amount.Count));
        foreach (int _iter562 in Amount)
        {
          oprot.WriteI32(_iter562);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CheatingParameter;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return GameStateValue.Equals(other.GameStateValue)
        && TCollections.Equals(Amount, other.Amount);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ GameStateValue.GetHashCode();
        hash = (hash * 397) ^ TCollections.GetHashCode(Amount);
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("CheatingParameter(");
      __sb.Append(", GameStateValue: ");
      __sb.Append(GameStateValue);
      __sb.Append(", Amount: ");
      __sb.Append(Amount);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
