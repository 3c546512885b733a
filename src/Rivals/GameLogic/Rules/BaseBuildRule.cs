/*
 * Shared helpers for paying a build's resource cost. ApplyBuildStarted records the card being
 * built, its hand index and the chosen position in the intermediate state. SetupBuildResourceCosts
 * then reads that recorded definition to fill the action's cost and region-based reduction.
 * AddToSpendResources tallies each resource a player picks, both per type and per grid field, and
 * HasSpendEnoughResourcesForBuild compares that tally with the cost. HasEnoughResources makes the
 * same comparison against what the principality holds. In both checks the reduction is a number of
 * missing units that are forgiven.
 */
namespace Rivals.GameLogic.Rules
{
    using System;
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using UnityEngine;

    public static class BaseBuildRule
    {
        // market has no own build!
        public static List<RivalsCardAttribute> resourceTypes = new List<RivalsCardAttribute>
        {
            RivalsCardAttribute.Brick,
            RivalsCardAttribute.Gold,
            RivalsCardAttribute.Grain,
            RivalsCardAttribute.Lumber,
            RivalsCardAttribute.Ore,
            RivalsCardAttribute.Wool
        };

        /// <summary>
        /// Adds up the shortfall for each cost type and compares the sum with the reduction.
        /// Example: cost Brick 2, Grain 1; the principality holds Brick 1, Grain 0, so the
        /// shortfall is 1 + 1 = 2; this passes with reduction 2 and fails with reduction 1. A
        /// surplus of one type never offsets a shortfall of another.
        /// </summary>
        public static bool HasEnoughResources(RivalsGameState gameState, int playerID, Dictionary<RivalsCardAttribute, int> buildCosts, int costsReduction)
        {
            // A null or empty cost table counts as affordable.
            if (buildCosts == null || buildCosts.Count <= 0)
            {
                return true;
            }

            var principality = gameState.BoardState.Principalities[playerID];
            var spentResources = 0;
            foreach (var buildCostsEntry in buildCosts)
            {
                var principalityResourceAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, buildCostsEntry.Key);
                var diffToSpend = principalityResourceAmount - buildCostsEntry.Value;
                if (diffToSpend < 0)
                {
                    spentResources -= diffToSpend;
                }
            }

