/*
 * Gives the player the resources of the Trade Master card in its gain context and then discards
 * the card. EOGActionCardTradeMasterRuleGainResources sets up the candidate, which is then given
 * the hand card index held in the shared intermediate state. Apply grants the resources, marks the
 * action card as played, and discards the hand card through the same action state.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{

    /// <summary>
    /// Represents the action for gaining resources of the Trade Master action card.
    /// </summary>
    public static class RivalsEOG_ActionCardTradeMasterGainResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
               CommonContextId.AsRivalsId(Model.RivalsGameActionContextId.EOG_ActionCardTradeMasterGainResources)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.EOG_ActionCardTradeMasterGainResources);
            // Setup runs first, so the HandCardIndex assigned on the next line replaces any value
            // Setup might have written there.
            EOGActionCardTradeMasterRuleGainResources.Setup(gameState.RivalsGameState, action.RivalsGameActionState, playerId);
            action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex; // recreate and assign the build card id that has been marked to discard
            action.PlayerId = playerId;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validity is decided entirely by the gain rule, with validationBeforeApply passed
            // through.
            return EOGActionCardTradeMasterRuleGainResources.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            EOGActionCardTradeMasterRuleGainResources.Apply(gameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
            DiscardActionCard(gameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }

        /// <summary>
        /// Marks the action card as played, then discards a hand card. It uses the same action
        /// state, whose HandCardIndex was copied from the intermediate state in GenerateAll.
        /// </summary>
        private static void DiscardActionCard(Model.RivalsGameState gameState, Model.RivalsGameActionState actionState, int playerId)
        {
            BaseSharedRules.MarkPlayActionCard(gameState, actionState, playerId);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(gameState, actionState, playerId);
        }
    }
}
