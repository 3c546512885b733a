/*
 * Gives the AI its placement candidates and scores for the Toll Bridge card. Candidates are the
 * expansion settlement positions for the AI player, copied into a new list. The decision value
 * depends on how far the player is from the victory point target. The trade competition class
 * comes from the shared trade check.
 */
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using System.Collections.Generic;

namespace Rivals.AI
{
	public class TollBridgeAICard : RivalsAICardBase
	{
		public TollBridgeAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc)
			: base (uid, cardData, loc)
		{
		}

		public override List<CardGridPosition> GetOrderedCandidates (RivalsGameState rivalsGameState)
		{
			List<CardGridPosition> candidates = new List<CardGridPosition> ();
			// The candidates come from the expansion-settlement generator, not from a rule for
			// this card's own definition.
			List<CardGridPosition> generatedPositions = RivalsCandidateRule.CreateExpansionSettlementCandidates (rivalsGameState, RivalsAiUtils.GetAiPlayerIndex ());
			foreach (CardGridPosition candidate in generatedPositions)
			{
				candidates.Add (candidate);
			}

			return candidates;
		}

		protected override int GetSpecial (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
			RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			int ownVictoryPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.VictoryPoint);

			// A gap of more than 2 victory points keeps the current strategy class; 2 or less
			// switches to StrategyClass3, e.g. required 10 and owned 8 gives StrategyClass3.
			if (gameState.RivalsGameState.MatchState.RequiredVictoryPoints - ownVictoryPoints > 2)
        		return Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.GetStrategyValue(cardType, strategyClass);
			else
        		return Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass3);
		}

		protected override RivalsAIStrategyClass GetCompetitionTradeClass (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
			// Passes StrategyClass1 and StrategyClass4 to the shared trade check; the argument 2
			// is passed as it stands.
			return RivalsInformationBridge.CheckTradeCompetition (gameState, cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass1, RivalsAIStrategyClass.StrategyClass4, playerIndex);
		}
	}
}
