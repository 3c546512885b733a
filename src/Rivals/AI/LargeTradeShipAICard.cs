/*
 * Handles the AI's large trade ship, whose placement, score and trades all depend on the regions
 * next to its position. GetOrderedCandidates and GetSpecial both test neighbouring regions for a
 * dice resource amount above 1. GetAvailableTrades rebuilds the tradeResources field on each call,
 * with one 2-for-1 offer per qualifying neighbour. GetTradeData maps the paid side of a ratio onto
 * neighbouring regions, then picks regions to receive the gained resources. GetFilledAction points
 * the skill action at the board card at this ship's own position.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using Rivals.Unity.AI;
namespace Rivals.AI
{
	public class LargeTradeShipAICard : RivalsAICardBase
	{
		public LargeTradeShipAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
		{
			this.tradePriority = RivalsTradePriority.TradeShip;
		}
		public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
		{
			// Candidates with two rich neighbours go to the front, candidates with one go after
			// them, and the rest go at the end. Here num counts the two-neighbour entries.
			List<CardGridPosition> list = new List<CardGridPosition>();
			int aiPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
			RivalsPrincipalityState rivalsPrincipalityState = rivalsGameState.BoardState.Principalities[aiPlayerIndex];
			List<CardGridPosition> list2 = RivalsCandidateRule.CreateExpansionSettlementCandidates(rivalsGameState, aiPlayerIndex);
			int num = 0;
			foreach (CardGridPosition candidate in list2)
			{
				List<RivalsCardData> regionsNeighbors = RivalsAiUtils.GetRegionsNeighbors(rivalsGameState, candidate);
				int num2 = 0;
				foreach (RivalsCardData rivalsCardData in regionsNeighbors)
				{
					RivalsGameCardState cardState = rivalsCardData.GetCardState(rivalsPrincipalityState);
					// A region counts as rich when its dice resource amount is above 1.
					if (cardState.GetDiceResourceAmount() > 1)
					{
						num2++;
					}
				}
				// Only exactly 2 or exactly 1 is tested, so a candidate with three or more rich
				// neighbours is appended with the zero group.
				if (num2 == 2)
				{
					// Inserting at 0 and at num reverses the order within the first two groups.
					// For example, A(1), B(2), C(0), D(2) becomes [D, B, A, C].
					list.Insert(0, candidate);
					num++;
				}
				else if (num2 == 1)
				{
					list.Insert(num, candidate);
				}
				else
				{
					list.Add(candidate);
				}
			}
			return list;
		}
		protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			// Unlike the ordering method, this uses playerIndex and reads neighbours through
			// RivalsInformationBridge.
			List<CardGridPosition> list = RivalsCandidateRule.CreateExpansionSettlementCandidates(gameState.RivalsGameState, playerIndex);
			RivalsPrincipalityState rivalsPrincipalityState = gameState.RivalsGameState.BoardState.Principalities[playerIndex];
			using (List<CardGridPosition>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					CardGridPosition current = enumerator.Current;
					foreach (RivalsCardData rivalsCardData in RivalsInformationBridge.GetRegionsNeighbors(gameState.RivalsGameState, current, playerIndex))
					{
						RivalsGameCardState cardState = rivalsCardData.GetCardState(rivalsPrincipalityState);
						if (cardState.GetDiceResourceAmount() > 1)
						{
							// The first rich neighbour of any candidate is enough to return the
							// card's own class.
							return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, this.strategyClass);
						}
					}
				}
			}
			// With no rich neighbour anywhere, the score drops to StrategyClass3.
			return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass3);
		}
		protected override RivalsAIStrategyClass GetCompetitionTradeClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			return RivalsInformationBridge.CheckTradeCompetition(gameState, this.cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass1, RivalsAIStrategyClass.StrategyClass4, playerIndex);
		}
		public override List<RivalsResourceModel> GetAvailableTrades(RivalsResourceModel availableResources, CommonGameState gameState)
		{
			// The field is replaced on each call, so it holds only the offers from the latest
			// call.
			this.tradeResources = new List<RivalsResourceModel>();
			RivalsPrincipalityState rivalsPrincipalityState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
			List<RivalsCardData> regionsNeighbors = RivalsAiUtils.GetRegionsNeighbors(gameState.RivalsGameState, this.cardData.GridPosition);
			foreach (RivalsCardData rivalsCardData in regionsNeighbors)
			{
				RivalsGameCardState cardState = rivalsCardData.GetCardState(rivalsPrincipalityState);
				int connectedResourceAmount = 0;
				// TryGetValue leaves the amount at 0 when the resource is absent, which fails the
				// check below.
				availableResources.GetResources().TryGetValue(rivalsCardData.GetResourceType(), out connectedResourceAmount);
				// A neighbour qualifies with a rotation state of at least 2 and at least 2 of its
				// resource on hand. For example, a rotation state of 2 with 3 lumber on hand adds
				// a -2 lumber, +1 generic offer. Two neighbours with the same resource add two
				// equal offers.
				if ((int)cardState.RotationState > 1 && connectedResourceAmount >= 2)
				{
					this.tradeResources.Add(new RivalsResourceModel(new Dictionary<RivalsCardAttribute, int>
					{
						{
							rivalsCardData.GetResourceType(),
							-2
						},
						{
							RivalsCardAttribute.GenericResource,
							1
						}
					}));
				}
			}
			return this.tradeResources;
		}
		public override RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResources, RivalsResourceModel ratio)
		{
			RivalsAITradeData rivalsAITradeData = new RivalsAITradeData();
			RivalsPrincipalityState rivalsPrincipalityState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
			// ApplyPayAny is applied to ratio with currentResources before the paid entries are
			// read.
			ratio.ApplyPayAny(currentResources);
			foreach (KeyValuePair<RivalsCardAttribute, int> keyValuePair in ratio.GetResources())
			{
				if (keyValuePair.Value < 0)
				{
					List<RivalsCardData> regionsNeighbors = RivalsAiUtils.GetRegionsNeighbors(gameState.RivalsGameState, this.cardData.GridPosition);
					// Takes the first neighbouring region that produces the paid resource.
					RivalsCardData rivalsCardData = regionsNeighbors.Find((RivalsCardData r) => r.GetResourceType() == keyValuePair.Key);
					RivalsGameCardState cardState = rivalsCardData.GetCardState(rivalsPrincipalityState);
					// The region's rotation state must cover the amount paid. For example, paying
					// 2 from a region at rotation 1 abandons the whole trade by returning null.
					if ((int)cardState.RotationState < Math.Abs(keyValuePair.Value))
					{
						return null;
					}
					rivalsAITradeData.payResources.Add(rivalsCardData.GridPosition, Math.Abs(keyValuePair.Value));
				}
			}
			int num = 0;
			foreach (KeyValuePair<RivalsCardAttribute, int> keyValuePair2 in currentResources.GetResources())
			{
				if (keyValuePair2.Value < 0)
				{
					// Each negative entry in currentResources adds one region per unit. The num
					// counter runs across all entries and returns once it reaches GetGainAny. For
					// example, Grain -2 and Ore -1 with a gain of 1 add only one grain region. num
					// rises even when no region is found.
					for (int i = keyValuePair2.Value; i < 0; i++)
					{
						if (!RivalsAIResourceUtils.FindAndAddRegion(gameState, ref rivalsAITradeData, keyValuePair2.Key))
						{
							UnityEngine.Debug.LogError("Something went wrong. No region was found to add");
						}
						num++;
						if (num >= ratio.GetGainAny())
						{
							return rivalsAITradeData;
						}
					}
				}
			}
			return rivalsAITradeData;
		}
		public override bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			return this.GetFilledAction(gameState, actionList) != null;
		}
		public override CommonGameActionState GetFilledAction(CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			RivalsPrincipalityState principalityState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
			// Only the large-trade-ship skill action qualifies, and it is filled in place in the
			// caller's list.
			CommonGameActionState commonGameActionState = actionList.Find((CommonGameActionState a) => a.CommonActionId.RivalsActionId.Equals(RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter));
			if (commonGameActionState != null)
			{
				// The chosen card is whatever sits at this ship's grid position in the AI player's
				// principality.
				commonGameActionState.RivalsGameActionState.ChosenBoardCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, this.cardData.GridPosition);
			}
			return commonGameActionState;
		}
	}
}
