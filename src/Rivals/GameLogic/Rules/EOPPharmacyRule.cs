/*
 * Lets a player restore resources after a plague event by placing them on any of their regions.
 * Setup lists every region holding fewer than 3 resources. It sets TargetAmount to the smaller of
 * the player's obtainable maximum and what GetRecourcesAfterPlagueEvent reports. ShowBubble tells
 * whether anything is left to restore. IsValid and EnoughGainedResources demand a positive target
 * and an exact count of chosen regions, and Apply adds one resource per chosen region.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;


namespace Rivals.GameLogic.Rules {
	public class EOPPharmacyRule {
		public static void SetupBonusPharmacyAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			
			action.RivalsGameActionState.EopPharmacyRegions = EOPPharmacyRegions.CreateEmpty();
			action.RivalsGameActionState.EopPharmacyRegions.PossibleRegions = new List<RivalsCardData>();
			action.RivalsGameActionState.EopPharmacyRegions.ChosenRegions = new List<RivalsCardData>();
			
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			
			List<RivalsGameCardState> notMaxedOutCards = RivalsPrincipalityManager.regions.GetResourceCardsNotMaxedOut(playerState);
			// With no resource card left that has room, setup stops here with empty lists and
			// without setting TargetAmount.
			if (notMaxedOutCards.Count == 0) {
				return;
			}
			
			List<RivalsCardData> allRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerState);
			// No resource-type filter: any region with fewer than 3 resources qualifies.
			foreach (RivalsCardData regionCard in allRegionCards) {
				RivalsGameCardState regionCardState = regionCard.GetCardState(playerState);
				if (regionCardState.GetTotalAttributeAmountFromRotation() >= 3) {
					continue;
				}
				
				action.RivalsGameActionState.EopPharmacyRegions.PossibleRegions.Add(regionCard);
			}

			int maximumAmountBecauseOfPossibleRegions = BaseResourceDistributionRule.GetMaximumPossibleAmountGetMaxObtainable(commonGameState, playerID);
			int recourcesAfterPlagueEvent = RivalsPrincipalityManager.regions.GetRecourcesAfterPlagueEvent(playerState);
			// Example: 3 resources to restore but room for only 2 gives TargetAmount 2.
			action.RivalsGameActionState.EopPharmacyRegions.TargetAmount = Mathf.Min(maximumAmountBecauseOfPossibleRegions, recourcesAfterPlagueEvent);

		}
		
		/// <summary>
		/// Looks only at the amount to restore, not at whether any region has room for it.
		/// </summary>
		public static bool ShowBubble(CommonGameState commonGameState, int playerID) {
			
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			int recourcesAfterPlagueEvent = RivalsPrincipalityManager.regions.GetRecourcesAfterPlagueEvent(playerState);
			if (recourcesAfterPlagueEvent <= 0) {
				return false;
			}

			return true;
		}
		
		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsGameState = commonGameState.RivalsGameState;

			// A target of 0 or less, including the early-return case in setup, makes the action
			// invalid.
			if (action.RivalsGameActionState.EopPharmacyRegions.TargetAmount <= 0) {
				return false;
			}

			if (validationBeforeApply && !EnoughGainedResources(action.RivalsGameActionState)) {
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Exact match needed: choosing fewer or more regions than TargetAmount fails.
		/// </summary>
		public static bool EnoughGainedResources(RivalsGameActionState action) {
			if (action.EopPharmacyRegions.ChosenRegions.Count != action.EopPharmacyRegions.TargetAmount) {
				return false;
			}

			return true;
		}

		public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];
			
			foreach (RivalsCardData cardData in action.EopPharmacyRegions.ChosenRegions) {
				RivalsGameCardState cardState = cardData.GetCardState(playerState);
				cardState.IncreaseRotation(1, playerState);
			}
		}
	}
}