            if (spentResources > costsReduction)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True while the card's resource type is part of the cost and the selected count for that
        /// type has not yet become equal to the cost.
        /// </summary>
        public static bool NeedResourceTypeForBuild(RivalsGameActionState action, RivalsGameCardState card)
        {
            if (!action.BuildCost.Cost.ContainsKey(card.CardData.GetResourceType()))
            {
                return false;
            }

            if (action.BuildCost.SelectedResources.ContainsKey(card.CardData.GetResourceType()) &&
                action.BuildCost.SelectedResources[card.CardData.GetResourceType()] == action.BuildCost.Cost[card.CardData.GetResourceType()])
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each call counts one unit twice: once under the card's resource type and once under its
        /// grid position. Nothing here checks whether the unit is still needed.
        /// </summary>
        public static void AddToSpendResources(RivalsGameActionState action, RivalsCardData card)
        {
            if (action.BuildCost.SelectedResources.ContainsKey(card.GetResourceType()))
            {
                action.BuildCost.SelectedResources[card.GetResourceType()]++;
            }
            else
            {
                action.BuildCost.SelectedResources.Add(card.GetResourceType(), 1);
            }

            if (action.BuildCost.SelectedFields.ContainsKey(card.GridPosition))
            {
                action.BuildCost.SelectedFields[card.GridPosition]++;
            }
            else
            {
                action.BuildCost.SelectedFields.Add(card.GridPosition, 1);
            }
        }

        /// <summary>
        /// Mirrors HasEnoughResources, but against the player's selected resources instead of the
        /// principality's stock. Example: cost Lumber 1, Ore 2 with Ore 1 selected leaves 1 + 1 = 2
        /// missing, which passes only if the reduction is at least 2.
        /// </summary>
        public static bool HasSpendEnoughResourcesForBuild(RivalsGameActionState actionState, int costsReduction)
        {
            var spentResources = 0;
            foreach (var costPair in actionState.BuildCost.Cost)
            {
                var selectedResources = 0;
                if (actionState.BuildCost.SelectedResources.ContainsKey(costPair.Key))
                {
                    selectedResources = actionState.BuildCost.SelectedResources[costPair.Key];
                }

                // Selecting more than the cost of one type gives a negative difference, which is
                // ignored rather than counted against another type.
                var diffToSpend = costPair.Value - selectedResources;
                if (diffToSpend > 0)
                {
                    spentResources += diffToSpend;
                }
            }

            if (spentResources > costsReduction)
            {
                return false;
            }

            return true;
        }

        public static void ApplyBuildStarted(RivalsGameState gameState, CommonGameActionState actionState)
        {
            gameState.IntermediateState.BuildCardDefinition = actionState.RivalsGameActionState.BuildCard.CardDefinition;
            gameState.IntermediateState.BuildCardHandIndex = actionState.RivalsGameActionState.HandCardIndex;
            gameState.IntermediateState.SelectedBuildCandidate = actionState.RivalsGameActionState.AsBuildCandidates.Selected;
            // Only settlement builds record LastBuildSettlement, which BaseBuildRegionRule.IsValid
            // requires before regions can be added.
            if (actionState.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BuildSettlement)
            {
                gameState.IntermediateState.LastBuildSettlement = actionState.RivalsGameActionState.AsBuildCandidates.Selected;
            }
        }

        public static void SetSelectedCandidatePosition(CardGridPosition position, CommonGameActionState actionState)
        {
            actionState.RivalsGameActionState.AsBuildCandidates.Selected = position;
        }

        /// <summary>
        /// Replaces any earlier BuildCost on the action. It needs ApplyBuildStarted to have run
        /// first, because it reads the definition id from IntermediateState.BuildCardDefinition.
        /// </summary>
        public static void SetupBuildResourceCosts(CommonGameState commonGameState, CommonGameActionState action, int playerID)
        {
            action.RivalsGameActionState.BuildCost = BaseCardBuildResourceCosts.CreateEmpty();
            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var cardDefinition = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(commonGameState.RivalsGameState.IntermediateState.BuildCardDefinition.Id);
            var costsReduction = RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principality, cardDefinition);

            action.RivalsGameActionState.BuildCost.Cost = cardDefinition.Costs;
            action.RivalsGameActionState.BuildCost.CostsReduction = costsReduction;
        }

        /// <summary>
        /// Clears the recorded build; SelectedBuildCandidate and LastBuildSettlement are left
        /// unchanged.
        /// </summary>
        public static void ResetBuildingState(RivalsGameState gameState)
        {
            gameState.IntermediateState.BuildCardDefinition = null;
            gameState.IntermediateState.FieldsUsedForBuilding = null;
            gameState.IntermediateState.BuildCardHandIndex = null;
        }

        /// <summary>
        /// Sums all cost amounts, subtracts the reduction and clamps the result at zero. Example:
        /// costs 2 + 1 + 1 = 4; reduction 1 gives 3, and reduction 5 gives 0 rather than -1.
        /// </summary>
        public static int GetTotalBuildResourceCosts(Dictionary<RivalsCardAttribute, int> buildCosts, int costsReduction)
        {
            var totalResourceCosts = 0;
            foreach (var amount in buildCosts.Values)
            {
                totalResourceCosts += amount;
            }

            totalResourceCosts -= costsReduction;
            totalResourceCosts = Mathf.Max(0, totalResourceCosts);

            return totalResourceCosts;
        }

        /// <summary>
        /// Adds to an existing entry or creates it with the given amount.
        /// </summary>
        public static void AddAttributeToDictionary(Dictionary<RivalsCardAttribute, int> dict, RivalsCardAttribute attribute, int amount)
        {
            if (dict.ContainsKey(attribute))
            {
                dict[attribute] += amount;
            }
            else
            {
                dict.Add(attribute, amount);
            }
        }
    }
}
