/*
 * Carries an optional list of TreasureType values and serializes it with Thrift as an I32 list
 * under field 1. When the list is null, Write emits a struct with no fields. When field 1 is
 * missing, Read leaves the list untouched and raises no error. Equals and GetHashCode work on the
 * list contents through TCollections.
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
  public class ShuffleTreasures_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// Null omits field 1, while an empty list writes a count of 0, so the two stay distinct on the
    /// wire.
    /// </summary>
    public List<TreasureType> TreasureList;

    public ShuffleTreasures_GameActionState() {
    }

    /// <summary>
    /// Leaves TreasureList null, unlike CreateEmpty in the required-field states of this namespace.
    /// </summary>
    public static ShuffleTreasures_GameActionState CreateEmpty() {
      ShuffleTreasures_GameActionState ret = new ShuffleTreasures_GameActionState();
      return ret;
    }

    public ShuffleTreasures_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ShuffleTreasures_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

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
            if (field.Type == TType.List) {
              {
                // A new list is built for each occurrence of field 1 and replaces any earlier one.
                TreasureList = new List<TreasureType>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  TreasureType _elem1;
                  // Raw ints are cast to TreasureType with no check against the named members.
                  _elem1 = (TreasureType)iprot.ReadI32();
                  TreasureList.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("ShuffleTreasures_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (TreasureList != null) {
        field.Name = "treasureList";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // Example: a two-element list is written as a header with type I32 and count 2, then the
          // two enum codes in list order.
          oprot.WriteListBegin(new TList(TType.I32, TreasureList.Count));
          foreach (TreasureType _iter2 in TreasureList)
          {
            oprot.WriteI32((int)_iter2);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ShuffleTreasures_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(TreasureList, other.TreasureList);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (TreasureList == null ? 0 : TCollections.GetHashCode(TreasureList));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("ShuffleTreasures_GameActionState(");
      __sb.Append(", TreasureList: ");
      __sb.Append(TreasureList);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
