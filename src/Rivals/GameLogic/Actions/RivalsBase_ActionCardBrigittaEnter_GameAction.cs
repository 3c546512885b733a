/*
 * Starts the Brigitta action card from the dice-rolling context. GenerateAll adds one action for
 * the player and attaches the indices of the hand cards that BaseBuildHandCardRule reports as
 * playable. The Brigitta rule decides whether entering is allowed, and the shared simple
 * action-card entry applies it. Once the action is applied, the exit command leaves the
 * dice-rolling context.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using System.Collections.Generic;

    public static class RivalsBase_ActionCardBrigittaEnter_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_RollDice) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActionCardBrigittaEnter);
			action.PlayerId = playerID;
			
			// The playable indices are computed from the state when the action is generated, so
			// they describe the hand as it was when the action was offered.
			action.RivalsGameActionState.HandCardIndicesPossibleToBePlayed = BaseBuildHandCardRule.GetPlayableHandCardsIndices(gameState, playerID);

			actions.Add(action);
		}

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState actionState,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
			return BaseActionCardBrigittaRule.IsValidBrigittaEnter(actionState, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
			// The Merchant enter action uses this same shared entry step.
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
