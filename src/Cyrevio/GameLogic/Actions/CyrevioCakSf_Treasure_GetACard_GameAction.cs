/*
 * Lets the active player take a progress card as the reward when a dug-out treasure is of the
 * free-card type. GenerateAll offers the action only while IntermediateState.ActiveTreasure holds
 * FreeCard. It fills the choice list from the same candidate builder that the barbarian reward
 * uses. Apply hands the chosen card to TreasureRule and then clears ActiveTreasure, and the
 * context is not left afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCakSf_Treasure_GetACard_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Seafarer_DiggingOutTheTreasure } };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			// A null ActiveTreasure maps to TreasureType.undefined, so having no treasure and
			// having any other treasure type both produce no action.
			if(gameState.CyrevioGameState.IntermediateState.ActiveTreasure.GetValueOrDefault(TreasureType.undefined) == TreasureType.FreeCard) {
				CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.CakSf_Treasure_GetACard);
				action.PlayerId = playerId;
				action.CyrevioGameActionState.AsChooseProgressCard = ChooseProgresscard_GameActionState.CreateEmpty();
				action.CyrevioGameActionState.AsChooseProgressCard.ProgressCards = CakBarbariansChooseProgressCardRule.CreatePossibleCards(gameState);
				actions.Add(action);
			}
		}

		/// <summary>
		/// Only checks that the submitting player is the current active player. The chosen card is
		/// not examined here.
		/// </summary>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == actionState.PlayerId.Value;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			TreasureRule.ApplyProgressCard(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsChooseProgressCard, actionState.PlayerId.Value);
			// Cleared after the card is granted, so a later GenerateAll in the same context finds
			// no free-card treasure and offers nothing.
			gameState.CyrevioGameState.IntermediateState.ActiveTreasure = null;
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
