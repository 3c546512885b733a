/*
 * Offers the Merchant step in which the player pays resources, within the pay-resources context.
 * The pay-resources rule prepares, checks and applies the action. GenerateAll adds one action per
 * call and sets the player id. Applying the action leaves the context.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using System.Collections.Generic;
    using Rivals.GameLogic.Rules;

    public static class RivalsEOG_ActionCardMerchantPayResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_ActionCardMerchantPayResources) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardMerchantPayResources);
			// As in the other Merchant steps, the rule sees only the inner action state, so
			// playerId has to be passed explicitly.
			EOGActionCardMerchantRulePayResources.Setup(gameState.RivalsGameState, action.RivalsGameActionState, playerId);
			action.PlayerId = playerId;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
			// The pre-apply flag is forwarded to the rule unchanged.
			return EOGActionCardMerchantRulePayResources.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(
            CommonGameState gameState,
            CommonGameActionState action)
        {
			// Apply is given the Rivals part of the state and the player id read back from the
			// action.
			EOGActionCardMerchantRulePayResources.Apply(
				gameState.RivalsGameState, 
                action.RivalsGameActionState, 
                action.PlayerId.Value);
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
