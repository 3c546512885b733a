/*
 * Lets a player discard a progress card, either after the dice are rolled or after a turn.
 * GenerateAll adds one action with an empty discard state. The card to drop is filled in
 * afterwards, and IsValid checks the stored choice through CakDiscardProgressCardRule. Apply
 * discards the card by its Id. The exit command is None, so this action does not leave the
 * context.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	using static Cyrevio.GameLogic.Model.ProgressCardDiscard_GameActionState;

	public static class CyrevioCak_DiscardProgressCards_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterDice), CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_DiscardProgressCardsAfterTurn) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_DiscardProgressCards);
			// The discard state starts empty, but Apply reads GameCard.Id from it, so a card must
			// be set before applying.
			action.CyrevioGameActionState.AsProgressCardDiscard = CreateEmpty();
			action.PlayerId = playerId;
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return CakDiscardProgressCardRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakDiscardProgressCardRule.DiscardProgressCard(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsProgressCardDiscard.GameCard.Id);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
