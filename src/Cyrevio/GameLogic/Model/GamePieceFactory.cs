/*
 * Builds PositionedGamePiece objects in two steps. CreateFromType first creates an empty piece of
 * the given type, allocating only the sub-object that type uses; the caller then fills in the
 * position and the sub-object's fields. Methods that take a FacePosition wrap it in a new
 * HexGridPosition, while harbor, treasure and player pieces take a HexGridPosition as given. Any
 * method that reaches CreateFromType with a type it does not list throws an exception.
 */
using System;
using System.Linq;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// Creates initial game piece objects so that the view can show something
  /// </summary>
  public class GamePieceFactory
  {
    /// <summary>
    /// Create tile.
    /// </summary>
    public static PositionedGamePiece CreateTile(TileTypes tileType, Model.FacePosition position, bool isStartIsland, int groupNumber, bool hasFog, int shuffleGroup)
    {
      // AsTile can be filled right after this call only because CreateFromType allocated it for
      // GamePieceType.Tile.
      var result = CreateFromType(GamePieceType.Tile);
      result.Position = new HexGridPosition(position);
      result.Piece.AsTile.Type = tileType;
      result.Piece.AsTile.IsStartIsland = isStartIsland;
      result.Piece.AsTile.GroupNumber = groupNumber;
      result.Piece.AsTile.HasFog = hasFog;
      result.Piece.AsTile.ShuffleGroupNumber = shuffleGroup;
      return result;
    }

    /// <summary>
    /// Create value chip.
    /// </summary>
    public static PositionedGamePiece CreateValueChip(ValueChipTypes value, FacePosition position)
    {
      var result = CreateFromType(GamePieceType.ValueChip);
      result.Position = new HexGridPosition(position);
      result.Piece.AsValueChip.Value = value;
      return result;
    }

    /// <summary>
    /// Create robber
    /// </summary>
    public static PositionedGamePiece CreateRobber(FacePosition position)
    {
      var result = CreateFromType(GamePieceType.Robber);
      result.Position = new HexGridPosition(position);
      return result;
    }

    /// <summary>
    /// Create pirat
    /// </summary>
    public static PositionedGamePiece CreatePirat(FacePosition position)
    {
      // Pirat gets no sub-object in CreateFromType, so only the position is set.
      var result = CreateFromType(GamePieceType.Pirat);
      result.Position = new HexGridPosition(position);
      return result;
    }

    /// <summary>
    /// Create harbor
    /// </summary>
    public static PositionedGamePiece CreateHarbor(HarborType harborTypeValue, HexGridPosition position, HexGridEdgeDirections direction)
    {
      // AsHarbor exists here because CreateFromType allocated it for GamePieceType.Harbor; the
      // direction says which edge of the given position the harbor faces.
      var result = CreateFromType(GamePieceType.Harbor);
      result.Position = position;
      result.Piece.AsHarbor.Direction = direction;
      result.Piece.AsHarbor.HarborTypeValue = harborTypeValue;
      return result;
    }

    public static PositionedGamePiece CreateBarbar(FacePosition position, int startPosition)
    {
      // startPosition becomes the barbarian indicator's current step.
      var result = CreateFromType(GamePieceType.BarbarianIndicator);
      result.Position = new HexGridPosition(position);
      result.Piece.AsBarbar.CurrentBarbarStep = startPosition;
      return result;
    }

    public static PositionedGamePiece CreateTreasure(TreasureType treasureType, HexGridPosition position, int shuffleGroup)
    {
      // The treasure keeps its own shuffle group number, set the same way as a tile's.
      var result = CreateFromType(GamePieceType.Treasure);
      result.Position = position;
      result.Piece.AsTreasure.CurrentType = treasureType;
      result.Piece.AsTreasure.ShuffleGroupNumber = shuffleGroup;
      return result;
    }

    /// <summary>
    /// Creates a game piece for a player.
    /// </summary>
    public static PositionedGamePiece CreatePlayerGamePiece(GamePieceType type, HexGridPosition position, int owner)
    {
      // Any type listed in CreateFromType is accepted, so passing a type such as Tile also yields
      // a player-owned piece. The owner value is stored without checks.
      var result = CreateFromType(type);
      result.Position = position;
      result.Piece.IsPlayerOwned = true;
      result.Piece.OwnedByPlayer = owner;
      return result;
    }

    /// <summary>
    /// Create game piece object from type.
    /// </summary>
    public static PositionedGamePiece CreateFromType(GamePieceType type)
    {
      // Relies on CreateEmpty returning a piece whose Piece is already set, since Type is assigned
      // on it right away.
      var result = PositionedGamePiece.CreateEmpty();
      result.Piece.Type = type;
      switch (type)
      {
        case GamePieceType.Tile:
          result.Piece.AsTile = Tile.CreateEmpty();
          break;
        case GamePieceType.ValueChip:
          result.Piece.AsValueChip = ValueChip.CreateEmpty();
          break;
        // These types need no sub-object; they carry only the common Piece fields such as type and
        // ownership.
        case GamePieceType.Settlement:
        case GamePieceType.City:
        case GamePieceType.Knight_Weak:
        case GamePieceType.Knight_Strong:
        case GamePieceType.Knight_Mighty:
        case GamePieceType.Road:
        case GamePieceType.Ship:
        case GamePieceType.Pirat:
        case GamePieceType.Wall:
        case GamePieceType.Metropol:
          break;
        case GamePieceType.Robber:
          result.Piece.AsRobber = Robber.CreateEmpty();
          break;
        case GamePieceType.Harbor:
          result.Piece.AsHarbor = Harbor.CreateEmpty();
          break;
        case GamePieceType.BarbarianIndicator:
          result.Piece.AsBarbar = Barbar.CreateEmpty();
          break;
        case GamePieceType.Treasure:
          result.Piece.AsTreasure = Treasure.CreateEmpty();
          break;
        default:
          // Any type not listed above fails here instead of returning a piece with no sub-object
          // set.
          throw new Exception("No factory construction defined for this game piece type: " + type.ToString());          
      }
      return result;
    }    
  }
}
