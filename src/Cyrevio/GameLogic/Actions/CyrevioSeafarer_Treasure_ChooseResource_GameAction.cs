using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Treasure_ChooseResource_GameAction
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
            if (activeTreasure == TreasureType.OneFreeResource ||
                activeTreasure == TreasureType.TwoFreeResources)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Treasure_ChooseResource);
                action.PlayerId = playerId;

                action.CyrevioGameActionState.AsResourcesToChoose = ResourcesToChoose_GameActionState.CreateEmpty();
                action.CyrevioGameActionState.AsResourcesToChoose.ChosenResources = CardBundleModel.CreateEmpty();
                action.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose =
                    activeTreasure == TreasureType.OneFreeResource ? 1 : 2;

                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) ==
                   actionState.PlayerId.Value;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            TreasureRule.ApplyTreasureResource(gameState.CyrevioGameState, actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsResourcesToChoose);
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
