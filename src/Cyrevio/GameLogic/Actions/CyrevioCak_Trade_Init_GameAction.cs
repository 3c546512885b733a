/*
 * Opens a trade for the acting player during their turn. GenerateAll supplies one action with an
 * empty trade-initiation state. Both the validity check and the effect are delegated to
 * TradeInitRule, which receives that state together with the player id and the game state.
 */
using Common.GameLogic.Actions;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules.Trade;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioCak_Trade_Init_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId { CyrevioContextId = CyrevioGameActionContextId.Base_InTurn } };
		}

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Trade_Init);
            action.PlayerId = playerId;
            // The state is generated empty, so Apply passes TradeInitRule whatever this state
            // holds at the time the action is applied.
            action.CyrevioGameActionState.AsTradeInit = Trade_Init_GameActionState.CreateEmpty();
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            // Only the player id and the game state are checked, not the trade-initiation state
            // carried by the action.
            var isValid = TradeInitRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
            return isValid;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            TradeInitRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsTradeInit, gameState.CyrevioGameState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
