/*
 * Handles the Merchant card step where resources are defined, and finishes the card by discarding
 * it. GenerateAll lets the define-resources rule fill in the action for the player and copies the
 * stored hand card index onto it. IsValid and the first part of Apply go to that same rule. Apply
 * then marks the card as played and removes it from the hand through DiscardActionCard.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using System.Collections.Generic;
    using Rivals.GameLogic.Rules;

    public static class RivalsEOG_ActionCardMerchantDefineResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_ActionCardMerchantDefineResources) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardMerchantDefineResources);
            EOGActionCardMerchantRuleDefineResources.Setup(gameState.RivalsGameState, action.RivalsGameActionState, playerId);
            
            // The index is copied from the intermediate state so that DiscardActionCard later
            // removes the card at that index through the action state.
            action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;
            action.PlayerId = playerId;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState commonGameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
            return EOGActionCardMerchantRuleDefineResources.IsValid(action, commonGameState, validationBeforeApply);
        }

        public static void Apply(
            CommonGameState gameState,
            CommonGameActionState action)
        {
            EOGActionCardMerchantRuleDefineResources.Apply(
                gameState.RivalsGameState,
                action.RivalsGameActionState,
				action.PlayerId.Value);

			// This runs after the rule's Apply, so the rule still sees the hand with the card in
			// it.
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
		/// The card is marked before it is removed from the hand. The Arsonist and Traitor enter
		/// actions make the same pair of calls inline.
		/// </summary>
		private static void DiscardActionCard(RivalsGameState gameState, RivalsGameActionState actionState, int playerId)
		{
			BaseSharedRules.MarkPlayActionCard(gameState, actionState, playerId);

			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(gameState, actionState, playerId);
		}
	}
}
