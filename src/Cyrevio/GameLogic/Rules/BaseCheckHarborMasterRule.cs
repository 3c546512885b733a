/*
 * Decides who holds the harbor master title, based on harbor points earned by buildings next to
 * harbors. GetHarborPointsOfPlayer scores each of a player's buildings once for every neighbouring
 * edge that holds a harbor. CreateActionState compares every player against the current holder and
 * builds the proposed result. Apply then writes that result into the match and clears the pending
 * harbor-master check. The title passes only to a strictly higher score, so a tie keeps the
 * holder.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules {
    public class BaseCheckHarborMasterRule {

        static int NO_PLAYER = -1;
        /// <summary>
        /// When nobody holds the title, a player needs at least this many harbor points to win it.
        /// </summary>
        static int HARBORMASTER_MINIMUM = 3;

        public static Boolean IsHarborMasterPlayer(CyrevioGameState gameState, int playerId) {
            return playerId == gameState.Match.HarborMasterPlayerId;
        }

        public static int GetHarborPointsOfPlayer(CyrevioGameState gameState, int playerId) {
            int harborPoints = 0;
            List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
            foreach (var b in buildings) {
                //check harbor of edge neighbours
                List<HexGridPosition> cornerEdges = HexGridLinks.Instance.GetEdgeNeighbors(b.Position.AsCornerPos);
                foreach (var cornerEdge in cornerEdges) {
                    PositionedGamePiece cePiece = BoardQuery.GetHarborAtPosition(gameState, cornerEdge);
                    if (cePiece != null) {
                        // A settlement scores 1 and a city or metropolis scores 2, while other
                        // types add nothing. For example, a city touching two harbor edges scores
                        // 4.
                        switch (b.Piece.Type) {
                            case GamePieceType.Metropol:
                                harborPoints += 2;
                                break;
                            case GamePieceType.Settlement:
                                harborPoints += 1;
                                break;
                            case GamePieceType.City:
                                harborPoints += 2;
                                break;
                        }
                    }
                }
            }
            return harborPoints;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState) {
            gameState.Match.HarborMasterPlayerId = actionState.AsHarborMaster.CurrentHarborMasterPlayerId;
            gameState.IntermediateState.NeedToCheckHarborMaster = false;
            // ContextToReturn is cleared together with the check flag.
            gameState.IntermediateState.ContextToReturn = null;
        }

        public static HarborMaster_GameActionState CreateActionState(CommonGameState gameState) {
            var harborMasterActionState = HarborMaster_GameActionState.CreateEmpty();
            harborMasterActionState.NeedToShowOverlay = false;
            // HarborMasterPlayerId is nullable, so .Value needs it to be set; NO_PLAYER stands for
            // nobody holding the title.
            harborMasterActionState.CurrentHarborMasterPlayerId = gameState.CyrevioGameState.Match.HarborMasterPlayerId.Value;
            harborMasterActionState.PreviousHarborMasterPlayerId = harborMasterActionState.CurrentHarborMasterPlayerId;

            // The baseline is 2 when nobody holds the title, so a challenger needs at least 3
            // points. With a holder, the holder's current score is the bar, even if it has fallen
            // below 3.
            int harborPoints = HARBORMASTER_MINIMUM - 1;
            if (harborMasterActionState.CurrentHarborMasterPlayerId != NO_PLAYER) {
                harborPoints = GetHarborPointsOfPlayer(gameState.CyrevioGameState, harborMasterActionState.CurrentHarborMasterPlayerId);
            }

            for (int i = 0; i < gameState.CyrevioGameState.Player.Count; i++) {
                int playerPoints = GetHarborPointsOfPlayer(gameState.CyrevioGameState, i);
                // Because of the strict >, the earliest player to reach a new maximum wins and a
                // tie never moves the title. The overlay is flagged only when the holder changes.
                if (playerPoints > harborPoints) {
                    harborPoints = playerPoints;
                    harborMasterActionState.CurrentHarborMasterPlayerId = i;
                    harborMasterActionState.NeedToShowOverlay = true;
                }
            }
            return harborMasterActionState;
        }
    }
}
