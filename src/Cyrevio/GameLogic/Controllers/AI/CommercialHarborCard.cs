/*
 * Decides whether the AI plays the Commercial Harbor card and builds its offer. The constructor
 * sets a priority from the metropolis emergency state and city ownership. It then collects the
 * opponents holding cloth, paper or coin, plus a sorted list of the AI's own resources to offer.
 * The card is played when enough opponents hold commodities, or when one more improvement level
 * would reach metropolis or max level. SetupAction uses the offer list built here.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Controllers.AI
{
	class CommercialHarborCard : ProgressCard
	{
		private List<int> opponentsWithCommodity = new List<int>();
		private List<ResourceData> resourcesToOffer = new List<ResourceData>();
		private ResourceVector resourceToOffer = ResourceVector.Zero;

		public CommercialHarborCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			List<PositionedGamePiece> Cities = CyrevioBoardBridge.GetAllPlayerCities(aiData.GameState, aiData.PlayerId);
			// Priority drops from 45 for a metropolis emergency, to 28 when the AI owns a city, to
			// 6 otherwise.
			if (ProgressCards.HasMetropolisEmergency(aiData))
			{
				DecisionNr = 45;
			}
			else if (Cities.Count > 0)
			{
				DecisionNr = 28;
			}
			else
			{
				DecisionNr = 6;
			}
			SequenceNr = 410;
			Type = ProgressCardType.CommercialHarbor;
			bool CouldUpgradeToMetrop = false;

			opponentsWithCommodity = FindOpponentsWithCommodities(aiData);
			resourcesToOffer = TradingTable.GenerateSortedOfferList(aiData, new ResourceVector(0, 0, 0, 0, 0, 1, 1, 1, 0));

			// Only base resources count toward resourceToOffer.Sum, even if the sorted list also
			// holds other kinds.
			foreach (ResourceData res in resourcesToOffer)
			{
				if (ResourceVector.IsBaseResource(res.resourceIndex))
				{
					resourceToOffer[res.resourceIndex] = res.amount;
				}
			}
			
			CouldUpgradeToMetrop = CouldUpgradeToMetropolis(aiData, opponentsWithCommodity);

			// A play needs either two or more commodity-holding opponents with at least two base
			// resources to give, or a reachable metropolis or max level with at least one.
			ShouldPlay = (opponentsWithCommodity.Count >= 2 && resourceToOffer.Sum >= 2) || (CouldUpgradeToMetrop && resourceToOffer.Sum >= 1);
		}

		private List<int> FindOpponentsWithCommodities(CyrevioPlayerDataCache aiData)
		{
			List<int> OpponentsWithCommodities = new List<int>();
			foreach (int OpponentId in aiData.OpponentIds)
			{
				ResourceVector OpponentResources = InventoryOperations.GetResources(OpponentId, aiData.GameState).ToResourceVector();
				if (OpponentResources[ResourceIndex.Cloth] > 0 || OpponentResources[ResourceIndex.Paper] > 0 || OpponentResources[ResourceIndex.Coin] > 0)
				{
					OpponentsWithCommodities.Add(OpponentId);
				}
			}

			return OpponentsWithCommodities;
		}

        /// <summary>
        /// The opponent list is the one built by FindOpponentsWithCommodities, so only opponents
        /// holding some commodity are considered.
        /// </summary>
        public bool CouldUpgradeToMetropolis(CyrevioPlayerDataCache aiData, List<int> opponents)
        {
			// A city could be upgraded to Metropol or max improvement level by 1 more level, then play card.
			foreach (CityImprovementType Improvement in Enum.GetValues(typeof(CityImprovementType)))
			{
				int CurrentImprovementLevel = CakCityImprovementRule.GetCityImprovementLevel(aiData.GameState, aiData.PlayerId, Improvement);
				ResourceIndex CommodityForImprovement = ResourceEngine.GetCommodityForImprovementType(Improvement);
				int CheckedImprovementLevel = CurrentImprovementLevel + 1; // Check if next improvment level would be Metrop or Max.
				// Only a single step is tested. A level two steps below metropolis never returns
				// true.
				if (CheckedImprovementLevel == CakCityImprovementRule.METROPOL_IMPROVEMENT_LEVEL || CheckedImprovementLevel == CakCityImprovementRule.MAX_IMPROVEMENT_LEVEL)
				{
					// Only commodities
					if (ResourceEngine.PlayerHasResource(aiData, new ResourceVector(CommodityForImprovement, 1), opponents))
					{
						return true;
					}
				}
			}

			return false;
        }

		public override void SetupAction(ref CommonGameActionState action)
		{
            // The offer follows the sorted order. The first entry is offered one unit at a time,
            // and the first listed player is chosen.
            if (resourcesToOffer.Count == 0)
            {
				// No resources to offer.
				action.CyrevioGameActionState.AsCommercialHarbor.Skip = true;
			}
            else
            {
				ResourceVector Resources = new ResourceVector(resourcesToOffer[0].resourceIndex, 1);
				action.CyrevioGameActionState.AsCommercialHarbor.PlayerResource = Resources.ToBundle();
				action.CyrevioGameActionState.AsCommercialHarbor.ChoosenPlayer = action.CyrevioGameActionState.AsCommercialHarbor.PlayersList[0];
			}
		}
	}
}
