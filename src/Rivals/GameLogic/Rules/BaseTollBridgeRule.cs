/*
 * Lets a player place extra gold on their own gold regions as a plentiful-harvest bonus. Setup
 * lists every gold region, special ones included, that holds fewer than 3 resources. It sets
 * TargetAmount to the smaller of the player's bonus and the most gold they can still take. The
 * player then fills ChosenRegions, IsValid checks the target and the exact count, and Apply adds
 * one gold for each chosen entry.
 */
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules {
    public class BaseTollBridgeRule {

        public const RivalsCardAttribute resourceType = RivalsCardAttribute.Gold;

        /// <summary>
        /// All three lists and the container are created fresh, so choices from an earlier setup
        /// never carry over.
        /// </summary>
        public static void SetupBonusPlentifulHarvestAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            action.RivalsGameActionState.GoldOnPlentifulHarvest = BaseGoldOnPlentifulHarvest.CreateEmpty();
            action.RivalsGameActionState.GoldOnPlentifulHarvest.PossibleRegions = new List<RivalsCardData>();
            action.RivalsGameActionState.GoldOnPlentifulHarvest.ChosenRegions = new List<RivalsCardData>();

            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            List<RivalsCardData> allRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerState);
            foreach (RivalsCardData regionCard in allRegionCards) {
                if (regionCard.GetResourceType() != RivalsCardAttribute.Gold) {
                    continue;
                }

                RivalsGameCardState regionCardState = regionCard.GetCardState(playerState);
                if (regionCardState.GetTotalAttributeAmountFromRotation() >= 3) {
                    continue;
                }

                action.RivalsGameActionState.GoldOnPlentifulHarvest.PossibleRegions.Add(regionCard);
            }

            int skillAddValue = RivalsPrincipalityManager.regions.GetBonusGoldOnPlentifulHarvest(playerState);
            int maximumPossibleAmountForGold = BaseResourceDistributionRule.GetMaximumPossibleAmountForResourceTypeGetMaxObtainable(RivalsCardAttribute.Gold, commonGameState, playerID);
            // Example: a bonus of 2 with room for only 1 more gold gives TargetAmount 1; a bonus
            // of 0 gives 0, which IsValid rejects.
            action.RivalsGameActionState.GoldOnPlentifulHarvest.TargetAmount = Mathf.Min(maximumPossibleAmountForGold, skillAddValue);
        }

        /// <summary>
        /// Requires an exact match, so choosing fewer or more regions than TargetAmount fails.
        /// </summary>
        public static bool EnoughGainedResources(RivalsGameActionState action) {
            if (action.GoldOnPlentifulHarvest.ChosenRegions.Count != action.GoldOnPlentifulHarvest.TargetAmount) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Without validationBeforeApply only a positive target is needed; the count check runs
        /// just before Apply.
        /// </summary>
        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply = false) {
            if (action.RivalsGameActionState.GoldOnPlentifulHarvest.TargetAmount <= 0) {
                return false;
            }

            if (validationBeforeApply && !EnoughGainedResources(action.RivalsGameActionState)) {
                return false;
            }

            return true;
        }

        public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
            RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

            // Each entry adds one resource, so a region listed twice in ChosenRegions is rotated
            // twice.
            foreach (RivalsCardData cardData in action.GoldOnPlentifulHarvest.ChosenRegions) {
                RivalsGameCardState cardState = cardData.GetCardState(playerState);
                cardState.IncreaseRotation(1, playerState);
            }
        }
    }
}
