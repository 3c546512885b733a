/*
 * Produces and applies the resource-distribution step of the Base_ResourceDistribution context.
 * GenerateAll creates a single action for the given player and fills its
 * ResourceDistributionFields from BaseResourceDistributionRule.GetResourceFields. IsValid accepts
 * any such action, and Apply hands the whole action back to BaseResourceDistributionRule.Apply.
 * The fields are fixed when the action is generated, from the game state at that moment.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disabling compiler warnings for unused parameters in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used

    public static class RivalsBase_ResourceDistribution_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ResourceDistribution) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actionList)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ResourceDistribution);
            action.PlayerId = playerId;
			// Computed from the Rivals state at generation time and carried on the action, so
			// Apply receives the fields as they were when the action was offered.
			action.RivalsGameActionState.ResourceDistributionFields = BaseResourceDistributionRule.GetResourceFields(gameState.RivalsGameState);
			actionList.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // no invalid options can be detected at this stage
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
			BaseResourceDistributionRule.Apply(gameState.RivalsGameState, actionState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None: unlike the player actions of this group, this system action does not request
            // leaving its context.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
