using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Rules.Trade;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioTrade_HandleOffer_GameAction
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
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Trade_HandleOffer);
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsTradeOffer = TradeHandleOfferRule.CreateTradeOffer(playerId, gameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return TradeHandleOfferRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, validationBeforeApply, actionState.CyrevioGameActionState.AsTradeOffer);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            TradeHandleOfferRule.Apply(actionState, gameState.CyrevioGameState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
