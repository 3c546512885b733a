/*
 * Tracks metropolis ownership in MetropolsOwner, which maps an improvement category to its owning
 * player id. InitializeMetropols must run first, since every other method except
 * HasPlayerMetropolOfType uses the dictionary without a null check. NeedToBuildMetropolis decides
 * whether a player earns a category's metropolis. IsValidBuild and Apply turn one of the player's
 * cities into a metropol for IntermediateState.BuildMetropolType and then clear that type.
 * IsValidLose and ApplyLose turn the owner's metropol back into a city and drop the ownership.
 */
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakBuildMetropolRule
	{
		public static void InitializeMetropols(CommonGameState gameState)
		{
			gameState.CyrevioGameState.MetropolsOwner = new Dictionary<CityImprovementType, int>();
		}

		/// <summary>
		/// The threshold is tested on the player's stored level, but the takeover is tested on
		/// improvementLevel. An unowned category at the threshold returns true. An owner at level 4
		/// loses to improvementLevel 5 but not to 4. A category the player already owns returns
		/// false.
		/// </summary>
		public static bool NeedToBuildMetropolis(CyrevioGameState gameState, int playerId, CityImprovementType type, int improvementLevel)
		{
			CyrevioPlayerState player = gameState.Player[playerId];
			if (player.Inventory.CityImprovements[type] >= CakCityImprovementRule.METROPOL_IMPROVEMENT_LEVEL)
			{
				if (!gameState.MetropolsOwner.ContainsKey(type))
				{
					return true;
				}
				else if (gameState.MetropolsOwner[type] != playerId)
				{
					CyrevioPlayerState owner = gameState.Player[gameState.MetropolsOwner[type]];
					int ownerImprovementLevel = owner.Inventory.CityImprovements[type];
					if (improvementLevel > ownerImprovementLevel)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Uses the player's current stored level for both comparisons.
		/// </summary>
		public static bool NeedToBuildMetropol(CyrevioGameState gameState, int playerId, CityImprovementType type)
		{
			CyrevioPlayerState player = gameState.Player[playerId];
			return NeedToBuildMetropolis(gameState, playerId, type, player.Inventory.CityImprovements[type]);
		}

		public static bool HasPlayerMetropolOfType(CyrevioGameState gameState, int playerId, CityImprovementType type)
		{
			if (gameState.MetropolsOwner != null && gameState.MetropolsOwner.ContainsKey(type) && gameState.MetropolsOwner[type] == playerId)
				return true;

			return false;
		}

		public static CandidateSelection_GameActionState CreateCandidates(CommonGameState gameState, int playerId)
		{
			CandidateSelection_GameActionState candidates = CandidateSelection_GameActionState.CreateEmpty();

			List<PositionedGamePiece> cities = BoardQuery.GetAllCitiesByPlayer(gameState.CyrevioGameState, playerId);
			candidates.ValidPositions = CommonOperations.GetPositionsFromGamePieces(cities);

			return candidates;
		}

		/// <summary>
		/// Offers the positions of the player's metropols, for choosing which one to give up.
		/// </summary>
		public static CandidateSelection_GameActionState CreateLoseCandidates(CommonGameState gameState, int playerId)
		{
			CandidateSelection_GameActionState candidates = CandidateSelection_GameActionState.CreateEmpty();

			List<PositionedGamePiece> cities = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState.CyrevioGameState, playerId, GamePieceType.Metropol);
			candidates.ValidPositions = CommonOperations.GetPositionsFromGamePieces(cities);

			return candidates;
		}

		public static bool IsValidBuild(int playerId, CyrevioGameState gameState, CyrevioGameActionState actionState)
		{
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
				return false;

			// A category that already has an owner cannot be built; its ownership must first be
			// removed through ApplyLose.
			if (gameState.MetropolsOwner.ContainsKey(gameState.IntermediateState.BuildMetropolType.Value))
				return false;

			if (!NeedToBuildMetropol(gameState, playerId, gameState.IntermediateState.BuildMetropolType.Value))
				return false;

			return true;
		}

		public static bool IsValidLose(int playerId, CyrevioGameState gameState, CyrevioGameActionState actionState)
		{
			CityImprovementType type = gameState.IntermediateState.BuildMetropolType.Value;
			if (gameState.MetropolsOwner.ContainsKey(type) && gameState.MetropolsOwner[type] == playerId)
				return true;
			return false;
		}

		public static void Apply(int playerId, CyrevioGameState gameState, HexGridPosition metropolPosition)
		{
			// Dictionary.Add throws on an existing key, which IsValidBuild rules out beforehand.
			// The type is cleared once the metropol stands.
			gameState.MetropolsOwner.Add(gameState.IntermediateState.BuildMetropolType.Value, playerId);
			CommonOperations.RemoveFromBoard(GamePieceType.City, metropolPosition, playerId, gameState);
			CommonOperations.PlaceOnBoard(GamePieceType.Metropol, metropolPosition, playerId, gameState);
			gameState.IntermediateState.BuildMetropolType = null;
		}

		public static void ApplyLose(int playerId, CyrevioGameState gameState, HexGridPosition metropolPosition)
		{
			// Unlike Apply, this leaves BuildMetropolType set, so a following build of the same
			// category can still read it.
			gameState.MetropolsOwner.Remove(gameState.IntermediateState.BuildMetropolType.Value);
			CommonOperations.RemoveFromBoard(GamePieceType.Metropol, metropolPosition, playerId, gameState);
			CommonOperations.PlaceOnBoard(GamePieceType.City, metropolPosition, playerId, gameState);
		}
	}
}
