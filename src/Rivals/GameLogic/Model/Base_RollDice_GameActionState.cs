using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
  /// <summary>
  /// game action state for root dice rolling
  /// </summary>
  #if (!SILVERLIGHT)
  [Serializable]
  #endif
  public class Base_RollDice_GameActionState : TAbstractBase, TBase
  {
    public List<int> DiceValues;

    public Base_RollDice_GameActionState() {
    }

    public Base_RollDice_GameActionState(List<int> diceValues) : this() {
      this.DiceValues = diceValues;
    }

    public static Base_RollDice_GameActionState CreateEmpty() {
      return new Base_RollDice_GameActionState()
      {
          DiceValues = new List<int>(),
      };
    }

    public Base_RollDice_GameActionState Copy() {
      return Serializer.Clone(this);
    }

    public Base_RollDice_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_diceValues = false;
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
            if (field.Type == TType.List) {
              {
                DiceValues = new List<int>();
                TList _list601 = iprot.ReadListBegin();
                for( int _i602 = 0; _i602 < _list601.Count; ++_i602)
                {
                  int _elem603 = 0;
                  _elem603 = iprot.ReadI32();
                  DiceValues.Add(_elem603);
                }
                iprot.ReadListEnd();
              }
              isset_diceValues = true;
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
      if (!isset_diceValues)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Base_RollDice_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "diceValues";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, DiceValues.Count));
        foreach (int _iter604 in DiceValues)
        {
          oprot.WriteI32(_iter604);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Base_RollDice_GameActionState;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return TCollections.Equals(DiceValues, other.DiceValues);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ TCollections.GetHashCode(DiceValues);
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("Base_RollDice_GameActionState(");
      __sb.Append(", DiceValues: ");
      __sb.Append(DiceValues);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
