/*
 * Handles activating a player's knights. GetValidKnightList collects the positions of the player's
 * inactive units, and CreateKnightState puts them into an action state. IsValid then requires the
 * active player, the build resources for CaK_ActivateKnight and at least one candidate. Apply
 * marks the unit at the chosen position active and removes the given cost.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakKnightActivateRule
	{
		public static bool IsValid(int  playerId, CyrevioGameState gameState, CyrevioGameActionState cyrevioGameActionState) {
			
			if(gameState.Match.GetActivePlayerId(gameState) != playerId) return false;
			if(!InventoryOperations.HasBuildResources(CyrevioBuildCostType.CaK_ActivateKnight, playerId, gameState)) return false;
			// Candidates come from the action state, normally filled by CreateKnightState, so an
			// empty list rejects the action.
			if (cyrevioGameActionState.AsUsingKnight.PossibleKnights.Count <= 0) return false;
			return true;
		}
		
		public static Using_Knight_GameActionState CreateKnightState(CommonGameState gameState, int playerId)
        {
            Using_Knight_GameActionState modifyKnightState = Using_Knight_GameActionState.CreateEmpty();
			modifyKnightState.PossibleKnights = GetValidKnightList(gameState.CyrevioGameState, playerId);
            return modifyKnightState;
        }

		public static void Apply(int playerId, HexGridPosition knightPos, CyrevioGameState gameState, CardBundleModel cost)
		{
			BoardOperations.SetActivaStateOfUnitAtPosition(gameState, knightPos, true);
			// The cost removed is the bundle passed in, not one looked up by build cost type.
			InventoryOperations.RemoveResourcesForBuild(cost, playerId, gameState);
		}

		public static List<HexGridPosition> GetValidKnightList(CyrevioGameState gameState, int playerId) {
			List<HexGridPosition> outPositions = new List<HexGridPosition>();
			List<PositionedGamePiece> units = BoardQuery.GetAllUnitsByPlayer(gameState, playerId);
			foreach (PositionedGamePiece unit in units) {
				// An unset IsActive counts as inactive, so that unit is a candidate.
				if (!unit.Piece.IsActive.GetValueOrDefault(false)) {
					outPositions.Add(unit.Position);
				}
			}
			return outPositions;
		}

	}
}
