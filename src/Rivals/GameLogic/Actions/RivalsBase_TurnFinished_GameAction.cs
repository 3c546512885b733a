/*
 * Ends the current player's action phase. It offers an action with no payload and accepts it from
 * the active player, or from anyone before the game has started. Apply changes nothing, so the
 * only thing the action asks of the engine is to leave the action-phase context.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_TurnFinished_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // The context id is built with an object initializer that sets only RivalsContextId,
            // instead of calling AsRivalsId.
            return new[]
            {
                new CommonContextId(){ RivalsContextId = RivalsGameActionContextId.Base_ActionPhase }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.Base_TurnFinished);
            action.PlayerId = playerId;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The action is rejected only when both conditions hold. For example, after the game
            // has started, player 2 sending while player 1 is active gives false. The same request
            // before the start gives true.
            if (actionState.PlayerId.Value != gameState.RivalsGameState.MatchState.GetActivePlayerId(gameState.RivalsGameState) && gameState.RivalsGameState.MatchState.IsGameStarted)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The body is empty, so applying this action leaves the game state unchanged.
        /// </summary>
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // This exit command takes the engine out of Base_ActionPhase once the turn is
            // finished.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
