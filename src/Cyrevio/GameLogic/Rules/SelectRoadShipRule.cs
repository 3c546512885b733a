/*
 * Governs placing a road or ship, either in the start phase or as a free piece granted by a
 * development or progress card. The Create methods build candidate sets split into land positions
 * (roads) and water positions (ships). The validity checks look at the acting player, the
 * inventory and the remaining free count. The Apply methods place the piece from inventory and
 * store it as IntermediateState.LastPlacedPathPiece for later steps. Free placements are counted
 * in IntermediateState, by FreeRoadCount for ApplyFree and by ProgressCardState.RepeatsLeft for
 * ApplyFreeRoadShip, and the related state is cleared when its count reaches zero.
 */
#region

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;

#endregion

namespace Cyrevio.GameLogic.Rules {

    public static class SelectRoadShipRule {

        /// <summary>
        /// Land positions are always filled from the start-phase road rule. Water positions stay
        /// empty unless the player still holds a ship in inventory.
        /// </summary>
        public static Seafarer_SelectLandOrWaterTile_GameActionState CreateStartCandidates(CyrevioGameState gameState, int playerId) {
            //hole die Positionen, die gebaut werden können
            Seafarer_SelectLandOrWaterTile_GameActionState candidates =
                Seafarer_SelectLandOrWaterTile_GameActionState.CreateEmpty();
            candidates.LandPositions =BuildRoadStartPhaseRule.GetValidLocations(playerId, gameState);
            if (InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, playerId, gameState)){
                candidates.WaterPositions = BuildOperations.GetShipPositionsStartPhase(playerId, gameState);
            }
            return candidates;
        }
        
