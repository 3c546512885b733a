/*
 * Offers, checks and carries out the Cak variant of a trade with the bank, played only in the
 * Base_InTurn context as a player action after which the context is left. GenerateAll builds one
 * action carrying the player's ratio. The player fills AsTradeFinish.Offer, IsValid checks that
 * offer against a ratio computed afresh, and Apply moves the resources.
 */
using Common.GameLogic.Actions;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules.Trade;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioCak_Trade_Bank_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId { CyrevioContextId = CyrevioGameActionContextId.Base_InTurn } };
		}

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Trade_Bank);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsTradeInit = Trade_Init_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsTradeInit.Ratio = TradeInitRule.GenerateCakTradeRatio(playerId, gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsTradeFinish = Trade_Finish_GameActionState.CreateEmpty();
            // -1 stands for the bank as partner, the value TradeFinishRule treats as no accepting
            // player.
            action.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId = -1;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            // The ratio is computed again from the current state rather than read from
            // AsTradeInit.Ratio. The tests show four wool held buying one ore at 4:1, while two
            // ore, or eight wool not held, fail.
            var isValid = TradeInitRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState)
                && TradeInitRule.IsValidBankOffer(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsTradeFinish.Offer,
                    TradeInitRule.GenerateCakTradeRatio(actionState.PlayerId.Value, gameState.CyrevioGameState), gameState.CyrevioGameState);
            return isValid;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            var inventory = gameState.CyrevioGameState.Player[actionState.PlayerId.Value].Inventory.Resources;
            var wanted = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Want;
            var reward = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Give;

            // Nothing is checked here: the offer's fit to the ratio and to the player's holdings
            // is settled only by IsValid.
            inventory.Add(wanted);
            inventory.Sub(reward);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
