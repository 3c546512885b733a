/*
 * Decides where the AI places the robber or the pirate, and which player it robs.
 * GenerateRobableFields counts opposing buildings on each land tile. GenerateDisturbanceFactor
 * weights those counts by the tile's revenue and by how scarce its resource is expected to be. The
 * chooser methods do not compute these scores themselves: they read them from the
 * TileDisturbanceFactor and IndividualTileDisturbanceFactor maps in the CyrevioPlayerDataCache,
 * filter candidates by game situation, and take the highest score.
 * ChooseBestRobberOrPiratePosition scores water tiles for the pirate first and turns to the robber
 * only when the pirate branch is not taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
    public class RobberFunctions
    {
        /// <summary>
        /// Multiplier for a tile whose resource is expected at or above the mean of the
        /// expected-resource vector; it is lower than the factor for scarcer resources, so blocking
        /// a scarce resource scores higher.
        /// </summary>
        const double FREQUENCY_OF_RESOURCE_FACTOR_HIGH = 1.5;
        /// <summary>
        /// Multiplier for a resource expected below that mean.
        /// </summary>
        const double FREQUENCY_OF_RESOURCE_FACTOR_LOW = 2.0;

        #region GenerateDisturbanceFactor

        /// <param name="playerId"> ignore all other player ids than this, -1 means any player</param>
        public static Dictionary<FacePosition, double> GenerateDisturbanceFactor(CyrevioPlayerDataCache aiData, int playerId = -1)
        {
            Dictionary<FacePosition, double> result = new Dictionary<FacePosition, double>();
            // GenerateRobableFields returns only tiles with at least one counted opposing building
            // and no AI building, so every other tile is absent from the result rather than scored
            // zero.
            Dictionary<FacePosition, int> fields = GenerateRobableFields(aiData, playerId);

            foreach (FacePosition i in fields.Keys)
            {
                // Tiles missing from resourceTiles are skipped and get no entry.
                if (aiData.Board.resourceTiles.ContainsKey(i))
                {
                    ResourceIndex ri = aiData.Board.resourceTiles[i];
                    double tileRevenue = 0;
                    // A tile with no revenue distribution keeps a revenue of 0 and so scores 0,
                    // but it still gets an entry.
                    if (aiData.TileResourceDistributions.ContainsKey(i))
                    {
                        ResourceDistribution tileRevenues = aiData.TileResourceDistributions[i];
                        tileRevenue = tileRevenues.Revenue.Sum;
                    }

                    // With playerId -1 the scarcity check uses the global expectation; otherwise
                    // it uses that player's own, so a given player id must be a key of
                    // PlayerResourceDistribution.
                    ResourceVector rv = playerId < 0 ? aiData.GlobalResourceDistribution.Expected : aiData.PlayerResourceDistribution[playerId].Expected;
                    double mean = rv.Mean;
                    double frequencyOfResourceFactor = rv[ri] >= mean ? FREQUENCY_OF_RESOURCE_FACTOR_HIGH : FREQUENCY_OF_RESOURCE_FACTOR_LOW;

                    int numberOfBuildings = fields[i];

                    // Example: a revenue sum of 0.25, a resource below the mean (factor 2.0) and
                    // one city plus one settlement (count 3) give 0.25 * 2.0 * 3 = 1.5.
                    double tileDisturbanceFactor = tileRevenue * frequencyOfResourceFactor * numberOfBuildings;

                    result.Add(i, tileDisturbanceFactor);
                }
            }

            return result;
        }

        /// <summary>
        /// Key: PlayerId
        /// </summary>
        public static Dictionary<int, Dictionary<FacePosition, double>> GenerateIndividualDisturbanceFactors(CyrevioPlayerDataCache aiData)
        {
            Dictionary<int, Dictionary<FacePosition, double>> individualTileDisturbanceFactor = new Dictionary<int, Dictionary<FacePosition, double>>();

            // Builds one map per board player, each restricted to that player's buildings. If the
            // AI's own id is among the keys, its map comes out empty, because
            // GenerateRobableFields never counts the AI's buildings.
            foreach (int p in aiData.Board.players.Keys)
            {
                individualTileDisturbanceFactor.Add(p, GenerateDisturbanceFactor(aiData, p));
            }

            return individualTileDisturbanceFactor;
        }

        #endregion

        /// <param name="playerId">ignore all other player buildings but this Key</param>
        /// <returns>
        /// Key: Position,
        /// Value: Count of buildings, cities count double
        /// </returns>
        private static Dictionary<FacePosition, int> GenerateRobableFields(CyrevioPlayerDataCache aiData, int playerId = -1)
        {
            // Leading players are exempt from the Easy-difficulty blocking rule below.
            List<int> leadingPlayers = EndGame.GetLeadingPlayers(aiData, aiData.PlayerIds);
            HashSet<FacePosition> landTiles = CyrevioBoardBridge.GetAllLandTiles(aiData.GameState);
            Dictionary<FacePosition, int> resultWithBuildings = new Dictionary<FacePosition, int>();

            foreach (FacePosition landTile in landTiles)
            {
                // Per-tile flags: aiBlocked marks tiles the Easy AI leaves alone, and aiOnTile
                // marks tiles that hold one of the AI's own buildings.
                bool aiBlocked = false;
                bool aiOnTile = false;
                int sumBuildings = 0;
                CornerPosition[] landTileCorners = landTile.GetCorners();
                foreach (CornerPosition corner in landTileCorners)
                {
                    PositionedGamePiece building = CyrevioBoardBridge.GetBuildingAtPosition(aiData.GameState, corner);
                    if (building != null)
                    {
                        int ownerId = building.Piece.OwnedByPlayer;
                        // aiOnTile is set as the corners are visited, so the Easy check below only
                        // sees AI buildings on corners already visited. Once it is set, the tile
                        // is dropped at the end in any case.
                        if (ownerId == aiData.PlayerId) // Priority 2: AI on fields
                            aiOnTile = true;
                        if (!aiOnTile && aiData.GameState.Player[ownerId].PlayerType == PlayerType.Human && !leadingPlayers.Contains(ownerId))
                        {
                            // On Easy, a human owner who is not among the leading players blocks
                            // the whole tile.
                            if (aiData.Difficulty == AIDifficulty.Easy)
                            {
                                aiBlocked = true;
                            }
                        }
                        // Only opponents' buildings are counted, and only those of playerId when
                        // one is given. A city counts 2 and any other building 1, so a city plus a
                        // settlement gives 3.
                        if (ownerId != aiData.PlayerId && (playerId < 0 || ownerId == playerId)) // Priority 3: Human on fields
                        {
                            sumBuildings += (BoardQuery.IsCity(building.Piece.Type) ? 2 : 1);
                        }
                    }
                }

                // A tile qualifies only if the AI has no building on it, at least one building was
                // counted, and the Easy rule did not block it.
                if (!aiOnTile && sumBuildings > 0 && !aiBlocked)
                {
                    resultWithBuildings.Add(landTile, sumBuildings);
                }
            }

            return resultWithBuildings;
        }

        /// <param name="fields">
        /// Skip all not found fields
        /// If null, we ignore nothing</param>
        public static HexGridPosition ChooseMostDisturbantRobberPosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> validPositions, Dictionary<FacePosition, double> fields = null)
        {
            // validPositions must be non-empty, because its first entry is the fallback when no
            // position has a score or passes the filter.
            List<FacePosition> facePositions = validPositions.Select((HexGridPosition hexPosition) => hexPosition.AsFacePos).ToList();
            FacePosition result = facePositions[0];
            // Starting at int.MinValue lets any real score win. Ties keep the earlier position,
            // since only a strictly larger value replaces it.
            double resultValue = int.MinValue;
            foreach (FacePosition facePosition in facePositions)
            {
                if (aiData.TileDisturbanceFactor.ContainsKey(facePosition))
                {
                    // fields serves only as a key filter; the compared value always comes from
                    // aiData.TileDisturbanceFactor. A non-null but empty map therefore rejects
                    // every position and leaves the first valid one.
                    if (fields == null || fields.ContainsKey(facePosition)) // All face positions included
                    {
                        double value = aiData.TileDisturbanceFactor[facePosition];
                        if (value > resultValue)
                        {
                            resultValue = value;
                            result = facePosition;
                        }
                    }
                }
            }

            return new HexGridPosition(result);
        }

        /// <summary>
        /// Same selection as ChooseMostDisturbantRobberPosition, but scored from one player's own
        /// map. validPositions must be non-empty, and playerId must be a key of
        /// IndividualTileDisturbanceFactor.
        /// </summary>
        public static HexGridPosition ChooseMostDisturbantIndividualRobberPosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> validPositions, int playerId)
        {
            List<FacePosition> facePositions = validPositions.Select((HexGridPosition hexPosition) => hexPosition.AsFacePos).ToList();
            FacePosition result = facePositions[0];
            double resultValue = int.MinValue;
            foreach (FacePosition facePosition in facePositions)
            {
                if (aiData.IndividualTileDisturbanceFactor[playerId].ContainsKey(facePosition))
                {
                    double value = aiData.IndividualTileDisturbanceFactor[playerId][facePosition];
                    if (value > resultValue)
                    {
                        resultValue = value;
                        result = facePosition;
                    }
                }
            }

            return new HexGridPosition(result);
        }

        /// <summary>
        /// Answers the question, how likely a player has the demanded resource.
        /// This method is important to choose the correct player (-> trading).
        /// </summary>
        public static Dictionary<int, double> ProbabilitiesOfMostImportantResource(CyrevioPlayerDataCache aiData)
        {
            Dictionary<int, double> result = new Dictionary<int, double>();

            // Most demand resource
            List<ResourceData> sortedDemandList = TradingTable.GenerateSortedDemandList(aiData);
            // With no demanded resource the result stays empty.
            if (sortedDemandList.Count > 0)
            {
                ResourceIndex mostDemandResource = sortedDemandList.First().resourceIndex;

                foreach (AIPlayerData i in aiData.Board.players.Values)
                {
                    ResourceVector handResources = ResourceEngine.PlayerHandResources(i.playerId, aiData.GameState);
                    double handResourcesAll = handResources.Sum;
                    double handResourcesOfType = handResources[mostDemandResource];
                    // Players with an empty hand get no entry, which also avoids dividing by zero.
                    if (handResourcesAll > 0)
                    {
                        // This is the percentage of the hand made up of the most demanded
                        // resource: 2 of 8 cards gives 100 / 8 * 2 = 25.
                        double probability = 100d / handResourcesAll * handResourcesOfType;

                        result.Add(i.playerId, probability);
                    }
                }
            }

            return result;
        }

        #region ChooseBestRobberPosition

        #region Situation A (V1): Everything is fine

        /// <summary>
        /// AI is neither under attack nor about to win
        /// </summary>
        public static bool IsSituationA_EverythingIsFine(CyrevioPlayerDataCache aiData)
        {
            // Both EndGame checks must be false. When this returns true, ChooseBestRobberPosition
            // never consults Situation B.
            return !EndGame.AnyOpponentNeedsVPToWin(aiData, 3)
                  && !EndGame.AnyOpponentLeadsWithVP(aiData, 2);
        }

        #endregion

        #region Situation B (V2): One opponent needs 3vp to win => Prefer this opponent

        public static bool IsSituationB_OpponentAboutToWin(CyrevioPlayerDataCache aiData)
        {
            return EndGame.AnyOpponentNeedsVPToWin(aiData, 3);
        }

        #endregion

        public static bool IgnoreHumanPlayer(CyrevioPlayerDataCache aiData)
        {
            return false;
        }

        public static HexGridPosition ChooseBestRobberPosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> validPositions, AIMemoryState memory)
        {
            // Occupy robber should not be placed on a person who just stole your resource
            if (memory.chainActionTarget != null)
            {
                // A pending chain target is returned at once and cleared, so it drives a single
                // placement only.
                HexGridPosition target = memory.chainActionTarget;
                memory.chainActionTarget = null;
                return target;
            }

            if (IsSituationA_EverythingIsFine(aiData))
            {
                // Is one opponent likely to hold the demand resource, then place the robber on the fields of these opponents
                List<KeyValuePair<int, double>> likelyOpponents = aiData.ProbabilityOfMostDemandResourcePerPlayer
                    .Where((KeyValuePair<int, double> d) => (d.Value >= 33) && (d.Key != aiData.PlayerId)).ToList();
                // Opponents whose value is 33 or more qualify; the AI's own entry is excluded.
                if (likelyOpponents.Count > 0)
                {
                    Dictionary<FacePosition, double> mostDisturbantFacesOfBestProbabilities = new Dictionary<FacePosition, double>();
                    // On a shared tile the first qualifying opponent's score is kept. Only the
                    // keys matter later, because ChooseMostDisturbantRobberPosition takes its
                    // values from TileDisturbanceFactor.
                    foreach (KeyValuePair<int, double> pair in likelyOpponents)
                    {
                        // ProbabilityOfMostDemandResourcePerPlayer is key: playerId, value: probability
                        mostDisturbantFacesOfBestProbabilities = mostDisturbantFacesOfBestProbabilities
                            .Concat(aiData.IndividualTileDisturbanceFactor[pair.Key].Where(x => !mostDisturbantFacesOfBestProbabilities.Keys.Contains(x.Key)))
                            .ToDictionary(entry => entry.Key, entry => entry.Value);
                    }
                    return ChooseMostDisturbantRobberPosition(aiData, validPositions, mostDisturbantFacesOfBestProbabilities);
                }
                // With no likely opponent, every valid position is scored without a filter.
                return ChooseMostDisturbantRobberPosition(aiData, validPositions);
            }

            if (IsSituationB_OpponentAboutToWin(aiData))
            {
                // Find opponent which is about to win
                List<int> opponentIds = EndGame.GetOpponentsWhichNeedVPToWin(aiData, 3);
                Dictionary<FacePosition, double> fields = new Dictionary<FacePosition, double>();
                // Starting at int.MinValue makes the first opponent win. Sympathy starts at 10, so
                // a later opponent with equal VPs replaces the current choice only with strictly
                // lower sympathy.
                int mostVPs = int.MinValue;
                double sympathy = 10; // lesser sympathy, more enemies
                foreach (int opponentId in opponentIds)
                {
                    int opponentVPs = BaseVictoryPointsRule.GetVisibleVictoryPoints(opponentId, aiData.GameState);
                    double opponentSympathy = Sympathy.GenerateSympathyForOpponent(aiData, opponentId);
                    // Example: two opponents at 8 VP with sympathies 2 and -1; the second replaces
                    // the first because its sympathy is lower.
                    if ((opponentVPs > mostVPs) || (opponentVPs == mostVPs && opponentSympathy < sympathy))
                    {
                        fields = aiData.IndividualTileDisturbanceFactor[opponentId];
                        mostVPs = opponentVPs;
                        sympathy = opponentSympathy;
                    }
                }

                // If no opponent id came back, fields is still the empty map, so no position
                // passes the filter and the first valid position is returned.
                return ChooseMostDisturbantRobberPosition(aiData, validPositions, fields);
            }

            // Reached only when neither situation holds; every valid position is scored.
            return ChooseMostDisturbantRobberPosition(aiData, validPositions); // fields = null
        }

        #endregion

        #region ChooseBestPiratePosition

        /// <returns>water tile position where the pirate should be placed</returns>
        public static ChooseLowest<HexGridPosition> ChooseBestPiratePosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> validPositions)
        {
            Dictionary<int, double> probabilityOfResourcePerAccount = aiData.ProbabilityOfMostDemandResourcePerPlayer;

            // Collects every candidate together with its scores; ChooseBestRobberOrPiratePosition
            // reads Lowest and Secondary from it.
            ChooseLowest<HexGridPosition> result = new ChooseLowest<HexGridPosition>(null);
            List<FacePosition> waterStock = validPositions.Select(x => x.AsFacePos).ToList();
            foreach (FacePosition position in waterStock)
            {
                // Declared per tile but outside the edge loop, so it accumulates: +10 for each AI
                // ship path the tile would cut and -1 for each opposing ship edge seen so far. For
                // example, a tile that cuts the settlement path, after one opposing ship edge,
                // scores 9.
                double rewardYourself = 0; // as lower, as better
                if (PirateBlocksEndOfShipLineToSettlement(aiData, position))
                    rewardYourself += 10;
                if (PirateBlocksEndOfShipLineToLongestRoad(aiData, position))
                    rewardYourself += 10;

                foreach (EdgePosition edgePosition in position.GetEdges())
                {
                    // Reset for each edge, so an edge without an opposing ship adds a candidate
                    // with probability and sympathy 0.
                    double sympathyLocal = 0, probabilityOfResource = 0;
                    PositionedGamePiece ship = CyrevioBoardBridge.GetShipAtPosition(aiData.GameState, edgePosition);
                    if (ship != null)
                    {
                        int ownerId = ship.Piece.OwnedByPlayer;
                        if (ownerId != aiData.PlayerId) // Don't set pirate on your ships
                        {
                            rewardYourself--; // Pirate against ships
                            // TryGetValue leaves 0 for an owner with no probability entry.
                            probabilityOfResourcePerAccount.TryGetValue(ownerId, out probabilityOfResource);
                            if (aiData.GameState.Player[aiData.PlayerId].Sympathy != null) // AI is configured for Sympathy
                            {
                                aiData.GameState.Player[aiData.PlayerId].Sympathy.TryGetValue(ownerId, out sympathyLocal);
                            }
                        }
                    }
                    // One candidate is added per edge, so a tile is added several times with its
                    // running score. The probability is negated so that a higher chance fits the
                    // same lower-is-better reading as rewardYourself.
                    result.Add(position.ToHexGridPosition, rewardYourself, -probabilityOfResource, sympathyLocal);
                }
            }

            return result;
        }

        #endregion

        public static int ChooseBestPlayerToRob(CyrevioPlayerDataCache aiData, SelectPlayer_GameActionState asSelectAblePlayers)
        {
            // PlayersList must be non-empty. Its first player is the fallback when none has a
            // probability entry, and ties keep the earlier player.
            int robbedPlayer = asSelectAblePlayers.PlayersList[0]; // Should not be null
            double probabilityOfResource = int.MinValue;
            foreach (int player in asSelectAblePlayers.PlayersList)
            {
                if (aiData.ProbabilityOfMostDemandResourcePerPlayer.ContainsKey(player))
                {
                    double localProbabilityOfResource = aiData.ProbabilityOfMostDemandResourcePerPlayer[player];
                    if (localProbabilityOfResource > probabilityOfResource)
                    {
                        probabilityOfResource = localProbabilityOfResource;
                        robbedPlayer = player;
                    }
                }
            }
            return robbedPlayer;
        }

        public static void ChooseBestRobberOrPiratePosition(CyrevioPlayerDataCache aiData, ref CommonGameActionState action, AIMemoryState memory)
        {
            // The pirate is scored on the water positions first; the land positions are used only
            // if the pirate branch does not return.
            ChooseLowest<HexGridPosition> bestPiratePosition = ChooseBestPiratePosition(aiData, action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions);
            if (bestPiratePosition.Secondary != double.MaxValue) // Check if pirate would be placed next to AI ships
            {
                // Negating Secondary restores the positive probability that
                // ChooseBestPiratePosition stored negated. The pirate is used when the action
                // already selects it or when ShouldUsePirate agrees.
                if (action.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Pirat || ShouldUsePirate(aiData, -bestPiratePosition.Secondary))
                {
                    action.CyrevioGameActionState.AsCandidates.SelectedPosition = bestPiratePosition.Lowest;
                    action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Pirat;
                    return;
                }
            }

            // Otherwise the robber is placed on a land position.
            action.CyrevioGameActionState.AsCandidates.SelectedPosition = RobberFunctions.ChooseBestRobberPosition(aiData, action.CyrevioGameActionState.AsSelectPositionOnTile.LandPositions, memory);
            action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Robber;
        }

        static bool ShouldUsePirate(CyrevioPlayerDataCache aiData, double bestProbabilityOfResource)
        {
            // True if the pirate, at its current spot, cuts one of the AI's ship paths. Also true
            // if the robber does not touch the AI's buildings and the best pirate target has some
            // chance of holding the demanded resource.
            return PirateBlocksEndOfShipLineToSettlement(aiData, CyrevioBoardBridge.GetPiratePosition(aiData.GameState))
                || PirateBlocksEndOfShipLineToLongestRoad(aiData, CyrevioBoardBridge.GetPiratePosition(aiData.GameState))
                || (!RobberBlocksPlayer(aiData, aiData.PlayerId) && bestProbabilityOfResource > 0);
        }

        /// <summary>
        /// Edges that are blocked by the pirate, since it sits on a tile and thus "blocks" the edge
        /// </summary>
        /// <returns>set of blocked edges</returns>
        static HashSet<EdgePosition> BlockedByPirate(CyrevioPlayerDataCache aiData, FacePosition piratePosition)
        {
            // A null position blocks nothing.
            return piratePosition == null
                ? new HashSet<EdgePosition>()
                : new HashSet<EdgePosition>(piratePosition.GetEdges());
        }

        static bool IsPathBlockedByPirate(CyrevioPlayerDataCache aiData, CornerPathNode target, FacePosition piratePosition)
        {
            // Each edge of the pirate's tile is mapped to its FastEdge so it can be compared with
            // viaEdge on the path nodes.
            IEnumerable<FastEdge> blocked = BlockedByPirate(aiData, piratePosition)
                .Select(p => CyrevioBoardCache.GetAllFastEdges(aiData.GameState)[p.ToHexGridPosition.AsEdgePos]);
            foreach (CornerPathNode path in target.Path)
            {
                // Nodes without a viaEdge are skipped; a single blocked edge anywhere on the path
                // is enough.
                if (path.viaEdge != null && blocked.Contains(path.viaEdge))
                    return true;
            }
            return false;
        }

        public static bool PirateBlocksEndOfShipLineToSettlement(CyrevioPlayerDataCache aiData, FacePosition piratePosition)
        {
            // Uses the settlement target for the AI itself; with no target, nothing counts as
            // blocked.
            Attractive<CornerPathNode> bestCity = aiData.BestTargetForSettlement((aiData.PlayerId));
            if (bestCity != null)
            {
                return IsPathBlockedByPirate(aiData, bestCity.Value, piratePosition);
            }

            return false;
        }

        public static bool PirateBlocksEndOfShipLineToLongestRoad(CyrevioPlayerDataCache aiData, FacePosition piratePosition)
        {
            // A null ActiveEndTarget means there is no path to block.
            Attractive<CornerPathNode> best = aiData.ActiveEndTarget;
            if (best != null)
            {
                return IsPathBlockedByPirate(aiData, best.Value, piratePosition);
            }

            return false;
        }
        
        public static bool RobberBlocksPlayer(CyrevioPlayerDataCache aiData, int activePlayerId)
        {
            // Returns true as soon as any corner of the robber's tile holds a building of that
            // player.
            CornerPosition[] robberCorners = CyrevioBoardBridge.GetRobberPosition(aiData.GameState).GetCorners();

            foreach (CornerPosition robberCorner in robberCorners)
            {
                PositionedGamePiece building = CyrevioBoardBridge.GetBuildingAtPosition(aiData.GameState, robberCorner);
                if (building != null && building.Piece.OwnedByPlayer == activePlayerId)
                    return true;
            }
            return false;
        }
    }
}
