/*
 * Carries two int lists, Winners and Losers, as Thrift struct fields 1 and 2, and moves them
 * through a Thrift protocol. Write sends both lists as i32 lists and then a stop field. Read
 * accepts the fields in any order, skips unknown fields and fields of the wrong type, and throws
 * INVALID_DATA unless both lists were present. CreateEmpty gives an instance with both lists set,
 * which Write needs because it reads their Count.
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
  public class WinLose_GameActionState : TAbstractBase, TBase
  {
    public List<int> Winners;
    public List<int> Losers;

    public WinLose_GameActionState() {
    }

    public WinLose_GameActionState(List<int> winners, List<int> losers) : this() {
      this.Winners = winners;
      this.Losers = losers;
    }

    /// <summary>
    /// Unlike the parameterless constructor, this leaves neither list null, so Write can run at
    /// once.
    /// </summary>
    public static WinLose_GameActionState CreateEmpty() {
      WinLose_GameActionState ret = new WinLose_GameActionState();
      ret.Winners = new List<int>();
      ret.Losers = new List<int>();
      return ret;
    }

    /// <summary>
    /// Clones through the Thrift Serializer utility; CopyMeasured also hands that utility its ref
    /// counter.
    /// </summary>
    public WinLose_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public WinLose_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // These flags track presence only, so an empty list still counts; for example, winners []
      // with losers [3] reads fine.
      bool isset_winners = false;
      bool isset_losers = false;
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
                // Each list field builds a new list, so a repeated field ID 1 replaces the earlier
                // winners rather than adding to them.
                Winners = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  Winners.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
              isset_winners = true;
            } else { 
              // A field 1 sent as any other wire type is skipped and leaves isset_winners false,
              // so the read then throws.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                Losers = new List<int>();
                TList _list2 = iprot.ReadListBegin();
                for( int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  Losers.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
              isset_losers = true;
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
      // These checks run only after the stop field and the struct end have been read.
      if (!isset_winners)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_losers)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("WinLose_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "winners";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // Needs Winners to be non-null; the list header carries the element type i32 and the
        // count.
        oprot.WriteListBegin(new TList(TType.I32, Winners.Count));
        foreach (int _iter3 in Winners)
        {
          oprot.WriteI32(_iter3);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "losers";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, Losers.Count));
        foreach (int _iter4 in Losers)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as WinLose_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(Winners, other.Winners)
        && TCollections.Equals(Losers, other.Losers);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starts at 0 and multiplies by 397 before each XOR, so the lists' order affects the hash;
        // a null list adds 0.
        hashcode = (hashcode * 397) ^ (Winners == null ? 0 : TCollections.GetHashCode(Winners));
        hashcode = (hashcode * 397) ^ (Losers == null ? 0 : TCollections.GetHashCode(Losers));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("WinLose_GameActionState(");
      __sb.Append(", Winners: ");
      __sb.Append(Winners);
      __sb.Append(", Losers: ");
      __sb.Append(Losers);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
