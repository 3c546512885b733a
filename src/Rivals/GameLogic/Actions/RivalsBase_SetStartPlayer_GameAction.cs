/*
 * System step of the Base_SetStartPlayer context that decides the starting player. GenerateAll
 * adds one action with no player id and no payload. IsValid and Apply ignore the action and work
 * only on the Rivals game state through BaseSetStartPlayerRule, so the outcome is computed when
 * Apply runs, not when the action is generated.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disable warning for unused variables in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used
    
    public static class RivalsBase_SetStartPlayer_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_SetStartPlayer) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // PlayerId is not set here, and neither IsValid nor Apply in this class reads it.
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_SetStartPlayer);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseSetStartPlayerRule.IsValid(gameState.RivalsGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseSetStartPlayerRule.Apply(gameState.RivalsGameState);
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
