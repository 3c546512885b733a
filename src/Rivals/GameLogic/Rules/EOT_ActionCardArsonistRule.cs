/*
 * Rule checks and state changes for an action card that destroys one building in the opponent's
 * principality, split into two steps that share state through IntermediateState.ChosenCard. The
 * card is playable in the base action phase when the opponent has a targetable building. The
 * select step lists those buildings, checks that the active player chose from the list, and stores
 * the choice. The discard step reads the stored building back, requires that the opponent of
 * action.PlayerId is active, discards it, and clears the stored card. The select step's apply must
 * run before the discard step's setup.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Rivals.GameLogic.Model;
using Common.GameLogic.Model;


namespace Rivals.GameLogic.Rules {
	public static class EOT_ActionCardArsonistRule {
		public const RivalsCardIds                   cardID                   = RivalsCardIds.EOT_Arsonist;
		public const RivalsGameActionContextId       validContextForEnter     = RivalsGameActionContextId.Base_ActionPhase;



		public static bool IsValidEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			return RivalsActionCardRuleBase.IsValidActionCardEnter(action, commonGameState, validationBeforeApply, ArsonistPlayable, RivalsCardIds.EOT_Arsonist);
		}

		public static bool ArsonistPlayable(CommonGameState commonGameState, int playerID) {
			//check context and if the card is in hand
			if (!RivalsActionCardRuleBase.IsMatchingActionCardContextAndCardID(commonGameState, playerID, RivalsGameActionContextId.Base_ActionPhase, RivalsCardIds.EOT_Arsonist)) {
				return false;
			}

			RivalsPrincipalityState targetPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
			List<RivalsCardData> allBuildings = GetPossibleBuildings( targetPrincipality );
			if (allBuildings.Count <= 0)
				return false;

			return true;
		}

		private static List<RivalsCardData> GetPossibleBuildings(RivalsPrincipalityState principality) {
			// Keeps only buildings that pass IsBuildingTargetableByArsonist, walking backwards so
			// RemoveAt leaves the earlier indices not yet visited unchanged.
			List<RivalsCardData> allBuildings = RivalsPrincipalityManager.cards.GetHashedCardsByCategory( principality, RivalsCardCategory.Building);
			for (int i = allBuildings.Count-1; i >= 0; --i) {
				if (!IsBuildingTargetableByArsonist(principality, allBuildings[i])) {
					allBuildings.RemoveAt(i);
				}
			}
			return allBuildings;
		}

		/// <summary>
		/// A building qualifies only if its definition is a settlement or city expansion and its
		/// card state does not report protection against this card; both conditions are required.
		/// </summary>
		public static bool IsBuildingTargetableByArsonist(RivalsPrincipalityState principality, RivalsCardData building) {
			//check the card type
			if (!building.GetCardDefinition().IsSettlementOrCityExpansion()) {
				return false;
			}
			//check effects
			RivalsGameCardState cardState = building.GetCardState(principality);
			if (cardState.IsProtectedAgainstArsonist()) {
				return false;
			}
			return true;
		}

		
		public static void SetupArsonistSelectBuildingAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.EotArsonistDestroyBuilding = EOTArsonistDestroyBuilding.CreateEmpty();
			RivalsPrincipalityState targetPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForOtherPlayer(playerID);
			action.RivalsGameActionState.EotArsonistDestroyBuilding.PossibleBuildings = GetPossibleBuildings( targetPrincipality );
		}

		public static bool IsValidArsonistSelectBuilding(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;

			//was the action chosen by the correct player
			if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != action.PlayerId.Value)
				return false;

			//the buildings is eligible
			if (validationBeforeApply && !action.RivalsGameActionState.EotArsonistDestroyBuilding.PossibleBuildings.Contains(action.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding))
				return false;
			
			return true;
		}

		public static void ApplyArsonistSelectBuilding(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			// Only stores the choice; nothing is removed yet. The discard step's setup reads this
			// value back.
			commonGameState.RivalsGameState.IntermediateState.ChosenCard = action.EotArsonistDestroyBuilding.ChosenBuilding;
		}



		public static void SetupArsonistDiscardBuildingAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.EotArsonistDestroyBuilding = EOTArsonistDestroyBuilding.CreateEmpty();
			// Builds a fresh action whose chosen building comes from IntermediateState, so this
			// must follow ApplyArsonistSelectBuilding; PossibleBuildings is not filled here.
			action.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding = commonGameState.RivalsGameState.IntermediateState.ChosenCard;
		}

		public static bool IsValidArsonistDiscardBuilding(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;

			// Player 0 maps to 1, any other ID to 0. Unlike the select step, the discard step is
			// valid only while the opponent of action.PlayerId is active, and no eligibility check
			// on the building is done here.
			int otherPlayerID = (action.PlayerId.Value == 0) ? 1 : 0;
			//was the action chosen by the correct player
			if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != otherPlayerID)
				return false;

			return true;
		}

		public static void ApplyArsonistDiscardBuilding(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsCardData building = action.EotArsonistDestroyBuilding.ChosenBuilding;
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

			// A null StackIndex reaches the discard as null but is stored for the AI as 0; AiData
			// is replaced so it lists only this building.
			int? buildingIndex = action.EotArsonistDestroyBuilding.StackIndex;
			BaseSharedCardRule.DiscardCardToDropStack(commonGameState, action, playerID, building, buildingIndex, true);
			action.AiData = AIData.CreateEmpty();
			action.AiData.AffectedCardsForAI.Add(building);
			action.AiData.AffectedStackForAI.Add(buildingIndex.GetValueOrDefault());
			
			// Clears the stored choice so a later play of this card starts without a leftover
			// building.
			commonGameState.RivalsGameState.IntermediateState.ChosenCard = null;
		}

	}
}
