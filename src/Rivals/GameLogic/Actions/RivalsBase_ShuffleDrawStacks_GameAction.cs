/*
 * Shuffles the draw stacks as a system step of the Base_ShuffleStacks context. The shuffle happens
 * in GenerateAll: BaseShuffleDeckRule.ShuffleStacksByThemeSet produces new stacks from the current
 * DrawStacks, and these are stored on the action. Apply then replaces the game's DrawStacks with
 * that stored result, and IsValid accepts any action. Any change made to DrawStacks between
 * generation and Apply is overwritten.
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

    public static class RivalsBase_ShuffleDrawStacks_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ShuffleStacks) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ShuffleDrawStacks);
            action.PlayerId = playerId;

            // A fresh shuffle payload is created for each generated action.
            action.RivalsGameActionState.AsShuffleDrawStacks = BaseShuffleDrawStacks.CreateEmpty();
            action.RivalsGameActionState.AsShuffleDrawStacks.ShuffledStacks = BaseShuffleDeckRule.ShuffleStacksByThemeSet(gameState, gameState.RivalsGameState.DrawStacks);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Replaces the whole DrawStacks value with the object held by the action; nothing is
            // merged.
            gameState.RivalsGameState.DrawStacks = actionState.RivalsGameActionState.AsShuffleDrawStacks.ShuffledStacks;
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
