/*
 * Handles the celebration action, in which a player gains resources on regions of their
 * principality. SetupCelebrationAction builds the choice: possible regions from
 * BaseResourceDistributionRule and a target amount. The target is one unless another player leads
 * in skill points, plus any event bonus for the player, capped by what the player can still
 * obtain. IsValidCelebration rejects a target of zero or less and, right before apply, a choice
 * that does not reach the target. ApplyCelebration grants the resources and clears all event
 * bonuses.
 */
namespace Rivals.GameLogic.Rules
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using UnityEngine;

    public static class BaseCelebrationRule
    {
        /// <summary>
        /// Base number of resources a celebration grants when no other player leads in skill
        /// points.
        /// </summary>
        public const int gainedResources = 1;

        public static void SetupCelebrationAction(CommonGameState commonGameState, CommonGameActionState action, int playerID)
        {
            action.RivalsGameActionState.CelebrationResourceChoice = CelebrationResourceChoice.CreateEmpty();
            action.RivalsGameActionState.CelebrationResourceChoice.PossibleRegions = new List<RivalsCardData>();
            action.RivalsGameActionState.CelebrationResourceChoice.ChosenRegions = new List<RivalsCardData>();

            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // The list is passed by ref, so the helper may replace the empty list created above.
            BaseResourceDistributionRule.SetupPossibleRegionsForResourceGainList(principality, ref action.RivalsGameActionState.CelebrationResourceChoice.PossibleRegions);

            // there is no other player with higher amount of skillpoints
            var amountGained = gainedResources;
            var playerWithMostSkillpoints = BaseResourceDistributionRule.GetPlayerWithMostAttributePoints(commonGameState, RivalsCardAttribute.SkillPoint);
            // If no player is returned, or the returned player is this one, the base gain is kept.
            if (playerWithMostSkillpoints.HasValue && playerWithMostSkillpoints.Value != playerID)
            {
                amountGained = 0;
            }

            // bonus from events
            if (commonGameState.RivalsGameState.IntermediateState.BonusCelebrationResourcesByPlayer != null)
            {
                // Indexed by player id, so the bonus table must have an entry for every player who
                // celebrates.
                amountGained += commonGameState.RivalsGameState.IntermediateState.BonusCelebrationResourcesByPlayer[playerID];
            }

            var maxObtainable = BaseResourceDistributionRule.GetMaximumPossibleAmountGetMaxObtainable(commonGameState, playerID);
            // Example: base 1 plus bonus 2 gives 3, but if only 2 can still be obtained the target
            // is 2. Even when another player leads in skill points, a bonus alone can make the
            // target positive.
            action.RivalsGameActionState.CelebrationResourceChoice.TargetAmount = Mathf.Min(maxObtainable, amountGained);
        }

        public static bool IsValidCelebration(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
        {
            if (action.RivalsGameActionState.CelebrationResourceChoice.TargetAmount <= 0)
            {
                return false;
            }

            if (validationBeforeApply && !BaseResourceDistributionRule.EnoughGainedResources(action.RivalsGameActionState.CelebrationResourceChoice.ChosenRegions, action.RivalsGameActionState.CelebrationResourceChoice.TargetAmount))
            {
                return false;
            }

            return true;
        }

        public static void ApplyCelebration(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
        {
            BaseResourceDistributionRule.ApplySimpleResourceGain(commonGameState, playerID, action.CelebrationResourceChoice.ChosenRegions);
            // Bonuses are cleared for every player, not just the one who celebrated.
            commonGameState.RivalsGameState.IntermediateState.BonusCelebrationResourcesByPlayer = null;
        }

        /// <summary>
        /// Unlike SetupCelebrationAction, this ignores event bonuses: a player whom another player
        /// outranks in skill points is rejected here whatever bonus they hold.
        /// </summary>
        public static bool IsValidForPlayer(CommonGameState commonGameState, int playerID)
        {
            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // At least one resource card must be below its maximum, or there is nothing to gain.
            var regionsNotMaxedOut = RivalsPrincipalityManager.regions.GetResourceCardsNotMaxedOut(principality);

            // there are at least 1 resource card
            if (regionsNotMaxedOut.Count <= 0)
            {
                return false;
            }

            // another player has the local Maecenas 
            var playerWithMostSkillpoints = BaseResourceDistributionRule.GetPlayerWithMostAttributePoints(commonGameState, RivalsCardAttribute.SkillPoint);
            if (playerWithMostSkillpoints.HasValue && playerWithMostSkillpoints.Value != playerID)
            {
                return false;
            }

            return true;
        }
    }
}
