/*
 * Holds three optional lists, ints in ValueChipList and TileTypes values in LandTileList and
 * StartLandTileList, and serializes them with Thrift. No field is required. Write emits each list
 * only when it is non-null, and Read accepts any subset of the three without throwing. Tile values
 * travel as I32 codes and are cast back to TileTypes on read. Equals and GetHashCode handle each
 * list by content through TCollections.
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
  public class ShuffleFogField_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// Each of the three lists may be null. CreateEmpty leaves all of them null, unlike
    /// SelectPlayer_GameActionState.CreateEmpty, which pre-creates its list.
    /// </summary>
    public List<int> ValueChipList;
    public List<TileTypes> LandTileList;
    public List<TileTypes> StartLandTileList;

    public ShuffleFogField_GameActionState() {
    }

    public static ShuffleFogField_GameActionState CreateEmpty() {
      ShuffleFogField_GameActionState ret = new ShuffleFogField_GameActionState();
      return ret;
    }

    public ShuffleFogField_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ShuffleFogField_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Unlike the required-field states in this namespace, this Read has no isset flags and never
    /// throws for a missing field. Any list not on the wire keeps the value it had before Read.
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
            if (field.Type == TType.List) {
              {
                // A fresh list is allocated for each occurrence, so if field 1 appears twice the
                // later one wins.
                ValueChipList = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  ValueChipList.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                LandTileList = new List<TileTypes>();
                TList _list2 = iprot.ReadListBegin();
                for( int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  TileTypes _elem2;
                  // Casts the raw int straight to TileTypes, so an int with no named member still
                  // becomes a TileTypes value.
                  _elem2 = (TileTypes)iprot.ReadI32();
                  LandTileList.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              // A field 2 with a non-list wire type is skipped and leaves LandTileList as it was.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                StartLandTileList = new List<TileTypes>();
                TList _list3 = iprot.ReadListBegin();
                for( int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  TileTypes _elem3;
                  _elem3 = (TileTypes)iprot.ReadI32();
                  StartLandTileList.Add(_elem3);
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

    /// <summary>
    /// Example: with only LandTileList set to two tiles, the output is field 2 as an I32 list of
    /// count 2 followed by Stop. Fields 1 and 3 are absent, so a new instance reads them back as
    /// null.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ShuffleFogField_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // This null check is what keeps an absent list off the wire. An empty but non-null list is
      // still written with count 0, so null and empty stay distinguishable.
      if (ValueChipList != null) {
        field.Name = "valueChipList";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, ValueChipList.Count));
          foreach (int _iter4 in ValueChipList)
          {
            oprot.WriteI32(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (LandTileList != null) {
        field.Name = "landTileList";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, LandTileList.Count));
          foreach (TileTypes _iter5 in LandTileList)
          {
            // Each enum goes out as its int code, matching the cast in Read.
            oprot.WriteI32((int)_iter5);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StartLandTileList != null) {
        field.Name = "startLandTileList";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, StartLandTileList.Count));
          foreach (TileTypes _iter6 in StartLandTileList)
          {
            oprot.WriteI32((int)_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ShuffleFogField_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(ValueChipList, other.ValueChipList)
        && TCollections.Equals(LandTileList, other.LandTileList)
        && TCollections.Equals(StartLandTileList, other.StartLandTileList);
    }

    /// <summary>
    /// Folds the three list hashes in field order with multiply-by-397 and XOR, and a null list
    /// adds 0 at its step.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (ValueChipList == null ? 0 : TCollections.GetHashCode(ValueChipList));
        hashcode = (hashcode * 397) ^ (LandTileList == null ? 0 : TCollections.GetHashCode(LandTileList));
        hashcode = (hashcode * 397) ^ (StartLandTileList == null ? 0 : TCollections.GetHashCode(StartLandTileList));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("ShuffleFogField_GameActionState(");
      __sb.Append(", ValueChipList: ");
      __sb.Append(ValueChipList);
      __sb.Append(", LandTileList: ");
      __sb.Append(LandTileList);
      __sb.Append(", StartLandTileList: ");
      __sb.Append(StartLandTileList);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
