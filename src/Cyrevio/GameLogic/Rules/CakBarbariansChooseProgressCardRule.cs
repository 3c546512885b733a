/*
 * Lets the tied winners of a barbarian defeat each take one progress card in turn.
 * CreateBarbarState copies the affected players and the current slot from
 * IntermediateState.BarbarArrivedResult. CreatePossibleCards offers the top card of each
 * category's stack. IsValid checks that the acting player holds the current slot. Apply hands over
 * the chosen card, pops it from its stack and advances IndexOfLastChoosingPlayer, so the next
 * CreateBarbarState points at the next player.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakBarbariansChooseProgressCardRule
	{
		public static DefeatedBarbarians_GameActionState CreateBarbarState(CommonGameState gameState)
		{
			DefeatedBarbarians_GameActionState defeatBarbarians = DefeatedBarbarians_GameActionState.CreateEmpty();
			defeatBarbarians.PlayersAffected = gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.AffectedPlayers;
			// A null index means no one has chosen yet, so slot 0 acts.
			defeatBarbarians.ChoosingSlot = gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer ?? 0;

			return defeatBarbarians;
		}

		public static ChooseProgresscard_GameActionState CreateChooseProgresscardState(CommonGameState gameState)
		{
			ChooseProgresscard_GameActionState chooseProgresscard = ChooseProgresscard_GameActionState.CreateEmpty();
			chooseProgresscard.ProgressCards = CreatePossibleCards(gameState);
			return chooseProgresscard;
		}

		/// <summary>
		/// Builds one entry per CityImprovementType value, each holding the current top card of
		/// that category's stack without removing it.
		/// </summary>
		public static Dictionary<CityImprovementType, ProgressCard> CreatePossibleCards(CommonGameState gameState)
		{
			Dictionary<CityImprovementType, ProgressCard> progressCards = new Dictionary<CityImprovementType, ProgressCard>();

			foreach (CityImprovementType category in Enum.GetValues(typeof(CityImprovementType)))
			{
				ProgressCard card = gameState.CyrevioGameState.ProgressCardStacks.GetTopElement(category);
				progressCards.Add(category, card);
			}

			return progressCards;
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState)
		{
			if (actionState.CyrevioGameActionState.AsDefeatBarbarians == null)
				return false;

			if (actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected == null || actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected.Count == 0)
				return false;

			// A single affected player is rejected here; only a tie of two or more goes through
			// this choice.
			if (actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected.Count == 1)
				return false;

			// ChoosingSlot and PlayerId must both be set, because .Value throws on null.
			int assignedPlayerId = actionState.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected[actionState.CyrevioGameActionState.AsDefeatBarbarians.ChoosingSlot.Value];
			if (assignedPlayerId != actionState.PlayerId.Value)
				return false;

			return true;
		}

		public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState, int playerId)
		{
			CityImprovementType cardType = actionState.AsChooseProgressCard.SelectedType.Value;
			// The card comes from the offer stored in the action, not from a fresh read of the
			// stacks. The stack is then popped by the card's own category.
			ProgressCard card = actionState.AsChooseProgressCard.ProgressCards[cardType];
			GameCard progressCard = GameCard.Create(card, 1);
			gameState.Player[playerId].Inventory.Cards.Add(progressCard);

			gameState.ProgressCardStacks.RemoveTopElement(card.CategoryType);
			// Moves the choice on to the next affected player's slot.
			gameState.IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer = actionState.AsDefeatBarbarians.ChoosingSlot.Value + 1;
		}
	}
}
