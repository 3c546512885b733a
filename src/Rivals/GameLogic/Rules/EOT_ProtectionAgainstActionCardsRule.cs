/*
 * Rolls a die to see whether a player escapes an action card, succeeding when the roll is one of
 * the numbers their principality protects. Setup fills the list of protecting numbers, IsValid
 * allows the action only while the opponent is active, and Apply stores the outcome in
 * IntermediateState.IsEOTActionCardProtectionSuccessful.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {
	public static class EOT_ProtectionAgainstActionCardsRule {

		public static void Setup(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.EotProtectionAgainstActionCards = EOTProtectionAgainstActionCards.CreateEmpty();

			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			// The dice-possibility list is passed by ref so the manager can fill or replace it
			// inside the new container.
			RivalsPrincipalityManager.cards.SetupProtectionAgainstEOTActionCardsDiceList(playerState, ref action.RivalsGameActionState.EotProtectionAgainstActionCards.ProtectionDicePossibilities);

		}
		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {

			// this should be done in the round when the opponent has finished its action
			int anotherPlayerId = action.PlayerId.Value == 0 ? 1 : 0;

			// Assumes two players with IDs 0 and 1.
			if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != anotherPlayerId) {
				return false;
			}
			return true;
		}

		public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			bool protectionSuccessful = false;
			// With no protecting numbers no die is rolled, and Contains on the empty list makes
			// the outcome false. Example: protecting {2, 5} with a roll of 5 succeeds, while a
			// roll of 3 fails.
			if (action.EotProtectionAgainstActionCards.ProtectionDicePossibilities.Count > 0) {
				action.EotProtectionAgainstActionCards.DiceResult = BaseRollDiceRule.GetRandomDieValue(commonGameState);
			}
			if (action.EotProtectionAgainstActionCards.DiceResult.HasValue && action.EotProtectionAgainstActionCards.ProtectionDicePossibilities.Contains(action.EotProtectionAgainstActionCards.DiceResult.Value)) {
				protectionSuccessful = true;
			}

			commonGameState.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful = protectionSuccessful;
		}
	}
}
