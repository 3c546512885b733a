/*
 * Checks the irrigation/mining bonus resource card. The card can be played only when
 * CakDistributeResourcesRule finds at least one bonus entry of the given resource for the player.
 * Validation also requires the active player and a non-empty distribution.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
namespace Cyrevio.GameLogic.Rules
{
	public static class CakProgressCardIrrigationMiningRule
	{
		public static bool IsValideBonusResourceDistibution(CyrevioGameState gameState, CommonGameActionState actionState)
		{
			//check correct player
			if (actionState.PlayerId.Value != gameState.Match.GetActivePlayerId(gameState))
			{
				return false;
			}

			// A distribution with no entries is rejected.
			if (actionState.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile.Count <= 0)
			{
				return false;
			}

			return true;
		}

		internal static bool IsCardPlayable(CommonGameState gameState, int playerId, BaseResourceType resource)
		{
			// Builds the same state that would be applied and only checks whether it has entries.
			ResourceDistribution_GameActionState res = CreateResourceState(gameState, playerId, resource);

			return res.ResourcesPerPlayerPerTile.Count > 0;
		}

		internal static ResourceDistribution_GameActionState CreateResourceState(CommonGameState gameState, int playerId, BaseResourceType resource)
		{
			var resState = ResourceDistribution_GameActionState.CreateEmpty();
			resState.ResourcesPerPlayerPerTile = CakDistributeResourcesRule.GetBonusResourcesForPlayerForType(gameState.CyrevioGameState, playerId, resource);

			return resState;
		}
	}
}
