/*
 * Distributes gold from a gold cache. It is offered in two contexts: after resource distribution
 * and after the Benjamin step. EOG_GoldCacheDistributeGoldRule sets up the template from the whole
 * game state, then validates and applies it. The class is not static, but every member it shows is
 * static.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    public class RivalsEOG_GoldCacheDistributeGold_GameAction
    {

        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_DistributeGoldAfterResourceDistribution),
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_DistributeGoldAfterBenjamin),
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_GoldCacheDistributeGold);
            action.PlayerId = playerID;

            // The setup takes the whole common game state and the action itself, not just the
            // Rivals part.
            EOG_GoldCacheDistributeGoldRule.SetupGoldCacheDistribution(gameState, action, playerID);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validation also uses the common game state, while Apply passes only the Rivals
            // action state and the player id.
            return EOG_GoldCacheDistributeGoldRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            EOG_GoldCacheDistributeGoldRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
        }
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None means no context exit is requested, so the distribution context is not left by
            // this action.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
