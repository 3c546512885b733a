/*
 * Lets a player decline the rest of a Smith progress card while the progress-card context is
 * active. GenerateAll offers the cancel only when the played card is a Smith, and IsValid defers
 * to CakKnightUpgradeRule.CanSkipSmith. Apply clears both the progress-card state and the
 * WasPlayedOnce marker, so no card remains in play.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	public static class CyrevioCak_Cancel_Smith_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			// This reads through ProgressCardState and PlayedProgressCard without null checks, so
			// generation expects a played card to be set in this context.
			if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType != ProgressCardType.Smith)
			{
				return;
			}

			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Cancel_Smith);
			action.PlayerId = playerId;
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return CakKnightUpgradeRule.CanSkipSmith(actionState.PlayerId.Value, gameState.CyrevioGameState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Both fields are cleared together; leaving WasPlayedOnce set would carry the marker
			// past the cancelled card.
			gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
			gameState.CyrevioGameState.IntermediateState.WasPlayedOnce = null;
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
