using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioTest_SkipStart_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    CyrevioContextId = CyrevioGameActionContextId.Base_StartPhase_CreateBuilding
                }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Test_SkipStart);
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseStartPhaseRule.SkipStartPhase(gameState.CyrevioGameState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }
        
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
