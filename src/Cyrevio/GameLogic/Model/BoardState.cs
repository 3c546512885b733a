/*
 * Holds a board's pieces, islands and shuffle groups, plus optional pools and position-keyed piece
 * maps, and moves them to and from a Thrift protocol. Write emits fields 1 to 25 in ID order. It
 * always includes the three required lists and adds an optional member only when it is non-null or
 * has a value. Read accepts fields in any order, skips unknown IDs and type mismatches, and throws
 * once the struct ends if a required list never arrived. Equals, GetHashCode and ToString walk the
 * same members in the same order and treat a null optional member as its own state, while Copy and
 * CopyMeasured hand the instance to Serializer.Clone.
 */
namespace Cyrevio.GameLogic.Model {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;

  /// <summary>
  /// Every public field is mutable and exposed directly, so code holding the same instance shares
  /// its collections and sees each other's changes.
  /// </summary>
  [Serializable]
  public class BoardState : TAbstractBase, TBase {
    /// <summary>
    /// Wire field 1, required: Read throws INVALID_DATA if it is absent, and Write reads its Count
    /// without a null check, so it must be set before Write runs.
    /// </summary>
    public List<PositionedGamePiece> GamePieces;
    /// <summary>
    /// Wire field 2, required under the same rules as GamePieces.
    /// </summary>
    public List<CyrevioIslandState> Islands;
    /// <summary>
    /// Wire field 3, required under the same rules as GamePieces.
    /// </summary>
    public List<CyrevioBoardShuffeGroupState> ShuffleGroups;
    /// <summary>
    /// Wire field 4, optional map of I32 to I32. Null is written as nothing, while an empty
    /// dictionary is written as a zero-entry map, so the two stay distinct across a round trip into
    /// a fresh instance.
    /// </summary>
    public Dictionary<int, int> AdditionalValueChips;
    /// <summary>
    /// Wire field 5, optional. TileTypes keys travel as their I32 values and are cast back on Read
    /// without range checks, so an unknown number is stored as an unnamed enum value rather than
    /// rejected.
    /// </summary>
    public Dictionary<TileTypes, int> AdditionalLandTiles;
    /// <summary>
    /// Wire field 6, optional list of I32 values; order and duplicates are preserved across Write
    /// and Read.
    /// </summary>
    public List<int> RandomValueChipList;
    /// <summary>
    /// Wire field 7, optional list of TileTypes sent as I32; being a list, it keeps duplicates and
    /// order.
    /// </summary>
    public List<TileTypes> RandomLandTileList;
    /// <summary>
    /// Wire field 8, optional; only null omits it, so a value of zero is still written and stays
    /// distinct from no value.
    /// </summary>
    public int? VictoryPointPerIsland;
    /// <summary>
    /// Wire field 9, optional map from TreasureType, sent as I32, to an I32 value.
    /// </summary>
    public Dictionary<TreasureType, int> Treasures;
    /// <summary>
    /// Wire field 10, optional list of TreasureType values sent as I32.
    /// </summary>
    public List<TreasureType> RandomTreasureList;
    /// <summary>
    /// Wire field 11, optional, encoded like AdditionalLandTiles.
    /// </summary>
    public Dictionary<TileTypes, int> StartIslandTiles;
    /// <summary>
    /// Wire field 12, optional, encoded like RandomLandTileList.
    /// </summary>
    public List<TileTypes> RandomStartTileList;
    /// <summary>
    /// Wire field 13, optional map whose keys and values are both structs; each entry goes out as
    /// key then value, and Read consumes them in that same order.
    /// </summary>
    public Dictionary<FacePosition, PositionedGamePiece> GamePiecesTiles;
    /// <summary>
    /// Wire field 14, optional, encoded like GamePiecesTiles.
    /// </summary>
    public Dictionary<FacePosition, PositionedGamePiece> GamePiecesValueChip;
    /// <summary>
    /// Wire field 15, optional, keyed by EdgePosition instead of FacePosition but otherwise encoded
    /// like GamePiecesTiles.
    /// </summary>
    public Dictionary<EdgePosition, PositionedGamePiece> GamePiecesHarbors;
    /// <summary>
    /// Wire fields 16, 17, 18, 23 and 24 share this shape: optional maps from HexGridPosition
    /// structs to PositionedGamePiece structs. Because Read creates a new key object per entry,
    /// lookups depend on HexGridPosition's own Equals and GetHashCode rather than object identity.
    /// </summary>
    public Dictionary<HexGridPosition, PositionedGamePiece> GamePiecesBuildings;
    public Dictionary<HexGridPosition, PositionedGamePiece> GamePiecesPath;
    public Dictionary<HexGridPosition, PositionedGamePiece> GamePiecesUnits;
    /// <summary>
    /// Wire fields 19 to 22 are single optional structs; null omits the field, and Read replaces
    /// the reference only when the field arrives with struct type.
    /// </summary>
    public PositionedGamePiece GamePiecesRobber;
    public PositionedGamePiece GamePiecesPirat;
    public PositionedGamePiece GamePiecesMerchant;
    public PositionedGamePiece GamePiecesBarbarIndicator;
    public Dictionary<HexGridPosition, PositionedGamePiece> GamePiecesTreasures;
    public Dictionary<HexGridPosition, PositionedGamePiece> GamePiecesWall;
    /// <summary>
    /// Wire field 25, optional list of HexGridPosition structs; unlike the position maps it can
    /// hold the same position more than once.
    /// </summary>
    public List<HexGridPosition> RevealedFogTiles;

