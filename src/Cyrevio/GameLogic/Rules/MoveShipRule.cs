/*
 * Finds which of a player's ships may move and where, and performs a move. CreateState keeps ships
 * that are not on an edge of the pirate's face, not stamped with the current turn and not fully
 * connected on their edge, and maps each to its move targets. IsValid is true when any ship is
 * kept. Apply moves one ship and sets the longest-road and undo flags.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Operations;
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class MoveShipRule
    {
        public static Seafarer_MoveShip_GameActionState CreateState(CyrevioGameState gameState, int playerId)
        {
            

            Seafarer_MoveShip_GameActionState actionState = Seafarer_MoveShip_GameActionState.CreateEmpty();

            var pirateTile = BoardQuery.GetPiratTile(gameState);
            List<PositionedGamePiece> ships = BoardQuery.GetAllShipsByPlayer(gameState, playerId);
            foreach (PositionedGamePiece ship in ships)
            {

                // A ship on either side of the pirate's face cannot move.
                if (ship.Position.AsEdgePos.FaceA.Equals(pirateTile.Position.AsFacePos) ||
                    ship.Position.AsEdgePos.FaceB.Equals(pirateTile.Position.AsFacePos))
                    continue;

                // Ships whose buildable TurnNumber equals the current turn number are skipped.
                if (ship.Piece.AsBuildAble != null && ship.Piece.AsBuildAble.TurnNumber == gameState.Match.TurnNumber)
                    continue;

                if (BoardQuery.IsEdgeFullConnected(gameState, playerId, ship.Position.AsEdgePos))
                    continue;

                actionState.PossibleMovePositionsPerShip.Add(ship.Position, BuildOperations.GetShipMovePositions(gameState, playerId, ship));
            }
                


            return actionState;
        }

        public static bool IsValid(int playerId, CyrevioGameState gameState)
        {
            var avaliablePositions = CreateState(gameState, playerId);
            // Counts ships, not targets, so a kept ship with an empty target list still makes this
            // true.
            if (avaliablePositions.PossibleMovePositionsPerShip.Count == 0) { return false; }

            return true;
        }


        public static void Apply(CommonGameActionState actionState, int playerId, HexGridPosition newShipPosition, HexGridPosition selectedShip,
            CyrevioGameState gameState)
        {
            // Looked up before the move so the moved piece can be recorded on the action state.
            PositionedGamePiece selectedShipOriginal = BoardQuery.GetPathAtPosition(gameState, selectedShip);

            // Move ship
            BoardOperations.MoveShip(selectedShip, newShipPosition, gameState);
            actionState.CyrevioGameActionState.AsCandidates.MovedGamePiece = selectedShipOriginal;

            // Moving a ship can change route lengths, so the longest road is rechecked.
            gameState.IntermediateState.NeedToCheckLongestRoad = true;
            gameState.IntermediateState.LastPlacedPathPiece = selectedShipOriginal;


            // Used to make undo not work after moving the ship
            gameState.Player[playerId].LastMovedShipInTurn = gameState.Match.TurnNumber;

        }
    }
}
