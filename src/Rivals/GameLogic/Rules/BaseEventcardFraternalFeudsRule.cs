using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseEventcardFraternalFeudsRule
	{
		public const int maxHandCards = 2;

		public static void Setup(CommonGameActionState action, CommonGameState gameState)
		{
			action.RivalsGameActionState.AsFraternalFeuds = BaseEventCardFraternalFeuds.CreateEmpty();

		}

		public static bool IsValid(CommonGameActionState action, CommonGameState gameState, bool validationBeforeApply)
		{
			// Not valid if a player is protected against attacks and vanadelic figures
			if (BaseSharedEventCardRule.IsAnyPlayerProtectedAgainstEvent(gameState))
			{
				return false;
			}

			// Does the active player have an advantage?
			if (!gameState.RivalsGameState.BoardState.Principalities[action.PlayerId.Value].HasStrengthAdvantage)
			{
				return false;
			}

			// at least 1 card in hand by enemy
			var enemy = action.PlayerId == 1 ? 0 : 1;
			// Player ids are taken as 0 and 1. Any id other than 1 makes player 1 the enemy.
			if (gameState.RivalsGameState.PlayerState[enemy].HandCards.Count <= 0)
			{
				return false;
			}
			// An empty selection passes the earlier checks. It is rejected only when validating
			// right before Apply.
			if (validationBeforeApply && action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Count <= 0)
			{
				return false;
			}
			return true;
		}

		public static void Apply(RivalsGameState gameState, CommonGameActionState actionState)
		{
			List<int> sortedKeys = new List<int>(actionState.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Keys);
			// Ascending order lets the removal loop below walk from the highest index down.
			sortedKeys.Sort(); // this will orderby index ascending

			var opponent = actionState.PlayerId.Value == 1 ? 0 : 1;
			actionState.RivalsGameActionState.GamelogData = BaseGamelogData.CreateEmpty();
			actionState.RivalsGameActionState.GamelogData.DiscardedHandCards = new List<RivalsGameCardState>();
			AIData aIData = AIData.CreateEmpty();
			// Every key indexes the opponent's hand as it was before removal. That is why all
			// cards are copied to their stacks and logged before any are removed.
			foreach (var keyValue in actionState.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict)
			{
				var card = gameState.PlayerState[opponent].HandCards[keyValue.Key];
				actionState.RivalsGameActionState.GamelogData.DiscardedHandCards.Add(card);
				gameState.DrawStacks[keyValue.Value].Cards.Add(card);
				aIData.AffectedStackForAI.Add(keyValue.Value);
				aIData.AffectedCardsForAI.Add(card.CardData);
			}

			// remove the discarded cards from the hand
			for (int i = sortedKeys.Count - 1; i >= 0; i--)
			{
				// Going from high to low keeps the lower indices pointing at the right cards. With
				// keys 0 and 2, removing index 0 first would shift the card at 2 to index 1.
				var card = gameState.PlayerState[opponent].HandCards[sortedKeys[i]];
				gameState.PlayerState[opponent].HandCards.Remove(card);
			}
			actionState.RivalsGameActionState.AiData = aIData;
		}

		/// <summary>
		/// Adds the card and stack to the dictionary "SelectedHandCardToStackDictionary".
		/// Prevents the insert because the index "key" already exists!
		/// </summary>
		/// <param name="gameState"></param>
		/// <param name="cardIndex"></param>
		/// <param name="targetStackIndex"></param>
		public static void AddCardAndStack(RivalsGameState gameState, CommonGameActionState action, int cardIndex, int targetStackIndex)
		{
			//Prevent insert a card at the same position with a different stack target ... I think it is not required due to the frontend:
			foreach (var card in action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict)
			{
				// A repeated hand index is ignored, so the stack chosen first for that card is
				// kept.
				if (card.Key.Equals(cardIndex))
				{
					return;
				}
			}
			// stack key is the cardIndex and the value is the stackIndex
			action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Add(cardIndex, targetStackIndex);
		}

		public static bool IsActionFilled(RivalsGameState gameState, CommonGameActionState action)
		{
			var toDiscardCount = GetTargetDiscardCardsAmount(gameState, action);
			if (action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Count != toDiscardCount)
			{
				return false;
			}
			return true;
		}

		public static int GetTargetDiscardCardsAmount(RivalsGameState gameState, CommonGameActionState action)
		{
			var enemy = action.PlayerId.Value == 1 ? 0 : 1;
			// This is the enemy's hand size capped at maxHandCards: 5 cards give 2, 1 card gives
			// 1, and 0 gives 0.
			if (gameState.PlayerState[enemy].HandCards.Count < maxHandCards)
			{
				return gameState.PlayerState[enemy].HandCards.Count;
			}
			return maxHandCards;
		}

		/// <summary>
		/// Same as IsValid, but without the protection check and the selection check.
		/// </summary>
		public static bool IsValidForPlayer(RivalsGameState gameState, int playerId)
		{
			// Does the player have an advantage?
			if (!gameState.BoardState.Principalities[playerId].HasStrengthAdvantage)
			{
				return false;
			}

			// at least 1 card in hand by enemy
			var enemy = playerId == 1 ? 0 : 1;
			if (gameState.PlayerState[enemy].HandCards.Count <= 0)
			{
				return false;
			}
			return true;

		}
	}
}