    /// <summary>
    /// Leaves every member null, including the three required lists, so Write on such an instance
    /// fails until they are assigned; Read fills them from a stream instead.
    /// </summary>
    public BoardState() {
    }

    /// <summary>
    /// Stores the caller's list references as they are, so later changes made through those lists
    /// show up in this state; every optional member stays null.
    /// </summary>
    public BoardState(List<PositionedGamePiece> gamePieces, List<CyrevioIslandState> islands, List<CyrevioBoardShuffeGroupState> shuffleGroups) : this() {
      this.GamePieces = gamePieces;
      this.Islands = islands;
      this.ShuffleGroups = shuffleGroups;
    }

    /// <summary>
    /// Produces a state that meets Write's precondition: the three required lists are empty but
    /// non-null and every optional member is null, so Write emits three zero-length lists and
    /// nothing else.
    /// </summary>
    public static BoardState CreateEmpty() {
      return new BoardState() {
        GamePieces = new List<PositionedGamePiece>(),
        Islands = new List<CyrevioIslandState>(),
        ShuffleGroups = new List<CyrevioBoardShuffeGroupState>()
      };
    }
    /// <summary>
    /// Delegates entirely to Serializer.Clone with this instance and returns its result unchanged.
    /// </summary>
    public BoardState Copy() {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// Same as Copy, but passes memoryConsumption by reference to the Serializer.Clone overload
    /// that takes it, so whatever that overload stores there lands in the caller's variable.
    /// </summary>
    public BoardState CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads one struct from iprot. Each member whose field appears is replaced with a new
    /// collection or struct, while members whose field is absent keep their current value, so
    /// reading into a reused instance can retain old optional data. Field order in the stream does
    /// not matter, and if a field appears twice the second read replaces the first.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // These flags track only the three required fields and are checked after the whole struct is
      // consumed, so a missing field is reported only after the reader has moved past the struct
      // end.
      bool isset_gamePieces = false;
      bool isset_islands = false;
      bool isset_shuffleGroups = false;
      iprot.ReadStructBegin();
      // Each iteration handles exactly one field header and closes it with ReadFieldEnd, keeping
      // the protocol's begin/end calls paired until the Stop marker breaks the loop.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Dispatch uses only the numeric field ID, and names on the wire are never consulted, so
        // renaming a member keeps streams readable while changing an ID does not.
        switch (field.ID)
        {
          case 1:
            // A field with the right ID but an unexpected type is skipped rather than rejected;
            // for field 1 that also leaves isset_gamePieces false, so the final check throws.
            if (field.Type == TType.List) {
              {
                // A new list is created on every occurrence, so elements from a previous value are
                // discarded rather than appended to.
                GamePieces = new List<PositionedGamePiece>();
                TList _list9 = iprot.ReadListBegin();
                // The element count comes from the list header; a header of 3, for example, makes
                // this loop read three PositionedGamePiece structs in stream order.
                for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
                {
                  PositionedGamePiece _elem11 = new PositionedGamePiece();
                  _elem11 = new PositionedGamePiece();
                  _elem11.Read(iprot);
                  GamePieces.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
              // The flag is set only after the whole list has been read, so a failure part-way
              // through an element leaves it false.
              isset_gamePieces = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Same pattern as field 1: a fresh list filled in stream order, then the required flag
            // for islands.
            if (field.Type == TType.List) {
              {
                Islands = new List<CyrevioIslandState>();
                TList _list12 = iprot.ReadListBegin();
                for( int _i13 = 0; _i13 < _list12.Count; ++_i13)
                {
                  CyrevioIslandState _elem14 = new CyrevioIslandState();
                  _elem14 = new CyrevioIslandState();
                  _elem14.Read(iprot);
                  Islands.Add(_elem14);
                }
                iprot.ReadListEnd();
              }
              isset_islands = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Same pattern again for the third required list; any other wire type here means the
          // field counts as missing.
          case 3:
            if (field.Type == TType.List) {
              {
                ShuffleGroups = new List<CyrevioBoardShuffeGroupState>();
                TList _list15 = iprot.ReadListBegin();
                for( int _i16 = 0; _i16 < _list15.Count; ++_i16)
                {
                  CyrevioBoardShuffeGroupState _elem17 = new CyrevioBoardShuffeGroupState();
                  _elem17 = new CyrevioBoardShuffeGroupState();
                  _elem17.Read(iprot);
                  ShuffleGroups.Add(_elem17);
                }
                iprot.ReadListEnd();
              }
              isset_shuffleGroups = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Optional fields 4 onward set no flag, so their absence is never an error.
          case 4:
            if (field.Type == TType.Map) {
              {
                // The map is rebuilt from scratch, and entries use indexer assignment, so a
                // repeated key keeps the later value. Entries (7,1) then (7,2) leave 7 mapped to 2
                // and a Count of 1, although the header said 2.
                AdditionalValueChips = new Dictionary<int, int>();
                TMap _map18 = iprot.ReadMapBegin();
                for( int _i19 = 0; _i19 < _map18.Count; ++_i19)
                {
                  int _key20;
                  int _val21;
                  // The key is read before the value, matching the order Write uses for each entry
                  // of this map.
                  _key20 = iprot.ReadI32();
                  _val21 = iprot.ReadI32();
                  AdditionalValueChips[_key20] = _val21;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Map) {
              {
                AdditionalLandTiles = new Dictionary<TileTypes, int>();
                TMap _map22 = iprot.ReadMapBegin();
                for( int _i23 = 0; _i23 < _map22.Count; ++_i23)
                {
                  TileTypes _key24;
                  int _val25;
                  // The I32 is cast straight to TileTypes; C# enum casts do not validate, so any
                  // number read is stored as-is.
                  _key24 = (TileTypes)iprot.ReadI32();
                  _val25 = iprot.ReadI32();
                  AdditionalLandTiles[_key24] = _val25;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                // Elements are appended in stream order and duplicates are kept, so the list
                // round-trips exactly.
                RandomValueChipList = new List<int>();
                TList _list26 = iprot.ReadListBegin();
                for( int _i27 = 0; _i27 < _list26.Count; ++_i27)
                {
                  int _elem28 = 0;
                  _elem28 = iprot.ReadI32();
                  RandomValueChipList.Add(_elem28);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                // Each element is read as I32 and cast to TileTypes, mirroring the int cast in
                // Write.
                RandomLandTileList = new List<TileTypes>();
                TList _list29 = iprot.ReadListBegin();
                for( int _i30 = 0; _i30 < _list29.Count; ++_i30)
                {
                  TileTypes _elem31 = (TileTypes)0;
                  _elem31 = (TileTypes)iprot.ReadI32();
                  RandomLandTileList.Add(_elem31);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              // Assigning the int gives the nullable member a value; a stream without field 8
              // leaves whatever the instance already held, including null.
              VictoryPointPerIsland = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                // Same map decoding as AdditionalLandTiles, with TreasureType keys cast from I32
                // without validation.
                Treasures = new Dictionary<TreasureType, int>();
                TMap _map32 = iprot.ReadMapBegin();
                for( int _i33 = 0; _i33 < _map32.Count; ++_i33)
                {
                  TreasureType _key34;
                  int _val35;
                  _key34 = (TreasureType)iprot.ReadI32();
                  _val35 = iprot.ReadI32();
                  Treasures[_key34] = _val35;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.List) {
              {
                // Decoded like RandomLandTileList, but into TreasureType values.
                RandomTreasureList = new List<TreasureType>();
                TList _list36 = iprot.ReadListBegin();
                for( int _i37 = 0; _i37 < _list36.Count; ++_i37)
                {
                  TreasureType _elem38 = (TreasureType)0;
                  _elem38 = (TreasureType)iprot.ReadI32();
                  RandomTreasureList.Add(_elem38);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Map) {
              {
                // Same key and value decoding as field 5, stored in a separate dictionary.
                StartIslandTiles = new Dictionary<TileTypes, int>();
                TMap _map39 = iprot.ReadMapBegin();
                for( int _i40 = 0; _i40 < _map39.Count; ++_i40)
                {
                  TileTypes _key41;
                  int _val42;
                  _key41 = (TileTypes)iprot.ReadI32();
                  _val42 = iprot.ReadI32();
                  StartIslandTiles[_key41] = _val42;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.List) {
              {
                // Same element decoding as field 7, stored in a separate list.
                RandomStartTileList = new List<TileTypes>();
                TList _list43 = iprot.ReadListBegin();
                for( int _i44 = 0; _i44 < _list43.Count; ++_i44)
                {
                  TileTypes _elem45 = (TileTypes)0;
                  _elem45 = (TileTypes)iprot.ReadI32();
                  RandomStartTileList.Add(_elem45);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Map) {
              {
                // Struct-keyed map: a new key and a new value object are created per entry and
                // each reads itself from the stream, key first, so the byte order must match Write
                // exactly.
                GamePiecesTiles = new Dictionary<FacePosition, PositionedGamePiece>();
                TMap _map46 = iprot.ReadMapBegin();
                for( int _i47 = 0; _i47 < _map46.Count; ++_i47)
                {
                  FacePosition _key48;
                  PositionedGamePiece _val49;
                  _key48 = new FacePosition();
                  _key48.Read(iprot);
                  _val49 = new PositionedGamePiece();
                  _val49.Read(iprot);
                  // A repeated key replaces the earlier value here, using FacePosition's equality
                  // rather than reference identity, since each key is a new object.
                  GamePiecesTiles[_key48] = _val49;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Map) {
              {
                GamePiecesValueChip = new Dictionary<FacePosition, PositionedGamePiece>();
                TMap _map50 = iprot.ReadMapBegin();
                for( int _i51 = 0; _i51 < _map50.Count; ++_i51)
                {
                  FacePosition _key52;
                  PositionedGamePiece _val53;
                  _key52 = new FacePosition();
                  _key52.Read(iprot);
                  _val53 = new PositionedGamePiece();
                  _val53.Read(iprot);
                  GamePiecesValueChip[_key52] = _val53;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Map) {
              {
                // Decoded like field 13, but each key is an EdgePosition struct.
                GamePiecesHarbors = new Dictionary<EdgePosition, PositionedGamePiece>();
                TMap _map54 = iprot.ReadMapBegin();
                for( int _i55 = 0; _i55 < _map54.Count; ++_i55)
                {
                  EdgePosition _key56;
                  PositionedGamePiece _val57;
                  _key56 = new EdgePosition();
                  _key56.Read(iprot);
                  _val57 = new PositionedGamePiece();
                  _val57.Read(iprot);
                  GamePiecesHarbors[_key56] = _val57;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Map) {
              {
                // This and fields 17, 18, 23 and 24 share one decoding shape, each building its
                // own HexGridPosition-keyed dictionary.
                GamePiecesBuildings = new Dictionary<HexGridPosition, PositionedGamePiece>();
                TMap _map58 = iprot.ReadMapBegin();
                for( int _i59 = 0; _i59 < _map58.Count; ++_i59)
                {
                  HexGridPosition _key60;
                  PositionedGamePiece _val61;
                  _key60 = new HexGridPosition();
                  _key60.Read(iprot);
                  _val61 = new PositionedGamePiece();
                  _val61.Read(iprot);
                  GamePiecesBuildings[_key60] = _val61;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Map) {
              {
                GamePiecesPath = new Dictionary<HexGridPosition, PositionedGamePiece>();
                TMap _map62 = iprot.ReadMapBegin();
                for( int _i63 = 0; _i63 < _map62.Count; ++_i63)
                {
                  HexGridPosition _key64;
                  PositionedGamePiece _val65;
                  _key64 = new HexGridPosition();
                  _key64.Read(iprot);
                  _val65 = new PositionedGamePiece();
                  _val65.Read(iprot);
                  GamePiecesPath[_key64] = _val65;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Map) {
              {
                GamePiecesUnits = new Dictionary<HexGridPosition, PositionedGamePiece>();
                TMap _map66 = iprot.ReadMapBegin();
                for( int _i67 = 0; _i67 < _map66.Count; ++_i67)
                {
                  HexGridPosition _key68;
                  PositionedGamePiece _val69;
                  _key68 = new HexGridPosition();
                  _key68.Read(iprot);
                  _val69 = new PositionedGamePiece();
                  _val69.Read(iprot);
                  GamePiecesUnits[_key68] = _val69;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.Struct) {
              // A new PositionedGamePiece is allocated before reading, so an object previously
              // referenced by this member is not modified, only replaced.
              GamePiecesRobber = new PositionedGamePiece();
              GamePiecesRobber.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Struct) {
              // Decoded like field 19, into its own member.
              GamePiecesPirat = new PositionedGamePiece();
              GamePiecesPirat.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Struct) {
              GamePiecesMerchant = new PositionedGamePiece();
              GamePiecesMerchant.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Struct) {
              GamePiecesBarbarIndicator = new PositionedGamePiece();
              GamePiecesBarbarIndicator.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Map) {
              {
                // Same struct-to-struct decoding as field 16, stored in a separate dictionary.
                GamePiecesTreasures = new Dictionary<HexGridPosition, PositionedGamePiece>();
                TMap _map70 = iprot.ReadMapBegin();
                for( int _i71 = 0; _i71 < _map70.Count; ++_i71)
                {
                  HexGridPosition _key72;
                  PositionedGamePiece _val73;
                  _key72 = new HexGridPosition();
                  _key72.Read(iprot);
                  _val73 = new PositionedGamePiece();
                  _val73.Read(iprot);
                  GamePiecesTreasures[_key72] = _val73;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.Map) {
              {
                GamePiecesWall = new Dictionary<HexGridPosition, PositionedGamePiece>();
                TMap _map74 = iprot.ReadMapBegin();
                for( int _i75 = 0; _i75 < _map74.Count; ++_i75)
                {
                  HexGridPosition _key76;
                  PositionedGamePiece _val77;
                  _key76 = new HexGridPosition();
                  _key76.Read(iprot);
                  _val77 = new PositionedGamePiece();
                  _val77.Read(iprot);
                  GamePiecesWall[_key76] = _val77;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.List) {
              {
                RevealedFogTiles = new List<HexGridPosition>();
                TList _list78 = iprot.ReadListBegin();
                for( int _i79 = 0; _i79 < _list78.Count; ++_i79)
                {
                  // Each position is a new object, and repeated positions in the stream produce
                  // repeated list entries.
                  HexGridPosition _elem80 = new HexGridPosition();
                  _elem80 = new HexGridPosition();
                  _elem80.Read(iprot);
                  RevealedFogTiles.Add(_elem80);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped as a whole by TProtocolUtil.Skip using the declared wire
          // type, so streams that carry extra fields can still be read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      // The required checks run only after ReadStructEnd, and all three throw INVALID_DATA, so the
      // exception alone does not say which field was missing.
      iprot.ReadStructEnd();
      if (!isset_gamePieces) { 
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_islands) { 
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_shuffleGroups) { 
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    /// <summary>
    /// Writes fields in ascending ID order from 1 to 25 and ends with a Stop marker, which is what
    /// Read's loop waits for. The required lists are written without null checks, while each
    /// optional member is written only when non-null or, for VictoryPointPerIsland, only when
    /// HasValue.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("BoardState");
      oprot.WriteStructBegin(struc);
      // One TField object is reused throughout; each block overwrites Name, Type and ID before
      // WriteFieldBegin, so those three assignments must stay together with their call.
      TField field = new TField();
      field.Name = "gamePieces";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The list header declares Struct elements and the current Count, and the loop must then
        // write exactly that many, so the list must not change while Write runs.
        oprot.WriteListBegin(new TList(TType.Struct, GamePieces.Count));
        foreach (PositionedGamePiece _iter81 in GamePieces)
        {
          _iter81.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // The name is written for protocols that use it, but Read matches only the ID, so the ID
      // values here must agree with Read's case labels.
      field.Name = "islands";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Islands.Count));
        foreach (CyrevioIslandState _iter82 in Islands)
        {
          _iter82.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "shuffleGroups";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ShuffleGroups.Count));
        foreach (CyrevioBoardShuffeGroupState _iter83 in ShuffleGroups)
        {
          _iter83.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // Skipped entirely when null, so a reader into a fresh instance sees null, while an empty
      // dictionary is still written with a zero count.
      if (AdditionalValueChips != null) {
        field.Name = "additionalValueChips";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The header declares I32 for both key and value, matching the pair of ReadI32 calls per
          // entry in Read.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, AdditionalValueChips.Count));
          // Entries go out in the dictionary's enumeration order, each as a key followed by its
          // looked-up value.
          foreach (int _iter84 in AdditionalValueChips.Keys)
          {
            oprot.WriteI32(_iter84);
            oprot.WriteI32(AdditionalValueChips[_iter84]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AdditionalLandTiles != null) {
        field.Name = "additionalLandTiles";
        field.Type = TType.Map;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, AdditionalLandTiles.Count));
          foreach (TileTypes _iter85 in AdditionalLandTiles.Keys)
          {
            // Enum keys are written as their underlying int, the reverse of Read's cast.
            oprot.WriteI32((int)_iter85);
            oprot.WriteI32(AdditionalLandTiles[_iter85]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RandomValueChipList != null) {
        field.Name = "randomValueChipList";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // The element type is I32, and each value is written in list order, so duplicates
          // survive the trip.
          oprot.WriteListBegin(new TList(TType.I32, RandomValueChipList.Count));
          foreach (int _iter86 in RandomValueChipList)
          {
            oprot.WriteI32(_iter86);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RandomLandTileList != null) {
        field.Name = "randomLandTileList";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, RandomLandTileList.Count));
          foreach (TileTypes _iter87 in RandomLandTileList)
          {
            oprot.WriteI32((int)_iter87);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // For the nullable int, HasValue rather than the value decides whether field 8 is written,
      // so 0 is sent and null is not.
      if (VictoryPointPerIsland.HasValue) {
        field.Name = "victoryPointPerIsland";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(VictoryPointPerIsland.Value);
        oprot.WriteFieldEnd();
      }
      if (Treasures != null) {
        field.Name = "treasures";
        field.Type = TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          // Same I32-to-I32 map encoding as field 5, with TreasureType keys converted to int.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, Treasures.Count));
          foreach (TreasureType _iter88 in Treasures.Keys)
          {
            oprot.WriteI32((int)_iter88);
            oprot.WriteI32(Treasures[_iter88]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RandomTreasureList != null) {
        field.Name = "randomTreasureList";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, RandomTreasureList.Count));
          foreach (TreasureType _iter89 in RandomTreasureList)
          {
            oprot.WriteI32((int)_iter89);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StartIslandTiles != null) {
        field.Name = "startIslandTiles";
        field.Type = TType.Map;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, StartIslandTiles.Count));
          foreach (TileTypes _iter90 in StartIslandTiles.Keys)
          {
            oprot.WriteI32((int)_iter90);
            oprot.WriteI32(StartIslandTiles[_iter90]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RandomStartTileList != null) {
        field.Name = "randomStartTileList";
        field.Type = TType.List;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, RandomStartTileList.Count));
          foreach (TileTypes _iter91 in RandomStartTileList)
          {
            oprot.WriteI32((int)_iter91);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesTiles != null) {
        field.Name = "gamePiecesTiles";
        field.Type = TType.Map;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          // For this struct-to-struct map the header declares Struct on both sides, and each entry
          // delegates to the key's and then the value's own Write.
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesTiles.Count));
          foreach (FacePosition _iter92 in GamePiecesTiles.Keys)
          {
            _iter92.Write(oprot);
            GamePiecesTiles[_iter92].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesValueChip != null) {
        field.Name = "gamePiecesValueChip";
        field.Type = TType.Map;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesValueChip.Count));
          foreach (FacePosition _iter93 in GamePiecesValueChip.Keys)
          {
            _iter93.Write(oprot);
            GamePiecesValueChip[_iter93].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesHarbors != null) {
        field.Name = "gamePiecesHarbors";
        field.Type = TType.Map;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        {
          // Same struct-map encoding as field 13, with EdgePosition keys.
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesHarbors.Count));
          foreach (EdgePosition _iter94 in GamePiecesHarbors.Keys)
          {
            _iter94.Write(oprot);
            GamePiecesHarbors[_iter94].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesBuildings != null) {
        field.Name = "gamePiecesBuildings";
        field.Type = TType.Map;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        {
          // Fields 16, 17, 18, 23 and 24 all use this encoding; only the ID, name and source
          // dictionary differ.
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesBuildings.Count));
          foreach (HexGridPosition _iter95 in GamePiecesBuildings.Keys)
          {
            _iter95.Write(oprot);
            GamePiecesBuildings[_iter95].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesPath != null) {
        field.Name = "gamePiecesPath";
        field.Type = TType.Map;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesPath.Count));
          foreach (HexGridPosition _iter96 in GamePiecesPath.Keys)
          {
            _iter96.Write(oprot);
            GamePiecesPath[_iter96].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesUnits != null) {
        field.Name = "gamePiecesUnits";
        field.Type = TType.Map;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesUnits.Count));
          foreach (HexGridPosition _iter97 in GamePiecesUnits.Keys)
          {
            _iter97.Write(oprot);
            GamePiecesUnits[_iter97].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Single struct fields 19 to 22 are written only when the reference is non-null, with the
      // nested struct's own Write placed between field begin and end.
      if (GamePiecesRobber != null) {
        field.Name = "gamePiecesRobber";
        field.Type = TType.Struct;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        GamePiecesRobber.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GamePiecesPirat != null) {
        field.Name = "gamePiecesPirat";
        field.Type = TType.Struct;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        GamePiecesPirat.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GamePiecesMerchant != null) {
        field.Name = "gamePiecesMerchant";
        field.Type = TType.Struct;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        GamePiecesMerchant.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GamePiecesBarbarIndicator != null) {
        field.Name = "gamePiecesBarbarIndicator";
        field.Type = TType.Struct;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        GamePiecesBarbarIndicator.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GamePiecesTreasures != null) {
        field.Name = "gamePiecesTreasures";
        field.Type = TType.Map;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesTreasures.Count));
          foreach (HexGridPosition _iter98 in GamePiecesTreasures.Keys)
          {
            _iter98.Write(oprot);
            GamePiecesTreasures[_iter98].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GamePiecesWall != null) {
        field.Name = "gamePiecesWall";
        field.Type = TType.Map;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.Struct, TType.Struct, GamePiecesWall.Count));
          foreach (HexGridPosition _iter99 in GamePiecesWall.Keys)
          {
            _iter99.Write(oprot);
            GamePiecesWall[_iter99].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RevealedFogTiles != null) {
        field.Name = "revealedFogTiles";
        field.Type = TType.List;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        {
          // The list header declares Struct elements, matching the new HexGridPosition that Read
          // creates for each element of field 25.
          oprot.WriteListBegin(new TList(TType.Struct, RevealedFogTiles.Count));
          foreach (HexGridPosition _iter100 in RevealedFogTiles)
          {
            _iter100.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends Read's field loop; without it a reader would treat whatever bytes
      // follow as another field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares member by member and stops at the first mismatch. A null or non-BoardState argument
    /// gives false, and the same reference gives true without comparing contents.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as BoardState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Required lists go straight to TCollections.Equals. An optional member counts as equal when
      // both sides are null, or when both are non-null and their contents match, so null and an
      // empty collection are unequal. VictoryPointPerIsland uses Object.Equals, which compares the
      // int values, so 3 and 3 match.
      return TCollections.Equals(GamePieces, other.GamePieces)
        && TCollections.Equals(Islands, other.Islands)
        && TCollections.Equals(ShuffleGroups, other.ShuffleGroups)
        && ((AdditionalValueChips == null && other.AdditionalValueChips == null) || (AdditionalValueChips != null && other.AdditionalValueChips != null && TCollections.Equals(AdditionalValueChips, other.AdditionalValueChips)))
        && ((AdditionalLandTiles == null && other.AdditionalLandTiles == null) || (AdditionalLandTiles != null && other.AdditionalLandTiles != null && TCollections.Equals(AdditionalLandTiles, other.AdditionalLandTiles)))
        && ((RandomValueChipList == null && other.RandomValueChipList == null) || (RandomValueChipList != null && other.RandomValueChipList != null && TCollections.Equals(RandomValueChipList, other.RandomValueChipList)))
        && ((RandomLandTileList == null && other.RandomLandTileList == null) || (RandomLandTileList != null && other.RandomLandTileList != null && TCollections.Equals(RandomLandTileList, other.RandomLandTileList)))
        && ((VictoryPointPerIsland == null && other.VictoryPointPerIsland == null) || (VictoryPointPerIsland != null && other.VictoryPointPerIsland != null && System.Object.Equals(VictoryPointPerIsland, other.VictoryPointPerIsland)))
        && ((Treasures == null && other.Treasures == null) || (Treasures != null && other.Treasures != null && TCollections.Equals(Treasures, other.Treasures)))
        && ((RandomTreasureList == null && other.RandomTreasureList == null) || (RandomTreasureList != null && other.RandomTreasureList != null && TCollections.Equals(RandomTreasureList, other.RandomTreasureList)))
        && ((StartIslandTiles == null && other.StartIslandTiles == null) || (StartIslandTiles != null && other.StartIslandTiles != null && TCollections.Equals(StartIslandTiles, other.StartIslandTiles)))
        && ((RandomStartTileList == null && other.RandomStartTileList == null) || (RandomStartTileList != null && other.RandomStartTileList != null && TCollections.Equals(RandomStartTileList, other.RandomStartTileList)))
        && ((GamePiecesTiles == null && other.GamePiecesTiles == null) || (GamePiecesTiles != null && other.GamePiecesTiles != null && TCollections.Equals(GamePiecesTiles, other.GamePiecesTiles)))
        && ((GamePiecesValueChip == null && other.GamePiecesValueChip == null) || (GamePiecesValueChip != null && other.GamePiecesValueChip != null && TCollections.Equals(GamePiecesValueChip, other.GamePiecesValueChip)))
        && ((GamePiecesHarbors == null && other.GamePiecesHarbors == null) || (GamePiecesHarbors != null && other.GamePiecesHarbors != null && TCollections.Equals(GamePiecesHarbors, other.GamePiecesHarbors)))
        && ((GamePiecesBuildings == null && other.GamePiecesBuildings == null) || (GamePiecesBuildings != null && other.GamePiecesBuildings != null && TCollections.Equals(GamePiecesBuildings, other.GamePiecesBuildings)))
        && ((GamePiecesPath == null && other.GamePiecesPath == null) || (GamePiecesPath != null && other.GamePiecesPath != null && TCollections.Equals(GamePiecesPath, other.GamePiecesPath)))
        && ((GamePiecesUnits == null && other.GamePiecesUnits == null) || (GamePiecesUnits != null && other.GamePiecesUnits != null && TCollections.Equals(GamePiecesUnits, other.GamePiecesUnits)))
        && ((GamePiecesRobber == null && other.GamePiecesRobber == null) || (GamePiecesRobber != null && other.GamePiecesRobber != null && System.Object.Equals(GamePiecesRobber, other.GamePiecesRobber)))
        && ((GamePiecesPirat == null && other.GamePiecesPirat == null) || (GamePiecesPirat != null && other.GamePiecesPirat != null && System.Object.Equals(GamePiecesPirat, other.GamePiecesPirat)))
        && ((GamePiecesMerchant == null && other.GamePiecesMerchant == null) || (GamePiecesMerchant != null && other.GamePiecesMerchant != null && System.Object.Equals(GamePiecesMerchant, other.GamePiecesMerchant)))
        && ((GamePiecesBarbarIndicator == null && other.GamePiecesBarbarIndicator == null) || (GamePiecesBarbarIndicator != null && other.GamePiecesBarbarIndicator != null && System.Object.Equals(GamePiecesBarbarIndicator, other.GamePiecesBarbarIndicator)))
        && ((GamePiecesTreasures == null && other.GamePiecesTreasures == null) || (GamePiecesTreasures != null && other.GamePiecesTreasures != null && TCollections.Equals(GamePiecesTreasures, other.GamePiecesTreasures)))
        && ((GamePiecesWall == null && other.GamePiecesWall == null) || (GamePiecesWall != null && other.GamePiecesWall != null && TCollections.Equals(GamePiecesWall, other.GamePiecesWall)))
        && ((RevealedFogTiles == null && other.RevealedFogTiles == null) || (RevealedFogTiles != null && other.RevealedFogTiles != null && TCollections.Equals(RevealedFogTiles, other.RevealedFogTiles)));
    }

    /// <summary>
    /// Members are mixed in the same order Equals checks them. Each step multiplies the running
    /// value by 397 and XORs in the member's hash, and unchecked lets the multiply wrap on overflow
    /// instead of throwing.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the first step yields just the GamePieces hash h1 and the second yields
        // h1*397 XOR h2, so changing the order of these lines changes every result.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(GamePieces);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Islands);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ShuffleGroups);
        // A null optional member contributes 0 but still multiplies the running value, so its
        // position still counts; a running value of 2 followed by a null member becomes 794.
        hashcode = (hashcode * 397) ^ (AdditionalValueChips == null ? 0 : TCollections.GetHashCode(AdditionalValueChips));
        hashcode = (hashcode * 397) ^ (AdditionalLandTiles == null ? 0 : TCollections.GetHashCode(AdditionalLandTiles));
        hashcode = (hashcode * 397) ^ (RandomValueChipList == null ? 0 : TCollections.GetHashCode(RandomValueChipList));
        hashcode = (hashcode * 397) ^ (RandomLandTileList == null ? 0 : TCollections.GetHashCode(RandomLandTileList));
        // The nullable int hashes its value through GetHashCode, and a null value takes the 0
        // branch like the collections.
        hashcode = (hashcode * 397) ^ (VictoryPointPerIsland == null ? 0 : VictoryPointPerIsland.GetHashCode());
        hashcode = (hashcode * 397) ^ (Treasures == null ? 0 : TCollections.GetHashCode(Treasures));
        hashcode = (hashcode * 397) ^ (RandomTreasureList == null ? 0 : TCollections.GetHashCode(RandomTreasureList));
        hashcode = (hashcode * 397) ^ (StartIslandTiles == null ? 0 : TCollections.GetHashCode(StartIslandTiles));
        hashcode = (hashcode * 397) ^ (RandomStartTileList == null ? 0 : TCollections.GetHashCode(RandomStartTileList));
        hashcode = (hashcode * 397) ^ (GamePiecesTiles == null ? 0 : TCollections.GetHashCode(GamePiecesTiles));
        hashcode = (hashcode * 397) ^ (GamePiecesValueChip == null ? 0 : TCollections.GetHashCode(GamePiecesValueChip));
        hashcode = (hashcode * 397) ^ (GamePiecesHarbors == null ? 0 : TCollections.GetHashCode(GamePiecesHarbors));
        hashcode = (hashcode * 397) ^ (GamePiecesBuildings == null ? 0 : TCollections.GetHashCode(GamePiecesBuildings));
        hashcode = (hashcode * 397) ^ (GamePiecesPath == null ? 0 : TCollections.GetHashCode(GamePiecesPath));
        hashcode = (hashcode * 397) ^ (GamePiecesUnits == null ? 0 : TCollections.GetHashCode(GamePiecesUnits));
        // Single struct members use their own GetHashCode, so equal PositionedGamePiece values
        // must hash alike for this to agree with Equals.
        hashcode = (hashcode * 397) ^ (GamePiecesRobber == null ? 0 : GamePiecesRobber.GetHashCode());
        hashcode = (hashcode * 397) ^ (GamePiecesPirat == null ? 0 : GamePiecesPirat.GetHashCode());
        hashcode = (hashcode * 397) ^ (GamePiecesMerchant == null ? 0 : GamePiecesMerchant.GetHashCode());
        hashcode = (hashcode * 397) ^ (GamePiecesBarbarIndicator == null ? 0 : GamePiecesBarbarIndicator.GetHashCode());
        hashcode = (hashcode * 397) ^ (GamePiecesTreasures == null ? 0 : TCollections.GetHashCode(GamePiecesTreasures));
        hashcode = (hashcode * 397) ^ (GamePiecesWall == null ? 0 : TCollections.GetHashCode(GamePiecesWall));
        hashcode = (hashcode * 397) ^ (RevealedFogTiles == null ? 0 : TCollections.GetHashCode(RevealedFogTiles));
      }
      return hashcode;
    }

    /// <summary>
    /// Builds a one-line description: the required members are always listed and the optional ones
    /// only when non-null. Collections are passed to StringBuilder.Append, which uses their own
    /// ToString, so their elements are not listed one by one here.
    /// </summary>
    public override string ToString() {
      var __sb = new StringBuilder("BoardState(");
      // Each member is preceded by its label and a comma, so the order of the output follows the
      // order of these blocks.
      __sb.Append(", GamePieces: ");
      __sb.Append(GamePieces);
      __sb.Append(", Islands: ");
      __sb.Append(Islands);
      __sb.Append(", ShuffleGroups: ");
      __sb.Append(ShuffleGroups);
      if (AdditionalValueChips != null) {
        __sb.Append(", AdditionalValueChips: ");
        __sb.Append(AdditionalValueChips);
      }
      if (AdditionalLandTiles != null) {
        __sb.Append(", AdditionalLandTiles: ");
        __sb.Append(AdditionalLandTiles);
      }
      if (RandomValueChipList != null) {
        __sb.Append(", RandomValueChipList: ");
        __sb.Append(RandomValueChipList);
      }
      if (RandomLandTileList != null) {
        __sb.Append(", RandomLandTileList: ");
        __sb.Append(RandomLandTileList);
      }
      // This check tests for null rather than HasValue, so a value of 0 is still printed.
      if (VictoryPointPerIsland != null) {
        __sb.Append(", VictoryPointPerIsland: ");
        __sb.Append(VictoryPointPerIsland);
      }
      if (Treasures != null) {
        __sb.Append(", Treasures: ");
        __sb.Append(Treasures);
      }
      if (RandomTreasureList != null) {
        __sb.Append(", RandomTreasureList: ");
        __sb.Append(RandomTreasureList);
      }
      if (StartIslandTiles != null) {
        __sb.Append(", StartIslandTiles: ");
        __sb.Append(StartIslandTiles);
      }
      if (RandomStartTileList != null) {
        __sb.Append(", RandomStartTileList: ");
        __sb.Append(RandomStartTileList);
      }
      if (GamePiecesTiles != null) {
        __sb.Append(", GamePiecesTiles: ");
        __sb.Append(GamePiecesTiles);
      }
      if (GamePiecesValueChip != null) {
        __sb.Append(", GamePiecesValueChip: ");
        __sb.Append(GamePiecesValueChip);
      }
      if (GamePiecesHarbors != null) {
        __sb.Append(", GamePiecesHarbors: ");
        __sb.Append(GamePiecesHarbors);
      }
      if (GamePiecesBuildings != null) {
        __sb.Append(", GamePiecesBuildings: ");
        __sb.Append(GamePiecesBuildings);
      }
      if (GamePiecesPath != null) {
        __sb.Append(", GamePiecesPath: ");
        __sb.Append(GamePiecesPath);
      }
      if (GamePiecesUnits != null) {
        __sb.Append(", GamePiecesUnits: ");
        __sb.Append(GamePiecesUnits);
      }
      if (GamePiecesRobber != null) {
        __sb.Append(", GamePiecesRobber: ");
        __sb.Append(GamePiecesRobber == null ? "<null>" : GamePiecesRobber.ToString());
      }
      if (GamePiecesPirat != null) {
        __sb.Append(", GamePiecesPirat: ");
        __sb.Append(GamePiecesPirat == null ? "<null>" : GamePiecesPirat.ToString());
      }
      if (GamePiecesMerchant != null) {
        __sb.Append(", GamePiecesMerchant: ");
        __sb.Append(GamePiecesMerchant == null ? "<null>" : GamePiecesMerchant.ToString());
      }
      if (GamePiecesBarbarIndicator != null) {
        __sb.Append(", GamePiecesBarbarIndicator: ");
        __sb.Append(GamePiecesBarbarIndicator == null ? "<null>" : GamePiecesBarbarIndicator.ToString());
      }
      if (GamePiecesTreasures != null) {
        __sb.Append(", GamePiecesTreasures: ");
        __sb.Append(GamePiecesTreasures);
      }
      if (GamePiecesWall != null) {
        __sb.Append(", GamePiecesWall: ");
        __sb.Append(GamePiecesWall);
      }
      if (RevealedFogTiles != null) {
        __sb.Append(", RevealedFogTiles: ");
        __sb.Append(RevealedFogTiles);
      }
      // Closes the parenthesis opened in the builder's initial text.
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
