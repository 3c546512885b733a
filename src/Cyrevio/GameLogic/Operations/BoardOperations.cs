/*
 * Changes the board stored in a game state: it places, moves, swaps and removes pieces in the
 * per-type dictionaries, which are keyed by position. Most of the operations also pass the changed
 * piece to CyrevioBoardCache.UpdatePiece, so the cache follows the dictionaries, while AddHarbor
 * and AddTreasure only change their dictionary. When a piece moves, its Position is changed first,
 * and then the dictionary entry is written under the new key and removed from the old one.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Operations
{
  public static class BoardOperations
  {
    #region Change
    public static void SwapTiles(PositionedGamePiece tileOne, PositionedGamePiece tileTwo, CyrevioGameState gameState)
    {
      var tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
      // Each tile is stored under its own current Position, so the caller must have exchanged the
      // two tiles' positions beforehand.
      tiles[tileOne.Position.AsFacePos] = tileOne;
      tiles[tileTwo.Position.AsFacePos] = tileTwo;

      CyrevioBoardCache.UpdatePiece(gameState, tileOne);
      CyrevioBoardCache.UpdatePiece(gameState, tileTwo);
    }

    public static void AddValueChip(CyrevioGameState gameState, PositionedGamePiece chip)
    {
      Dictionary<FacePosition, PositionedGamePiece> chipDict = BoardQuery.GetGamePiecesOfTypeValueChip(gameState);
      // Dictionary.Add throws ArgumentException if a chip already occupies that face.
      chipDict.Add(chip.Position.AsFacePos, chip);
      CyrevioBoardCache.UpdatePiece(gameState, chip);
    }

    public static void AddHarbor(CyrevioGameState gameState, PositionedGamePiece harbor)
    {
      Dictionary<EdgePosition, PositionedGamePiece> harborDict = BoardQuery.GetGamePiecesOfTypeHarbor(gameState);
      harborDict.Add(harbor.Position.AsEdgePos, harbor);
    }

    public static void AddTreasure(CyrevioGameState gameState, PositionedGamePiece treasure)
    {
      Dictionary<HexGridPosition, PositionedGamePiece> dictionary = BoardQuery.GetGamePiecesOfTypeTreasure(gameState);
      dictionary.Add(treasure.Position, treasure);
    }

    public static void MoveValueChip(CyrevioGameState gameState, PositionedGamePiece movedGamePiece, HexGridPosition newPos)
    {
      // Moving first saves the old position in LastPosition, which is then the key to remove.
      movedGamePiece.MoveToPosition(newPos);

      Dictionary<FacePosition, PositionedGamePiece> chipDict = BoardQuery.GetGamePiecesOfTypeValueChip(gameState);

      chipDict[newPos.AsFacePos] = movedGamePiece;
      // The new key is written before the old one is removed, so newPos must differ from the
      // current position or the chip would be deleted.
      chipDict.Remove(movedGamePiece.LastPosition.AsFacePos);
      CyrevioBoardCache.UpdatePiece(gameState, movedGamePiece);
    }

    public static void MoveKnight(CyrevioGameState gameState, HexGridPosition oldPos, HexGridPosition newPos, bool isActive)
    {
      var unit = BoardQuery.GetUnitAtPosition(gameState, oldPos);

      unit.MoveToPosition(newPos);
      unit.Piece.IsActive = isActive;

      Dictionary<HexGridPosition, PositionedGamePiece> knightDict = BoardQuery.GetGamePiecesOfTypeUnits(gameState);

      // Same write-then-remove order as the chips: newPos must differ from oldPos to keep the
      // knight on the board.
      knightDict[newPos] = unit;
      knightDict.Remove(oldPos);
      CyrevioBoardCache.UpdatePiece(gameState, unit);
    }

    internal static void MoveShip(HexGridPosition selectedShip, HexGridPosition newShipPosition, CyrevioGameState gameState)
    {
      var ship = BoardQuery.GetPathAtPosition(gameState, selectedShip);

      // The ship is removed while Position still holds the old key, and re-added after the move
      // under the new one.
      RemoveGamePieceByTypeAndPos(GamePieceType.Ship, selectedShip, gameState);

      ship.MoveToPosition(newShipPosition);

      AddGamePieceOfType(ship, GamePieceType.Ship, gameState);

      // The cache has already received the ship from the remove and add calls; this last update
      // passes it again after the move.
      CyrevioBoardCache.UpdatePiece(gameState, ship);
    }

    public static void SwapValueChips(HexGridPosition positionOne, HexGridPosition positionTwo, CyrevioGameState gameState)
    {
      var chipOne = BoardQuery.GetValueChipAt(gameState, positionOne.AsFacePos);
      chipOne.MoveToPosition(positionTwo);

      var chipTwo = BoardQuery.GetValueChipAt(gameState, positionTwo.AsFacePos);
      chipTwo.MoveToPosition(positionOne);

      Dictionary<FacePosition, PositionedGamePiece> valueChipDict = BoardQuery.GetGamePiecesOfTypeValueChip(gameState);
      // The dictionary is written only once both chips have their positions exchanged, so each
      // face ends up holding the other chip.
      valueChipDict[positionOne.AsFacePos] = chipTwo;
      valueChipDict[positionTwo.AsFacePos] = chipOne;
      CyrevioBoardCache.UpdatePiece(gameState, chipTwo);
      CyrevioBoardCache.UpdatePiece(gameState, chipOne);
    }

    public static void RemoveBuildingAtPosition(GamePieceType pieceType, HexGridPosition position, CyrevioGameState gameState)
    {
      // Reads the building dictionary directly, so pieceType plays no part, and the indexer throws
      // KeyNotFoundException if the position is empty.
      PositionedGamePiece building = gameState.Board.GamePiecesBuildings[position];
      gameState.Board.GamePiecesBuildings.Remove(position);
      CyrevioBoardCache.UpdatePiece(gameState, building);
    }

    public static void AddGamePieceOfType(PositionedGamePiece piece, GamePieceType type, CyrevioGameState gameState)
    {
      var pieceDict = BoardQuery.GetGamePieceListByType(type, gameState);
      // A type without a dictionary makes the call do nothing; otherwise Add throws if the
      // position is already occupied.
      if (pieceDict != null)
      {
        pieceDict.Add(piece.Position, piece);
        CyrevioBoardCache.UpdatePiece(gameState, piece);
      }
    }

    public static void RemoveGamePieceByTypeAndPos(GamePieceType pieceType, HexGridPosition position, CyrevioGameState gameState)
    {
      var pieceDict = BoardQuery.GetGamePieceListByType(pieceType, gameState);
      if (pieceDict != null)
      {
        // The piece is fetched first so it can still be passed to the cache after its entry has
        // been removed.
        PositionedGamePiece piece = pieceDict[position];
        pieceDict.Remove(position);
        CyrevioBoardCache.UpdatePiece(gameState, piece);
      }
    }

    public static void SetActivaStateOfUnitAtPosition(CyrevioGameState gameState, HexGridPosition knightPos, bool isActive)
    {
      var knight = BoardQuery.GetUnitAtPosition(gameState, knightPos);
      knight.Piece.IsActive = isActive;
      CyrevioBoardCache.UpdatePiece(gameState, knight);

      // The activation round is recorded only when the knight is activated, and only after the
      // cache update.
      if (isActive)
      {
        knight.Piece.ActivateRoundNumber = gameState.Match.TurnNumber;
      }
    }
    #endregion
  }
}
