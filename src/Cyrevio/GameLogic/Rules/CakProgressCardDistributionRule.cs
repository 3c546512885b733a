/*
 * Hands out progress cards after an event die roll in two steps. CreateProgressCards decides who
 * gets which card by peeking into the stack of the rolled category without changing it. Apply then
 * gives each card to its player and pops the stack once per card. Between the steps, the offsets
 * used for peeking and the number of pops must match.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Operations;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;

namespace Cyrevio.GameLogic.Rules
{
	public class CakProgressCardDistributionRule
	{
		public CakProgressCardDistributionRule()
		{
		}

		public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
		{
			// Dictionary keys are player indices into gameState.Player.
			for (int i = 0; i < gameState.Player.Count; i++)
			{
				if (actionState.CyrevioGameActionState.AsProgressCardDistribution.ProgressCards.ContainsKey(i))
				{
					ProgressCard card = actionState.CyrevioGameActionState.AsProgressCardDistribution.ProgressCards[i];

					GameCard progressCard = GameCard.Create(card, 1);

					gameState.Player[i].Inventory.Cards.Add(progressCard);

					// One pop per card given. CreateProgressCards peeked at offsets 0, 1, 2… in a
					// single category, so n pops remove exactly the n cards handed out, even
					// though this loop runs in index order.
					gameState.ProgressCardStacks.RemoveTopElement(card.CategoryType);
				}
			}
		}

		public static Dictionary<int, ProgressCard> CreateProgressCards(CyrevioGameState gameState)
		{
			// Index 1 of the dice values is the threshold a city level must reach.
			var commonBoardDice = gameState.Match.DiceValues[1];
			var dictionary = new Dictionary<int, ProgressCard>();
			CityImprovementType cityImprovementType = CityImprovementType.Politics;

			EventDiceState eventDiceState = BaseRollDiceRule.GetEventDiceState(gameState);
			if (eventDiceState == EventDiceState.Barbarian)
			{
				return dictionary;
			}

			// Event values other than the three listed keep the Politics default.
			switch (eventDiceState)
			{
				case EventDiceState.Politic:
					cityImprovementType = CityImprovementType.Politics;
					break;
				case EventDiceState.Science:
					cityImprovementType = CityImprovementType.Science;
					break;
				case EventDiceState.Trade:
					cityImprovementType = CityImprovementType.Trade;
					break;
			}

			int numCardAdded = 0;

			for (int i = 0; i < gameState.Player.Count; i++)
			{
				// Starts at the active player and wraps around. With 4 players and active player
				// 2, the order is 2, 3, 0, 1, so the active player takes the top card.
				int playerId = (gameState.Match.GetActivePlayerId(gameState) + i) % gameState.Player.Count;
				CyrevioPlayerState playerstate = gameState.Player[playerId];
				int cityLevel = playerstate.Inventory.CityImprovements[cityImprovementType];

				// A non-zero level counts one higher, and level 0 stays 0. For example, level 2
				// becomes 3 and qualifies on a threshold of 3 or less.
				if (cityLevel != 0)
					cityLevel++;

				if (cityLevel >= commonBoardDice)
				{
					// numCardAdded rises per qualifying player, so each gets the next card down
					// rather than the same top card.
					ProgressCard elm = gameState.ProgressCardStacks.GetTopElementWithOffset(cityImprovementType, numCardAdded++);

					//Show the card to the active player First
					if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning &&
					   MonoBehaviourSingleton<IngameTutorialController>.Instance.HasProgressCardOnStack(gameState.Match.TurnNumber))
					{
						elm.CardType = MonoBehaviourSingleton<IngameTutorialController>.Instance.GetProgressCardFromStack(gameState.Match.TurnNumber);
					}

					// Players for whom the stack returns no card get no entry.
					if (elm != null)
						dictionary.Add(playerId, elm);
				}
			}

			return dictionary;
		}
	}
}
