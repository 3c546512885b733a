/*
 * Builds shuffled draw stacks and the shuffled event stack for a match. ShuffleStacksByThemeSet
 * pools the cards of all input stacks that share a theme set, working through the themes in the
 * fixed order of drawStackTypes. It shuffles each pool with the game state, then
 * CreateNonShuffledStacks deals the pool back into as many stacks as it came from.
 * PrepareShuffleEventStack fills the action's shuffled event stack from the scenario event cards
 * and moves the Yule card and an optional debug card into place. ApplyShuffleEventStack later
 * installs that prepared stack as the game's event stack, so Prepare must run first on the same
 * action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{

	public static class BaseShuffleDeckRule
	{
		/// <summary>
		/// Fixed order in which theme sets are processed, which also sets the order of the returned
		/// stacks. Input stacks whose theme set is not listed here produce no output stack.
		/// </summary>
		private static List<RivalsThemeSetTypes> drawStackTypes = new List<RivalsThemeSetTypes>(){
			RivalsThemeSetTypes.BasicSet,
			RivalsThemeSetTypes.EraOfGold,
			RivalsThemeSetTypes.EraOfTurmoil,
			RivalsThemeSetTypes.EraOfProgress,
			RivalsThemeSetTypes.EraOfIntrigue,
			RivalsThemeSetTypes.EraOfMerchantPrinces,
			RivalsThemeSetTypes.EraOfBarbarians,
			RivalsThemeSetTypes.EraOfExplorers,
			RivalsThemeSetTypes.EraOfSages,
			RivalsThemeSetTypes.EraOfProsperity,
		};

		public static List<RivalsCardStack> ShuffleStacksByThemeSet(CommonGameState commonGameState, List<RivalsCardStack> stacks)
		{
			int stackCount = 0;
			List<RivalsCardStack> shuffledStacks = new List<RivalsCardStack>();
			// create card stack for shuffle
			foreach (var stackType in drawStackTypes)
			{
				// Reset for each theme; it counts how many input stacks belong to this theme, so
				// the pool can be split back into the same number of stacks.
				stackCount = 0;
				RivalsCardStack createdDrawStack = new RivalsCardStack(StackType.DrawStack, new List<RivalsGameCardState>(), stackType);
				foreach (var cardStack in stacks)
				{
					if (cardStack.ThemeSet != stackType)
					{
						continue;
					}
					stackCount++;
					createdDrawStack.Cards.AddRange(cardStack.Cards);
				}
				// A theme with no input stacks produces no output stack and is not shuffled.
				if (stackCount <= 0)
				{
					continue;
				}
				// Shuffling the pooled cards before splitting mixes cards across all original
				// stacks of this theme.
				createdDrawStack.Shuffle(commonGameState);
				List<RivalsCardStack> tempShuffledStack = CreateNonShuffledStacks(stackCount, createdDrawStack);
				shuffledStacks.AddRange(tempShuffledStack);
			}
			return shuffledStacks;
		}

		/// <summary>
		/// Splits the cards of cardStack, in their current order, into stackCount consecutive draw
		/// stacks. Cards are removed from cardStack as they are dealt, so it ends empty. A
		/// non-positive count or a null stack gives an empty list.
		/// </summary>
		public static List<RivalsCardStack> CreateNonShuffledStacks(int stackCount, RivalsCardStack cardStack)
		{
			List<RivalsCardStack> stacks = new List<RivalsCardStack>();
			if (stackCount <= 0 || cardStack == null)
			{
				return stacks;
			}

			// Example: 11 cards into 3 stacks gives 3 per stack with a remainder of 2, so the
			// takes are 4, 4 and 3, and the earlier stacks get the extra cards.
			int cardCountPerStack = cardStack.Cards.Count / stackCount;
			int remainingCardCount = cardStack.Cards.Count % stackCount;
			for (int i = 0; i < stackCount; i++)
			{
				int takeCount = cardCountPerStack + (i < remainingCardCount ? 1 : 0);
				// Always takes from the front, and the RemoveRange right after keeps index 0 at
				// the next card that has not been dealt.
				List<RivalsGameCardState> tempCardStack = cardStack.Cards.GetRange(0, takeCount);
				cardStack.Cards.RemoveRange(0, takeCount);

				// Every new stack is a draw stack and keeps the theme set of the pool it was dealt
				// from.
				RivalsCardStack tempDrawStack = new RivalsCardStack(){
					StackType = StackType.DrawStack,
					ThemeSet = cardStack.ThemeSet,
					Cards = tempCardStack
				};
				stacks.Add(tempDrawStack);
			}
			return stacks;
		}

		public static void PrepareShuffleEventStack(
			CommonGameState commonGameState,
			CommonGameActionState action,
			RivalsCardIds? debugCardID = null)
		{
			// The shuffled result is kept on the action, not on the game state, until
			// ApplyShuffleEventStack assigns it.
			action.RivalsGameActionState.AsShuffleEventStack =  BaseShuffleEventStack.CreateEmpty();
			action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards = commonGameState.RivalsGameState.ScenarioEventCards.Copy();
			action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Shuffle(commonGameState);
			// 1 x yule at the 5 th card place ( last card may not be yule, so needs to be placed 3 cards to the front)
			// get insert position
			int yulePos = Math.Max(0, action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards.Count - 4);

			RivalsGameCardState yuleCard = null;
			RivalsGameCardState debugCard = null;
			// If several cards match, the last match is the one kept for Yule and for the debug
			// card.
			foreach (var card in action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards)
			{
				if (card.CardData.ThemeCardDefinition.Id == RivalsCardIds.Yule)
				{
					yuleCard = card;
				}
				if (debugCardID != null && debugCardID.Value == card.CardData.ThemeCardDefinition.Id)
				{
					debugCard = card;
				}
			}
			// replace yule
			if (yuleCard != null)
			{
				action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards.Remove(yuleCard);
				action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards.Insert(yulePos, yuleCard);
			}
			// replace debug card
			if (debugCard != null)
			{
				action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards.Remove(debugCard);
				// This runs after Yule is placed, so the debug card always ends on top, even when
				// the debug ID is Yule itself.
				action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards.Insert(0, debugCard);
			}
			// Builds a text listing of the final event order, one card ID per line.
			StringBuilder builder = new StringBuilder();
			builder.Append("Event Cards:");
			foreach (var card in action.RivalsGameActionState.AsShuffleEventStack.ShuffledCards.Cards)
			{
				builder.Append("\n");
				builder.Append(card.CardData.ThemeCardDefinition.Id);
			}
		}

		public static void ApplyShuffleEventStack(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Assigns the prepared stack object itself as the game's event stack.
			gameState.RivalsGameState.EventStack = actionState.RivalsGameActionState.AsShuffleEventStack.ShuffledCards;
		}
	}
}
