using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Rules.Trade;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioTrade_FinishTrade_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    CyrevioContextId = CyrevioGameActionContextId.Trade_OfferSend
                }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Trade_FinishTrade);
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsTradeFinish = Trade_Finish_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsTradeFinish.Offer.Give = gameState.CyrevioGameState.IntermediateState.Trade.Offer.Give;
            action.CyrevioGameActionState.AsTradeFinish.Offer.Want = gameState.CyrevioGameState.IntermediateState.Trade.Offer.Want;
            action.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId = -1;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return TradeFinishRule.IsValid(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsTradeFinish, gameState.CyrevioGameState,
                validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            TradeFinishRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsTradeFinish, gameState.CyrevioGameState);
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
