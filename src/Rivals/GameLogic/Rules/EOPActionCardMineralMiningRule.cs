using UnityEngine;
using System.Collections.Generic;

using Rivals.GameLogic.Model;
using Common.GameLogic.Model;


namespace Rivals.GameLogic.Rules {
	public static class EOPActionCardMineralMiningRule {
		/// <summary>
		/// Mineral mining raises up to two ore regions by one step each.
		/// </summary>
		public const    int                     gainedResources     = 2;
		public const    RivalsCardAttribute     resourceType        = RivalsCardAttribute.Ore;


		public static bool IsValidMineralMiningEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;
			//was the action chosen by the current player
			if (action.PlayerId.Value != rivalsState.MatchState.GetActivePlayerId( rivalsState ))
				return false;

			//card playable?
			if (!MineralMiningPlayable( commonGameState, action.PlayerId.Value ))
				return false;

			//the selected action is allowed for this player
			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching( rivalsState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.EOP_MineralMining))
				return false;

			return true;
		}

		/// <summary>
		/// Requires the action phase, the card in hand, and an ore region below 3; the resource cap
		/// is not consulted, so TargetAmount may come out lower.
		/// </summary>
		public static bool MineralMiningPlayable(CommonGameState commonGameState, int playerID) {
			//is it the action phase for the current player
			if (commonGameState.ContextState.CurrentContextId.RivalsContextId != RivalsGameActionContextId.Base_ActionPhase)
				return false;


			//is the card available at all
			if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.EOP_MineralMining))
				return false;


			//there needs to be at least one region with ore with a maximim of 2 sticks
			bool hasRegionWithOre = false;
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			// Unlike Benjamin, the roll is ignored: any ore region below 3 qualifies.
			foreach (RivalsCardData regionCard in regions) {
				if (regionCard.GetResourceType() != RivalsCardAttribute.Ore)
					continue;
				
				RivalsGameCardState cardState = regionCard.GetCardState(principality);
				//is the card still a full production
				if (cardState.GetTotalAttributeAmountFromRotation() >= 3)
					continue;
				
				hasRegionWithOre = true;
				break;
			}
			if (!hasRegionWithOre)
				return false;

			return true;
		}



		public static void SetupMineralMiningAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.EopMineralMiningRegions = EOPMineralMiningRegions.CreateEmpty();
			action.RivalsGameActionState.EopMineralMiningRegions.PossibleRegions = new List<RivalsCardData>();
			action.RivalsGameActionState.EopMineralMiningRegions.ChosenRegions = new List<RivalsCardData>();

			//get all regions with ore and less than 3 sticks
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			// Same filter as MineralMiningPlayable; keep them in step so a playable card always
			// offers a region.
			foreach (RivalsCardData regionCard in regions) {
				if (regionCard.GetResourceType() != RivalsCardAttribute.Ore)
					continue;
				
				RivalsGameCardState cardState = regionCard.GetCardState(principality);
				//is the card still a full production
				if (cardState.GetTotalAttributeAmountFromRotation() >= 3)
					continue;
				
				action.RivalsGameActionState.EopMineralMiningRegions.PossibleRegions.Add(regionCard);
			}

			int maxPossibleResources = BaseResourceDistributionRule.GetMaximumPossibleAmountForResourceTypeGetMaxObtainable(RivalsCardAttribute.Ore, commonGameState, playerID);
			// E.g. room for only 1 more ore gives a target of 1 instead of 2.
			action.RivalsGameActionState.EopMineralMiningRegions.TargetAmount = Mathf.Min(maxPossibleResources, gainedResources);
		}
		
		public static bool IsValidMineralMiningPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsState = commonGameState.RivalsGameState;
			//was the action chosen by the current player
			if (action.PlayerId.Value != rivalsState.MatchState.GetActivePlayerId( rivalsState ))
				return false;

			// Selection count and hand card index are checked only before apply.
			if (validationBeforeApply) {
				//all cards need to be chosen
				if (!EnoughGainedResources(action.RivalsGameActionState))
					return false;

				//the selected action is allowed for this player
				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(rivalsState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.EOP_MineralMining))
					return false;
			}

			return true;
		}

		/// <summary>
		/// The count must equal TargetAmount exactly, so fewer choices are rejected even when fewer
		/// regions exist.
		/// </summary>
		public static bool EnoughGainedResources(RivalsGameActionState action) {
			//check if we chose enough regions
			if (action.EopMineralMiningRegions.ChosenRegions.Count != action.EopMineralMiningRegions.TargetAmount)
				return false;

			return true;
		}


		public static void ApplyMineralMiningPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsPrincipalityState principality = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

			//move sticks up
			foreach (RivalsCardData region in action.EopMineralMiningRegions.ChosenRegions) {
				RivalsGameCardState cardState = region.GetCardState(principality);
				cardState.IncreaseRotation(1, principality);
			}

			//discard the used card as well
			BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action, playerID);
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState, action, playerID);
		}

	}
}
