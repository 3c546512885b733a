/*
 * Shuffles the event stack as a system step of the Base_ShuffleStacks context, the same context as
 * the draw-stack and region-stack shuffles. GenerateAll lets
 * BaseShuffleDeckRule.PrepareShuffleEventStack fill the new action from the current game state.
 * Apply hands that action to BaseShuffleDeckRule.ApplyShuffleEventStack, and IsValid accepts any
 * action. Preparation and application are linked through the action object they share.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disable warnings for unused variables in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used

    public static class RivalsBase_ShuffleEventStack_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ShuffleStacks) };
        }

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ShuffleEventStack);
            action.PlayerId = playerID;
			BaseShuffleDeckRule.PrepareShuffleEventStack(gameState, action, null);
			actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
			// Apply receives the full CommonGameState and the prepared action, the same kinds of
			// arguments PrepareShuffleEventStack was given.
			BaseShuffleDeckRule.ApplyShuffleEventStack(gameState, actionState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
