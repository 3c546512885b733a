/*
 * Makes the player pay resources for the Trade Master card in its pay context.
 * EOGActionCardTradeMasterRulePayResources.Setup prepares the candidate. Apply performs the
 * payment through the same rule and then clears the intermediate state that held the selected card
 * indices. Unlike the gain action, no hand card index is copied onto the candidate here.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{

    /// <summary>
    /// Represents the action for paying resources of the Trade Master action card.
    /// </summary>
    public static class RivalsEOG_ActionCardTradeMasterPayResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
               CommonContextId.AsRivalsId(Model.RivalsGameActionContextId.EOG_ActionCardTradeMasterPayResources)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.EOG_ActionCardTradeMasterPayResources);
            // The rule fills the payment details on the action state before the candidate is
            // offered.
            EOGActionCardTradeMasterRulePayResources.Setup(gameState.RivalsGameState, action.RivalsGameActionState, playerId);
            action.PlayerId = playerId;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // All validity checks belong to the pay rule; validationBeforeApply is passed through
            // unchanged.
            return EOGActionCardTradeMasterRulePayResources.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            
            // The release comes after the payment, so the intermediate state is still in place
            // while Apply runs.
            EOGActionCardTradeMasterRulePayResources.Apply(gameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
            // Release the intermidate card indices
            EOGActionCardTradeMasterRulePayResources.ReleaseIntermediateState(gameState.RivalsGameState);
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
