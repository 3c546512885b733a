/*
 * Builds a new weak knight. IsValid checks the active player's turn, candidate positions in the
 * first pass, a weak knight piece in the inventory and the knight build resources.
 * CreateCandidates takes its positions from BuildOperations.GetKnightPositions. Apply places the
 * weak knight, requests a longest-road check and charges the given cost.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakBuildKnightRule
	{
		public static bool IsValid(int playerId, CyrevioGameState gameState, CyrevioGameActionState cyrevioGameActionState, bool validationBeforeApply)
		{
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
				return false;

			// Candidate positions are required only in the first pass; the pre-apply pass skips
			// this check.
			if (!validationBeforeApply && cyrevioGameActionState.AsCandidates.ValidPositions.Count == 0)
				return false;

			if (!HasAvailableGamePieces(playerId, gameState))
				return false;

			if (!InventoryOperations.HasBuildResources(CyrevioBuildCostType.CaK_BuyKnight, playerId, gameState))
				return false;

			return true;
		}

		/// <summary>
		/// New knights are always weak, so only a weak knight piece in the inventory counts as
		/// available.
		/// </summary>
		public static bool HasAvailableGamePieces(int playerId, CyrevioGameState gameState)
		{
			return InventoryOperations.HasGamePieceOfType(GamePieceType.Knight_Weak, playerId, gameState);
		}

		public static CandidateSelection_GameActionState CreateCandidates(CommonGameState gameState, int playerId)
		{
			CandidateSelection_GameActionState candidates = CandidateSelection_GameActionState.CreateEmpty();
			candidates.ValidPositions = GetValidLocations(playerId, gameState.CyrevioGameState);
			return candidates;
		}

		public static List<HexGridPosition> GetValidLocations(int playerId, CyrevioGameState gameState)
		{
			return BuildOperations.GetKnightPositions(playerId, gameState);
		}

		/// <summary>
		/// Returns an action state that carries only the given knight type.
		/// </summary>
		public static Using_Knight_GameActionState CreateStrenghtSetup(CommonGameState gameState, GamePieceType knightType)
		{
			Using_Knight_GameActionState setup = Using_Knight_GameActionState.CreateEmpty();
			setup.KnightStrenght = knightType;
			return setup;
		}

		public static void Apply(int playerId, HexGridPosition knightPos, CyrevioGameState gameState, CardBundleModel cost)
		{
			// The knight is placed from the inventory and IsActive is left untouched here.
			// NeedToCheckLongestRoad is raised so that check runs after the placement.
			CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Knight_Weak, knightPos, playerId, gameState);
			gameState.IntermediateState.NeedToCheckLongestRoad = true;

			InventoryOperations.RemoveResourcesForBuild(cost, playerId, gameState);
		}
	}
}
