/*
 * Static advice on city improvements and metropolises for the AI. It compares the AI's improvement
 * levels and expected commodity revenue with those of its opponents. PreferredImprovement picks
 * the next category to build, falling through to PreferredMetropolis once any category reaches
 * level 3. Other helpers judge when to contest or defend a metropolis owned by someone else.
 * ShouldIgnoreImprovement marks categories not worth pursuing, and IsTradeMaterial reuses it to
 * mark the matching resource as tradeable.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using UnityEngine;


namespace Cyrevio.GameLogic.Controllers.AI
{
    internal class Metropolis
    {
        /// <summary>
        /// The three improvement categories, in enum order.
        /// </summary>
        public static CityImprovementType[] CityImprovementTypes = {
            CityImprovementType.Science, CityImprovementType.Trade, CityImprovementType.Politics
        };

        /// <summary>
        /// Returns the first category at level 0 in the order Science, Trade, Politics. Next, while
        /// every category is below 3, it returns the first one whose matching commodity has an
        /// expected revenue of at least 3. Example: levels 1, 2, 1 with Paper 2 and Cloth 3.5 give
        /// Trade. If no commodity reaches 3, it returns Science. Once any category reaches 3, the
        /// choice moves to PreferredMetropolis.
        /// </summary>
        public static CityImprovementType? PreferredImprovement(CyrevioPlayerDataCache aiData)
        {
            var improvements = aiData.ActivePlayerImprovements;
            // A category missing from the dictionary counts as level 0.
            var scienceImprovements = improvements.GetValueOrDefault(CityImprovementType.Science);
            var tradeImprovements = improvements.GetValueOrDefault(CityImprovementType.Trade);
            var politicsImprovements = improvements.GetValueOrDefault(CityImprovementType.Politics);

            // First measure: collect an improvement in all categories
            if (scienceImprovements == 0)
                return CityImprovementType.Science;
            if (tradeImprovements == 0)
                return CityImprovementType.Trade;
            if (politicsImprovements == 0)
                return CityImprovementType.Politics;

            // Second measure: Max out improvements by getting all resources of the same type
            if (scienceImprovements < 3 && tradeImprovements < 3 && politicsImprovements < 3)
            {
                var revenue = aiData.ActivePlayerExpectedResources.Revenue;
                if (revenue[ResourceIndex.Paper] >= 3)
                    return CityImprovementType.Science;
                if (revenue[ResourceIndex.Cloth] >= 3)
                    return CityImprovementType.Trade;
                if (revenue[ResourceIndex.Coin] >= 3)
                    return CityImprovementType.Politics;

                return CityImprovementType.Science;
            }

            return PreferredMetropolis(aiData);
        }

        /// <summary>
        /// Returns null until some category reaches level 3. Otherwise it ranks each commodity
        /// whose metropolis the AI does not already hold. The first key is own revenue minus the
        /// highest opponent revenue, then own level, then the negated enum value. Example: Paper 2
        /// against 1.5 gives +0.5 and beats Cloth 1 against 2 at -1.
        /// </summary>
        public static CityImprovementType? PreferredMetropolis(CyrevioPlayerDataCache aiData)
        {
            var improvements = aiData.ActivePlayerImprovements;
            if (improvements.Values.Max() >= 3)
            {
                var revenue = aiData.ActivePlayerExpectedResources.Revenue;
                // Element-wise maximum over all opponents, so each commodity is compared with its
                // strongest rival on that commodity.
                var competitorMaxRevenue = ResourceVector.Zero;
                foreach (var opponentId in aiData.OpponentIds)
                {
                    competitorMaxRevenue = competitorMaxRevenue.PairwiseMax(aiData.PlayerExpectedResources(opponentId).Revenue);
                }

                // Seeded with Science.
                var chooseHighest = new ChooseHighest<CityImprovementType>(CityImprovementType.Science);
                foreach (var commodityIndex in ResourceVector.CommoditiesIndices)
                {
                    var improvement = ResourceEngine.ImprovementForResource(commodityIndex);
                    var metroOwner = aiData.MetropolisOwner(improvement);
                    if (!metroOwner.HasValue ||
                        metroOwner.Value != aiData.PlayerId)
                    {
                        // Compare first for most ExpectedResources, and then for a high level of the improvement
                        // If both "metropoly" improvements have the same level, it's better to have an advantage in the improvement with the lower enum number
                        chooseHighest.Add(improvement, revenue[commodityIndex] - competitorMaxRevenue[commodityIndex], improvements[improvement], -(int)improvement);
                    }
                }

                return chooseHighest.Highest;
            }

            return null;
        }

        /// <summary>
        /// Returns the metropolis owner as the player to challenge when four conditions hold:
        /// another player owns the metropolis, the owner is below level 5, the AI is at level 3 or
        /// more, and the AI's expected revenue of the matching commodity is at least the owner's.
        /// Otherwise returns null.
        /// </summary>
        public static int? ShouldTakeOverMetropolis(CyrevioPlayerDataCache aiData, CityImprovementType improvement)
        {
            /* Condition for taking over a metropolis:
             ** There is a Metropolis that we can take over
             ** We have at least 3 improvements in that category
             ** We have the advantage or are even in the expected revenue of that commodity
             */
            var improvements = aiData.ActivePlayerImprovements;
            var metroOwner = aiData.MetropolisOwner(improvement);
            // if there is already a metroOwner? and its not us and we have the minimum of needed improvements
            if (metroOwner.HasValue && metroOwner.Value != aiData.PlayerId && aiData.PlayerImprovements(metroOwner.Value)[improvement] < 5 && improvements[improvement] >= 3)
            {
                var opponentId = metroOwner.Value;
                var commodityIndex = ResourceEngine.GetCommodityForImprovementType(improvement);
                var opponentResources = aiData.PlayerExpectedResources(opponentId).Revenue[commodityIndex];
                var revenue = aiData.ActivePlayerExpectedResources.Revenue;
                var ownResources = revenue[commodityIndex];

                // Example: owner at level 4 with Cloth revenue 1.0, AI at level 3 with 1.2, so the
                // owner is returned.
                if (ownResources >= opponentResources)
                {
                    var competitorMaxRevenue = ResourceVector.Zero;
                    foreach (var id in aiData.OpponentIds)
                    {
                        competitorMaxRevenue = competitorMaxRevenue.PairwiseMax(aiData.PlayerExpectedResources(id).Revenue);
                    }
                    foreach (var index in ResourceVector.CommoditiesIndices)
                    {
                        if (index != commodityIndex && !aiData.MetropolisOwner(improvement).HasValue && competitorMaxRevenue[index] > revenue[index])
                        {
                            return null;
                        }
                    }
                    return opponentId;
                }
            }

            return null;
        }

        /// <summary>
        /// Acts only when the AI holds this metropolis at exactly level 4. Returns the first
        /// opponent, in OpponentIds order, who is also at level 4, or at level 3 with expected
        /// revenue of the commodity at least the AI's. Otherwise returns null.
        /// </summary>
        public static int? ShouldDefendMetropolis(CyrevioPlayerDataCache aiData, CityImprovementType improvement)
        {
            /* Condition for defending a metropolis:
             * If we already have the meetropolis?
             ** Someone is at level 4 and we can take it over
             */
            var improvements = aiData.ActivePlayerImprovements;
            if (improvements[improvement] == 4)
            {
                var metroOwner = aiData.MetropolisOwner(improvement);
                if (metroOwner.HasValue && metroOwner.Value == aiData.PlayerId)
                {
                    foreach (var opponentId in aiData.OpponentIds)
                    {
                        var opponentLevel = aiData.PlayerImprovements(opponentId)[improvement];
                        if (opponentLevel == 4)
                            return opponentId;
                        if (opponentLevel == 3)
                        {
                            var commodityIndex = ResourceEngine.GetCommodityForImprovementType(improvement);
                            var revenue = aiData.PlayerExpectedResources(opponentId).Revenue;
                            var opponentResources = revenue[commodityIndex];
                            var ownResources = aiData.ActivePlayerExpectedResources.Revenue[commodityIndex];
                            if (opponentResources >= ownResources)
                                return opponentId;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true for a category the AI should not pursue. That covers a missing improvement
        /// table or an improvement the rule reports as invalid. Above level 2, it also covers zero
        /// expected revenue, the AI already at level 5, or any opponent at level 5. At level 2 or
        /// below, a valid improvement is never ignored.
        /// </summary>
        public static bool ShouldIgnoreImprovement(CyrevioPlayerDataCache aiData, CityImprovementType improvement)
        {
            var commodityIndex = ResourceEngine.GetCommodityForImprovementType(improvement);
            var revenue = aiData.ActivePlayerExpectedResources.Revenue[commodityIndex];
            var improvements = aiData.ActivePlayerImprovements;

            // SanityCheck
            if (improvements == null ||
                !CakCityImprovementRule.IsValidImprovement(aiData.PlayerId, aiData.GameState, improvement, improvements[improvement]))
              return true;

            if (improvements[improvement] > 2)
            {
                // Don't productize resources
                if (revenue == 0.0)
                    return true;

                // Don't try to reach a metropolis
                if (improvements[improvement] == 5)
                    return true;

                // Don't try to reach a taken metropolis
                foreach (var opponentId in aiData.OpponentIds)
                {
                    var opponentLevel = aiData.PlayerImprovements(opponentId)[improvement];
                    if (opponentLevel == 5)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A resource counts as trade material exactly when the improvement it maps to is ignored.
        /// </summary>
        public static bool IsTradeMaterial(CyrevioPlayerDataCache aiData, CakResourceType res)
        {
            var improvement = ResourceEngine.ImprovementForResource(res);
            return ShouldIgnoreImprovement(aiData, improvement);
        }
    }
}
