using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Rules.Trade;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioTrade_Bank_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    CyrevioContextId = CyrevioGameActionContextId.Base_InTurn
                }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Trade_Bank);
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsTradeInit = Trade_Init_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsTradeInit.Ratio = TradeInitRule.GenerateTradeRatio(playerId, gameState.CyrevioGameState);
        
            action.CyrevioGameActionState.AsTradeFinish = Trade_Finish_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId = -1;
        
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return TradeInitRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState)
                && TradeInitRule.IsValidBankOffer(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsTradeFinish.Offer,
                    TradeInitRule.GenerateTradeRatio(actionState.PlayerId.Value, gameState.CyrevioGameState), gameState.CyrevioGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            var resources = gameState.CyrevioGameState.Player[actionState.PlayerId.Value].Inventory.Resources;
            var wantedResources = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Want;
            var givenResources = actionState.CyrevioGameActionState.AsTradeFinish.Offer.Give;
            
            resources.Add(wantedResources);
            resources.Sub(givenResources);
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
