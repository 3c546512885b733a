using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
	/// <summary>
	/// Dice roll offered only in the Base_TurnEnded context. The context is left after the action
	/// is applied.
	/// </summary>
	public static class CyrevioBase_RollDice_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
				new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Base_TurnEnded }
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		/// <summary>
		/// Generates all actions.
		/// </summary>
		/// <returns>The all actions.</returns>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="playerId">Player identifier.</param>
		/// <param name="actions">Actions.</param>
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) 
		{
			var action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_RollDice);
            action.PlayerId = playerId;

		    // The dice state is produced when the action is generated and travels with it, so
		    // Apply receives the outcome fixed at generation time.
		    action.CyrevioGameActionState.AsBaseRollDice = BaseRollDiceRule.GenerateDiceState(gameState);

            // Flagged IsAutoBotAction, the same as the end-turn action.
            action.CyrevioGameActionState.IsAutoBotAction = true;
			actions.Add (action);
		}

		/// <summary>
		/// Check inParam for validity
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		/// <param name="validationBeforeApply">If set to <c>true</c> validation before apply.</param>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            // Only the player and the game state are checked here. The dice values carried by the
            // action are not inspected.
            return BaseRollDiceRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            BaseRollDiceRule.Apply(gameState, actionState.CyrevioGameActionState);
		}

		/// <summary>
		/// Play Type. Just for information.
		/// </summary>
		public static ActionClassDelegate.ActionPlayType PlayType() {
		    return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
