/*
 * Records tile types assigned to hex grid positions in a Dictionary and serializes it with Thrift
 * as a required map from struct keys to I32 values. Read rebuilds each HexGridPosition key through
 * its own Read and casts each value to TileTypes. It throws INVALID_DATA if the map is absent or
 * mistyped. Write always emits the map, writing one key struct and then its value for each entry.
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
  public class ShuffledIslands_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// Dictionary lookups rely on HexGridPosition's Equals and GetHashCode, because keys are
    /// separate instances read from the wire.
    /// </summary>
    public Dictionary<HexGridPosition, TileTypes> ChangedTiles;

    public ShuffledIslands_GameActionState() {
    }

    /// <summary>
    /// Keeps the caller's dictionary reference rather than building a new one.
    /// </summary>
    public ShuffledIslands_GameActionState(Dictionary<HexGridPosition, TileTypes> changedTiles) : this() {
      this.ChangedTiles = changedTiles;
    }

    public static ShuffledIslands_GameActionState CreateEmpty() {
      ShuffledIslands_GameActionState ret = new ShuffledIslands_GameActionState();
      ret.ChangedTiles = new Dictionary<HexGridPosition, TileTypes>();
      return ret;
    }

    public ShuffledIslands_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ShuffledIslands_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_changedTiles = false;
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
            if (field.Type == TType.Map) {
              {
                // Starts from a new empty dictionary, so any earlier entries are dropped.
                ChangedTiles = new Dictionary<HexGridPosition, TileTypes>();
                TMap _map1 = iprot.ReadMapBegin();
                for( int _i1 = 0; _i1 < _map1.Count; ++_i1)
                {
                  HexGridPosition _key1;
                  TileTypes _val1;
                  _key1 = new HexGridPosition();
                  _key1.Read(iprot);
                  _val1 = (TileTypes)iprot.ReadI32();
                  // The indexer overwrites rather than throws, so a duplicate key on the wire
                  // keeps the last value. Example: two entries for the same position with values 1
                  // and then 3 leave 3.
                  ChangedTiles[_key1] = _val1;
                }
                iprot.ReadMapEnd();
              }
              isset_changedTiles = true;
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
      if (!isset_changedTiles)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ShuffledIslands_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "changedTiles";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The map header announces struct keys, I32 values and the entry count that Read loops
        // over.
        oprot.WriteMapBegin(new TMap(TType.Struct, TType.I32, ChangedTiles.Count));
        // Entries go out in the dictionary's enumeration order, and Read does not depend on that
        // order.
        foreach (HexGridPosition _iter2 in ChangedTiles.Keys)
        {
          _iter2.Write(oprot);
          // Looks up each value by its key inside the key loop and writes the enum as its int
          // code.
          oprot.WriteI32((int)ChangedTiles[_iter2]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ShuffledIslands_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(ChangedTiles, other.ChangedTiles);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (ChangedTiles == null ? 0 : TCollections.GetHashCode(ChangedTiles));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("ShuffledIslands_GameActionState(");
      __sb.Append(", ChangedTiles: ");
      __sb.Append(ChangedTiles);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
