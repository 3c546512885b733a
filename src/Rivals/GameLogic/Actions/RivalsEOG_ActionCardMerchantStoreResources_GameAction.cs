/*
 * Offers the Merchant step in which resources are stored, and closes out the Merchant's shared
 * data. Setup, validation and the effect all go to the store-resources rule. After the effect,
 * Apply also releases the intermediate state. Among the Merchant steps in these files, this is the
 * only one that releases it.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using System.Collections.Generic;
    using Rivals.GameLogic.Rules;

    public static class RivalsEOG_ActionCardMerchantStoreResources_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_ActionCardMerchantStoreResources) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardMerchantStoreResources);
            // Setup reads from the Rivals game state for this player and writes into the new
            // action state.
            EOGActionCardMerchantRuleStoreResources.Setup(gameState.RivalsGameState, action.RivalsGameActionState, playerId);
            action.PlayerId = playerId;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
            // As in the other Merchant steps, the pre-apply flag is passed on to the rule.
            return EOGActionCardMerchantRuleStoreResources.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(
            CommonGameState gameState,
            CommonGameActionState action)
        {
            EOGActionCardMerchantRuleStoreResources.Apply(
                gameState.RivalsGameState, 
                action.RivalsGameActionState, 
                action.PlayerId.Value);

            // This call comes after the rule's Apply, so that call still runs with the
            // intermediate state in place.
            EOGActionCardMerchantRuleStoreResources.ReleaseIntermediateState(gameState.RivalsGameState);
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
