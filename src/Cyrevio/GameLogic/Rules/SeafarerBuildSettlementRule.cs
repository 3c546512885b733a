/*
 * Checks and performs settlement building in the seafarer rules, where a settlement may connect
 * through roads or ships. GetValidLocations merges both sources of positions. IsValid requires the
 * active player, a settlement piece in stock, the build resources and at least one position. Apply
 * places the piece, pays the cost and may award an island point through CheckForNewIsland.
 */
namespace Cyrevio.GameLogic.Rules
{
    using Cyrevio.GameLogic.Model;
    using Operations;
    using System.Collections.Generic;

    public static class SeafarerBuildSettlementRule
    {
        public static CandidateSelection_GameActionState CreateCandidates(int playerId, CyrevioGameState gameState)
        {
            CandidateSelection_GameActionState candidateSelection = CandidateSelection_GameActionState.CreateEmpty();
            candidateSelection.ValidPositions = GetValidLocations(playerId, gameState);
            return candidateSelection;
        }

        /// <summary>
        /// Positions from ship routes are appended only if not already present, so the merge adds
        /// no duplicates. The Contains check makes this quadratic in list size.
        /// </summary>
        public static List<HexGridPosition> GetValidLocations(int playerId, CyrevioGameState gameState)
        {
            List<HexGridPosition> returnList = BuildOperations.GetSettlementPositions(playerId, gameState);
            List<HexGridPosition> add = BuildOperations.GetSettlementPositionsFromShipRoads(playerId, gameState);
            foreach (HexGridPosition a in add)
            {
                if (!returnList.Contains(a))
                {
                    returnList.Add(a);
                }
            }
            return returnList;
        }

        public static bool IsValid(int playerId, CyrevioGameState gameState)
        {
            int activePlayerId = gameState.Match.GetActivePlayerId(gameState);
            if (activePlayerId != playerId)
            {
                return false;
            }

            if (!InventoryOperations.HasGamePieceOfType(GamePieceType.Settlement, playerId, gameState))
            {
                return false;
            }

            if (!InventoryOperations.HasBuildResources(CyrevioBuildCostType.Base_Settlement, playerId, gameState))
            {
                return false;
            }

            // Builds the full candidate list just to test it for emptiness, after the cheaper
            // inventory checks.
            if (CreateCandidates(playerId, gameState).ValidPositions.Count == 0)
            {
                return false;
            }

            return true;
        }

        public static void Apply(
            int playerId,
            HexGridPosition settlementPosition,
            CyrevioGameState gameState,
            CardBundleModel cost)
        {
            if (gameState.StaticState.RuleId == CyrevioGameRuleId.BaseHarborMaster)
            {
                gameState.IntermediateState.NeedToCheckHarborMaster = true;
            }

            gameState.IntermediateState.NeedToCheckLongestRoad = true;

            // The settlement is on the board before CheckForNewIsland runs, which is why that
            // method skips the new position when scanning buildings.
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, settlementPosition, playerId, gameState);

            InventoryOperations.RemoveResourcesForBuild(cost, playerId, gameState);

            CheckForNewIsland(playerId, settlementPosition, gameState);


        }

        /// <summary>
        /// Awards one island point when the new settlement is the player's first building in its
        /// island group. Group -1 means the corner belongs to no group, and other buildings with -1
        /// never count as sharing it.
        /// </summary>
        private static void CheckForNewIsland(int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState)
        {
            int islandGroupNr = Queries.BoardQuery.GetIslandGroupNumberOfCorner(settlementPosition, gameState);

            if (islandGroupNr == -1)
            {
                return;
            }



            List<PositionedGamePiece> allBuildings = Queries.BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
            bool hasOtherBuildingInIslandArea = false;
            foreach (PositionedGamePiece building in allBuildings)
            {
                if (building.Position == settlementPosition)
                {
                    continue;
                }


                int otherSettlementIslandGroupNr = Queries.BoardQuery.GetIslandGroupNumberOfCorner(building.Position, gameState);


                if (otherSettlementIslandGroupNr == islandGroupNr && otherSettlementIslandGroupNr != -1)
                {
                    hasOtherBuildingInIslandArea = true;
                }

            }

            // Example: a new settlement in group 3 with the player's other buildings in groups 1
            // and -1 finds no match, so IslandPoints goes from null or 0 to 1.
            if (!hasOtherBuildingInIslandArea)
            {
                // A null counter is treated as 0.
                gameState.Player[playerId].Inventory.IslandPoints = gameState.Player[playerId].Inventory.IslandPoints.GetValueOrDefault() + 1;
            }
        }

        /// <summary>
        /// Example: 2 island points with VictoryPointPerIsland 2 gives 4. An unset value on either
        /// side counts as 0.
        /// </summary>
        public static int GetPlayerPointsForIsland(int playerId, CyrevioGameState gameState)
        {
            int givenPointsPerIsland = gameState.Board.VictoryPointPerIsland.GetValueOrDefault();
            int playerPoints = gameState.Player[playerId].Inventory.IslandPoints.GetValueOrDefault() * givenPointsPerIsland;

            return playerPoints;
        }

    }
}
