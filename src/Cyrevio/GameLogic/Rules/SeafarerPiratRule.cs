/*
 * Handles moving the robber on land or the pirate on water, and choosing whom the pirate may rob.
 * CreateValidePositions offers land positions, water positions or both, depending on whether
 * IntermediateState.RobberType already names a piece. Apply picks the piece to move from the tile
 * type of the selection and records which piece moved. GetPlayersToRob lists other players whose
 * ships border the pirate's tile.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class SeafarerPiratRule
    {
        public static Seafarer_SelectLandOrWaterTile_GameActionState CreateValidePositions(
            CyrevioGameState gameState)
        {
            Seafarer_SelectLandOrWaterTile_GameActionState valideAction =
                Seafarer_SelectLandOrWaterTile_GameActionState.CreateEmpty();

            // With RobberType set, only that piece's targets are offered: Robber gives land
            // positions, and any other type gives water positions. With it null, both lists are
            // filled so the player may choose either piece.
            if (gameState.IntermediateState.RobberType != null)
            {
                if (gameState.IntermediateState.RobberType == GamePieceType.Robber)
                {
                    PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gameState);

                    valideAction.LandPositions = RobberOperations.GetRobberPositionsWithBlockedPosition(
                        gameState,
                        robberTile);
                }
                else
                {
                    PositionedGamePiece pirateTile = BoardQuery.GetPiratTile(gameState);
                    valideAction.WaterPositions = PiratOperations.GetPiratPositionsWithBlockedPosition(
                        gameState,
                        pirateTile);
                }
            }
            else
            {
                PositionedGamePiece pirateTile = BoardQuery.GetPiratTile(gameState);
                PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gameState);


                valideAction.LandPositions = RobberOperations.GetRobberPositionsWithBlockedPosition(
                    gameState,
                    robberTile);
                valideAction.WaterPositions = PiratOperations.GetPiratPositionsWithBlockedPosition(
                    gameState,
                    pirateTile);
            }

            return valideAction;
        }


        /// <summary>
        /// Accepts every action, and neither argument is read.
        /// </summary>
        public static bool IsValid(CommonGameActionState actionState, CyrevioGameState gameState)
        {
            return true;
        }

        /// <summary>
        /// The selected tile decides the piece: water moves the pirate, and any other type moves
        /// the robber.
        /// </summary>
        public static void Apply(
            CyrevioGameState gameState,
            int playerId,
            CandidateSelection_GameActionState candidates)
        {
            PositionedGamePiece selectedTile = BoardQuery.GetTileAt(candidates.SelectedPosition.AsFacePos, gameState);

            // Move Pirat on water tile
            PositionedGamePiece originalPiratTile;
            GamePieceType type;

            if (selectedTile.Piece.AsTile.Type == TileTypes.Water)
            {
                originalPiratTile = BoardQuery.GetPiratTile(gameState);
                type = GamePieceType.Pirat;

                // The pirate counter grows only when it is already non-null, and robber moves are
                // not counted here.
                int? amount = gameState.StatisticState.PlayerStatistics[playerId].MovePirate;
                if (amount != null)
                {
                    gameState.StatisticState.PlayerStatistics[playerId].MovePirate = amount + 1;
                }
            }
            else
            {
                originalPiratTile = BoardQuery.GetRobberTile(gameState);
                type = GamePieceType.Robber;
            }

            // The copy is taken before MoveToPosition, so MovedGamePiece keeps the position the
            // piece had before the move.
            candidates.MovedGamePiece = originalPiratTile.Copy();
            originalPiratTile.MoveToPosition(selectedTile.Position);

            // Clears the pending replacement flag and stores the moved type, which makes the next
            // CreateValidePositions offer only this piece's targets.
            gameState.IntermediateState.NeedToReplaceRobber = null;
            gameState.IntermediateState.RobberType = type;
        }

        /// <summary>
        /// Checks each edge of the pirate's face for a ship and collects each owner once, leaving
        /// out playerId. Example: ships of players 2, 2 and 3 around the tile, with playerId 3,
        /// give [2].
        /// </summary>
        public static List<int> GetPlayersToRob(CyrevioGameState gameState, int playerId)
        {
            List<int> robablePlayerIds = new List<int>();
            PositionedGamePiece pirat = BoardQuery.GetPiratTile(gameState);

            Array hexGridValues = Enum.GetValues(typeof(HexGridEdgeDirections));
            foreach (HexGridEdgeDirections direction in hexGridValues)
            {
                HexGridPosition edgeFace = HexGridUtil.GetEdgeFromFace(pirat.Position.AsFacePos, direction);
                PositionedGamePiece shipAtEdgePosition = BoardQuery.GetPathAtPosition(gameState, edgeFace);

                if (shipAtEdgePosition != null
                    && shipAtEdgePosition.Piece.Type == GamePieceType.Ship)
                {
                    int potentialPlayer = shipAtEdgePosition.Piece.OwnedByPlayer;
                    // Skip active player and already discovered id
                    if (potentialPlayer == playerId || robablePlayerIds.Contains(potentialPlayer))
                    {
                        continue;
                    }

                    robablePlayerIds.Add(potentialPlayer);
                }
            }

            return robablePlayerIds;
        }
    }
}
