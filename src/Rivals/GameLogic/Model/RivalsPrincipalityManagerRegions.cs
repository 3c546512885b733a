using System;
using System.Collections.Generic;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Model {
	/// <summary>
	/// Region and resource queries for one principality. Sums and totals read the cached
	/// AttributeAmounts, or rotation state on region cards and special resource fields.
	/// </summary>
	public class RivalsPrincipalityManagerRegions {

		//READ ONLY METHODS *******************************************************************************
		#region "READ ONLY METHODS"

		/// <summary>
		/// Gets the total amount of resources this settlement has for the robber.
		/// </summary>
		/// <returns>The total amount of resources this settlement has for the robber.</returns>
		public int GetTotalAmountOfResourcesForRobber (RivalsPrincipalityState principality) {
			// Only regions whose ShouldCountTowardsRobber holds add their amount. Other regions
			// count as 0.
			int res = 0;
			List<RivalsCardData> regions = RivalsPrincipalityManager.cards.GetHashedCardsByCategory (principality, RivalsCardCategory.Region);
			foreach (RivalsCardData regionData in regions) {
				RivalsGameCardState regionState = RivalsPrincipalityManager.cards.GetCardAtPosition (principality, regionData.GridPosition);
				if (regionState.ShouldCountTowardsRobber ()) {
					res += regionState.GetTotalAttributeAmountFromRotation ();
				}
			}
			return res;
		}

		public List<RivalsGameCardState> GetResourceCardsWithDiceValue (RivalsPrincipalityState principality, int diceValue) {
			List<RivalsGameCardState> cards = new List<RivalsGameCardState> ();
			foreach (RivalsCardData card in principality.TopPlacedCards) {
				if (card.GetCardDefinition ().DiceProductionValue == diceValue) {
					cards.Add (card.GetCardState (principality).Copy ());
				}
			}
			return cards;
		}

		public List<RivalsGameCardState> GetResourceCardsNotMaxedOut (RivalsPrincipalityState principality) {
			List<RivalsGameCardState> cards = new List<RivalsGameCardState> ();
			foreach (RivalsCardData card in principality.TopPlacedCards) {
				// Cards without a resource type are skipped before their state is read.
				if (card.GetResourceType () == RivalsCardAttribute.invalide) {
					continue;
				}
				RivalsGameCardState cardState = card.GetCardState (principality);
				// A card counts as maxed out only at RotationStates.Fourth. Every other rotation
				// is returned.
				if (cardState.RotationState != RotationStates.Fourth) {
					cards.Add (cardState.Copy ());
				}
			}
			return cards;
		}

		/// <summary>
		/// Gets the regions of this settlement plus resources on special region fields.
		/// </summary>
		/// <returns>The region cards including special.</returns>
		public List<RivalsCardData> GetRegionCardsIncludingSpecial (RivalsPrincipalityState principality) {
			List<RivalsCardData> result = new List<RivalsCardData> ();
			List<RivalsCardData> regions = RivalsPrincipalityManager.cards.GetHashedCardsByCategory (principality, RivalsCardCategory.Region);
			foreach (RivalsCardData cardData in regions) {
				result.Add (cardData);
			}
			// Special resource fields are appended after the regions. Nothing is de-duplicated, so
			// a card in both sets appears twice.
			foreach (RivalsCardData cardData in principality.HashedSpecialResourceFields) {
				result.Add (cardData);
			}
			return result;
		}

		public List<RivalsCardData> GetRegionCardsOfType (RivalsPrincipalityState principality, RivalsCardAttribute searchType) {
			List<RivalsCardData> regionCards = new List<RivalsCardData> ();
			foreach (RivalsCardData item in GetRegionCardsIncludingSpecial (principality)) {
				if (item.GetResourceType () != searchType) {
					continue;
				}
				regionCards.Add (item);
			}
			return regionCards;
		}

		#endregion

		//ATTRIBUTE AMOUNTS *******************************************************************************
		#region "ATTRIBUTE AMOUNTS"
		/// <summary>
		/// Attributes the amounts update.
		/// </summary>
		public void AttributeAmountsUpdate (RivalsPrincipalityState principality) {
			// Rebuilt from scratch on each call, so repeated calls never double count. Call again
			// after any card change, or readers see stale totals.
			principality.AttributeAmounts.Clear ();
			foreach (RivalsCardData cardData in principality.HashedCardsAny) {
				RivalsGameCardState card = cardData.GetCardState (principality);
				card.AddCardAttributesToDictionary (principality, principality.AttributeAmounts);
			}
			AttributeAmountUpdateAddSpecialCardBonuses (principality);
			// Each advantage adds one victory point. Holding both adds 2.
			if (principality.HasStrengthAdvantage) {
				BaseBuildRule.AddAttributeToDictionary (principality.AttributeAmounts, RivalsCardAttribute.VictoryPoint, 1);
			}
			if (principality.HasTradeAdvantage) {
				BaseBuildRule.AddAttributeToDictionary (principality.AttributeAmounts, RivalsCardAttribute.VictoryPoint, 1);
			}
		}

		/// <summary>
		/// Bonuses of zero or less are skipped. The two trade point sources add up, e.g. 1 + 2
		/// gives 3.
		/// </summary>
		private void AttributeAmountUpdateAddSpecialCardBonuses (RivalsPrincipalityState principality) {

			int tradingPoints = RivalsPrincipalityManager.cards.GetBpnusTradingPointsFromTradingBase (principality);
			if (tradingPoints > 0) {
				BaseBuildRule.AddAttributeToDictionary (principality.AttributeAmounts, RivalsCardAttribute.TradePoint, tradingPoints);
			}
			int tradingPointsBonus = RivalsPrincipalityManager.cards.GetBonusTradingPointsFromSaltSilo (principality);
			if (tradingPointsBonus > 0) {
				BaseBuildRule.AddAttributeToDictionary (principality.AttributeAmounts, RivalsCardAttribute.TradePoint, tradingPointsBonus);
			}
			int victoryBonus = RivalsPrincipalityManager.cards.GetBonusVictoryPointsFromHarbor (principality);
			if (victoryBonus > 0) {
				BaseBuildRule.AddAttributeToDictionary (principality.AttributeAmounts, RivalsCardAttribute.VictoryPoint, victoryBonus);
			}
		}

		public int GetAmountOfDistributableResources (RivalsPrincipalityState principality, RivalsCardAttribute resourceType) {
			List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial (principality);
			int res = 0;
			foreach (RivalsCardData item in regions) {
				if (item.GetResourceType () != resourceType) {
					continue;
				}
				RivalsGameCardState card = item.GetCardState (principality);
				// Room left on a region is 3 minus its rotation amount. Negative room is ignored,
				// e.g. amounts 1 and 3 give 2 + 0 = 2.
				int distributableResources = 3 - card.GetTotalAttributeAmountFromRotation ();
				if (distributableResources > 0) {
					res += distributableResources;
				}
			}
			return res;
		}

		/// <summary>
		/// Gets the attribute amount. Efficient O(1) call
		/// If nothing stored, returns 0. Invalide-Region-Type also works.
		/// </summary>
		/// <returns>The attribute amount.</returns>
		/// <param name="attribute">Attribute.</param>
		public int GetAttributeAmount (RivalsPrincipalityState principality, RivalsCardAttribute attribute) {
			// A missing key reads as 0 instead of throwing, so attributes never stored are safe to
			// query.
			if (!principality.AttributeAmounts.ContainsKey (attribute)) {
				return 0;
			}
			return principality.AttributeAmounts [attribute];
		}

		/// <summary>
		/// Gets the amount of distributeable and/or saveable resources in the principality.
		/// Resource fields are also taken into account.
		/// </summary>
		/// <returns>The total amount of all resources in the principality.</returns>
		public int GetTotalAmountOfResources (RivalsPrincipalityState principality) {
			int result = 0;
			// Sums only resource types from the cached AttributeAmounts. The result reflects the
			// last AttributeAmountsUpdate.
			foreach (RivalsCardAttribute resType in BaseBuildRule.resourceTypes) {
				result += GetAttributeAmount (principality, resType);
			}
			return result;
		}
		#endregion

		//DICE VALUE AMOUNT *******************************************************************************
		#region "DICE VALUE AMOUNT"

		/// <summary>
		/// Gets the Hashed Regions for the given Dice Value
		/// </summary>
		/// <returns>The regions for dice value.</returns>
		/// <param name="diceValue">Dice value.</param>
		public Dictionary<RivalsCardAttribute, int> GetRegionsForDiceValue (RivalsPrincipalityState principality, int diceValue) {
			// A lookup miss stores a new empty dictionary for that dice value. Reading therefore
			// changes state, and an unknown value yields a count of 0.
			if (!principality.RegionCardAmountsByDiceValue.ContainsKey (diceValue)) {
				principality.RegionCardAmountsByDiceValue.Add (diceValue, new Dictionary<RivalsCardAttribute, int> ());
			}
			return principality.RegionCardAmountsByDiceValue [diceValue];
		}

		/// <summary>
		/// Gets the amount of regions for dice value.
		/// </summary>
		/// <returns>The amount of regions for dice value.</returns>
		/// <param name="diceValue">Dice value.</param>
		public int GetAmountOfRegionsForDiceValue (RivalsPrincipalityState principality, int diceValue) {
			int res = 0;
			Dictionary<RivalsCardAttribute, int> attributeListForValue = GetRegionsForDiceValue (principality, diceValue);
			foreach (KeyValuePair<RivalsCardAttribute, int> item in attributeListForValue) {
				res += item.Value;
			}
			return res;
		}
		#endregion


		/// <summary>
		/// Gets the amount of resources this settlement can store.
		/// amount of resources that can be taken on top of what is alredy in the settlement.
		/// </summary>
		/// <returns>The storage amount.</returns>
		public int GetMaximumStorageForNewResources (RivalsPrincipalityState principality) {
			int amount = 0;
			List<RivalsCardData> regionCardData = GetRegionCardsIncludingSpecial (principality);
			foreach (RivalsCardData item in regionCardData) {
				RivalsGameCardState cardState = item.GetCardState (principality);
				// Room per field is 3 minus its rotation amount, and nothing is clamped here. For
				// example, fields at 1 and 3 give 2 + 0 = 2.
				amount += 3 - cardState.GetTotalAttributeAmountFromRotation ();
			}
			return amount;
		}

		/// <summary>
		/// Gets the hand card swap search stack costs.
		/// Can be modified by the effector 'ReduceCardSearchCost'.
		/// </summary>
		/// <returns>The hand card swap search stack costs.</returns>
		public int GetHandCardSwapSearchStackCosts (RivalsPrincipalityState principality) {
			// Base cost is 2. The effector's AddValue is clamped to 0..2, so the cost stays in
			// 0..2. AddValue 5 gives 0, and a negative value gives 2.
			int amount = 2;
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.ReduceCardSearchCost)) {
				amount -= UnityEngine.Mathf.Clamp (principality.EffectorsPrincipality [PrincipalityEffectorID.ReduceCardSearchCost].AddValue, 0, 2);
			}
			return amount;
		}

		public void SetupTradeResourceCosts (RivalsPrincipalityState principality, Dictionary<RivalsCardAttribute, int> costs) {
			// The caller's dictionary is emptied first, so it ends with exactly one entry per
			// resource type. Without this, Add would throw on a repeat key.
			costs.Clear ();
			foreach (RivalsCardAttribute resType in BaseBuildRule.resourceTypes) {
				// Default rate is 3. A matching effector's FixValue replaces it, and only the
				// effector tied to this resource type can apply.
				int tradeAmountBase = 3;
				if (resType == RivalsCardAttribute.Brick && principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Trade2For1Brick)) {
					tradeAmountBase = principality.EffectorsPrincipality [PrincipalityEffectorID.Trade2For1Brick].FixValue;
				}
				if (resType == RivalsCardAttribute.Gold && principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Trade2For1Gold)) {
					tradeAmountBase = principality.EffectorsPrincipality [PrincipalityEffectorID.Trade2For1Gold].FixValue;
				}
				if (resType == RivalsCardAttribute.Grain && principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Trade2For1Grain)) {
					tradeAmountBase = principality.EffectorsPrincipality [PrincipalityEffectorID.Trade2For1Grain].FixValue;
				}
				if (resType == RivalsCardAttribute.Lumber && principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Trade2For1Lumber)) {
					tradeAmountBase = principality.EffectorsPrincipality [PrincipalityEffectorID.Trade2For1Lumber].FixValue;
				}
				if (resType == RivalsCardAttribute.Ore && principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Trade2For1Ore)) {
					tradeAmountBase = principality.EffectorsPrincipality [PrincipalityEffectorID.Trade2For1Ore].FixValue;
				}
				if (resType == RivalsCardAttribute.Wool && principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Trade2For1Wool)) {
					tradeAmountBase = principality.EffectorsPrincipality [PrincipalityEffectorID.Trade2For1Wool].FixValue;
				}
				costs.Add (resType, tradeAmountBase);
			}
		}

		/// <summary>
		/// Returns true when no region of this type exists at all. Otherwise every region must be
		/// at RotationStates.Fourth.
		/// </summary>
		internal bool IsResourceTypeMaxedOut (RivalsPrincipalityState principality, RivalsCardAttribute attribute) {
			List<RivalsCardData> regions = GetRegionCardsOfType (principality, attribute);
			foreach (RivalsCardData region in regions) {
				if (region.GetCardState (principality).RotationState != RotationStates.Fourth) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the recourses lost after plague event with the effector 'Pharmacy'
		/// This method only calculate the amount AFTER the plague!
		/// The mechanics/UI itself has to be implemented in the EventPlagueController
		/// </summary>
		/// <returns>The recourses after plague event.</returns>
		/// <param name="principality">Principality.</param>
		public int GetRecourcesAfterPlagueEvent (RivalsPrincipalityState principality) {
			// Returns the Pharmacy effector's AddValue, or 0 when the effector is absent.
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Pharmacy)) {
				return principality.EffectorsPrincipality [PrincipalityEffectorID.Pharmacy].AddValue;
			}
			return 0;
		}

		/// <summary>
		/// Determines whether this instance do manual gold distribution behaviour.
		/// </summary>
		/// <returns><c>true</c> if this instance do manual gold distribution behavior; otherwise, <c>false</c>.</returns>
		/// <param name="principality">Principality.</param>
		public bool DoManualGoldDistribution (RivalsPrincipalityState principality) {
			return principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.GoldCacheDontDistributeGoldAutomatically);
		}

		/// <summary>
		/// Gets the bonus gold on plentiful harvest.
		/// </summary>
		/// <returns>The bonus gold on plentiful harvest.</returns>
		/// <param name="principality">Principality.</param>
		public int GetBonusGoldOnPlentifulHarvest (RivalsPrincipalityState principality) {
			int amount = 0;
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.PlentifulHarvestGainGold)) {
				amount += principality.EffectorsPrincipality [PrincipalityEffectorID.PlentifulHarvestGainGold].AddValue;
			}
			return amount;
		}

		/// <summary>
		/// Gets the costs reduction for card definition.
		/// </summary>
		/// <returns>The costs reduction for card definition.</returns>
		/// <param name="principality">Principality.</param>
		/// <param name="cardDef">Card def.</param>
		public int GetCostsReductionForCardDefinition (RivalsPrincipalityState principality, RivalsGameCardDefinition cardDef) {
			int reductionValue = 0;
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.ReduceBuildCostsForExpansiveCityExpansions)) {
				// The first reduction applies only when total cost is at least 4 and the card is a
				// city expansion. The hero reduction adds on top when the category matches.
				const int CARD_TOTAL_COST_GREATER_EQUALS = 4;
				if (cardDef.GetTotalCosts () >= CARD_TOTAL_COST_GREATER_EQUALS && cardDef.IsAnyKindOfCityExpansion ()) {
					reductionValue += principality.EffectorsPrincipality [PrincipalityEffectorID.ReduceBuildCostsForExpansiveCityExpansions].AddValue;
				}
			}
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.ReduceBuildCostsForHeroes)) {
				if (cardDef.Category == RivalsCardCategory.UnitHero) {
					reductionValue += principality.EffectorsPrincipality [PrincipalityEffectorID.ReduceBuildCostsForHeroes].AddValue;
				}
			}
			return reductionValue;
		}

		/// <summary>
		/// Gets the resource amount stolen on dice event trade advance.
		/// </summary>
		/// <returns>The resource amount stolen on dice event trade advance.</returns>
		/// <param name="principality">Principality.</param>
		public int GetResourceAmountStolenOnDiceEventTradeAdvance (RivalsPrincipalityState principality) {
			const int stealAmountBase = 1;
			// Base of 1 plus the effector's AddValue, e.g. AddValue 1 steals 2.
			int amount = stealAmountBase;
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.DiceEventTradeAdvanceIncreaseAmount)) {
				amount += principality.EffectorsPrincipality [PrincipalityEffectorID.DiceEventTradeAdvanceIncreaseAmount].AddValue;
			}
			return amount;
		}
	}
}
