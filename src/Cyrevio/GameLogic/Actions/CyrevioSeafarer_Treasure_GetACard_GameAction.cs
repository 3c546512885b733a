using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Treasure_GetACard_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    CyrevioContextId = CyrevioGameActionContextId.Seafarer_DiggingOutTheTreasure
                }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var activeTreasure = gameState.CyrevioGameState.IntermediateState.ActiveTreasure ?? TreasureType.undefined;
            if (activeTreasure == TreasureType.FreeCard)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Treasure_GetACard);
                action.PlayerId = playerId;

                action.CyrevioGameActionState.AsBuyDevelopmentCard = Base_BuyDevelopmentCard_GameActionState.CreateEmpty();
                action.CyrevioGameActionState.AsBuyDevelopmentCard.DevelopmentCard = gameState.CyrevioGameState.DevCardStack.GetTopElement();

                action.CyrevioGameActionState.AsResourceCosts = CardBundleModel.CreateEmpty();

                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) ==
                   actionState.PlayerId.Value
                   && actionState.CyrevioGameActionState.AsBuyDevelopmentCard.DevelopmentCard != null;
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BuyDevelopmentCardRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState, gameState.CyrevioGameState);
            gameState.CyrevioGameState.IntermediateState.ActiveTreasure = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Automatically;
        }
        
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
