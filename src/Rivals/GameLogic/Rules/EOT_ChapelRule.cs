/*
 * Lets a player whose chapel covers the current roll become protected against the next event card.
 * IsValid needs the player to have a strength or trade point and chapel protection for the rolled
 * number. Apply records that player in IntermediateState.PlayerProtectedAgainstNextEventCard.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Rules {
	public class EOT_ChapelRule {
		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
			int playerID = action.PlayerId.Value;
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			if (!BaseSharedEventCardRule.HasPlayerStrengthOrTradePoint(commonGameState, playerID)) {
				return false;
			}

			int diceProduction = commonGameState.RivalsGameState.MatchState.DieProduction.Value;

			if (!RivalsPrincipalityManager.cards.IsProtectedByChapel(playerState, diceProduction)) {
				return false;
			}

			return true;
		}

		public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			// The list is emptied rather than appended to, so after Apply it holds exactly this
			// player and any earlier entry is gone.
			if (commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard == null) {
				commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard = new List<int>();
			} else {
				commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Clear();
			}
			commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Add(playerID);
		}

	}

}
