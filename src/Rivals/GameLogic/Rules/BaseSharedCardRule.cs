using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{
	/// <summary>
	/// Rules which are inhibit by cards and event cards
	/// </summary>
	public class BaseSharedCardRule
	{
		public BaseSharedCardRule()
		{
		}

		/// <summary>
		/// False when no list exists yet or the player is not in it.
		/// </summary>
		public static bool DidPlayerLosePrincipalityCards(CommonGameState commonGameState, int playerID)
		{
			if (commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard == null ||
				!commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard.Contains(playerID))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// mark syncronously the player's cards as lost by an inavoidable event.
		/// </summary>
		/// <param name="commonGameState"></param>
		/// <param name="card"></param>
		/// <param name="playerID"></param>
		public static void LoseCardByEnemyForce(CommonGameState commonGameState, RivalsCardData card, int playerID)
		{
			// needed also by the AI Move Execution
			if (commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard == null)
			{
				commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard = new List<int>();
			}
			// A player is added on every loss, so the list can hold duplicates; Contains is
			// unaffected.
			commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard.Add(playerID);
		}

		public static void ClearListOfPlayersWhoLostCards(CommonGameState commonGameState)
		{
			// Resets to null rather than emptying; DidPlayerLosePrincipalityCards treats null as
			// no losses.
			commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard = null;
		}

		/// <summary>
		/// Discards a single Card (or more if it is a building for instance)
		/// </summary>
		/// <param name="commonGameState"></param>
		/// <param name="action"></param>
		/// <param name="playerID"></param>
		/// <param name="cardToDiscard"></param>
		/// <param name="dropStackIndex"></param>
		/// <param name="byForce"></param>
		public static void DiscardCardToDropStack(CommonGameState commonGameState,
												  RivalsGameActionState action, int playerID, RivalsCardData cardToDiscard, int? dropStackIndex,
												  bool byForce)
		{
			var enemy_pcl = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

			// if it is an enemy force mark it and add possible build cards to a different stack
			if (byForce)
			{
				LoseCardByEnemyForce(commonGameState, cardToDiscard, playerID);
			}
			// Cards with an open build stack go there; otherwise only to a draw stack that is in
			// range, is a DrawStack and has the card's theme, and in any other case the card stays
			// in the principality.
			if (commonGameState.RivalsGameState.OpenBuildStacks != null && commonGameState.RivalsGameState.OpenBuildStacks.ContainsKey(cardToDiscard.ThemeCardDefinition.Id))
			{
				AddDiscardedCardToOpenBuildStack(commonGameState, cardToDiscard, playerID);
				RivalsPrincipalityManager.cards.RemoveCardAtPosition(enemy_pcl, cardToDiscard.GridPosition, true);
			}
			else
			{
				// A null dropStackIndex falls back to stack 0.
				int stackIndex = dropStackIndex.GetValueOrDefault();
				if (commonGameState.RivalsGameState.DrawStacks.Count > stackIndex)
				{
					if (commonGameState.RivalsGameState.DrawStacks[stackIndex].StackType == StackType.DrawStack
					   && commonGameState.RivalsGameState.DrawStacks[stackIndex].ThemeSet == cardToDiscard.ThemeCardDefinition.ThemeSet)
					{
						// The state is fetched while the card is still at its position, before
						// RemoveCardAtPosition.
						commonGameState.RivalsGameState.DrawStacks[stackIndex].Cards.Add(cardToDiscard.GetCardState(enemy_pcl));

						// remove it from the principality state
						RivalsPrincipalityManager.cards.RemoveCardAtPosition(enemy_pcl, cardToDiscard.GridPosition, true);
					}
				}
			}
		}

		/// <summary>
		/// Unlike DiscardCardToDropStack, this always removes the card from the principality.
		/// </summary>
		public static void DiscardCardToDiscardStack(CommonGameState commonGameState, RivalsGameActionState action, int playerID,
													 RivalsCardData cardToDiscard, bool byForce)
		{
			var principalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			// Read before the card is removed from its position.
			var cardState = cardToDiscard.GetCardState(principalityState);

			if (byForce)
			{
				LoseCardByEnemyForce(commonGameState, cardToDiscard, playerID);
			}
			if (commonGameState.RivalsGameState.OpenBuildStacks != null && commonGameState.RivalsGameState.OpenBuildStacks.ContainsKey(cardToDiscard.ThemeCardDefinition.Id))
			{
				AddDiscardedCardToOpenBuildStack(commonGameState, cardToDiscard, playerID);
			}
			else
			{
				commonGameState.RivalsGameState.DiscardStack.Cards.Add(cardState);
			}
			// remove it from the principality state
			RivalsPrincipalityManager.cards.RemoveCardAtPosition(principalityState, cardToDiscard.GridPosition, true);
		}

		private static void AddDiscardedCardToOpenBuildStack(CommonGameState commonGameState, RivalsCardData cardToDiscard, int playerID)
		{
			var enemy_pcl = commonGameState.RivalsGameState.BoardState.Principalities[playerID];
			var cardState = cardToDiscard.GetCardState(enemy_pcl);
			commonGameState.RivalsGameState.OpenBuildStacks[cardToDiscard.ThemeCardDefinition.Id].Cards.Add(cardState);
		}
	}
}
