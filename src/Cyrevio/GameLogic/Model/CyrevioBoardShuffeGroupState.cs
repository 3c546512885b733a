/*
 * Maps each GamePieceType to a CyrevioBoardShuffleState and carries that map through a Thrift
 * protocol as a single required field. Keys travel as I32 enum values, and each value is written
 * and read by CyrevioBoardShuffleState's own methods. Equality and hashing cover the whole map
 * through TCollections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class CyrevioBoardShuffeGroupState : TAbstractBase, TBase
  {

    /// <summary>
    /// Field 1, required; holds one shuffle state per piece type key.
    /// </summary>
    public Dictionary<GamePieceType, CyrevioBoardShuffleState> GamePieces;
    public CyrevioBoardShuffeGroupState()
    {
    }

    /// <summary>
    /// Stores the given dictionary reference as it is.
    /// </summary>
    public CyrevioBoardShuffeGroupState(Dictionary<GamePieceType, CyrevioBoardShuffleState> gamePieces) : this()
    {
      this.GamePieces = gamePieces;
    }

    /// <summary>
    /// An empty but non-null map, so Write produces a zero-count map instead of dereferencing null.
    /// </summary>
    public static CyrevioBoardShuffeGroupState CreateEmpty() {
        return new CyrevioBoardShuffeGroupState()
        {
            GamePieces = new Dictionary<GamePieceType, CyrevioBoardShuffleState>(),
        };
    }

    public CyrevioBoardShuffeGroupState Copy() {
      return Serializer.Clone<CyrevioBoardShuffeGroupState>(this);
    }

    public CyrevioBoardShuffeGroupState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone<CyrevioBoardShuffeGroupState>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_gamePieces = false;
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
                // A fresh dictionary is made for each read, so entries from before the read or
                // from an earlier field 1 are dropped.
                GamePieces = new Dictionary<GamePieceType, CyrevioBoardShuffleState>();
                TMap _map4 = iprot.ReadMapBegin();
                for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
                {
                  // The key comes first, then the value struct, in the same order Write emits each
                  // entry.
                  GamePieceType _key6 = (GamePieceType)iprot.ReadI32();
                  CyrevioBoardShuffleState _val7 = new CyrevioBoardShuffleState();
                  _val7.Read(iprot);
                  // Indexer assignment means a key repeated in the input replaces the earlier
                  // value instead of throwing as Add would.
                  GamePieces[_key6] = _val7;
                }
                iprot.ReadMapEnd();
              }
              isset_gamePieces = true;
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
      // A field 1 with a non-map type was skipped above, so the flag stays false and this throws
      // as well.
      if (!isset_gamePieces)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioBoardShuffeGroupState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "gamePieces";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The count in the header must equal the number of entries written below, since Read loops
        // exactly that many times.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, GamePieces.Count));
        // Entries follow dictionary enumeration order, and each value is looked up again by its
        // key for writing.
        foreach (GamePieceType _iter8 in GamePieces.Keys)
        {
          oprot.WriteI32((int)_iter8);
          GamePieces[_iter8].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      CyrevioBoardShuffeGroupState other = that as CyrevioBoardShuffeGroupState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Equality is entry by entry through TCollections, not by reference to the same dictionary.
      return TCollections.Equals(this.GamePieces, other.GamePieces);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(GamePieces);
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("CyrevioBoardShuffeGroupState(");
      __sb.Append(", GamePieces: ");
      // Appends the dictionary's own ToString, not its entries.
      __sb.Append(GamePieces);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
