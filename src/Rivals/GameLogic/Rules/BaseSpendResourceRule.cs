/*
 * Completes a pending build once the player has chosen which resource fields to spend.
 * ApplySpendResources lowers the rotation of each selected field, then places a new card at the
 * chosen position. It takes the definition, hand index and candidate for that card from the game's
 * intermediate state. It then removes the built card from its supply stack and/or the hand,
 * reports that card to the AI and resets the building state. IsValidSpendResources checks the
 * active player and, before apply, that the amount spent covers the region-reduced cost. The
 * cancel pair only resets the building state, and before apply it needs the cancel flag set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseSpendResourceRule
	{

        public static void ApplySpendResources(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
		{
			RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);

			// Each SelectedFields entry maps a grid position to the number of units to remove from
			// the card there.
			foreach (var entry in actionState.BuildCost.SelectedFields)
			{
				RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, entry.Key);
				card.DecreaseRotation(entry.Value, principality);
			}

			actionState.BuildCard = BaseBuildCard.CreateEmpty();
			actionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty();

			// The intermediate state must already hold the build definition, hand index and
			// selected candidate from earlier build steps; they are copied into the action so that
			// it records what was built.
			actionState.BuildCard.CardDefinition = gameState.IntermediateState.BuildCardDefinition;
			actionState.HandCardIndex = gameState.IntermediateState.BuildCardHandIndex;
			actionState.AsBuildCandidates.Selected = gameState.IntermediateState.SelectedBuildCandidate;
			// build card
			RivalsGameCardState newCard = RivalsGameCardState.CreateCard(actionState.BuildCard.CardDefinition, playerID, actionState.AsBuildCandidates.Selected, false);
			RivalsPrincipalityManager.cards.AddCardToPosition(principality, actionState.AsBuildCandidates.Selected, newCard, true);
			// remember last built card for skip action
			gameState.IntermediateState.LastBuildCardData = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, actionState.AsBuildCandidates.Selected).CardData;
			// remove build card from stack or from hand
			RivalsCardData affectedCardForAI = null;
			// Settlement, Road and City come from their fixed build stacks. Any other ID comes
			// from the open build stack keyed by that card ID, if one exists. In each case the top
			// card at index 0 is taken, so the stack must not be empty.
			switch (actionState.BuildCard.CardDefinition.Id)
			{
				case RivalsCardIds.Settlement:
					affectedCardForAI = gameState.BuildStacks[StackType.SettlementStack].Cards[0].CardData;
					gameState.BuildStacks[StackType.SettlementStack].Cards.RemoveAt(0);
					break;
				case RivalsCardIds.Road:
					affectedCardForAI = gameState.BuildStacks[StackType.RoadStack].Cards[0].CardData;
					gameState.BuildStacks[StackType.RoadStack].Cards.RemoveAt(0);
					break;
				case RivalsCardIds.City:
					affectedCardForAI = gameState.BuildStacks[StackType.CityStack].Cards[0].CardData;
					gameState.BuildStacks[StackType.CityStack].Cards.RemoveAt(0);
					break;
				default:
					if (gameState.OpenBuildStacks != null && gameState.OpenBuildStacks.ContainsKey(actionState.BuildCard.CardDefinition.Id))
					{
						affectedCardForAI = gameState.OpenBuildStacks[actionState.BuildCard.CardDefinition.Id].Cards[0].CardData;
						gameState.OpenBuildStacks[actionState.BuildCard.CardDefinition.Id].Cards.RemoveAt(0);
					}
					break;
			}

			// When a hand index is set, the hand card is removed as well, and it replaces the
			// stack card as the one reported to the AI.
			if (actionState.HandCardIndex != null)
			{
				affectedCardForAI = gameState.PlayerState[playerID].HandCards[actionState.HandCardIndex.Value].CardData;
				gameState.PlayerState[playerID].HandCards.RemoveAt(actionState.HandCardIndex.Value);
			}

			actionState.AiData = AIData.CreateEmpty();
			// Exactly one entry is added; it stays null when neither a stack nor the hand supplied
			// a card.
			actionState.AiData.AffectedCardsForAI.Add(affectedCardForAI);

			// Reset only after the intermediate build data has been consumed above.
			BaseBuildRule.ResetBuildingState(gameState);
		}

		public static void ApplyCancelSpendResources(RivalsGameState rivalsGameState, RivalsGameActionState rivalsGameActionState, int value)
		{
			// Cancelling changes no resources or cards; it only clears the building state.
			BaseBuildRule.ResetBuildingState(rivalsGameState);
		}

		public static bool IsValidSpendResources(RivalsGameState gameState, RivalsGameActionState action, bool validationBeforeApply, int playerID)
		{
			if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
			{
				return false;
			}

			if (validationBeforeApply)
			{
				RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
				// The definition is looked up again by ID so that the regions of the principality
				// can compute a cost reduction for it; the fields spent must cover the reduced
				// cost.
				RivalsGameCardDefinition cardDefinition = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(gameState.IntermediateState.BuildCardDefinition.Id);
				int reducedCost = RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principality, cardDefinition);

				if (!BaseBuildRule.HasSpendEnoughResourcesForBuild(action, reducedCost))
				{
					return false;
				}
			}
			return true;
		}

		public static bool IsValidCancelResourceSelection(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerId)
		{
			if (gameState.MatchState.GetActivePlayerId(gameState) != playerId)
			{
				return false;
			}

			if (!validationBeforeApply)
			{
				return true;
			}

			// Before apply, a cancel is accepted only when ActionCancelled is explicitly true; a
			// null value counts as false.
			if (action.BuildCost.ActionCancelled.GetValueOrDefault(false) == false)
			{
				return false;
			}
			return true;
		}
	}
}
