/*
 * Gives the AI its placement candidates and its decision number for the Settlement card.
 */
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.AI
{
	public class SettlementAICard : RivalsAICardBase
	{
		public SettlementAICard (int uid, RivalsCardData cardData, RivalsAICardLocation loc)
			: base (uid, cardData, loc)
		{
		}

		/// <summary>
		/// Candidates come from the rule for the Settlement definition looked up by id, not from
		/// this card's own data, and are copied into a new list in the rule's order.
		/// </summary>
		public override List<CardGridPosition> GetOrderedCandidates (RivalsGameState rivalsGameState)
		{
			List<CardGridPosition> candidates = new List<CardGridPosition> ();
			int currentPlayerIndex = RivalsAiUtils.GetAiPlayerIndex ();
			RivalsGameCardDefinition overrideDefinition = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById (RivalsCardIds.Settlement);
			List<CardGridPosition> settlementCandidates = RivalsCandidateRule.GetCandidates (overrideDefinition, rivalsGameState, currentPlayerIndex);
			foreach (CardGridPosition settlementCandidate in settlementCandidates) {
				candidates.Add (settlementCandidate);
			}
			return candidates;
		}

		/// <summary>
		/// The whole score comes from RivalsAiUtils, and useSpecialHandling is ignored.
		/// </summary>
		protected override int GetSpecial (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
			return RivalsAiUtils.GetDecissionNumberForSettlement (gameState.RivalsGameState, this,playerIndex);
		}
	}
}
