/*
 * Regenerates the dice stack as a system action in the Base_ShuffleDiceStack context, owned by the
 * overall active player. The action is valid only when StaticState.DiceStackActive is true. Apply
 * replaces CyrevioGameState.DiceStack with a new stack from
 * BaseRollDiceRule.GenerateTotalDiceStack.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_ShuffleDiceStack_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
				new CommonContextId (){ CyrevioContextId = CyrevioGameActionContextId.Base_ShuffleDiceStack }
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		public static void GenerateAll(CommonGameState gameState, int playerId, ref System.Collections.Generic.List<CommonGameActionState> actions) 
		{
			var action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_ShuffleDiceStack);
			action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall (gameState.CyrevioGameState);

			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			// A missing DiceStackActive value counts as false, so the action is rejected unless
			// the flag was set to true.
			return gameState.CyrevioGameState.StaticState.DiceStackActive.GetValueOrDefault(false);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			// Unlike the dev-card shuffle, the stack is built at Apply time and nothing is carried
			// in the action; the RNG seed is the constant 37 rather than a state counter.
			gameState.CyrevioGameState.DiceStack = BaseRollDiceRule.GenerateTotalDiceStack (gameState.CreateRNG(37));
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
