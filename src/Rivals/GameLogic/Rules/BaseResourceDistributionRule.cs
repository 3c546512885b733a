/*
 * Produces and applies resource gains on players' region cards, where a card's resource amount is
 * tracked through its rotation. GetResourceFields collects, for both players, the region cards
 * that match the production die. For players who distribute gold manually, it holds gold back and
 * counts it instead. Apply then rotates each collected card and stores the held-back gold counts
 * in the intermediate state for later manual distribution. The other helpers compute remaining
 * capacity against a cap of 3 per card, pick the leader in an attribute, and build and apply a
 * manual gain of one step per region.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules {
    public static class BaseResourceDistributionRule {
        public const int baseDiceResourceAmount = 1;

        public static void Apply(RivalsGameState gameState, CommonGameActionState actionState) {
            // Each selected card is rotated within its own owner's principality, so one action can
            // add resources for both players; GetDiceResourceAmount decides how many steps the
            // card gains.
            foreach (var card in actionState.RivalsGameActionState.ResourceDistributionFields.SelectedFields) {
                var principality = gameState.GetPrincipalityStateForPlayer(card.CardData.OwnerPlayerID.Value);
                var cardState = card.CardData.GetCardState(principality);

                int resourceAmount = cardState.GetDiceResourceAmount();
                cardState.IncreaseRotation(resourceAmount, gameState.BoardState.Principalities[card.CardData.OwnerPlayerID.Value]);
            }

            // Replaces, rather than adds to, any earlier manual gold counts; the list is indexed
            // by player ID.
            gameState.IntermediateState.GoldToDistributeManuallyByPlayer = actionState.RivalsGameActionState.ResourceDistributionFields.GoldToDistributeLaterOnByPlayer;
        }

        public static BaseSelectedFields GetResourceFields(RivalsGameState gameState) {
            BaseSelectedFields targetFields = BaseSelectedFields.CreateEmpty();
            targetFields.SelectedFields = new List<RivalsGameCardState>();
            // The gold counter list gets one slot per player, indexed by player ID, matching the
            // loop over players 0 and 1 below.
            targetFields.GoldToDistributeLaterOnByPlayer = new List<int>() { 0, 0 };

            // Reads the production die directly, so the die must already be set (see
            // BaseRollDiceRule.Apply); a null value makes Value throw.
            int diceValue = gameState.MatchState.DieProduction.Value;
            for(int pl = 0; pl < 2; pl++) {
                var principality = gameState.GetPrincipalityStateForPlayer(pl);
                var resourceFields = RivalsPrincipalityManager.regions.GetResourceCardsWithDiceValue(principality, diceValue);
                //CALC For each playerId, gather resources from cards.

                //check if the player needs to distributes his resources manually
                bool goldManualDistribution = RivalsPrincipalityManager.regions.DoManualGoldDistribution(principality);

                foreach(var resourceCard in resourceFields) {
                    // Example: if player 1 distributes gold manually and has two gold fields
                    // matching the die, the counts end as [0, 2] and neither gold card goes into
                    // SelectedFields; non-gold cards are selected as usual.
                    if(resourceCard.CardData.GetResourceType() == RivalsCardAttribute.Gold && goldManualDistribution) {
                        targetFields.GoldToDistributeLaterOnByPlayer[pl] += 1;
                        continue;
                    }
                    targetFields.SelectedFields.Add(resourceCard);

                }
            }

            return targetFields;
        }

        /// <summary>
        /// Returns the maximum amount a player may still recieve for the specified resource. Might return 0 if his production fields are all filled to the max.
        /// </summary>
        public static int GetMaximumPossibleAmountForResourceTypeGetMaxObtainable(RivalsCardAttribute targetResource, CommonGameState commonGameState, int playerID) {
            int maximumPossibleResources = 0;
            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var productionFields = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);

            // Each matching card adds its free space under the cap; wool fields holding 1 and 3
            // give (3 - 1) + (3 - 3) = 2.
            foreach (var card in productionFields) {
                if(card.GetResourceType() != targetResource) {
                    continue;
                }

                //simply: max amount - current amount
                // - 3 is temporary hardcoded right now
                maximumPossibleResources += 3 - card.GetCardState(principality).GetTotalAttributeAmountFromRotation();
            }

            return maximumPossibleResources;
        }
        public static int GetMaximumPossibleAmountGetMaxObtainable(CommonGameState commonGameState, int playerID) {
            int maximumPossibleResources = 0;
            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var productionFields = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);

            // Same sum as above, but over every region card regardless of resource type.
            foreach (var card in productionFields) {
                //simply: max amount - current amount
                // - 3 is temporary hardcoded right now
                maximumPossibleResources += 3 - card.GetCardState(principality).GetTotalAttributeAmountFromRotation();
            }

            return maximumPossibleResources;
        }
        public static int GetMaximimPossibleResourceGainForNeighbors(CommonGameState commonGameState, int playerID, CardGridPosition position) {
            int maximumPossibleResources = 0;
            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            var neighbors = RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principality, position);

            // Only the neighbours that GetHorizontalNeighborFieldData returns are considered;
            // empty positions (null state) and non-resource cards add nothing.
            foreach (var card in neighbors) {
                var cardState = card.GetCardState(principality);
                if(cardState == null || !cardState.CardData.IsResource()) {
                    continue;
                }

                //simply: max amount - current amount
                // - 3 is temporary hardcoded right now
                maximumPossibleResources += 3 - cardState.GetTotalAttributeAmountFromRotation();
            }

            return maximumPossibleResources;
        }
        public static int? GetPlayerWithMostAttributePoints(CommonGameState commonGameState, RivalsCardAttribute attributeType) {
            var principality0 = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(0);
            var principality1 = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(1);

            int pl0Amount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality0, attributeType);
            int pl1Amount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality1, attributeType);

            // A tie, including 0 against 0, returns null, so callers must handle the case with no
            // leader.
            if(pl0Amount > pl1Amount) {
                return 0;
            }
            else if(pl1Amount > pl0Amount) {
                return 1;
            }

            return null;
        }

        public static void SetupPossibleRegionsForResourceGainList(RivalsPrincipalityState principality, ref List<RivalsCardData> possibleRegionsList) {
            // The list is passed by ref so that a null list can be replaced by a new one; an
            // existing list is cleared and refilled in place, keeping the caller's instance.
            if(possibleRegionsList == null) {
                possibleRegionsList = new List<RivalsCardData>();
            }
            else {
                possibleRegionsList.Clear();
            }

            var regionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach(var regionCard in regionCards) {
                var regionCardState = regionCard.GetCardState(principality);

                // Regions already at 3 or more are full and cannot gain, so they are left out.
                if(regionCardState.GetTotalAttributeAmountFromRotation() >= 3) {
                    continue;
                }

                possibleRegionsList.Add(regionCard);
            }
        }

        public static bool EnoughGainedResources(List<RivalsCardData> chosenRegions, int targetAmount) {
            // Requires an exact match: choosing 3 regions when 2 are due fails, just as choosing 1
            // does.
            if(chosenRegions.Count != targetAmount) {
                return false;
            }

            return true;
        }
        public static void ApplySimpleResourceGain(CommonGameState commonGameState, int playerID, List<RivalsCardData> chosenRegions) {
            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            // Each entry adds one step, so a region listed twice in chosenRegions gains twice.
            foreach(var regionCard in chosenRegions) {
                var regionCardState = regionCard.GetCardState(principality);
                regionCardState.IncreaseRotation(1, principality);
            }
        }
    }
}
