/*
 * Rewards a player who has the Irmgard effector and has just lost principality cards by letting
 * them place bonus resources on regions of any type. Setup takes TargetAmount from
 * GetBonusResourcesFromIrmgard and lists regions holding fewer than 3 resources. IsValid checks
 * the effector, the player's entry in IntermediateState.PlayerHasLostPrincipalityCard and, before
 * apply, the chosen count. Apply rotates each chosen region once and then calls
 * BaseSharedCardRule.ClearListOfPlayersWhoLostCards. IsBubbleValidForPlayer repeats the loss and
 * effector checks.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;


namespace Rivals.GameLogic.Rules {
	public class EOTIrmgardRule {

		private static int resourcesToDistribute = 0;

		public static void SetupIrmgard(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			action.RivalsGameActionState.EotIrmgardContainer = EOTIrmgardContainer.CreateEmpty();
			action.RivalsGameActionState.EotIrmgardContainer.ChosenRegion = new List<RivalsCardData>();
			action.RivalsGameActionState.EotIrmgardContainer.PossibleRegions = new List<RivalsCardData>();


			List<RivalsCardData> allRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerState);

			// The bonus is used as is, with no cap against what the player can still obtain.
			action.RivalsGameActionState.EotIrmgardContainer.TargetAmount = RivalsPrincipalityManager.cards.GetBonusResourcesFromIrmgard(playerState);
			foreach (RivalsCardData regionCard in allRegionCards) {
				if (regionCard.GetCardState(playerState).GetTotalAttributeAmountFromRotation() >= 3) {
					continue;
				}

				action.RivalsGameActionState.EotIrmgardContainer.PossibleRegions.Add(regionCard);
			}
		}

		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
			// The player is taken from the action's PlayerId rather than from a parameter.
			int playerID = action.PlayerId.Value;
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			// A null lost-card list means no one qualifies, and it is checked before Contains is
			// called on it.
			if (commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard == null) {
				return false;
			}

			if (!playerState.EffectorsPrincipality.ContainsKey(PrincipalityEffectorID.Irmgard)) {
				return false;
			}

			if (!commonGameState.RivalsGameState.IntermediateState.PlayerHasLostPrincipalityCard.Contains(playerID)) {
				return false;
			}

			// Rejected only when there is no bonus and also no region to place it on; a positive
			// target with no regions still passes.
			if (action.RivalsGameActionState.EotIrmgardContainer.TargetAmount <= 0 && action.RivalsGameActionState.EotIrmgardContainer.PossibleRegions.Count == 0) {
				return false;
			}

			if (validationBeforeApply && !EnoughResourcesDistributed(action.RivalsGameActionState)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Passes on an exact count, or when no region was possible and none was chosen, so a
		/// player whose regions are all full can still finish. Example: target 2 with no possible
		/// regions and none chosen passes; target 2 with one chosen fails.
		/// </summary>
		private static bool EnoughResourcesDistributed(RivalsGameActionState action) {
			if (action.EotIrmgardContainer.ChosenRegion.Count != action.EotIrmgardContainer.TargetAmount && !(action.EotIrmgardContainer.PossibleRegions.Count == 0 && action.EotIrmgardContainer.ChosenRegion.Count == 0)) {
				return false;
			}
			return true;
		}

		public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

			foreach (RivalsCardData cardData in action.EotIrmgardContainer.ChosenRegion) {
				RivalsGameCardState cardState = cardData.GetCardState(playerState);
				cardState.IncreaseRotation(1, playerState);

			}


			// Runs after the rotations, once the bonus has been placed.
			BaseSharedCardRule.ClearListOfPlayersWhoLostCards(commonGameState);
		}

		/// <summary>
		/// Reads the principality from BoardState by index, while IsValid uses
		/// GetPrincipalityStateForPlayer.
		/// </summary>
		public static bool IsBubbleValidForPlayer(CommonGameState commonGameState, int playerID) {

			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];
			if (!BaseSharedCardRule.DidPlayerLosePrincipalityCards(commonGameState, playerID)) {
				return false;
			}

			if (!playerState.EffectorsPrincipality.ContainsKey(PrincipalityEffectorID.Irmgard)) {
				return false;
			}

			return true;
		}
	}

}
