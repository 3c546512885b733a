/*
 * Lets a player put a hand card onto a stack during the Base_SwapHandCardDrop context, where
 * skipping the swap is also offered. GenerateAll adds one action with a fresh DrawStackInteraction
 * whose StackIndex starts at BaseSwapCardRule.INVALIDE_STACK and HandCardIndex at -1.
 * BaseSwapCardRule.IsValidDropCard and ApplyDropCard check and perform the drop for the action's
 * player, and the context is left afterwards.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disabling compiler warnings for unused parameters in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used
    
    public static class RivalsBase_SwapHandCardDropToStack_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_SwapHandCardDrop) };
        }

		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_SwapHandCardDropToStack);
            action.PlayerId = playerID;
			action.RivalsGameActionState.DrawStackInteraction = BaseDrawStackInteractionActionState.CreateEmpty();
            // Uses the same starting stack index as the draw-from-stack action, both taken from
            // BaseSwapCardRule.
            action.RivalsGameActionState.DrawStackInteraction.StackIndex = BaseSwapCardRule.INVALIDE_STACK;
			// -1 lies below every valid list position, so no hand card is referenced when the
			// action is created.
			action.RivalsGameActionState.DrawStackInteraction.HandCardIndex = -1;

			actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
			return BaseSwapCardRule.IsValidDropCard(actionState, gameState.RivalsGameState, validationBeforeApply);
        }


        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
			BaseSwapCardRule.ApplyDropCard(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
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
