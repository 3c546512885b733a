/*
 * Carries the dice selection made while the Brigitta context is open. GenerateAll adds one action
 * with an empty RolledDice state and the hand index of the card in play. Both validation and the
 * state change go to the Brigitta rule's select-dice methods. The Brigitta cancel action uses the
 * same context and the same exit command.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using System.Collections.Generic;

    public static class RivalsBase_ActionCardBrigitta_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionCardBrigitta) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActionCardBrigitta);
			action.PlayerId = playerID;
			// The dice state is created empty, because this method chooses no dice values itself.
			action.RivalsGameActionState.RolledDice = Base_RollDice_GameActionState.CreateEmpty();
			
			// The index is taken from the intermediate state rather than the hand, so the action
			// names the same card index that an earlier step stored there.
			action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;
			
			actions.Add(action);
		}

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
			return BaseActionCardBrigittaRule.IsValidBrigittaSelectDice(action, gameState, validationBeforeApply);
        }

        public static void Apply(
            CommonGameState gameState,
            CommonGameActionState action)
        {
			BaseActionCardBrigittaRule.ApplyBrigittaSelectDice(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
