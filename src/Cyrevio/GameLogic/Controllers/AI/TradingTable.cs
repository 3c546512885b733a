/*
 * Builds and uses the AI's trading table: vectors of surplus and need per resource, taken from its
 * hand and its queued building projects, plus a vector of how much of each resource it may give
 * away. GenerateTradingTable fills a TradingTableData. The other methods read that table back
 * through aiData.TradingTableData, so the table must be current before they run. GenerateOffer
 * walks the trade states kept in aiData.MemoryState, trying a bank trade before a player trade and
 * advancing the state after each miss. DoesAcceptOffer answers another player's offer from the
 * same table, checking needs on one side and surplus on the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules.Trade;
using Common.GameLogic.Model;


namespace Cyrevio.GameLogic.Controllers.AI
{
    public class TradingTable
    {
		/// <summary>
		/// Scale factors for the first two project vectors; the third project is added unscaled, so
		/// the first project weighs three times the second.
		/// </summary>
		private const int FIRST_PROJECT_FACTOR = 6;
		private const int SECOND_PROJECT_FACTOR = 2;
		/// <summary>
		/// Only the first three entries of BuildingProjects feed the table; the loop breaks once
		/// the counter reaches this value.
		/// </summary>
		private const int MAX_BUILDPROJECTS_FOR_TRADE_SUM = 3;
		/// <summary>
		/// Compared with '&gt;' against the hand total, so ShouldAIMakeOffer needs at least three
		/// cards in hand.
		/// </summary>
		private const int MIN_RESOURCES_AMOUNT_TO_TRADE = 2;
		/// <summary>
		/// Hand total that must be exceeded before GeneratePlayerOffer uses DTrade2PFor1P,
		/// FTrade1PFor1ATo3AFor1P or GTrade3PFor1P; HTrade1PFor1ATo4AFor1P also proceeds on an
		/// emergency instead.
		/// </summary>
		private const int MIN_RESOURCES_FOR_AMBIVALENT = 6;
		/// <summary>
		/// Hand total that must be exceeded, unless there is an emergency, before GenerateBankOffer
		/// tries bank trades at ratio 3 or 4.
		/// </summary>
		private const int MIN_RESOURCES_FOR_EMERGENCY_TRADE = 6;
		/// <summary>
		/// Hand totals above which DoesAcceptOffer gives two (base I) or three (base II) surplus
		/// cards for one needed card.
		/// </summary>
		private const int TOO_MANY_RESOURCES_BASE_I = 8;
		private const int TOO_MANY_RESOURCES_BASE_II = 9;

		public TradingTable()
        {
        }

        /// <summary>
        /// Each table vector is the hand minus one project's full cost, so positive entries are
        /// surplus and negative entries are shortfall for that project. For example, 3 of one
        /// resource minus a cost of 1 of it and 1 of another gives (2, -1), and the first-project
        /// factor turns this into (12, -6).
        /// </summary>
        public static TradingTableData GenerateTradingTable(CyrevioPlayerDataCache aiData)
        {
			TradingTableData tableData = new TradingTableData();
			ResourceVector myResources = aiData.ActivePlayerResources;

			// During the AlternativeProject phase, resources already set aside in
			// resourcesToSpendMemory are removed before anything else is measured.
			if (aiData.MemoryState != null && aiData.MemoryState.currentThinkPhase == DecisionTable.ThinkPhase.AlternativeProject)
			{
				myResources -= aiData.MemoryState.resourcesToSpendMemory;
			}

			int i = 0;
			foreach (AIBuildingProject project in aiData.BuildingProjects)
			{
				// the user can not output more than his current wealth
				ResourceVector result = myResources - project.CompleteCosts;

				// my wealth should not change, no resources should be lost just because i have some projects in my cue. It does not make sens
				if (i >= MAX_BUILDPROJECTS_FOR_TRADE_SUM) break;

				// Only the first project lowers myResources, so the second and third projects are
				// measured against what MaxZero leaves after the first one's cost, and that
				// leftover is also what becomes maximumToSpend.
				if (i == 0)
				{
					// the first project should have a high priority
					myResources = result.MaxZero;
					result *= FIRST_PROJECT_FACTOR;
				}
				else if (i == 1)
				{
					// the second project should have a medium priority
					result *= SECOND_PROJECT_FACTOR;
				}

				tableData.tradingTableVectors.Add(result.Copy());

				i++;
			}

			// At Easy difficulty paper, cloth and coin are never spendable; otherwise each stays
			// spendable only when ShouldIgnoreImprovement returns true for its improvement type
			// (Science, Trade, Politics).
			if (aiData.Difficulty == AIDifficulty.Easy)
			{
				myResources.paper = 0;
				myResources.cloth = 0;
				myResources.coin = 0;
			}
			else
			{
				if (!Metropolis.ShouldIgnoreImprovement(aiData, CityImprovementType.Science))
				{
					myResources.paper = 0;
				}

				if (!Metropolis.ShouldIgnoreImprovement(aiData, CityImprovementType.Trade))
				{
					myResources.cloth = 0;
				}

				if (!Metropolis.ShouldIgnoreImprovement(aiData, CityImprovementType.Politics))
				{
					myResources.coin = 0;
				}
			}

			// maximumToSpend caps what offers and bank trades may draw from, while tradingTable,
			// the first project's scaled vector, drives preferences; with no projects the loop
			// adds nothing and tradingTable keeps whatever TradingTableData starts with.
			tableData.maximumToSpend = myResources;
			if (tableData.tradingTableVectors.Count > 0)
			{
				tableData.tradingTable = tableData.tradingTableVectors[0];
			}

			return tableData;
        }


        /// <summary>
        /// An offer is made only when the table shows a need, something is spendable, the hand is
        /// large enough, a trade can be generated and no buildable project can already be built.
        /// </summary>
        public static bool ShouldAIMakeOffer(CyrevioPlayerDataCache aiData)
        {

			bool hasNegativeResources = aiData.TradingTableData.tradingTable.HasNegativeValue;
			bool iCanResources = aiData.TradingTableData.maximumToSpend.HasPositiveValueGreaterZero;
			bool largeOfferPossible = ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_AMOUNT_TO_TRADE; // only trade if the offer is large enough
			// GenerateOffer runs with no action to fill, as a check, but a miss still advances
			// MemoryState and may clear the building projects. It runs before the buildable loop,
			// so those changes happen even when this method then returns false.
			bool canOfferResources = GenerateOffer(aiData, null);

			// no offer while a project can be built
			foreach(var project in aiData.BuildableBuildingProjects)
            {
                if(DecisionTable.CanBuild(aiData, project.GetBuildingProjectType()))
                {
                    return false;
                }
            }

     
			return (hasNegativeResources && iCanResources && largeOfferPossible && canOfferResources);
        }

		/// <summary>
		/// Picks amount units, taking resources with the highest table value first, each capped by
		/// its maximumToSpend count; with bestHit false the top resource is skipped entirely. The
		/// result is all or nothing: if the list runs out before amount units are collected, Zero
		/// is returned, and callers treat that as an empty side.
		/// </summary>
		public static ResourceVector GetResourceToOffer(CyrevioPlayerDataCache aiData, bool bestHit, int amount, ResourceVector ignore = null)
        {
			List<ResourceData> resources = GenerateSortedOfferList(aiData, ignore);
			ResourceVector resourcesToReturn = ResourceVector.Zero;

			if (bestHit == false && resources.Count > 0)
			{
				resources.RemoveAt(0);
			}

			int count = amount;
			// Each pass takes one unit from the front entry and decrements its amount, dropping
			// the entry when that reaches zero, so one resource is used up before the next is
			// touched.
			while (resources.Count > 0 && count > 0)
			{
				ResourceData res = resources[0];
				resourcesToReturn += new ResourceVector(res.resourceIndex, 1);
				res.amount--;
				count--;
				if (res.amount == 0)
				{
					resources.RemoveAt(0);
				}
			}

			return (amount == resourcesToReturn.Sum) ? resourcesToReturn : ResourceVector.Zero;
		}

		/// <summary>
		/// Same selection as GetResourceToOffer over the demand list; with bestHit false the most
		/// needed resource is skipped and the second most needed is asked for.
		/// </summary>
		public static ResourceVector GetResourceToDemand(CyrevioPlayerDataCache aiData, bool bestHit, int amount)
        {
			ResourceVector resourcesToReturn = ResourceVector.Zero;
			List<ResourceData> resources = GenerateSortedDemandList(aiData);

			if (bestHit == false && resources.Count > 0)
			{
				resources.RemoveAt(0);
			}

			int count = amount;
			while (resources.Count > 0 && count > 0)
			{
				ResourceData res = resources[0];
				resourcesToReturn += new ResourceVector(res.resourceIndex, 1);
				res.amount--;
				count--;
				if (res.amount == 0)
				{
					resources.RemoveAt(0);
				}
			}

			return (amount == resourcesToReturn.Sum) ? resourcesToReturn : ResourceVector.Zero;
		}

        /// <summary>
        /// Lists every table resource that has a positive maximumToSpend and no entry in ignore,
        /// with its spendable count and its table value as attraction, sorted highest first so the
        /// biggest surplus is offered first.
        /// </summary>
        public static List<ResourceData> GenerateSortedOfferList(CyrevioPlayerDataCache aiData, ResourceVector ignore = null)
        {
			List<ResourceData> result = new List<ResourceData>();
			ResourceVector tradingTable = aiData.TradingTableData.tradingTable;
			ResourceVector maximumToSpend = aiData.TradingTableData.maximumToSpend;

			foreach (var pair in tradingTable)
			{
				ResourceIndex res = pair.Key;
				if (maximumToSpend[res] > 0)
				{
					if (ignore == null || ignore[res] == 0)
					{
						result.Add(new ResourceData(res, maximumToSpend[res], pair.Value));
					}
				}
			}

			result.Sort((a, b) => { return b.attraction.CompareTo(a.attraction); });

			return result;
		}

		/// <summary>
		/// Lists only resources the table marks as needed (negative value), one unit each, sorted
		/// ascending so the most negative value, the biggest shortfall, comes first.
		/// </summary>
		public static List<ResourceData> GenerateSortedDemandList(CyrevioPlayerDataCache aiData)
		{
			List<ResourceData> result = new List<ResourceData>();
			ResourceVector tradingTable = aiData.TradingTableData.tradingTable;

			foreach (var pair in tradingTable)
			{
                if(pair.Value < 0)
                {
					result.Add(new ResourceData(pair.Key, 1, pair.Value));
				}

			}

			result.Sort((a, b) => { return a.attraction.CompareTo(b.attraction); });

			return result;
		}

		/// <summary>
		/// IsCaK decides which TradeInitRule generator supplies the per-resource bank ratios.
		/// </summary>
		public static ResourceVector GetTradeRatio(CyrevioPlayerDataCache aiData)
        {
			if (aiData.IsCaK)
			{
				return TradeInitRule.GenerateCakTradeRatio(aiData.PlayerId, aiData.GameState).ToResourceVector();
			}
			else
			{
				return TradeInitRule.GenerateTradeRatio(aiData.PlayerId, aiData.GameState).ToResourceVector();
			}
		}

		/// <summary>
		/// Finds a resource that is exactly one card short of a bank trade: its ratio must be
		/// positive, no more than maxRatio, and equal to the spendable amount plus one, e.g. ratio
		/// 3 with 2 spendable. Returns one unit of it, or Zero when nothing qualifies. The ratio,
		/// the negated spendable amount and the negated expected resources are its ranking keys for
		/// ChooseLowest.
		/// </summary>
		public static ResourceVector GetAmbivalentBankTradeResource(CyrevioPlayerDataCache aiData, int maxRatio)
		{
			ChooseLowest<ResourceVector> bestTradeOption = new ChooseLowest<ResourceVector>(ResourceVector.Zero);
			ResourceVector tradingTable = aiData.TradingTableData.maximumToSpend;
			ResourceVector ratio = ResourceVector.Zero;

			ratio = GetTradeRatio(aiData);

			foreach (KeyValuePair<ResourceIndex, double> kvp in tradingTable)
			{
				ResourceIndex res = kvp.Key;
				double amount = kvp.Value;
				double currentRatio = ratio[res];

				if (currentRatio > 0 && currentRatio <= maxRatio && currentRatio == amount + 1)
				{
					bestTradeOption.Add(new ResourceVector(res, 1), currentRatio, -amount, -aiData.ActivePlayerExpectedResources[res]);
				}
			}

			return bestTradeOption.Lowest;
		}

		/// <summary>
		/// Offers ratio units of one resource to the bank: the ratio must be positive, no more than
		/// maxRatio and no more than the spendable amount, so ratio 2 with 3 spendable offers 2 of
		/// it. The ranking keys match GetAmbivalentBankTradeResource, and Zero is returned when
		/// nothing fits.
		/// </summary>
		public static ResourceVector GetBankTradeResource(CyrevioPlayerDataCache aiData, int maxRatio)
		{
			ChooseLowest<ResourceVector> bestTradeOption = new ChooseLowest<ResourceVector>(ResourceVector.Zero);
			ResourceVector tradingTable = aiData.TradingTableData.maximumToSpend;

			ResourceVector ratio = ResourceVector.Zero;
			if (aiData.IsCaK)
			{
				ratio = TradeInitRule.GenerateCakTradeRatio(aiData.PlayerId, aiData.GameState).ToResourceVector();
			}
			else
			{
				ratio = TradeInitRule.GenerateTradeRatio(aiData.PlayerId, aiData.GameState).ToResourceVector();
			}

			foreach (KeyValuePair<ResourceIndex, double> kvp in tradingTable)
			{
                ResourceIndex res = kvp.Key;
                double amount = kvp.Value;
                double currentRatio = ratio[res];

                if (currentRatio > 0 &&
                    currentRatio <= maxRatio &&
                    currentRatio <= amount)
                {
                    bestTradeOption.Add(
                        new ResourceVector(res, currentRatio),
                        currentRatio,
                        -amount,
                        -aiData.ActivePlayerExpectedResources[res]
                    );
                }
			}

			return bestTradeOption.Lowest;
		}

	
	    /// <summary>
	    /// When neither a bank trade nor a player trade fits the current state, the next trade
	    /// state is tried by recursion. The recursion ends because each step increments the state
	    /// until HasNextTradeState turns false. After that the think phase is advanced and the
	    /// building projects are cleared.
	    /// </summary>
	    public static bool GenerateOffer(CyrevioPlayerDataCache aiData, CyrevioGameActionState cyrevioGameAction)
	    {
		    bool genBankOffer = GenerateBankOffer(aiData, cyrevioGameAction);
		    if (!genBankOffer)
		    {
			    Trade_Init_GameActionState offer = GeneratePlayerOffer(aiData);
			    if (offer != null)
			    {
				    // With a null action this is only a check, so the offer is built but not
				    // handed out.
				    if (cyrevioGameAction != null) cyrevioGameAction.AsTradeInit = offer;
				    return true;
			    }

			    if (aiData.MemoryState.HasNextTradeState())
			    {
				    aiData.MemoryState.NextTradeState(false);
				    return GenerateOffer(aiData, cyrevioGameAction);
			    }

			    aiData.MemoryState.NextThinkPhase();
			    aiData.ClearBuildingProjects();

			    return false;
		    }

		    return true;
	    }

	    /// <summary>
	    /// Builds the player offer for the current trade state only. A state with no branch here,
	    /// including the bank states, or a state whose hand or emergency condition fails, yields
	    /// null.
	    /// </summary>
	    public static Trade_Init_GameActionState GeneratePlayerOffer(CyrevioPlayerDataCache aiData)
        {
            Trade_Init_GameActionState gameAction = Trade_Init_GameActionState.CreateEmpty();
			gameAction.Offer.Give = CardBundleModel.CreateEmpty();
			gameAction.Offer.Want = CardBundleModel.CreateEmpty();

			// Emergency is read from the first building project only.
			bool emergency = aiData.BuildingProjects.Count > 0 ? aiData.BuildingProjects.First().IsEmergency : false;
            AITradeStates offerState = aiData.MemoryState.currentTradeState;

			if (offerState == AITradeStates.ATrade1PFor1P)
			{
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 1));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.BTrade1SFor1P)
			{
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, false, 1));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.CTrade1PFor1ATo2AFor1P)
			{
				// The resource found is both left out of what is offered and asked for, trading
				// one surplus card for the card that completes a bank trade at a ratio of 2 or
				// less.
				ResourceVector ignore = GetAmbivalentBankTradeResource(aiData, 2);
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 1, ignore));
				gameAction.Offer.Want.Add(ignore);
			}
			else if (offerState == AITradeStates.DTrade2PFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_AMBIVALENT))
			{
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 2));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.ETrade1PFor1S)
			{
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 1));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, false, 1));
			}
			else if (offerState == AITradeStates.FTrade1PFor1ATo3AFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_AMBIVALENT) && emergency == true)
			{
				ResourceVector ignore = GetAmbivalentBankTradeResource(aiData, 3);

				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 1, ignore));
				gameAction.Offer.Want.Add(ignore);
			}
			else if (offerState == AITradeStates.GTrade3PFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_AMBIVALENT) && emergency == true)
			{
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 3));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.HTrade1PFor1ATo4AFor1P)
			{
                // Unlike the FTrade1PFor1ATo3AFor1P and GTrade3PFor1P states, this state proceeds
                // when either the hand is large enough or there is an emergency.
                if (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum <= MIN_RESOURCES_FOR_AMBIVALENT && !emergency) return null;

				ResourceVector ignore = GetAmbivalentBankTradeResource(aiData, 4);
				gameAction.Offer.Give.Add(GetResourceToOffer(aiData, true, 1, ignore));
				gameAction.Offer.Want.Add(ignore);
            }
            else
            {
                return null;
            }

            // The offer blacklist key joins the hash codes of the give and want vectors with an
            // underscore. wantedBlacklist holds want hashes alone, so a listed demand is skipped
            // whatever is offered for it.
            int offerHash = gameAction.Offer.Give.ToResourceVector().GetHashCode();
            int wantedHash = gameAction.Offer.Want.ToResourceVector().GetHashCode();
            string bothHash = offerHash + "_" + wantedHash;
            bool isResourceIdInOfferBlacklist = aiData.MemoryState.offerBlacklist.Contains(bothHash);
			bool isResourceIdInWantBlacklist = aiData.MemoryState.wantedBlacklist.Contains(wantedHash.ToString());

			// An empty side comes from the all-or-nothing Zero of the selection helpers or from no
			// ambivalent resource being found.
			bool giveResourceIsEmpty = gameAction.Offer.Give.GetTotalAmount() <= 0;
			bool wuntResourceIsEmpty = gameAction.Offer.Want.GetTotalAmount() <= 0;

			// ResourceEngine.OpponentHasResource must also report that some opponent holds the
			// wanted resource.
			bool noOpponentHasTheResource = !ResourceEngine.OpponentHasResource(aiData, gameAction.Offer.Want.ToResourceVector());

			if (!isResourceIdInOfferBlacklist && 
                !isResourceIdInWantBlacklist &&
                !giveResourceIsEmpty &&
                !wuntResourceIsEmpty &&
                !noOpponentHasTheResource)
			{
                return gameAction;
            }
            else
            {
                return null;
            }
		}

		/// <summary>
		/// Bank counterpart of GeneratePlayerOffer: the state picks a ratio of 2, 3 or 4, and
		/// GetBankTradeResource supplies that many cards of one resource for one needed card.
		/// States at ratio 3 and 4 also need a hand above MIN_RESOURCES_FOR_EMERGENCY_TRADE or an
		/// emergency, which here includes the robber special case.
		/// </summary>
		public static bool GenerateBankOffer(CyrevioPlayerDataCache aiData, CyrevioGameActionState cyrevioGameAction)
		{
			Trade_Init_GameActionState gameAction = Trade_Init_GameActionState.CreateEmpty();
			Trade_Finish_GameActionState gameActionFinish = Trade_Finish_GameActionState.CreateEmpty();
			gameAction.Offer.Give = CardBundleModel.CreateEmpty();
			gameAction.Offer.Want = CardBundleModel.CreateEmpty();

			// The finish action carries AcceptedPlayerId -1 and, when filled, the same Give and
			// Want bundles as the init action, so both describe one trade.
			gameActionFinish.AcceptedPlayerId = -1;

			bool emergency = (aiData.BuildingProjects.Count > 0 ? aiData.BuildingProjects.First().IsEmergency : false) || aiData.IsCaseOfEmergency(CaseOfEmergencyType.RobberSpecialCase);
			AITradeStates offerState = aiData.MemoryState.currentTradeState;

			if (offerState == AITradeStates.BBank2PFor1P)
			{ 
				gameAction.Offer.Give.Add(GetBankTradeResource(aiData, 2));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.CBank2AFor1P)
			{
				gameAction.Offer.Give.Add(GetBankTradeResource(aiData, 2));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));

			}
			else if (offerState == AITradeStates.EBank3PFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_EMERGENCY_TRADE || emergency))
			{
				gameAction.Offer.Give.Add(GetBankTradeResource(aiData, 3));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.FBank3AFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_EMERGENCY_TRADE || emergency))
			{
				gameAction.Offer.Give.Add(GetBankTradeResource(aiData, 3));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.GBank4PFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_EMERGENCY_TRADE || emergency))
			{
				gameAction.Offer.Give.Add(GetBankTradeResource(aiData, 4));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else if (offerState == AITradeStates.HBank4AFor1P && (ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState).Sum > MIN_RESOURCES_FOR_EMERGENCY_TRADE || emergency))
			{
				gameAction.Offer.Give.Add(GetBankTradeResource(aiData, 4));
				gameAction.Offer.Want.Add(GetResourceToDemand(aiData, true, 1));
			}
			else
			{
				return false;
			}

			bool giveResourceIsNotEmpty = gameAction.Offer.Give.GetTotalAmount() > 0;
			bool wantResourceIsNotEmpty = gameAction.Offer.Want.GetTotalAmount() > 0;

			if (giveResourceIsNotEmpty && wantResourceIsNotEmpty)
			{
				// Without an action the result is only reported.
				if (cyrevioGameAction != null)
				{
					gameActionFinish.Offer.Want = gameAction.Offer.Want;
					gameActionFinish.Offer.Give = gameAction.Offer.Give;
					cyrevioGameAction.AsTradeInit = gameAction;
					cyrevioGameAction.AsTradeFinish = gameActionFinish;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Judges another player's offer: Offer.Give is tested against the AI's needs (negative
		/// table values) and Offer.Want against its surplus. It asks one surplus card for one
		/// needed card, or two or three surplus cards under the extra conditions of the later
		/// branches.
		/// </summary>
		public static bool DoesAcceptOffer(CyrevioPlayerDataCache aiData, TradeState tradeState)
        {
			ResourceVector handResources = ResourceEngine.PlayerHandResources(aiData.PlayerId, aiData.GameState);
			ResourceVector resourcesToGetByInitiator = tradeState.Offer.Want.ToResourceVector();
			ResourceVector resourcesToGiveToInitiator = tradeState.Offer.Give.ToResourceVector();
			int initiatorOfOfferId = tradeState.InitByPlayerId;

			// Sometimes the computer has no resources while it gets called. In this case the resources player_2 offers and wants are 0 
			if (resourcesToGetByInitiator.Sum == 0)
			{
				// An empty side is filled in before judging and written into tradeState.Offer, so
				// the caller sees the completed offer. A missing Want gets the AI's best single
				// surplus card; a missing Give gets one card from
				// ResourceEngine.TryToFindResourcesToDemandFromOpponent.
				resourcesToGetByInitiator = GetResourceToOffer(aiData, true, 1);
				tradeState.Offer.Want.Add(resourcesToGetByInitiator);
            }
			else if (resourcesToGiveToInitiator.Sum == 0)
			{
				resourcesToGiveToInitiator = ResourceEngine.TryToFindResourcesToDemandFromOpponent(aiData, 1, tradeState.InitByPlayerId);
				tradeState.Offer.Give.Add(resourcesToGiveToInitiator);
			}


			// If the initiator is close to winning or causes an emergency, accept no offer at all
			if (CanWin(aiData, initiatorOfOfferId) || CodeRed.HasAnyCaseOfEmergencyWithOpponent(aiData, initiatorOfOfferId))
			{
				// This check comes first, so no preference can outweigh it.
				return false;
			}
			// single resource
			else if (HasNegativePreference(aiData, resourcesToGiveToInitiator, 1) && HasPositivePreference(aiData, resourcesToGetByInitiator, 1))
			{
				return true;
			}
           
			// 2:1 ratio
			else if (HasNegativePreference(aiData, resourcesToGiveToInitiator, 1) && HasPositivePreference(aiData, resourcesToGetByInitiator, 2) && !HasSpecialRatioForResources(aiData, resourcesToGetByInitiator, 2) && handResources.Sum > TOO_MANY_RESOURCES_BASE_I)
			{
				// This branch accepts two surplus cards when the hand holds more than
				// TOO_MANY_RESOURCES_BASE_I cards and no wanted resource has a bank ratio of
				// exactly 2.
				return true;
			}
			else if(HasNegativePreference(aiData, resourcesToGiveToInitiator, 1) && HasLowIncome(aiData, resourcesToGiveToInitiator) && HasPositivePreference(aiData, resourcesToGetByInitiator, 3) && !HasSpecialRatioForResources(aiData, resourcesToGetByInitiator, 2) && handResources.Sum > TOO_MANY_RESOURCES_BASE_II)
            {
				// Three surplus cards need more than TOO_MANY_RESOURCES_BASE_II cards in hand,
				// with the same ratio-2 condition.
				return true;
            }
			else if (HasNegativePreference(aiData, resourcesToGiveToInitiator, 2) && HasPositivePreference(aiData, resourcesToGetByInitiator, 1))
			{
				return true;
			}
			else if (HasNegativePreference(aiData, resourcesToGiveToInitiator, 3) && HasPositivePreference(aiData, resourcesToGetByInitiator, 1))
			{
				return true;
			}
			else if (HasNegativePreference(aiData, resourcesToGiveToInitiator, 2) && HasPositivePreference(aiData, resourcesToGetByInitiator, 2) && !HasSpecialRatioForResources(aiData, resourcesToGetByInitiator, 2))
			{
				// Two surplus cards are also accepted without any hand-size condition, as long as
				// no wanted resource has a bank ratio of exactly 2.
				return true;
			}

			return false;
		}

		/// <summary>
		/// True as soon as any resource present in the vector is one the table marks as needed.
		/// </summary>
		public static bool HasNegativePreference(CyrevioPlayerDataCache aiData, ResourceVector offer, int count)
        {
			ResourceVector tradingTable = aiData.TradingTableData.tradingTable;

			foreach (var kvp in offer)
			{
                if(kvp.Value > 0 && tradingTable[kvp.Key] < 0)
                {
                    return true;
                }
			}
			return false;
		}

		/// <summary>
		/// The vector must total exactly count, and all its units must lie in resources that are
		/// both spendable and surplus in the table. For example, 2 of a resource with 3 spendable
		/// and table value 4 passes for count 2, while 1 of it plus 1 of a needed resource counts
		/// only 1 and fails.
		/// </summary>
		public static bool HasPositivePreference(CyrevioPlayerDataCache aiData, ResourceVector offer, int count)
        {
			if (offer.Sum != count) return false;

			ResourceVector tradingTable = aiData.TradingTableData.tradingTable;
			ResourceVector maximumToSpend = aiData.TradingTableData.maximumToSpend;
			double c = 0;

			foreach (var kvp in offer)
			{
				ResourceIndex ri = kvp.Key;
				double amount = kvp.Value;

				if(amount > 0 && maximumToSpend[ri] > 0 && tradingTable[ri] > 0)
				{
					c += amount;
				}
			}


			return (c == count);
		}

        /// <summary>
        /// True when any resource present in the vector has a positive bank ratio exactly equal to
        /// ratio.
        /// </summary>
        public static bool HasSpecialRatioForResources(CyrevioPlayerDataCache aiData, ResourceVector resources, int ratio)
        {
			ResourceVector tradeRatio = GetTradeRatio(aiData);
			foreach (var kvp in resources)
			{
				if(tradeRatio[kvp.Key] > 0 && kvp.Value > 0)
                {
                    if(tradeRatio[kvp.Key] == ratio)
                    {
                        return true;
                    }
                }
			}
			return false;
		}

		/// <summary>
		/// Same test as HasSpecialRatioForResources, except that any positive ratio up to maxRatio
		/// counts.
		/// </summary>
		public static bool HasSpecialRatioOrBetterForResources(CyrevioPlayerDataCache aiData, ResourceVector resources, int maxRatio)
		{
			ResourceVector tradeRatio = GetTradeRatio(aiData);
			foreach (var kvp in resources)
			{
				if (tradeRatio[kvp.Key] > 0 && kvp.Value > 0)
				{
					if (tradeRatio[kvp.Key] <= maxRatio)
					{
						return true;
					}
				}
			}
			return false;
		}

        private static bool HasLowIncome(CyrevioPlayerDataCache aiData, ResourceVector res)
        {
            return true;
        }



        private static bool CanWin(CyrevioPlayerDataCache aiData, int opponentId)
        {
            return EndGame.OpponentIsCloseToWinning(aiData, opponentId);
        }


	}
}
