/*
 * Grants resources when a card with an on-build gain skill is built. SetupGainResources works out
 * the amount from the last built card as the larger of its OnBuild_GainResources add value and its
 * Fairgrounds add value, and the second counts only if the builder has more skill points than the
 * opponent. When that amount is positive, setup creates ThemeOnBuildGainResources with the amount
 * and the regions able to receive resources. IsValid requires the active player, a positive amount
 * and, before applying, enough gained from the chosen regions. Apply then adds resources to those
 * regions.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.GameLogic.Rules {
    public static class OnBuildGainResourcesRule {

        public const RivalsCardSkillID targetSkillID = RivalsCardSkillID.OnBuild_GainResources;
        public const RivalsCardSkillID targetSkillID_fairgrounds = RivalsCardSkillID.Fairgrounds;

        public static void SetupGainResources(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            // A missing skill gives -1 here, which the Max and the check that follows both handle.
            int targetAmount = OnBuildCommonRule.GetSkillAddValueFromLastBuildCardData(commonGameState, RivalsCardSkillID.OnBuild_GainResources);

            int fairgroundPossibleGain = 0;
            RivalsPrincipalityState currentPlayerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            RivalsPrincipalityState otherPlayerState = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
            var currentPlayerSkillPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(currentPlayerState, RivalsCardAttribute.SkillPoint);
            var otherPlayerSkillPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(otherPlayerState, RivalsCardAttribute.SkillPoint);
            // Equal skill points, for example 3 against 3, leave fairgroundPossibleGain at 0.
            if (currentPlayerSkillPoints > otherPlayerSkillPoints) { // Fairgrounds only yield resources if the player has more Skill Points than their opponent
                fairgroundPossibleGain = OnBuildCommonRule.GetSkillAddValueFromLastBuildCardData(commonGameState, RivalsCardSkillID.Fairgrounds);
            }


            // The two values are not added: a card with gain 1 and Fairgrounds 2, built while
            // ahead on skill points, yields 2.
            targetAmount = Mathf.Max(targetAmount, fairgroundPossibleGain);

            // When neither skill applies, this method creates no ThemeOnBuildGainResources, and
            // IsValid then rejects the action on its null check.
            if (targetAmount <= 0) return;

            action.RivalsGameActionState.ThemeOnBuildGainResources = ThemeOnBuildGainResources.CreateEmpty();
            action.RivalsGameActionState.ThemeOnBuildGainResources.TargetAmount = targetAmount;
            // PossibleRegions is passed by ref so the helper can fill or replace the list stored
            // on the action.
            BaseResourceDistributionRule.SetupPossibleRegionsForResourceGainList(currentPlayerState, ref action.RivalsGameActionState.ThemeOnBuildGainResources.PossibleRegions);
        }

        public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
            if (action.PlayerId.Value != commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState)) return false;
            if (action.RivalsGameActionState.ThemeOnBuildGainResources == null || action.RivalsGameActionState.ThemeOnBuildGainResources.TargetAmount <= 0) return false;
            // Checked only right before applying, so the player can still be choosing regions when
            // the action is validated earlier.
            if (validationBeforeApply && !BaseResourceDistributionRule.EnoughGainedResources(action.RivalsGameActionState.ThemeOnBuildGainResources.ChosenRegions, action.RivalsGameActionState.ThemeOnBuildGainResources.TargetAmount))
                return false;

            return true;
        }

        public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
            BaseResourceDistributionRule.ApplySimpleResourceGain(commonGameState, playerID, action.ThemeOnBuildGainResources.ChosenRegions);
        }

    }
}
