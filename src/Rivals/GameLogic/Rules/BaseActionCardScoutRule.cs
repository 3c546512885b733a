/*
 * Handles the Scout action card, which can be entered only while
 * IntermediateState.LastBuildSettlement is set. The player picks cards from the region build
 * stack; the picked cards go to the front of that stack and the rest of the stack is shuffled. The
 * picked card definitions are also recorded in IntermediateState.ScoutSelectedRegions.
 * ApplyScoutPlay finishes by marking the card played and discarding it from hand.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{
	public static class BaseActionCardScoutRule
	{
		public static bool IsValidScoutEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			// Entering needs a non-empty list of playable hand-card indices; a null list is
			// rejected the same way as an empty one.
			if (action.RivalsGameActionState.HandCardIndicesPossibleToBePlayed == null || action.RivalsGameActionState.HandCardIndicesPossibleToBePlayed.Count <=0)
			{
				return false;
			}

			if (!PlayerHasScoutCard(gameState, action.PlayerId.Value))
			{
				return false;
			}

			if (!IsPlayedCardSettlement(gameState))
				{
					return false;
				}
			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.Scout))
			{
					return false;
				}
			return true;
		}

		public static bool ScoutCardPlayable(CommonGameState commonGameState, int playerID)
		{
			if(commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip)
			{
				return false;
			}

			return true;
		}

		public static bool IsPlayedCardSettlement(RivalsGameState gameState)
		{
			return (gameState.IntermediateState.LastBuildSettlement != null);
		}

		public static bool PlayerHasScoutCard(RivalsGameState gameState, int playerID)
		{
			// Scans the hand directly by theme card id and returns on the first Scout found.
			List<RivalsGameCardState> cards = gameState.PlayerState[playerID].HandCards;

			foreach(RivalsGameCardState card in cards)
			{
				if(card.CardData.ThemeCardDefinition.Id == RivalsCardIds.Scout)
				{
					return true;
				}
			}

			return false;
		}

		public static void ResetIntermediateStateScoutInfo(RivalsGameState gameState)
		{
			// Leaves ScoutSelectedRegions empty in both branches, so definitions from an earlier
			// Scout play never mix with the new picks.
			if(gameState.IntermediateState.ScoutSelectedRegions == null)
			{
				gameState.IntermediateState.ScoutSelectedRegions = new List<ThemeCardDefinition>();
			}
			else
			{
				gameState.IntermediateState.ScoutSelectedRegions.Clear();
			}
		}

		public static bool IsValidScoutPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
					return false;
				}

			if (validationBeforeApply)
			{
				// The number of chosen stack indices must equal TargetAmount exactly.
				if (action.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices.Count != action.RivalsGameActionState.DrawSelectedCards.TargetAmount)
				{
					return false;
				}
				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.Scout))
				{
					return false;
				}
			}
			return true;
			}

		public static void ApplyScoutPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			RivalsCardStack regionStack = gameState.BuildStacks[StackType.RegionStack];
			List<RivalsGameCardState> regionCards = regionStack.Cards;

			List<RivalsGameCardState> chosenRegions = new List<RivalsGameCardState>();

			ResetIntermediateStateScoutInfo(gameState);

			// The indices refer to stack positions before any removal, so the chosen cards are
			// gathered first and removed in a separate loop; removing inside this loop would shift
			// the later indices.
			foreach (int index in action.DrawSelectedCards.SelectedCardIndices)
				{
				ThemeCardDefinition chosen = regionCards[index].CardData.ThemeCardDefinition;
				gameState.IntermediateState.ScoutSelectedRegions.Add(chosen);
				chosenRegions.Add(regionCards[index]);
				}
			foreach (RivalsGameCardState chosenRegion in chosenRegions)
				{
					regionStack.Cards.Remove(chosenRegion);
				}

			regionStack.Shuffle(commonGameState);
			// Chosen cards are inserted at index 0 in selection order after the shuffle. For
			// selected indices 4 then 1, the card formerly at 4 ends at index 0 and the card
			// formerly at 1 ends at index 1.
			regionStack.Cards.InsertRange(0, chosenRegions);


			BaseSharedRules.MarkPlayActionCard(gameState, action, playerID);
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(gameState, action, playerID);
		}
	}
}
