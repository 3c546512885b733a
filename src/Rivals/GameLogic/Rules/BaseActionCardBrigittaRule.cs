/*
 * Decides when the active player may play the Brigitta card and applies its effect, which is
 * choosing the production die value instead of rolling it. Entering requires the Base_RollDice
 * context, no die result yet, the card in hand and at least one playable hand index. Selecting a
 * value requires a first die entry from 1 to 6. Checks tied to the action payload run only when
 * validationBeforeApply is true. ApplyBrigittaSelectDice stores the value as DieProduction, then
 * marks the card as played and discards it.
 */
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseActionCardBrigittaRule
	{
		public static bool IsValidBrigittaEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;

			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (!BrigittaCardPlayable(commonGameState, action.PlayerId.Value))
			{
				return false;
			}

			if (action.RivalsGameActionState.HandCardIndicesPossibleToBePlayed == null || action.RivalsGameActionState.HandCardIndicesPossibleToBePlayed.Count <= 0)
			{
				return false;
			}

			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.BrigittaTheWiseWoman))
			{
				return false;
			}

			return true;
		}

		public static bool BrigittaCardPlayable(CommonGameState commonGameState, int playerID)
		{
			if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_RollDice)
			{
				return false;
			}

			// Once a production value exists, for example after ApplyBrigittaSelectDice, the card
			// can no longer be entered for this roll.
			if (commonGameState.RivalsGameState.MatchState.DieProduction.HasValue)
			{
				return false;
			}

			if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.BrigittaTheWiseWoman))
			{
				return false;
			}

			return true;
		}

		public static bool IsBrigittaDiceSelectionValid(RivalsGameActionState action)
		{
			if (action.RolledDice == null || action.RolledDice.DiceValues.Count < 1)
			{
				return false;
			}

			// Only the first die value is checked and used, and further entries are ignored: [4,
			// 9] passes, while [0] or [7] fails.
			if (action.RolledDice.DiceValues[0] < 1 || action.RolledDice.DiceValues[0] > 6)
			{
				return false;
			}

			return true;
		}

		public static bool IsValidBrigittaSelectDice(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;

			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			// Without validationBeforeApply only the turn owner is checked; the die values and the
			// hand index are not inspected.
			if (validationBeforeApply)
			{
				if (!IsBrigittaDiceSelectionValid(action.RivalsGameActionState))
				{
					return false;
				}

				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.BrigittaTheWiseWoman))
				{
					return false;
				}
			}

			return true;
		}

		public static bool IsValidByPlayer(int player, RivalsGameState gameState)
		{
			if (player != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			return true;
		}

		public static void ApplyBrigittaSelectDice(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;

			// Reads DiceValues[0] directly, so IsBrigittaDiceSelectionValid must have accepted
			// this action first.
			gameState.MatchState.DieProduction = action.RolledDice.DiceValues[0];

			// Mark the action card as played.
			BaseSharedRules.MarkPlayActionCard(gameState, action, playerID);

			// Remove the card from the hand. It was played as a trigger for the action.
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(gameState, action, playerID);
		}
	}
}
