/*
 * Gives the AI its placement candidates, base value and competition classes for the Siglind hero
 * card. Candidates come straight from the candidate rule for the Siglind definition. The base
 * value depends only on the card's current strategy class. The strength class comes from the
 * shared hero-strength check. The skill class comes from the hero-skill check, unless the AI holds
 * a Gold Cache and no strength hero is available.
 */
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using System.Collections.Generic;

namespace Rivals.AI
{
	public class SiglindAICard : RivalsAICardBase
	{
		public SiglindAICard (int uid, RivalsCardData cardData, RivalsAICardLocation loc)
			: base (uid, cardData, loc)
		{
		}

		/// <summary>
		/// Returns the rule's list itself, in the rule's order, without copying it.
		/// </summary>
		public override List<CardGridPosition> GetOrderedCandidates (RivalsGameState rivalsGameState)
		{
			int currentPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
			List<CardGridPosition> siglingCandidates = RivalsCandidateRule.GetCandidates (CardDefinitionsResourceComponent.Instance.GetCardDefinitionById (RivalsCardIds.Siglind), rivalsGameState, currentPlayerIndex);
			return siglingCandidates;
		}

		/// <summary>
		/// Ignores gameState and playerIndex; the value depends only on cardType and the current
		/// strategyClass.
		/// </summary>
		protected override int GetSpecial (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
            return Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.GetStrategyValue (cardType, strategyClass);
		}

		protected override RivalsAIStrategyClass GetCompetitionStrengthClass (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
            return RivalsInformationBridge.CheckHeroStengthCompetition (gameState, this, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass2, playerIndex);
		}

		protected override RivalsAIStrategyClass GetCompetitionSkillClass (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
            // Starts from the shared skill-competition result, which the loop below may replace.
            RivalsAIStrategyClass competitionClass = RivalsInformationBridge.CheckHeroSkillCompetition (gameState, useSpecialHandling, 0, RivalsAIStrategyClass.StrategyClass1, playerIndex);
            RivalsAICardBase card;
            List<RivalsAICardBase> handCards = Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.GetList (RivalsAICardLocation.HandcardsAI);
            // The loop does not break, but every matching Gold Cache sets the same value, so
            // duplicates in the hand change nothing.
            for (int j = 0; j < handCards.Count; j++) {
                 card = handCards [j];
                if (card.GetCardId () == RivalsCardIds.EOG_GoldCache ) {
                    // Only when the AI holds a Gold Cache and no strength hero is available does
                    // the card keep its own strategy class instead of the skill-competition
                    // result.
                    if (!RivalsAiUtils.IsStrengthHeroAvailable (gameState.RivalsGameState)) {
                        competitionClass = this.strategyClass;
                    }
                }
            }

            return competitionClass;
		}
	}
}
