/*
 * Lets a player add grain or wool to their regions, at most one unit per hero they have on the
 * board. Setup computes separate grain and wool targets and lists grain and wool regions with
 * fewer than 3 resources. The player then sets ChosenResourceType and picks regions. IsValid
 * requires the acting player to be active, a positive OnBuild_EOTTitheBarn skill value from the
 * last build, and a nonzero target. Before apply, every chosen region must also match the chosen
 * type. Apply adds one resource per chosen region.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;


namespace Rivals.GameLogic.Rules {
	public static class EOT_TitheBarnRule {

		public const RivalsCardAttribute woolForHero = RivalsCardAttribute.Wool;
		public const RivalsCardAttribute grainForHero = RivalsCardAttribute.Grain;
		public const RivalsCardSkillID targetSkillID = RivalsCardSkillID.EOT_TitheBarn;
		
		public static void SetupTitheBarnAction(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
			action.RivalsGameActionState.EotTitheBarnContainer = EOTTitheBarn.CreateEmpty();
			action.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsGrain = new List<RivalsCardData>();
			action.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsWool = new List<RivalsCardData>();
			action.RivalsGameActionState.EotTitheBarnContainer.ChosenRegions = new List<RivalsCardData>();
			// The type starts as invalide, so any chosen region fails the pre-apply check until
			// grain or wool is set.
			action.RivalsGameActionState.EotTitheBarnContainer.ChosenResourceType = RivalsCardAttribute.invalide;
			// Targets are computed before the principality is looked up here;
			// GetAmountOfDistributableGood does its own lookup.
			action.RivalsGameActionState.EotTitheBarnContainer.TargetAmountGrain = GetAmountOfDistributableGood(commonGameState, action, playerID, RivalsCardAttribute.Grain);
			action.RivalsGameActionState.EotTitheBarnContainer.TargetAmountWool = GetAmountOfDistributableGood(commonGameState, action, playerID, RivalsCardAttribute.Wool);


			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			List<RivalsCardData> allRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerState);

			// Two separate passes over the same list keep the grain and wool candidates apart.
			foreach (RivalsCardData regionCard in allRegionCards) {
				if (regionCard.GetResourceType() != RivalsCardAttribute.Grain) {
					continue;
				}

				if (regionCard.GetCardState(playerState).GetTotalAttributeAmountFromRotation() >= 3) {
					continue;
				}

				action.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsGrain.Add(regionCard);

			}

			foreach (RivalsCardData regionCard in allRegionCards) {
				if (regionCard.GetResourceType() != RivalsCardAttribute.Wool) {
					continue;
				}

				if (regionCard.GetCardState(playerState).GetTotalAttributeAmountFromRotation() >= 3) {
					continue;
				}

				action.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsWool.Add(regionCard);
			}
		}

		/// <summary>
		/// The target is the smaller of hero count and distributable amount: 3 heroes and 2
		/// distributable grain give 2, and no heroes give 0.
		/// </summary>
		private static int GetAmountOfDistributableGood(CommonGameState commonGameState, CommonGameActionState action, int playerID, RivalsCardAttribute good) {
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			int heroAmount = GetAmountOfHeroes(commonGameState, playerID);
			int goodsAmount = RivalsPrincipalityManager.regions.GetAmountOfDistributableResources(playerState, good);
			int minimum = Mathf.Min(heroAmount, goodsAmount);

			return minimum;
		}

		private static int GetAmountOfHeroes(CommonGameState commonGameState, int playerID) {
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

			int heroAmount = 0;
			// Each hero-category card returned by the lookup counts as one hero.
			List<RivalsCardData> heroesOnBoard = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(playerState, RivalsCardCategory.UnitHero);
			heroAmount = heroesOnBoard.Count;


			return heroAmount;
		}

		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
			RivalsGameState rivalsGameState = commonGameState.RivalsGameState;
			// Only the active player may take this action.
			if(action.PlayerId.Value != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)){
				return false;
			}

			// The skill value is read from the last built card's data, so the action is valid only
			// while that build carries OnBuild_EOTTitheBarn.
			int skillAmount = OnBuildCommonRule.GetSkillAddValueFromLastBuildCardData(commonGameState, RivalsCardSkillID.OnBuild_EOTTitheBarn);
			if(skillAmount <= 0){
				return false;
			}

			// Passes if either good has a target; the chosen count is not compared with
			// TargetAmountGrain or TargetAmountWool here.
			if (action.RivalsGameActionState.EotTitheBarnContainer.TargetAmountGrain == 0 && action.RivalsGameActionState.EotTitheBarnContainer.TargetAmountWool == 0) {
				return false;
			}

			if (validationBeforeApply) {
				// An empty ChosenRegions passes this check, since there is nothing to compare with
				// the chosen type.
				foreach (RivalsCardData cardData in action.RivalsGameActionState.EotTitheBarnContainer.ChosenRegions) {
					if (cardData.GetResourceType() != action.RivalsGameActionState.EotTitheBarnContainer.ChosenResourceType) {
						return false;
					}
				}
			}

			return true;
		}

		public static void Apply(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
			RivalsPrincipalityState playerState = commonGameState.RivalsGameState.BoardState.Principalities[playerID];

			// One resource is added per entry, with no check of the count against the targets at
			// this point.
			foreach (RivalsCardData cardData in action.EotTitheBarnContainer.ChosenRegions) {
				RivalsGameCardState cardState = cardData.GetCardState(playerState);
				cardState.IncreaseRotation(1, playerState);

			}

		}

	}
}
