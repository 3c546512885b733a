/*
 * Rates the Harald hero card for the AI. Its special score and its skill class depend on whether
 * an EOG_GoldCache play looks worthwhile while no strength hero is available. GetSpecial checks
 * the AI manager's EOG_GoldCache AI cards, while GetCompetitionSkillClass checks the player's
 * hand. The strength-competition check always runs for the AI player index rather than the
 * playerIndex passed in.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using Rivals.Unity.AI;
namespace Rivals.AI
{
	public class HaraldAICard : RivalsAICardBase
	{
		public HaraldAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
		{
		}
		public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
		{
			int aiPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
			List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Harald), rivalsGameState, aiPlayerIndex);
			return candidates;
		}
		protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			// A null list skips straight to the default class below.
			List<RivalsAICardBase> list = MonoBehaviourSingleton<RivalsAIManager>.Instance.FindCardToPlay(RivalsCardIds.EOG_GoldCache, playerIndex);
			if (list != null)
			{
				using (List<RivalsAICardBase>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						RivalsAICardBase rivalsAICardBase = enumerator.Current;
						// All three conditions must hold, and the first card that meets them
						// decides the result. A decision value of exactly 100 is not enough; it
						// takes 101.
						if (rivalsAICardBase.GetDecisionValue(gameState, playerIndex, false) > 100 && rivalsAICardBase.IsLocationKnown() && !RivalsInformationBridge.IsStrengthHeroAvailable(gameState.RivalsGameState, playerIndex))
						{
							// Switches to the second strategy class configured for this card id.
							RivalsAIStrategyClass secoundStrategyClass = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetSecoundStrategyClass(this.GetCardId());
							return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, secoundStrategyClass);
						}
					}
				}
			}
			return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, this.strategyClass);
		}
		protected override RivalsAIStrategyClass GetCompetitionStrengthClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			// Unlike Inga, this passes the AI player index, not playerIndex.
			return RivalsInformationBridge.CheckHeroStengthCompetition(gameState, this, useSpecialHandling, 1, RivalsAIStrategyClass.StrategyClass1, RivalsAiUtils.GetAiPlayerIndex());
		}
		protected override RivalsAIStrategyClass GetCompetitionSkillClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			// The competition result is computed first and only returned when no qualifying
			// EOG_GoldCache is found in the hand below.
			RivalsAIStrategyClass result = RivalsInformationBridge.CheckHeroSkillCompetition(gameState, useSpecialHandling, 1, RivalsAIStrategyClass.StrategyClass3, RivalsAiUtils.GetAiPlayerIndex());
			foreach (RivalsGameCardState rivalsGameCardState in gameState.RivalsGameState.PlayerState[playerIndex].HandCards)
			{
				// The strength-hero check does not depend on the card in the loop, so only the
				// first EOG_GoldCache in the hand matters.
				if (rivalsGameCardState.CardData.GetCardDefinition().Id == RivalsCardIds.EOG_GoldCache && !RivalsInformationBridge.IsStrengthHeroAvailable(gameState.RivalsGameState, playerIndex))
				{
					return this.strategyClass;
				}
			}
			return result;
		}
	}
}
