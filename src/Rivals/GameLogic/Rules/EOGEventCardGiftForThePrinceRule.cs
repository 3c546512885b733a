using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	/*
	 * Get 1 gold for
	 * each hero in your principality (max 6): 
	 * Take your gold from the supply and
	 * place it on your resource fields. No
	 * more than 3 gold per resource field (marked with).
	 * A hero is on your principality,
	 * even if he is inside a building.
	 * A hero is a square figure with a
	 * white bottom and green top.
	 */
	public static class EOGEventCardGiftForThePrinceRule
	{

		public static void SetupGift(CommonGameState commonGameState, CommonGameActionState action, int playerID)
		{
			action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions = EOGGiftForThePrince.CreateEmpty();
			// This list is a snapshot taken at setup. IsValid later checks each chosen region
			// against it, not against the current board.
			action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.PossibleGoldRegions = GetPossibleGoldRegions(commonGameState, playerID);
			action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.ChosenGoldRegions = new List<RivalsCardData>();

			// set target gain regions according to heroes and available resource fields
			int gainAmount = GetGainAmount(commonGameState, playerID);
			action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.GainAmount = gainAmount;
		}

		public static int GetGainAmount(CommonGameState commonGameState, int playerID)
		{
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			int heroCount = 0;
			int possibleGainAmount = 0;
			var hashedUnitsCards = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, RivalsCardCategory.UnitHero);
			foreach (var card in hashedUnitsCards)
			{
				var cardState = card.GetCardState(principality);
				// Only hero cards with nonzero strength points are counted as heroes.
				if (cardState.GetTotalAttributesOfType(RivalsCardAttribute.StrengthPoint) != 0)
				{
					heroCount++;
				}
			}

			var spaceLeftForGold = GetSpaceLeftForGold(commonGameState, playerID);
			// The gain is the smaller of the hero count and the free gold space. For example, 4
			// heroes with 2 free slots give 2.
			if (heroCount > spaceLeftForGold)
			{
				possibleGainAmount = spaceLeftForGold;
			}
			else
			{
				possibleGainAmount = heroCount;
			}

			return possibleGainAmount;
		}

		private static int GetSpaceLeftForGold(CommonGameState commonGameState, int playerID)
		{
			int possibleSpace = 0;
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			var regionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			foreach (var card in regionCards)
			{
				if (card.GetResourceType() != RivalsCardAttribute.Gold)
				{
					continue;
				}
				var regionState = card.GetCardState(principality);
				var amount = regionState.GetTotalAttributeAmountFromRotation();
				// A gold region holds up to 3. Regions at 0 and 2 leave 3 + 1 = 4 free slots.
				possibleSpace += (3 - amount);
			}
			return possibleSpace;
		}

		private static List<RivalsCardData> GetPossibleGoldRegions(CommonGameState commonGameState, int playerID)
		{
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			List<RivalsCardData> possibleGoldRegions = new List<RivalsCardData>();

			var regionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			foreach (var card in regionCards)
			{
				if (card.GetResourceType() != RivalsCardAttribute.Gold)
				{
					continue;
				}
				var regionState = card.GetCardState(principality);
				// Full regions are left out, so they can't be chosen.
				if (regionState.GetTotalAttributeAmountFromRotation() >= 3)
				{
					continue;
				}
				possibleGoldRegions.Add(card);
			}
			return possibleGoldRegions;
		}

		public static bool IsValid(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			var playerID = action.PlayerId.Value;

			// A gain of zero, from no counted heroes or no free gold space, makes the action
			// invalid before anything is chosen.
			if (action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.GainAmount == 0)
			{
				return false;
			}

			if (validationBeforeApply)
			{
				if (action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.ChosenGoldRegions == null)
				{
					return false;
				}

				// Only membership is checked here. The number of chosen regions is not compared
				// with GainAmount, and the same region may appear more than once.
				foreach (var chosenRegion in action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.ChosenGoldRegions)
				{
					// validate chosen region
					if (!action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.PossibleGoldRegions.Contains(chosenRegion))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Check if specified amount of gold is already gained - if yes --> the controller can be deactivated
		/// </summary>
		/// <param name="action"></param>
		/// <param name="giftForThePrinceEvent"></param>
		/// <param name="amount"></param>
		/// <returns></returns>
		public static bool CheckIfEnoughGoldGained(CommonGameActionState action, DelayedControllerEvent giftForThePrinceEvent, int amount)
		{
			var possibleGainAmount = action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.GainAmount;

			// are there enough gold on card defined
			if (amount < possibleGainAmount)
			{
				return false;
			}

			return true;
		}

		public static void Apply(CommonGameState commonGameState, CommonGameActionState action, int playerID)
		{
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			// Each entry adds one gold as one rotation step, so a region listed twice gains two.
			foreach (var chosenRegion in action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.ChosenGoldRegions)
			{
				var regionState = chosenRegion.GetCardState(principality);
				regionState.IncreaseRotation(1, principality);
			}
		}
	}
}
