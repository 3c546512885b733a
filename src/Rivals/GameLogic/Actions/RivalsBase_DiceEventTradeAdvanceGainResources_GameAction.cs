/*
 * Handles the gain half of the dice-event trade-advance pair, using the Gain methods of
 * BaseDiceEventTradeAdvanceRule. GenerateAll adds one action per call, with its player id set
 * first. Setup and Apply get the Rivals sub-state, while validation gets the whole common state.
 * Unlike the harvest bonus action, this one reports LeaveContextAfterAction once it has been
 * played.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_DiceEventTradeAdvanceGainResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_DiceEventTradeAdvanceGainResources) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_DiceEventTradeAdvanceGainResources);
            action.PlayerId = playerID;
            // Only the Rivals payload goes to setup, not the wrapper. PlayerId is set on the
            // wrapper beforehand because Apply later reads it with .Value.
            BaseDiceEventTradeAdvanceRule.SetupGain(gameState.RivalsGameState, action.RivalsGameActionState, playerID);
            actions.Add(action);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The validationBeforeApply flag is passed on unchanged, so the rule alone decides how
            // a check before apply differs from other checks.
            return BaseDiceEventTradeAdvanceRule.IsValidGain(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // ApplyGain takes the whole action wrapper, whereas ApplyPay in the pay counterpart
            // takes only the Rivals payload.
            BaseDiceEventTradeAdvanceRule.ApplyGain(gameState.RivalsGameState, action, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
