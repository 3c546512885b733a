/*
 * Shuffles the development card stack as a system action in the Base_ShuffleDevCardStack context.
 * The shuffle itself happens in GenerateAll, which shuffles the result of DevCardStack.Copy() and
 * stores that order in the action. Apply hands the action state to
 * BaseShuffleDevCardStackRule.Apply, so the order applied is the one fixed when the action was
 * generated. IsValid leaves the decision entirely to the rule.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
	public class CyrevioBase_ShuffleDevCardStack_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
				new CommonContextId (){ CyrevioContextId = CyrevioGameActionContextId.Base_ShuffleDevCardStack }
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		public static void GenerateAll(CommonGameState gameState, int playerId, ref System.Collections.Generic.List<CommonGameActionState> actions) 
		{
			var action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_ShuffleDevCardStack);
			action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall (gameState.CyrevioGameState);

			action.CyrevioGameActionState.AsShuffleDevelopmentCards = Base_ShuffleDevelopmentCard_GameActionState.CreateEmpty ();
			// The shuffle works on what Copy returns, not on DevCardStack directly.
			action.CyrevioGameActionState.AsShuffleDevelopmentCards.Cards = gameState.CyrevioGameState.DevCardStack.Copy ();
			// The RNG is seeded from the context's NextUniqueId, or from 0 when that has no value,
			// so the seed follows that counter.
			action.CyrevioGameActionState.AsShuffleDevelopmentCards.Cards.Shuffle (gameState.CreateRNG(gameState.ContextState.NextUniqueId.GetValueOrDefault(0)));


			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return BaseShuffleDevCardStackRule.IsValid (gameState.CyrevioGameState);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			BaseShuffleDevCardStackRule.Apply (gameState.CyrevioGameState, actionState.CyrevioGameActionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
