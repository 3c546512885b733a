/*
 * Rule checks and state changes for two action cards that let the active player take cards from
 * the shared discard stack into their hand. The Guido and Gustav entry points differ only by card
 * ID, because both target-stack getters return the same DiscardStack. An action runs in stages.
 * The Enter check confirms the card may be started, SetupGuidoAndGustavAction creates the
 * selection with its target count, the Play check validates the chosen indices, and the Apply step
 * moves the cards and discards the played card. Play validation reads the selection that Setup
 * creates, so Setup must run first.
 */
using UnityEngine;
using System;

using Rivals.GameLogic.Model;
using Common.GameLogic.Model;


namespace Rivals.GameLogic.Rules {
	public static class EOPActionCardGuidoAndGustavRule {
		/// <summary>
		/// Number of discard-stack cards to take; Setup copies it into TargetAmount, so play
		/// validation then requires exactly one selected index.
		/// </summary>
		public const int gainedCards = 1;
	
	
	
		public static bool IsValidGuidoEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			return IsValidGuidoAndGustavEnter(action, commonGameState, validationBeforeApply, IsGuidoCardPlayable( commonGameState, action.PlayerId.Value ), RivalsCardIds.EOP_Guido);
		}

		public static bool IsValidGustavEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			return IsValidGuidoAndGustavEnter(action, commonGameState, validationBeforeApply, IsGustavCardPlayable( commonGameState, action.PlayerId.Value ), RivalsCardIds.EOP_Gustav);
		}


		/// <summary>
		/// Shared Enter check. The caller computes playability and passes it in as isCardPlayable.
		/// The hand-card index match is only checked when validationBeforeApply is true.
		/// </summary>
		private static bool IsValidGuidoAndGustavEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply, bool isCardPlayable, RivalsCardIds cardID) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;
			//was the action chosen by the current player
			if (action.PlayerId.Value != rivalsState.MatchState.GetActivePlayerId( rivalsState ))
				return false;

			//card playable?
			if (!isCardPlayable)
				return false;

			//the selected action is allowed for this player
			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching( rivalsState, action.RivalsGameActionState, action.PlayerId.Value, cardID))
				return false;

			return true;
		}

		public static bool IsGuidoCardPlayable(CommonGameState commonGameState, int playerID) {
			RivalsCardStack targetDiscardStack = GetTargetDiscardStackForGuido(commonGameState);
			return IsGuidoAndGustavCardPlayable(commonGameState, playerID, targetDiscardStack, RivalsCardIds.EOP_Guido);
		}

		public static bool IsGustavCardPlayable(CommonGameState commonGameState, int playerID) {
			RivalsCardStack targetDiscardStack = GetTargetDiscardStackForGustav(commonGameState);
			return IsGuidoAndGustavCardPlayable(commonGameState, playerID, targetDiscardStack, RivalsCardIds.EOP_Gustav);
		}

		/// <summary>
		/// The card is playable only in the base action phase, while the player holds a card of
		/// cardID and the target discard stack is non-empty. An empty stack would leave nothing to
		/// select for the one required card.
		/// </summary>
		private static bool IsGuidoAndGustavCardPlayable(CommonGameState commonGameState, int playerID, RivalsCardStack targetDiscardStack, RivalsCardIds cardID) {
			//is it the action phase for the current player
			if (commonGameState.ContextState.CurrentContextId.RivalsContextId != RivalsGameActionContextId.Base_ActionPhase)
				return false;


			//is the card available at all
			if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, cardID))
				return false;


			//discard stack needs at least one card
			if (targetDiscardStack.Cards.Count <= 0)
				return false;

			return true;
		}




		/// <summary>
		/// Guido and Gustav both resolve to the game's single discard stack, so every check and
		/// move for either card works on the same list.
		/// </summary>
		public static RivalsCardStack GetTargetDiscardStackForGuido(CommonGameState commonGameState) {
				return commonGameState.RivalsGameState.DiscardStack;
		}

		public static RivalsCardStack GetTargetDiscardStackForGustav(CommonGameState commonGameState) {
				return commonGameState.RivalsGameState.DiscardStack;
		}


		/// <summary>
		/// Replaces any earlier selection with an empty one and sets TargetAmount to gainedCards;
		/// IsValidGuidoAndGustavPlay later compares SelectedCardIndices against that amount.
		/// </summary>
		public static void SetupGuidoAndGustavAction(CommonGameState gameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack = ThemeDrawCardsFromDiscardStack.CreateEmpty();
			action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.TargetAmount = gainedCards;
		}



		public static bool IsValidGuidoPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsCardStack targetDiscardStack = GetTargetDiscardStackForGuido(commonGameState);
			return IsValidGuidoAndGustavPlay(action, commonGameState, validationBeforeApply, targetDiscardStack, RivalsCardIds.EOP_Guido);
		}

		public static bool IsValidGustavPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsCardStack targetDiscardStack = GetTargetDiscardStackForGustav(commonGameState);
			return IsValidGuidoAndGustavPlay(action, commonGameState, validationBeforeApply, targetDiscardStack, RivalsCardIds.EOP_Gustav);
		}


		private static bool IsValidGuidoAndGustavPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply, RivalsCardStack targetDiscardStack, RivalsCardIds cardID) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;
			//was the action chosen by the current player
			if (action.PlayerId.Value != rivalsState.MatchState.GetActivePlayerId( rivalsState ))
				return false;

			// Without validationBeforeApply only the active-player check runs. With it, the
			// selected count must equal TargetAmount exactly (one, with gainedCards = 1), each
			// index must be below the stack size, and the played hand card must match cardID.
			if (validationBeforeApply) {
				//all cards need to be chosen
				if (action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.SelectedCardIndices.Count != action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.TargetAmount)
					return false;

				//correct selection index
				foreach (int index in action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.SelectedCardIndices) {
					if (index >= targetDiscardStack.Cards.Count)
						return false;
				}

				//the selected action is allowed for this player
				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsState, action.RivalsGameActionState, action.PlayerId.Value, cardID))
					return false;
			}

			return true;
		}



		public static void ApplyGuidoPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsCardStack targetDiscardStack = GetTargetDiscardStackForGuido(commonGameState);
			ApplyGuidoAndGustavPlay(commonGameState, action, playerID, targetDiscardStack);
		}

		public static void ApplyGustavPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsCardStack targetDiscardStack = GetTargetDiscardStackForGustav(commonGameState);
			ApplyGuidoAndGustavPlay(commonGameState, action, playerID, targetDiscardStack);
		}


		private static void ApplyGuidoAndGustavPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID, RivalsCardStack targetDiscardStack) {
			
			//need ordered list of card indices in descending order
			action.ThemeDrawCardsFromDiscardStack.SelectedCardIndices.Sort( delegate(int a, int b) {return -1 * a.CompareTo(b);} );

			//move cards to target player hand
			BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action, playerID);
			// Cards are copied into the hand before any removal, so each index still refers to the
			// stack as it was when the selection was validated. Each moved card is also recorded
			// for the AI.
			foreach (int cardIndex in action.ThemeDrawCardsFromDiscardStack.SelectedCardIndices) {
				RivalsGameCardState chosenCard = targetDiscardStack.Cards[cardIndex];
				action.AiData.AffectedCardsForAI.Add(chosenCard.CardData);

				//move card to player hand
				commonGameState.RivalsGameState.PlayerState[playerID].HandCards.Add(chosenCard);
			}

			//remove the cards from the stacks
			foreach (int cardIndex in action.ThemeDrawCardsFromDiscardStack.SelectedCardIndices) {
				targetDiscardStack.Cards.RemoveAt( cardIndex );
			}

			//discard the used card as well
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState, action, playerID);
		}

	}
}