        /// <summary>
        /// Start-phase check: only the start-phase active player may act, and only while no second
        /// settlement position has been recorded.
        /// </summary>
        public static bool IsValid(int playerId, CyrevioGameState gameState) {
            //prüfe, ob aktuell aktiver spieler
            if (gameState.Match.GetActiveStartPhasePlayerId(gameState) != playerId) {
                return false;
            }

            //prüfe, ob noch keine zweite Siedlungsposition gesetzt ist
            if (gameState.IntermediateState.SecondSettlementPosition != null) {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Reads the player, the chosen position and the piece type (road or ship) from the
        /// candidate selection and places that piece. Storing the resulting path piece in
        /// LastPlacedPathPiece lets later steps, such as the treasure check in TreasureRule, find
        /// the edge that was just built on.
        /// </summary>
        public static void Apply(CommonGameActionState actionState, CyrevioGameState gameState) {
            int playerId = actionState.PlayerId.Value;
            var selectedPosition = actionState.CyrevioGameActionState.AsCandidates.SelectedPosition;
            var selectedType =actionState.CyrevioGameActionState.AsCandidates.SelectedType;
            //wandle Inventar in reale Strasse um
            CommonOperations.PlaceOnBoardFromInventory(selectedType,selectedPosition, playerId, gameState);
            //merke sie als letztes gebautes Teil
            gameState.IntermediateState.LastPlacedPathPiece = BoardQuery.GetPathAtPosition(gameState, selectedPosition);
        }

        /// <summary>
        /// Normal-phase variant: the land and water lists are each filled only if the player still
        /// owns that piece type. A player with no pieces therefore gets an empty candidate set,
        /// which IsValidFreeRoad rejects.
        /// </summary>
        public static Seafarer_SelectLandOrWaterTile_GameActionState CreateCandidatesDevCard(CyrevioGameState gameState, int playerId) {
            Seafarer_SelectLandOrWaterTile_GameActionState candidates =
                Seafarer_SelectLandOrWaterTile_GameActionState.CreateEmpty();
            if (InventoryOperations.HasGamePieceOfType(GamePieceType.Road, playerId, gameState)) {
                candidates.LandPositions = BuildOperations.GetRoadPositions(playerId, gameState);
            }
            if (InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, playerId, gameState)) {
                candidates.WaterPositions = BuildOperations.GetShipPositions(playerId, gameState);
            }
            return candidates;
        }

        /// <summary>
        /// The two phase checks differ only in which active-player lookup they use; the rest is
        /// shared in AbleToPlay.
        /// </summary>
        public static bool ValidToPlayNormalPhase(int playerId, CyrevioGameState gameState) {
            //prüfe, ob aktiver Spieler
            if (gameState.Match.GetActivePlayerId(gameState) != playerId) {
                return false;
            }

            //prüfe, ob Strassen im Inventar vorhanden sind
            return AbleToPlay(playerId, gameState);
        }

        public static bool ValidToPlayStartPhase(int playerId, CyrevioGameState gameState) {
            //prüfe, ob aktiver Spieler
            if (gameState.Match.GetActiveStartPhasePlayerId(gameState) != playerId) {
                return false;
            }

            //prüfe, ob Strassen im Inventar vorhanden sind
            return AbleToPlay(playerId, gameState);
        }
        
        /// <summary>
        /// Requires at least one road or ship in inventory and a positive FreeRoadCount. A null
        /// count is treated as 0, so the action is refused when no free-road grant has been set.
        /// </summary>
        private static bool AbleToPlay(int playerId, CyrevioGameState gameState) {
            //prüfe, ob Strassen im Inventar vorhanden sind
            if (!InventoryOperations.HasGamePieceOfType(GamePieceType.Road, playerId, gameState) && !InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, playerId, gameState)) {
                return false;
            }

            //prüfe, ob noch strassen gebaut werden dürfen
            if (gameState.IntermediateState.FreeRoadCount.GetValueOrDefault(0) <= 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only checks that at least one land or water candidate exists; the player and the phase
        /// are not examined here.
        /// </summary>
        public static bool IsValidFreeRoad(int playerId, CyrevioGameState gameState, Seafarer_SelectLandOrWaterTile_GameActionState selectPosition) {
            //hole die Positionen, die gebaut werden können
            if (selectPosition.LandPositions.Count == 0 && selectPosition.WaterPositions.Count == 0){
                return false;
            }
            return true;
        }
        public static void ApplyFree(int playerId, HexGridPosition position, CyrevioGameState gameState, GamePieceType selectedType, Seafarer_SelectLandOrWaterTile_GameActionState actionState) {
            CommonOperations.PlaceOnBoardFromInventory(selectedType,position, playerId, gameState);
            // The candidate count comes from the action state passed in, that is, the positions
            // offered before this placement. If pieces remain and there were candidates, one free
            // placement is used up; otherwise the count is forced to 0 to end the grant. For
            // example, FreeRoadCount 2 with pieces left becomes 1, but it becomes 0 once the last
            // road and ship are placed.
            int candidates = actionState.LandPositions.Count + actionState.WaterPositions.Count;
            bool hasRoadOrShip = InventoryOperations.HasGamePieceOfType(GamePieceType.Road, playerId, gameState) || InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, playerId, gameState);
            if (hasRoadOrShip && candidates > 0) {
                gameState.IntermediateState.FreeRoadCount -= 1;
            } else {
                gameState.IntermediateState.FreeRoadCount = 0;
            }

            // if count == 0 remove state
            if(gameState.IntermediateState.FreeRoadCount == 0) {
                gameState.IntermediateState.DevCardState = null;
                gameState.IntermediateState.ProgressCardState = null;
            }
            gameState.IntermediateState.LastPlacedPathPiece = BoardQuery.GetPathAtPosition(gameState, position);
        }
    /// <summary>
    /// Unlike ValidToPlayNormalPhase, this check ignores FreeRoadCount; the remaining count for
    /// this path is ProgressCardState.RepeatsLeft, which ApplyFreeRoadShip updates.
    /// </summary>
    public static bool AbleFreeRoadShip(int playerId, CyrevioGameState gameState) {
        //prüfe, ob aktiver Spieler
        if (gameState.Match.GetActivePlayerId(gameState) != playerId) {
            return false;
        }
            //prüfe, ob Strassen im Inventar vorhanden sind
            if (!InventoryOperations.HasGamePieceOfType(GamePieceType.Road, playerId, gameState) && !InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, playerId, gameState))
            {
                return false;
            }

            return true;
        }

        public static void ApplyFreeRoadShip(int playerId, HexGridPosition position, CyrevioGameState gameState, GamePieceType selectedType, Seafarer_SelectLandOrWaterTile_GameActionState actionState)
        {
            CommonOperations.PlaceOnBoardFromInventory(selectedType,position, playerId, gameState);
            // Follows the same bookkeeping as ApplyFree but uses ProgressCardState.RepeatsLeft, so
            // a progress card state must be present. At zero only ProgressCardState is cleared;
            // DevCardState is left untouched.
            int candidates = actionState.LandPositions.Count + actionState.WaterPositions.Count;
            bool hasRoadOrShip = InventoryOperations.HasGamePieceOfType(GamePieceType.Road, playerId, gameState) || InventoryOperations.HasGamePieceOfType(GamePieceType.Ship, playerId, gameState);
            if (hasRoadOrShip && candidates > 0) {
                gameState.IntermediateState.ProgressCardState.RepeatsLeft -=1;
            } else {
                gameState.IntermediateState.ProgressCardState.RepeatsLeft = 0;
            }

            // if count == 0 remove state
            if(gameState.IntermediateState.ProgressCardState.RepeatsLeft == 0) {
                gameState.IntermediateState.ProgressCardState = null;
            }
            gameState.IntermediateState.LastPlacedPathPiece = BoardQuery.GetPathAtPosition(gameState, position);
        }
    }
}
