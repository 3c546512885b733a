/*
 * Carries the dice values produced by a roll-dice action and maps them onto a Thrift struct with a
 * single list field. Read rebuilds the list element by element from the protocol's length header,
 * and throws if a list field 1 never appears. Write emits the count followed by each value as a
 * 32-bit integer. Equality and hashing go through Thrift's collection helpers rather than the
 * list's own methods.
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
  public class Base_RollDice_GameActionState : TAbstractBase, TBase
  {
    
    public List<int> DiceValues;

    public Base_RollDice_GameActionState() {
    }

    /// <summary>
    /// Keeps the caller's list instance, so later changes to that list show through this object.
    /// </summary>
    public Base_RollDice_GameActionState(List<int> diceValues) : this() {
      this.DiceValues = diceValues;
    }

    public static Base_RollDice_GameActionState CreateEmpty() {
      var instance = new Base_RollDice_GameActionState();
      // Uses an empty list rather than null, so Write can read Count and emits a list header with
      // 0 elements.
      instance.DiceValues = new List<int>();
      return instance;
    }
    
    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    public Base_RollDice_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    /// <summary>
    /// Creates a deep copy of this instance while measuring the memory consumption.
    /// </summary>
    public Base_RollDice_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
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
                // A new list is created each time field 1 occurs, so a repeated field replaces the
                // earlier values instead of appending to them.
                DiceValues = new List<int>();
                TList _list0 = iprot.ReadListBegin();
                // Reads exactly the count given in the header: a header of 2 followed by 3 and 5
                // yields [3, 5].
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  DiceValues.Add(_elem2);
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
        // The header carries the element type and the count. The reader loops on that count, so it
        // must match the number of values written next.
        oprot.WriteListBegin(new TList(TType.I32, DiceValues.Count));
        foreach (int _iter3 in DiceValues)
        {
          oprot.WriteI32(_iter3);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that)
    {
      var other = that as Base_RollDice_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // List<int>.Equals would only compare references, so the list comparison goes through
      // TCollections.Equals instead.
      return TCollections.Equals(DiceValues, other.DiceValues);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = hashcode * 397 ^ TCollections.GetHashCode(DiceValues);
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Base_RollDice_GameActionState(");
      __sb.Append(", DiceValues: ");
      // StringBuilder.Append(object) calls List<int>.ToString, which gives the type name rather
      // than the values. A null list appends nothing.
      __sb.Append(DiceValues);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
