/*
 * Offers a resource trade during the base trade context. GenerateAll creates one template and lets
 * BaseTradeResourceRule fill in its trade fields for the player. The same rule class validates the
 * trade and applies it. After the trade is applied, the context is left.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_TradeResource_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_TradeResource)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.Base_TradeResource);
            action.PlayerId = playerID;
            // Unlike the other actions here, this one fills its fields through a rule call, using
            // both the game state and the player id.
            BaseTradeResourceRule.SetupEmptyTradeResourceAction(gameState.RivalsGameState, action.RivalsGameActionState, playerID);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The argument order differs from the Apply call: the action state comes first, then
            // the flag, then the game state and the player id.
            return BaseTradeResourceRule.IsValid(actionState.RivalsGameActionState, validationBeforeApply, gameState.RivalsGameState, actionState.PlayerId.Value);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // PlayerId.Value throws if the action has no player id.
            BaseTradeResourceRule.ApplyTradeResource(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // The trade context is exited once a single trade has been applied.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
