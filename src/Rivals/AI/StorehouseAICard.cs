/*
 * Picks and scores spots for the Storehouse card. The preferred region types depend on whether the
 * AI manager reports expansive behaviour. Candidates from the region search are filtered so that
 * only spots where every neighbouring region counts towards the robber remain. The decision value
 * switches to StrategyClass3 once the player is close to the victory point target.
 */
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using System.Collections.Generic;

namespace Rivals.AI
{
	public class StorehouseAICard : RivalsAICardBase
	{
		public StorehouseAICard (int uid, RivalsCardData cardData, RivalsAICardLocation loc)
			: base (uid, cardData, loc)
		{
		}

		public override List<CardGridPosition> GetOrderedCandidates (RivalsGameState rivalsGameState)
		{
			RivalsCardAttribute[] attributes = null;
            // Expansive behaviour favours Brick and Lumber regions; otherwise the search favours
            // Grain and Ore.
            if (Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.IsExpansiveBehavior())
			{
				attributes = new RivalsCardAttribute[]{ RivalsCardAttribute.Brick, RivalsCardAttribute.Lumber };
			}
			else
			{
				attributes = new RivalsCardAttribute[]{ RivalsCardAttribute.Grain, RivalsCardAttribute.Ore };
			}

			int currentPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
			List<CardGridPosition> candidates = RivalsInformationBridge.GetBestPositionBetweenRegions (rivalsGameState, attributes, currentPlayerIndex, true, RivalsCardAttribute.Gold);

			RivalsPrincipalityState principalityState = rivalsGameState.GetPrincipalityStateForPlayer (currentPlayerIndex);
			// Runs backwards so that RemoveAt does not shift entries that have not been checked
			// yet.
			for (int i = candidates.Count - 1; i >= 0; i--)
			{
				CardGridPosition candidate = candidates[i];
				List<RivalsCardData> regionsNeighbors = RivalsInformationBridge.GetRegionsNeighbors (rivalsGameState, candidate, currentPlayerIndex);
				bool canBeRobbed = false;
				foreach (RivalsCardData neighbor in regionsNeighbors)
				{
					RivalsGameCardState neighborState = neighbor.GetCardState (principalityState);
					// One neighbour whose state does not count towards the robber is enough to
					// drop the candidate; a candidate with no region neighbours is kept.
					if(!neighborState.ShouldCountTowardsRobber())
					{
						canBeRobbed = true;
						break;
					}
				}

				if (canBeRobbed)
				{
					candidates.RemoveAt (i);
				}
			}

			return candidates;
		}

		protected override int GetSpecial (Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
			RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			int ownVictoryPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.VictoryPoint);

			// Example: with 10 required and 7 owned the gap is 3, so the current class is used;
			// with 8 owned the gap is 2 and StrategyClass3 is used.
			if (gameState.RivalsGameState.MatchState.RequiredVictoryPoints - ownVictoryPoints > 2)
				return Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.GetStrategyValue(cardType, strategyClass);
			else
				return Common.Unity.Utilities.MonoBehaviourSingleton<Unity.AI.RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass3);
		}
	}
}
