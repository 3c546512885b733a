/*
 * Decides whether the AI plays the Master Merchant card, whom it targets and what it takes. The
 * constructor sets a priority depending on whether the AI is already leading or holds too many
 * cards. It then picks a victim among leading opponents with at least two resources. Easy AI picks
 * by sympathy alone. Other levels first look for an opponent offering two wanted resources, then
 * fall back to opponents one victory point from winning. SetupAction copies victimId and
 * resourcesToSteal into the action.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Controllers.AI
{
	class MasterMerchantCard : ProgressCard
	{
		private int victimId = -1;
		private ResourceVector resourcesToSteal = ResourceVector.Zero;

		public MasterMerchantCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			List<int> LeadingOpponents = EndGame.GetLeadingPlayers(aiData, aiData.PlayerIds);
			// Priority is 29 when the AI is not among the leaders, -5 when it leads but has too
			// many cards, and -1 otherwise.
			if (!LeadingOpponents.Contains(aiData.PlayerId))
			{
				DecisionNr = 29;
			}
			else if (CakDiscardProgressCardRule.PlayerHasTooManyCards(aiData.GameState, aiData.PlayerId))
			{
				DecisionNr = -5;
			}
			else
			{
				DecisionNr = -1;
			}
			SequenceNr = 420;
			Type = ProgressCardType.MasterMerchant;
			// The list is replaced here, so victims come from leading opponents with at least two
			// resources, not from the list used for the priority.
			LeadingOpponents = ResourceEngine.GetLeadingOpponentsWithAtLeastXResources(aiData, 2);

			if (aiData.Difficulty == AIDifficulty.Easy)
			{
				victimId = Sympathy.GetLessSympathicOpponent(aiData, LeadingOpponents);
				if (victimId >= 0)
				{
					resourcesToSteal = ResourceEngine.FindResourcesToSteal(aiData, victimId, 2);
				}
				ShouldPlay = LeadingOpponents.Count > 0 && victimId >= 0;
			}
			else
			{
				victimId = FindPlayerWithWantedResources(aiData, LeadingOpponents);
				if (victimId < 0)
				{
					LeadingOpponents = EndGame.GetOpponentsWhichNeedVPToWin(aiData,1);
					if (LeadingOpponents.Count > 0)
					{
						victimId = Sympathy.GetLessSympathicOpponent(aiData, LeadingOpponents);
						if (victimId >= 0)
						{
							resourcesToSteal = ResourceEngine.FindResourcesToSteal(aiData, victimId, 2);
						}
					}
				}
				// If no victim is found, victimId stays -1 and the card is not played, even if
				// resourcesToSteal still holds the last candidate's picks.
				ShouldPlay = victimId >= 0;
			}
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			action.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer = victimId;
			action.CyrevioGameActionState.AsMasterMerchant.ChosenResources = resourcesToSteal.ToBundle();
		}

		/// <summary>
		/// Writes resourcesToSteal for each candidate it checks, so a returned opponent leaves its
		/// own picks in the field. An entry counts when its trading-table value is negative and its
		/// amount is positive. The count must reach 2, so two units of a single type count once and
		/// are rejected.
		/// </summary>
		private int FindPlayerWithWantedResources(CyrevioPlayerDataCache aiData, List<int> leadingOpponents)
		{
			foreach (int opponentId in leadingOpponents)
			{
				resourcesToSteal = ResourceEngine.FindResourcesToSteal(aiData, opponentId, 2);
				int StealableResources = 0;
				foreach (KeyValuePair<ResourceIndex, double> keyValues in resourcesToSteal)
				{
					if (aiData.TradingTableData.tradingTable[keyValues.Key] < 0 && resourcesToSteal[keyValues.Key] > 0)
					{
						StealableResources++;
					}
				}
				if (StealableResources == 2)
				{
					return opponentId;
				}
			}

			return -1;
		}
	}
}
