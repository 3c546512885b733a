/*
 * Rule checks and state changes for an action card that removes one unit with strength points from
 * a principality. The card is playable in the base action phase when the opponent's principality
 * has at least one such unit. Setup lists the eligible units from the principality of the given
 * player. The play check requires that the opponent of the acting player is the active one and
 * that the chosen unit is in that list, and apply discards the unit and records it for the AI.
 */
using System.Collections.Generic;

using Rivals.GameLogic.Model;
using Common.GameLogic.Model;


namespace Rivals.GameLogic.Rules {
	public static class EOT_ActionCardArcherRule {
		public const RivalsCardIds                   cardID                   = RivalsCardIds.EOT_Archer;
		public const RivalsGameActionContextId       validContextForEnter     = RivalsGameActionContextId.Base_ActionPhase;


		public static bool IsValidEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			return RivalsActionCardRuleBase.IsValidActionCardEnter(action, commonGameState, validationBeforeApply, ArcherCardPlayable, RivalsCardIds.EOT_Archer);
		}

		public static bool ArcherCardPlayable(CommonGameState commonGameState, int playerID) {
			//check context and if the card is in hand
			if (!RivalsActionCardRuleBase.IsMatchingActionCardContextAndCardID(commonGameState, playerID, RivalsGameActionContextId.Base_ActionPhase, RivalsCardIds.EOT_Archer)) {
				return false;
			}

			RivalsPrincipalityState targetPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
			List<RivalsCardData> allUnits = GetPossibleUnits( targetPrincipality );
			if (allUnits.Count <= 0)
				return false;

			return true;
		}

		/// <summary>
		/// Walks the unit list from the end so RemoveAt does not skip the element after a removed
		/// one; units with zero or fewer strength points are dropped.
		/// </summary>
		private static List<RivalsCardData> GetPossibleUnits(RivalsPrincipalityState principality) {
			List<RivalsCardData> allUnits = RivalsPrincipalityManager.cards.GetAllUnitCards(principality);
			for (int i = allUnits.Count-1; i >= 0; --i) {
				RivalsGameCardState cardState = allUnits[i].GetCardState(principality);
				//just in case
				if (cardState.GetTotalAttributesOfType( RivalsCardAttribute.StrengthPoint ) <= 0) {
					allUnits.RemoveAt(i);
				}
			}
			return allUnits;
		}
		
		public static void SetupArcherPlayAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.EotArcherDestroyUnit = EOTArcherDestroyUnit.CreateEmpty();
			RivalsPrincipalityState targetPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			action.RivalsGameActionState.EotArcherDestroyUnit.PossibleUnits = GetPossibleUnits(targetPrincipality);
		}

		public static bool IsValidArcherPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;

			// Maps player 0 to 1 and any other ID to 0, so the play is accepted only while the
			// opponent of action.PlayerId is the active player.
			int otherPlayerID = (action.PlayerId.Value == 0) ? 1 : 0;
			//was the action chosen by the current player
			if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != otherPlayerID)
				return false;

			//the chosen unit is eligible
			if (validationBeforeApply && !action.RivalsGameActionState.EotArcherDestroyUnit.PossibleUnits.Contains(action.RivalsGameActionState.EotArcherDestroyUnit.ChosenUnit))
				return false;
			
			return true;
		}

		public static void ApplyArcherPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {

			RivalsCardData unit = action.EotArcherDestroyUnit.ChosenUnit;
			// A null StackIndex is passed to the discard as null but recorded for the AI as 0
			// through GetValueOrDefault.
			int? unitIndex = action.EotArcherDestroyUnit.StackIndex;

			BaseSharedCardRule.DiscardCardToDropStack(commonGameState, action, playerID, unit, unitIndex, true);
			// AiData is replaced with a fresh instance, so the AI lists hold only this unit and
			// its stack index.
			action.AiData = AIData.CreateEmpty();
			action.AiData.AffectedCardsForAI.Add(unit);
			action.AiData.AffectedStackForAI.Add(unitIndex.GetValueOrDefault());
		}

	}
}
