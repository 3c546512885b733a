/*
 * Gives the active player a way out of the Brigitta card context that changes no game state.
 * GenerateAll adds one action holding only the player id, and IsValid accepts it whenever that
 * player is the active one. Apply is empty, so the action's whole effect is the
 * LeaveContextAfterAction exit command returned below.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using System.Collections.Generic;

    public static class RivalsBase_ActionCardBrigittaCancel_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionCardBrigitta) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActionCardBrigittaCancel);
			action.PlayerId = playerID;

			actions.Add(action);
		}

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState actionState,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
			// Checking for the active player is all there is to do, since the action carries no
			// card index, dice or other choice.
			return BaseSharedRules.IsValidPlayerIsActive(actionState, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState,
            CommonGameActionState actionState)
        {
			// Nothing to do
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
