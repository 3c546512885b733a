/*
 * Static helpers that let the AI weigh resources: they compare a player's hand with what a build
 * or improvement costs, choose which cards to give away, steal or demand, and look for commodities
 * that opponents hold or that the player produces. Most methods read hands fresh through
 * InventoryOperations.GetResources(...).ToResourceVector() and take everything else from the
 * CyrevioPlayerDataCache and its GameState, so the class keeps no state of its own. A shortfall is
 * always the cost vector minus the hand, passed through MaxZero. Opponent checks add up one result
 * per id in aiData.OpponentIds. Every Find* method with an out parameter first sets it to Gold and
 * only sets a real choice when it returns true, so callers should read the out value only after a
 * true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Controllers.AI
{
    using Cyrevio.GameLogic.Model.Advanced;

    /// <summary>
    /// Only static members. Two enum families are handled: ResourceIndex, and the BaseResourceType
    /// / CakResourceType / CityImprovementType enums. The conversion helpers near the end map
    /// between them.
    /// </summary>
    internal class ResourceEngine
    {
        /// <summary>
        /// The opponent checks further down repeat this same conversion inline rather than calling
        /// this method.
        /// </summary>
        public static ResourceVector PlayerHandResources(int playerId, CyrevioGameState gameState)
        {
            return InventoryOperations.GetResources(playerId, gameState).ToResourceVector();
        }

        public static ResourceVector BuildCost(CyrevioPlayerDataCache aiData, CyrevioBuildCostType buildCostType)
        {
            // The cost depends only on the cost type and the game state; the player's own
            // situation plays no part here.
            return InventoryOperations.GetBuildCostsForCostType(buildCostType, aiData.GameState).ToResourceVector();
        }

        public static ResourceVector BuildCost(CyrevioPlayerDataCache aiData, int playerId, CityImprovementType improvement)
        {
            // The price of a city improvement depends on the level the player already holds, so
            // that level is read from the cache first and then passed to the cost lookup.
            int currentLevel = aiData.PlayerImprovements(playerId)[improvement];
            return InventoryOperations.GetCostsForCityImprovement(currentLevel, improvement, aiData.GameState).ToResourceVector();
        }

        public static bool PlayerHasResource(CyrevioPlayerDataCache aiData, ResourceVector resourceToDemand, List<int> players)
        {
            // Stops at the first player whose hand Contains the whole demanded vector. An empty
            // list, or no match at all, falls through to false.
            foreach (int safeOpponentId in players)
            {
                ResourceVector playerHand = PlayerHandResources(safeOpponentId, aiData.GameState);
                // Does this player has at least one resource of the demanded type?
                if (playerHand.Contains(resourceToDemand)) { return true; }
            }
            return false;
        }

        public static bool OpponentHasResource(CyrevioPlayerDataCache aiData, ResourceVector resourceToDemand)
        {
            // Passes the cache's opponent list, so the AI player's own hand is never checked here.
            return PlayerHasResource(aiData, resourceToDemand, aiData.OpponentIds);
        }

        public static ResourceVector MissingResources(CyrevioPlayerDataCache aiData, int playerId, CyrevioBuildCostType buildCostType)
        {
            ResourceVector playerHand = PlayerHandResources(playerId, aiData.GameState);
            ResourceVector buildCosts = BuildCost(aiData, buildCostType);

            // Example: a cost of 2 ore against a hand of 1 ore and 3 grain gives a difference of
            // +1 ore and −3 grain before MaxZero is applied.
            return (buildCosts - playerHand).MaxZero;
        }

        public static ResourceVector MissingResources(CyrevioPlayerDataCache aiData, int playerId, CityImprovementType buyCostType, int level)
        {
            ResourceVector playerHand = PlayerHandResources(playerId, aiData.GameState);
            // The level argument is not passed on. The cost comes from the player's current level,
            // which BuildCost reads itself.
            ResourceVector costs = BuildCost(aiData, playerId, buyCostType);
            return (costs - playerHand).MaxZero;
        }

        public static bool HighProbabilityOfDrawingImportantResource(CyrevioPlayerDataCache aiData, int opponentId)
        {
            // Keeps only the cache entries whose key is this opponent and whose value is at least
            // 50.0. One matching entry is enough for true.
            List<KeyValuePair<int, double>> result = aiData.ProbabilityOfMostDemandResourcePerPlayer.Where(d => d.Value >= 50.0 && d.Key == opponentId).ToList();
            return result.Count > 0;
        }

        public static ResourceVector MissingResources(CyrevioPlayerDataCache aiData, int playerId, AIBuildingProject buildingProject)
        {
            ResourceVector playerHand = PlayerHandResources(playerId, aiData.GameState);
            // A null project means there is nothing left to gather, so the result is the zero
            // vector rather than an exception.
            if (buildingProject != null)
            {
                return (buildingProject.CompleteCosts - playerHand).MaxZero;
            }
            return ResourceVector.Zero;
        }

        public static ResourceVector MissingResources(ResourceVector playerResources, AIBuildingProject buildingProject)
        {
            // Unlike the overload above, this one has no null check, so buildingProject must not
            // be null. The hand comes from the caller, so a hand that has already been changed can
            // be tested.
            return (buildingProject.CompleteCosts - playerResources).MaxZero;
        }

        public static ResourceVector MissingPrimaryResources(CyrevioPlayerDataCache aiData)
        {
            // Only the first entry of BuildingProjects counts as the primary project. An empty
            // list yields Zero.
            if (aiData.BuildingProjects.Count == 0) { return ResourceVector.Zero; }
            return MissingResources(aiData, aiData.PlayerId, aiData.BuildingProjects.First());
        }

        /// <summary>
        /// Picks count cards to give up, in three passes that each draw on what the earlier passes
        /// left. The first pass follows TradingTable's offer order. The second takes base resources
        /// and the third takes commodities, each in order of falling production probability.
        /// Example: with count 4, an offer list starting with 3 wool takes 3 wool. The remaining 1
        /// then comes from the first base resource in probability order that is still in the hand.
        /// </summary>
        public static ResourceVector FindResourcesToRemove(CyrevioPlayerDataCache aiData, int count, bool onlyCommodities = false)
        {
            ResourceVector resourcesToRemove = new ResourceVector();
            // Held as a double because resource amounts are doubles, so partial amounts subtract
            // without casts.
            double remainingCount = count;

            var sortedList = TradingTable.GenerateSortedOfferList(aiData);
            // The later passes take from this vector and subtract each pick from it, so they
            // cannot take cards that an earlier pass already took.
            ResourceVector remainingResources = aiData.ActivePlayerResources.Copy();
            foreach (ResourceData resourceData in sortedList)
            {
                // Once the count reaches zero the loop keeps running but takes nothing more.
                if (remainingCount > 0)
                {
                    // In commodity-only mode, base resources on the offer list are skipped here,
                    // and the base-resource pass below is skipped as well.
                    if (onlyCommodities && !ResourceVector.IsCommodity(resourceData.resourceIndex)) { continue; }
                    double amountOfResourceToTake = Math.Min(resourceData.amount, remainingCount);
                    var takenResourceVector = new ResourceVector(resourceData.resourceIndex, amountOfResourceToTake);
                    resourcesToRemove += takenResourceVector;
                    remainingResources -= takenResourceVector;
                    remainingCount -= amountOfResourceToTake;
                }
            }

            // ResourcesByProbability sorts in ascending order, so Reverse puts the resources most
            // likely to be produced first. Those are the easiest to replace after they are given
            // up.
            IEnumerable<ResourceIndex> resourcesSortedByProbabilityToBuild = ResourcesByProbability(aiData).Select(t => t.Fst).Reverse();

            // Runs only if the offer list could not cover the whole count, and never in
            // commodity-only mode.
            if (remainingCount > 0 && !onlyCommodities)
            {
                // Trade non commodities that are not yet in use
                foreach (ResourceIndex resourceIndex in resourcesSortedByProbabilityToBuild)
                {
                    if ((remainingCount > 0) && ResourceVector.IsBaseResource(resourceIndex))
                    {
                        double amountOfResourceToTake = Math.Min(remainingResources[resourceIndex], remainingCount);
                        var takenResourceVector = new ResourceVector(resourceIndex, amountOfResourceToTake);
                        resourcesToRemove += takenResourceVector;
                        remainingResources -= takenResourceVector;
                        remainingCount -= amountOfResourceToTake;
                    }
                }
            }

            // The commodity pass runs last in both modes. Commodities are therefore given up only
            // after the base resources are used up or excluded.
            if (remainingCount > 0)
            {
                // Trade commodities that are not yet in use
                foreach (ResourceIndex resourceIndex in resourcesSortedByProbabilityToBuild)
                {
                    if ((remainingCount > 0) && ResourceVector.IsCommodity(resourceIndex))
                    {
                        double amountOfResourceToTake = Math.Min(remainingResources[resourceIndex], remainingCount);
                        var takenResourceVector = new ResourceVector(resourceIndex, amountOfResourceToTake);
                        resourcesToRemove += takenResourceVector;
                        remainingResources -= takenResourceVector;
                        remainingCount -= amountOfResourceToTake;
                    }
                }
            }

            return resourcesToRemove;
        }

        /// <summary>
        /// For each resource index, the score is 1 minus the probability of producing zero of it,
        /// which is the chance of getting at least one. The list comes back sorted from least
        /// likely to most likely.
        /// </summary>
        public static List<Tuple<ResourceIndex, double>> ResourcesByProbability(CyrevioPlayerDataCache aiData)
        {
            List<Tuple<ResourceIndex, double>> resourcesByProbability = new List<Tuple<ResourceIndex, double>>();
            ResourceDistribution resourceDistribution = aiData.PlayerResourceDistribution[aiData.PlayerId];
            foreach (var resourceIndex in ResourceVector.Indices)
            {
                // Example: if Probability(index, 0) is 0.7, the resource is stored with 0.3.
                double noProductionProbability = resourceDistribution.Probability(resourceIndex, 0);
                resourcesByProbability.Add(new Tuple<ResourceIndex, double>(resourceIndex, 1 - noProductionProbability));
            }
            resourcesByProbability.Sort((a, b) => a.Snd.CompareTo(b.Snd));
            return resourcesByProbability;
        }

        /// <summary>
        /// A direct enum cast, so the result matches only by numeric value. Only indices whose
        /// values exist in BaseResourceType give a meaningful member.
        /// </summary>
        public static BaseResourceType ResourceIndexToBaseResourceType(ResourceIndex index)
        {
            return (BaseResourceType)index;
        }

        public static CakResourceType ResourceIndexToCakResourceType(ResourceIndex index)
        {
            // Only Paper and Cloth map by name. Every other index, base resources included, falls
            // to Coin.
            switch (index)
            {
                case ResourceIndex.Paper: return CakResourceType.Paper;
                case ResourceIndex.Cloth: return CakResourceType.Cloth;
                // Case Gold, Coin
                default: return CakResourceType.Coin;
            }
        }


        public static ResourceIndex BaseResourceTypeToResourceIndex(BaseResourceType baseResource)
        {
            // The inverse cast of ResourceIndexToBaseResourceType, and it likewise depends on the
            // two enums' numeric values lining up.
            return (ResourceIndex)baseResource;
        }

        public static ResourceIndex CaKResourceTypeToResourceIndex(CakResourceType cakResource)
        {
            // Any value other than Paper or Cloth becomes ResourceIndex.Coin.
            switch (cakResource)
            {
                case CakResourceType.Paper: return ResourceIndex.Paper;
                case CakResourceType.Cloth: return ResourceIndex.Cloth;
                // Case .Coin default
                default: return ResourceIndex.Coin;
            }
        }

        public static CityImprovementType ImprovementForResource(ResourceIndex res)
        {
            // Paper goes to Science and Cloth to Trade. Every other index, including base
            // resources, maps to Politics.
            switch (res)
            {
                case ResourceIndex.Paper: return CityImprovementType.Science;
                case ResourceIndex.Cloth: return CityImprovementType.Trade;
                // Handles .Coin case by def.
                default: return CityImprovementType.Politics;
            }
        }

        public static ResourceIndex GetCommodityForImprovementType(CityImprovementType improvementType)
        {
            // The reverse of ImprovementForResource. Trade and any unlisted value both give Cloth.
            switch (improvementType)
            {
                case CityImprovementType.Politics:  return ResourceIndex.Coin;
                case CityImprovementType.Science:   return ResourceIndex.Paper; 
                case CityImprovementType.Trade:     
                default:                            return ResourceIndex.Cloth;
            }
        }

        public static CityImprovementType ImprovementForResource(CakResourceType res)
        {
            // The same mapping as the ResourceIndex overload, but keyed by CakResourceType.
            switch (res)
            {
                case CakResourceType.Paper: return CityImprovementType.Science;
                case CakResourceType.Cloth: return CityImprovementType.Trade;
                // Handles CakResourceType.Coin case by def.
                default: return CityImprovementType.Politics;
            }
        }

        public static bool HasLeadingOpponentWithAtLeastXResources(CyrevioPlayerDataCache aiData, int x)
        {
            // True as soon as at least one opponent with more victory points than the player holds
            // x or more cards in total.
            return GetLeadingOpponentsWithAtLeastXResources(aiData, x).Count > 0;
        }

        public static List<int> GetLeadingOpponentsWithAtLeastXResources(CyrevioPlayerDataCache aiData, int x)
        {
            List<int> leadingOpponentsWithResources = new List<int>();

            // Only opponents that EndGame reports as ahead of the player in victory points are
            // considered.
            var leadingOpponents = EndGame.GetOpponentsWithMoreVPThanPlayer(aiData);
            foreach (int leadingOpponent in leadingOpponents)
            {
                // GetTotalAmount counts every card in the hand, so the threshold x does not care
                // which types they are.
                var res = Operations.InventoryOperations.GetResources(leadingOpponent, aiData.GameState).GetTotalAmount();
                // The bound is inclusive, so x = 0 includes every leading opponent.
                if (res >= x)
                {
                    leadingOpponentsWithResources.Add(leadingOpponent);
                }
            }

            return leadingOpponentsWithResources;
        }

        /// <summary>
        /// Picks the opponent with the most victory points among those holding at least two cards;
        /// ties go to the one with lower sympathy. Returns -1 if no opponent qualifies. Example: A
        /// has 5 VP and sympathy 3, B has 5 VP and sympathy 2, so B is chosen.
        /// </summary>
        public static int GetOpponentWithMoreThan2Cards(CyrevioPlayerDataCache aiData)
        {
            // Speed could be optimized by determining this once at the beginning of the game (but gets complicated by developmentCards...)
            int maxOpponentId = -1;
            // Because of the starting values, an opponent with 0 VP is chosen only if its sympathy
            // is below 10.
            double maxOpponentSympathy = 10;
            int maxOpponentVictoryPoints = 0;
            foreach (int opponentId in aiData.OpponentIds)
            {
                List<GameCard> devCards = Operations.InventoryOperations.GetCards(opponentId, aiData.GameState);
                // Victory points and sympathy are computed for every opponent, even those the
                // card-count check below will skip.
                int victoryPoints = CakVictoryPointsRule.GetTotalVictoryPoints(opponentId, aiData.GameState);
                double sympathyForOpponent = Sympathy.GenerateSympathyForOpponent(aiData, opponentId);

                // The bound is inclusive, so exactly two cards qualifies even though the method
                // name says more than two.
                if (devCards.Count >= 2)
                {
                    if (victoryPoints > maxOpponentVictoryPoints ||
                        (victoryPoints == maxOpponentVictoryPoints && sympathyForOpponent < maxOpponentSympathy))
                    {
                        maxOpponentVictoryPoints = victoryPoints;
                        maxOpponentId = opponentId;
                        maxOpponentSympathy = sympathyForOpponent;
                    }
                }
            }
            return maxOpponentId;
        }

        /// Checks if the opponents together hold at least count resources of the given type.
        public static bool CanGetXResourcesOfTypeFromOpponents(CyrevioPlayerDataCache aiData, double count, ResourceIndex resType, int maxResourceCountOfEachPlayer = -1)
        {
            // This does NOT include the player itsself!
            double possibleResources = 0;
            // Each opponent adds its holding, capped when a cap is given. Example: count 1 with
            // cap 1, and opponents holding 0 and 3 paper, gives 0 + 1 = 1, so the result is true.
            foreach (int opponentId in aiData.OpponentIds)
            {
                possibleResources += GetXResourcesOfTypeFromOpponent(aiData, count, opponentId, resType, maxResourceCountOfEachPlayer);
            }
            return possibleResources >= count;
        }

        public static bool CanGetXResourcesOfTypeFromOpponent(CyrevioPlayerDataCache aiData, double count, int opponentId, ResourceIndex resType, int maxResourceCountOfPlayer = -1)
        {
            // The single-opponent form of the check above, with the same optional cap.
            return GetXResourcesOfTypeFromOpponent(aiData, count, opponentId, resType, maxResourceCountOfPlayer) >= count;
        }

        // Returns the Maximum of x Resources of a given type from a given player
        public static double GetXResourcesOfTypeFromOpponent(CyrevioPlayerDataCache aiData, double count, int opponentId, ResourceIndex resType, int maxResourceCountOfEachPlayer = -1)
        {
            // Returns the opponent's holding of resType. A negative cap (the default, -1) means no
            // cap; a cap of 0 makes the result 0.
            double possibleResources = 0;
            ResourceVector resVector = InventoryOperations.GetResources(opponentId, aiData.GameState).ToResourceVector();
            // The count argument does not limit the result; callers compare against it themselves.
            possibleResources += (maxResourceCountOfEachPlayer >= 0) ? Math.Min(maxResourceCountOfEachPlayer, resVector[resType]) : resVector[resType];
            return possibleResources;
        }

        /// Check if the player has any income for the ressource type.
        public static bool HasIncomeForResource(CyrevioPlayerDataCache aiData, ResourceIndex resType)
        {
            // Reads expected revenue from the player's own distribution, not cards in hand. Any
            // positive revenue counts as income.
            ResourceDistribution resourceDistribution = aiData.PlayerResourceDistribution[aiData.PlayerId];
            return resourceDistribution.Revenue[resType] > 0; 
        }

        /// <summary>
        /// Lists every opponent holding at least one card of the type, in OpponentIds order. If
        /// none does, the list is empty.
        /// </summary>
        public static List<int> GetOpponentsWithResourceOfType(CyrevioPlayerDataCache aiData, ResourceIndex resourceIndex)
        {
            List<int> resultList = new List<int>();
            foreach (int opponentId in aiData.OpponentIds)
            {
                ResourceVector resVector = InventoryOperations.GetResources(opponentId, aiData.GameState).ToResourceVector();
                if (resVector[resourceIndex] > 0)
                {
                    resultList.Add(opponentId);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Chooses up to count cards from one opponent's hand. It first follows the AI's demand
        /// order, then takes whatever is left. Example: count 2, a demand list of ore 1 then wool
        /// 2, and an opponent with 3 ore and 1 wool give 1 ore (the demanded amount) and 1 wool,
        /// leaving count at 0.
        /// </summary>
        public static ResourceVector FindResourcesToSteal(CyrevioPlayerDataCache aiData, int opponentId, int count)
        {
            ResourceVector resourcesToSteal = ResourceVector.Zero;
            ResourceVector resVector = InventoryOperations.GetResources(opponentId, aiData.GameState).ToResourceVector();
            // The demand order comes from TradingTable, so the most wanted types are stolen first.
            List<ResourceData> sortedList = TradingTable.GenerateSortedDemandList(aiData);

            // first, try to find product
            foreach (ResourceData resourceData in sortedList)
            {
                if (resVector[resourceData.resourceIndex] > 0)
                {
                    // Limited by the opponent's holding, the cards still wanted and the demanded
                    // amount. Once count reaches 0, each further pick is 0.
                    double amount = Math.Min(Math.Min(resVector[resourceData.resourceIndex], count), resourceData.amount);
                    resVector[resourceData.resourceIndex] -= amount;
                    resourcesToSteal[resourceData.resourceIndex] += amount;
                    // The amount is cast to int before it is subtracted, so a fractional amount
                    // lowers count only by its whole part.
                    count -= (int)amount;
                }
            }

            // if we still need more, just take something the player owns
            if (count > 0)
            {
                // The fallback walks the reduced hand in the vector's own enumeration order, so it
                // can only take what the first pass left.
                foreach (KeyValuePair<ResourceIndex, double> entry in resVector)
                {
                    if (resVector[entry.Key] > 0)
                    {
                        double amount = Math.Min(resVector[entry.Key], count);
                        resVector[entry.Key] -= amount;
                        resourcesToSteal[entry.Key] += amount;
                        count -= (int)amount;
                    }
                }
            }
            return resourcesToSteal;
        }

        /// <summary>
        /// Tests whether bonus production of one base type, traded at a special 2:1 ratio, can
        /// finish the primary project. Without that ratio, or without a primary project, the answer
        /// is false.
        /// </summary>
        public static bool CanBuildFirstProjectWithResourceBonusOfType(CyrevioPlayerDataCache aiData, BaseResourceType resType)
        {
            // HasSpecialRatioForResources is queried for the given type with the value 2. A false
            // result ends the check at once.
            bool hasRatioForResource = TradingTable.HasSpecialRatioForResources(aiData, new ResourceVector(resType, 1), 2);
            if (!hasRatioForResource) { return false; }
            
            ResourceVector resVector = ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState);
            AIBuildingProject buildingProject = aiData.PrimaryBuildingProject;
            if (buildingProject == null) {return false; }
            ResourceVector missingResources = MissingResources(aiData, aiData.PlayerId, buildingProject);
            // Bonus resources are read per hex and per player, then folded into a vector for this
            // player only.
            Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> bonusResources = CakDistributeResourcesRule.GetBonusResourcesForPlayerForType(aiData.GameState, aiData.PlayerId, resType);
            var bonusResVector = new ResourceVector(bonusResources, aiData.PlayerId);
            // Example: the project needs 3 ore and the hand has 1, so 2 ore is still needed. A
            // bonus of 6 ore leaves 4 after covering that need. At 2:1 that trades into 2 cards,
            // so the result is true if the total shortfall is 2 or less.
            var resourceIndex = BaseResourceTypeToResourceIndex(resType);

            // After a cause of change we want to check the number of bonus-resources. We therefor check if we have more res with bonus than without!

            // Number of resources after build from normal resources
            double afterBuildingResVector = buildingProject.CompleteCosts[resourceIndex] - resVector[resourceIndex];
            // Number of resources after build from boni
            double afterBonusBuildingResVector = bonusResVector[resourceIndex] - afterBuildingResVector;
            // Boni after trading the ones we can't use for building (ratio 2:1?)
            double remainingRes = afterBonusBuildingResVector / 2;
            // check if we can build the missing stuff after all!
            return remainingRes >= missingResources.Sum;
        }

        /// Can we find commodities for which we have neither income nor an improvement?
        public static bool FindCommodityForZeroIncomeAndZeroImprovement(CyrevioPlayerDataCache aiData, out ResourceIndex chosenResource)
        {
            // The commodities are checked in a fixed order (paper, cloth, coin), and the first one
            // that passes is chosen.
            chosenResource = ResourceIndex.Gold;

            ResourceVector expectedResources = aiData.ActivePlayerExpectedResources.Revenue;
            Dictionary<CityImprovementType, int> improvements = aiData.ActivePlayerImprovements;

            int scienceCount = improvements.GetValueOrDefault(CityImprovementType.Science);
            int tradeCount = improvements.GetValueOrDefault(CityImprovementType.Trade);
            int politicsCount = improvements.GetValueOrDefault(CityImprovementType.Politics);

            // Because of the cap of 1 per opponent, any one opponent holding a single paper
            // satisfies the count of 1. The player must also expect no paper revenue and have no
            // Science level.
            if (CanGetXResourcesOfTypeFromOpponents(aiData, 1, ResourceIndex.Paper, 1) && expectedResources.paper == 0 && scienceCount == 0)
            {
                chosenResource = ResourceIndex.Paper; 
                return true;
            }
            else if (CanGetXResourcesOfTypeFromOpponents(aiData, 1, ResourceIndex.Cloth, 1) && expectedResources.cloth == 0 && tradeCount == 0)
            {
                chosenResource = ResourceIndex.Cloth;
                return true;
            }
            else if (CanGetXResourcesOfTypeFromOpponents(aiData, 1, ResourceIndex.Coin, 1) && expectedResources.coin == 0 && politicsCount == 0)
            {
                chosenResource = ResourceIndex.Coin;
                return true;
            }

            return false;
        }

        // Can we find commodities for the next level? (Level 2 already exists.)
        public static bool FindCommoditesFor3rdImprovement(CyrevioPlayerDataCache aiData, int minCount, out ResourceIndex chosenResource)
        {
            // Unlike the method above, this one ignores income and looks only at the improvement
            // level.
            chosenResource = ResourceIndex.Gold;

            Dictionary<CityImprovementType, int> improvements = aiData.ActivePlayerImprovements;

            int scienceCount = improvements.GetValueOrDefault(CityImprovementType.Science);
            int tradeCount = improvements.GetValueOrDefault(CityImprovementType.Trade);
            int politicsCount = improvements.GetValueOrDefault(CityImprovementType.Politics);

            // Requires exactly level 2 on the track. Each opponent adds at most one card, so
            // minCount is effectively the number of opponents who hold the commodity.
            if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Paper, 1) && scienceCount == 2)
            {
                chosenResource = ResourceIndex.Paper;
                return true;
            }
            else if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Cloth, 1) && tradeCount == 2)
            {
                chosenResource = ResourceIndex.Cloth;
                return true;
            }
            else if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Coin, 1) && politicsCount == 2)
            {
                chosenResource = ResourceIndex.Coin;
                return true;
            }

            return false;
        }

        // Can we find commodities for a metropolis?
        public static bool FindCommoditesForMetropolis(CyrevioPlayerDataCache aiData, int minCount, out ResourceIndex chosenResource)
        {
            // Each track is tested at the level above the current one, because
            // NeedToBuildMetropolis is asked about the next level.
            chosenResource = ResourceIndex.Gold;

            Dictionary<CityImprovementType, int> improvements = aiData.ActivePlayerImprovements;

            int scienceCount = improvements.GetValueOrDefault(CityImprovementType.Science);
            int tradeCount = improvements.GetValueOrDefault(CityImprovementType.Trade);
            int politicsCount = improvements.GetValueOrDefault(CityImprovementType.Politics);

            // Both conditions must hold, and the first track that passes wins, in the order
            // Science, Trade, Politics.
            if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Paper, 1) 
                && CakBuildMetropolRule.NeedToBuildMetropolis(aiData.GameState, aiData.PlayerId, CityImprovementType.Science, scienceCount + 1))
            {
                chosenResource = ResourceIndex.Paper;
                return true;
            }
            else if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Cloth, 1)
                && CakBuildMetropolRule.NeedToBuildMetropolis(aiData.GameState, aiData.PlayerId, CityImprovementType.Trade, tradeCount + 1))
            {
                chosenResource = ResourceIndex.Cloth;
                return true;
            }
            else if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Coin, 1)
                && CakBuildMetropolRule.NeedToBuildMetropolis(aiData.GameState, aiData.PlayerId, CityImprovementType.Politics, politicsCount + 1))
            {
                chosenResource = ResourceIndex.Coin;
                return true;
            }

            return false;
        }

        // Can we find commodities for the get cheaper card?
        public static bool FindCommoditesForTrading(CyrevioPlayerDataCache aiData, int minCount, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;
            Dictionary<CityImprovementType, int> improvements = aiData.ActivePlayerImprovements;

            // An improvement type missing from the dictionary counts as level 0 through
            // GetValueOrDefault.
            int tradeCount = improvements.GetValueOrDefault(CityImprovementType.Trade);
            

            // Only a Trade level of 3 or more passes. Below that, false is returned with the
            // default Gold.
            if (tradeCount < 3) { return false; }

            return FindCommoditiesForPreferedImprovement(aiData, minCount, out chosenResource);
        }

        // Can we find commodities for an Emergency?
        public static bool FindCommoditiesToSolveEmergency(CyrevioPlayerDataCache aiData, int minCount, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;
            
            // Proceeds only when ProgressCards reports a metropolis emergency.
            if (!ProgressCards.HasMetropolisEmergency(aiData)) { return false; }

            return FindCommoditiesForPreferedImprovement(aiData, minCount, out chosenResource);
        }

        public static bool FindCommoditiesForPreferedImprovement(CyrevioPlayerDataCache aiData, int minCount, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;

            // Only the preferred improvement's commodity is tried. If it fails, the other tracks
            // are not used as a fallback.
            CityImprovementType? improvementType = Metropolis.PreferredImprovement(aiData);

            if (improvementType.HasValue)
            {
                switch (improvementType)
                {
                    case CityImprovementType.Politics:
                        // Each opponent adds at most one coin toward minCount.
                        if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Coin, 1))
                        {
                            chosenResource = ResourceIndex.Coin;
                            return true;
                        }
                        break;
                    case CityImprovementType.Science:
                        if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Paper, 1))
                        {
                            chosenResource = ResourceIndex.Paper;
                            return true;
                        }
                        break;
                    case CityImprovementType.Trade:
                        if (CanGetXResourcesOfTypeFromOpponents(aiData, minCount, ResourceIndex.Cloth, 1))
                        {
                            chosenResource = ResourceIndex.Cloth;
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        // Same as above but only if we either have a metropolis or need to build one to fullfill a quest. Only distributable commodities are taken into account
        public static bool FindDistributeableCommoditiesToSolveEmergency(CyrevioPlayerDataCache aiData, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;

            // The same emergency gate as FindCommoditiesToSolveEmergency. The follow-up test is
            // income, not opponents' hands.
            if (!ProgressCards.HasMetropolisEmergency(aiData)) { return false; }

            return FindDistributeableCommoditiesForPreferedImprovement(aiData, out chosenResource);
        }
        // Does not check for emergency, just checks if commodity is distributeable and the player has it
        public static bool FindDistributeableCommoditiesForPreferedImprovement(CyrevioPlayerDataCache aiData, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;

            CityImprovementType? improvementType = Metropolis.PreferredImprovement(aiData);

            if (improvementType.HasValue)
            {
                switch (improvementType)
                {
                    case CityImprovementType.Politics:
                        // Passes if the player has any revenue in the matching commodity; cards
                        // already in hand are not consulted.
                        if (HasIncomeForResource(aiData, ResourceIndex.Coin))
                        {
                            chosenResource = ResourceIndex.Coin;
                            return true;
                        }
                        break;
                    case CityImprovementType.Science:
                        if (HasIncomeForResource(aiData, ResourceIndex.Paper))
                        {
                            chosenResource = ResourceIndex.Paper;
                            return true;
                        }
                        break;
                    case CityImprovementType.Trade:
                        if (HasIncomeForResource(aiData, ResourceIndex.Cloth))
                        {
                            chosenResource = ResourceIndex.Cloth;
                            return true;
                        }
                        break;
                }
            }
            return false;
        }


        /// <summary>
        /// Can we find resources to build the current project if we divide the project in two projects?
        /// Only base resources, only if there is an income in that resources.
        /// </summary>
        public static bool FindDistributeableResourcesToSolveProject(CyrevioPlayerDataCache aiData, bool emergency, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;

            // A project whose emergency flag does not match the request ends the check. A null
            // primary project passes this gate.
            if ((aiData.PrimaryBuildingProject != null) && (aiData.PrimaryBuildingProject.IsEmergency != emergency)) { return false; }

            // The shortfall comes from the first entry of BuildingProjects.
            ResourceVector missingPrimaryResources = MissingPrimaryResources(aiData);

            // choose the highest for metropolises
            var metropolis = new ChooseHighest<ResourceIndex>(ResourceIndex.Lumber);
            // Every missing type with positive revenue is offered to ChooseHighest along with its
            // missing amount.
            foreach (var resource in missingPrimaryResources)
            {
                // Only can solve the metropolis if missing resource is <Base Resource> and is distributeable
                if (resource.Value > 0 && HasIncomeForResource(aiData, resource.Key))
                {
                    metropolis.Add(resource.Key, resource.Value, double.MaxValue, double.MaxValue);
                }
            }
            // The out value is replaced only when ChooseHighest has a result. Otherwise the
            // default Gold stays and false is returned.
            if (metropolis.HasHighest) {chosenResource = metropolis.Highest;}
            return metropolis.HasHighest;
        }

        public static bool FindBaseResourcesToDemand(CyrevioPlayerDataCache aiData, int count, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;

            // Takes the first base resource in demand order that the opponents together hold at
            // least count of, with no cap per opponent.
            List<ResourceData> sortedList = TradingTable.GenerateSortedDemandList(aiData);
            foreach (ResourceData resourceData in sortedList)
            {
                if (ResourceVector.IsBaseResource(resourceData.resourceIndex) && CanGetXResourcesOfTypeFromOpponents(aiData, count, resourceData.resourceIndex))
                {
                    chosenResource = resourceData.resourceIndex;
                    return true;
                }
            }
            return false;
        }

        /// Tries to find any resource to demand / steal from opponent
        public static ResourceVector TryToFindResourcesToDemandFromOpponent(CyrevioPlayerDataCache aiData, int count, int opponentId)
        {
            // Returns count cards of the first demanded type this single opponent holds at least
            // count of. If none qualifies, the result is the zero vector.
            ResourceVector returnVector = ResourceVector.Zero;
            List<ResourceData> sortedList = TradingTable.GenerateSortedDemandList(aiData);
            foreach (ResourceData resourceData in sortedList)
            {
                // No cap is given, so the opponent's whole holding of that type counts.
                if (CanGetXResourcesOfTypeFromOpponent(aiData, count, opponentId, resourceData.resourceIndex))
                {
                    returnVector[resourceData.resourceIndex] += count;
                    return returnVector;
                }
            }
            return ResourceVector.Zero;
        }

        public static bool FindResourcesToSolveProject(CyrevioPlayerDataCache aiData, int minCount, bool emergency, out ResourceIndex chosenResource)
        {
            chosenResource = ResourceIndex.Gold;

            // The same emergency-flag gate as FindDistributeableResourcesToSolveProject.
            if ((aiData.PrimaryBuildingProject != null) && (aiData.PrimaryBuildingProject.IsEmergency != emergency)) { return false; }

            ResourceVector missingResourceVector = MissingPrimaryResources(aiData);
            // Exactly one missing type is required. A project with nothing missing, or several
            // missing types, returns false.
            if (missingResourceVector.GetNumberOfDifferentResourceTypes() != 1) { return false; }

            foreach (KeyValuePair<ResourceIndex, double> resource in missingResourceVector)
            {
                // The type must be a base resource, and the opponents, counting at most 2 cards
                // each, must cover both the missing amount and minCount. Example: 3 brick missing
                // and three opponents with at least 2 brick each give a capped sum of 6, which
                // covers 3.
                if (resource.Value > 0 && ResourceVector.IsBaseResource(resource.Key)
                    && CanGetXResourcesOfTypeFromOpponents(aiData, resource.Value, resource.Key, 2)
                    && CanGetXResourcesOfTypeFromOpponents(aiData, minCount, resource.Key, 2))
                {
                    chosenResource = resource.Key;
                    return true;
                }
            }

            return false;
        }

        public static bool CanSolveFirstProjectWithResources(CyrevioPlayerDataCache aiData, ResourceVector resources, bool emergency = false)
        {
            // Tests whether the offered resources finish the primary project, either directly or
            // by trading the surplus of one type through the player's trade ratio.
            AIBuildingProject buildingProject = aiData.PrimaryBuildingProject;

            if (buildingProject == null) { return false;}

            ResourceVector missingResources = MissingResources(aiData, aiData.PlayerId, buildingProject);
            ResourceVector inventoryResources = PlayerHandResources(aiData.PlayerId, aiData.GameState);

            // A project whose emergency flag differs, or an empty offer, returns false before any
            // trade math.
            if ((aiData.PrimaryBuildingProject.IsEmergency != emergency) || (resources.Sum == 0)) { return false;}

            // If the offer contains the whole shortfall, no trading is needed.
            if (resources.Contains(missingResources)) { return true; }

            foreach (KeyValuePair<ResourceIndex, double> resource in resources)
            {
                // For each offered type, the part the project still needs from that type is used
                // first. The surplus is then converted at the player's trade ratio for that type.
                double needed = buildingProject.CompleteCosts[resource.Key] - inventoryResources[resource.Key];
                double remainder = resource.Value - needed;
                // The ratio is cast to int, so a fractional ratio is truncated before the
                // division.
                int ratio = (int)TradingTable.GetTradeRatio(aiData)[resource.Key];
                double possibleResources = remainder / ratio;
                // One type's converted surplus must cover the whole missing sum. Example: the
                // project is short 2 ore, and 5 grain is offered when no grain is needed. At ratio
                // 2 that gives 2.5, which covers the 2; at ratio 4 it gives 1.25, which does not.
                if (possibleResources >= missingResources.Sum) { return true; }
            }

            // Reached when neither the direct offer nor any single type's traded surplus covers
            // the shortfall.
            return false;
        }
    }
}
