/*
 * Makes the player pay for the Voyage of Plunder card in its pay context, structured like the
 * Trade Master pay action. EOTActionCardVoyageOfPlunderRulePayResources.Setup prepares the
 * candidate, and IsValid defers to the same rule. Apply performs the payment and then clears the
 * intermediate state holding the selected card indices. Unlike the gain action, no hand card index
 * is copied here.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    /// <summary>
    /// Represents the action for the pay phase of the Voyage of Plunder action card.
    /// </summary>
    public static class RivalsEOT_ActionCardVoyageOfPlunderPayResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(Model.RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderPayResources)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources);
            // The rule fills in the payment details before the candidate is offered.
            EOTActionCardVoyageOfPlunderRulePayResources.Setup(gameState.RivalsGameState, action.RivalsGameActionState, playerId);
            action.PlayerId = playerId;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return EOTActionCardVoyageOfPlunderRulePayResources.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Payment runs before the intermediate state is released, so that state is still in
            // place during Apply.
            EOTActionCardVoyageOfPlunderRulePayResources.Apply(gameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
            // Release the intermidate card indices
            EOTActionCardVoyageOfPlunderRulePayResources.ReleaseIntermediateState(gameState.RivalsGameState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // A player action; the pay context is left once the payment is applied.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
