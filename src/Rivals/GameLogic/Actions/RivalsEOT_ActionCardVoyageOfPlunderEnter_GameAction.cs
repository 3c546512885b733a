/*
 * Lets a player enter the Voyage of Plunder action card in the base action phase, mirroring the
 * Trade Master enter action. Each call yields one bare candidate, which
 * EOTActionCardVoyageOfPlunderRuleEnter validates and the shared simple action-card rule applies
 * before the context is left.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{

    /// <summary>
    /// Represents the action for selecting the EOT action card Voyage of Plunder to enter.
    /// </summary>
    public static class RivalsEOT_ActionCardVoyageOfPlunderEnter_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(Model.RivalsGameActionContextId.Base_ActionPhase)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // Only the id and player are set; no rule setup runs for entering.
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.EOT_ActionCardVoyageOfPlunderEnter);
            action.PlayerId = playerId;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Card-specific conditions come from the enter rule, with validationBeforeApply passed
            // through.
            return EOTActionCardVoyageOfPlunderRuleEnter.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Uses the same generic entry as other simple action cards.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
