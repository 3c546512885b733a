/*
 * Resolves a barbarian attack. Players' strength is the sum of their knight values; normally only
 * active knights count. Barbarian strength is one point per building that is not a settlement, and
 * the barbarians lose when total knight strength is at least that. GetAffectedPlayers picks the
 * strongest players after a win and the weakest city owners after a loss, listed in turn order
 * from the active player. Apply moves the barbarian indicator and, on arrival, stores the outcome
 * in IntermediateState.BarbarArrivedResult, which the lose-city and progress-card rules read. It
 * then deactivates every active knight.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakBarbarianRule
	{
		/// <summary>
		/// The enum values are used directly as strength points.
		/// </summary>
		public enum KnightStrength
		{
			Weak = 1,
			Strong = 2,
			Mighty = 3,
		}

		/// <summary>
		/// StepsUntilBarbariansArrived subtracts the indicator's current step from this, e.g. step
		/// 5 leaves 2 steps.
		/// </summary>
		public const int MAX_BARBARIAN_STEPS = 7;

		/// <summary>
		/// A knight whose IsActive is null or false adds nothing unless isHypotheticalStrength is
		/// set; a unit that is not one of the three knight types adds 0 in either case.
		/// </summary>
		public static int GetKnightStrengthByPlayer(CyrevioGameState gameState, int playerId, bool isHypotheticalStrength = false)
		{
			List<PositionedGamePiece> knights = BoardQuery.GetAllUnitsByPlayer(gameState, playerId);
			int knightSum = 0;
			foreach (PositionedGamePiece element in knights)
			{
				if (isHypotheticalStrength || (element.Piece.IsActive ?? false))
				{
					knightSum += GetKnightStrengthValue(element.Piece.Type);
				}
			}

			return knightSum;
		}

		/// <summary>
		/// Counts every unit, active or not, and returns the Lowest value that ChooseLowest ends up
		/// holding.
		/// </summary>
		public static int GetWeakestKnightValueOfPlayer(CyrevioGameState gameState, int playerId)
		{
			List<PositionedGamePiece> knights = BoardQuery.GetAllUnitsByPlayer(gameState, playerId);

			ChooseLowest<int> lowestKnight = new ChooseLowest<int>(0);
			foreach (PositionedGamePiece element in knights)
			{
				int knightValue = GetKnightStrengthValue(element.Piece.Type);
				lowestKnight.Add(knightValue, knightValue, double.MaxValue, double.MaxValue);
			}

			return lowestKnight.Lowest;
		}

		/// <summary>
		/// Treats player ids as 0 to Player.Count - 1 and counts only active knights.
		/// </summary>
		public static int GetTotalKnightStrength(CyrevioGameState gameState)
		{
			int knightSum = 0;

			for (int i = 0; i < gameState.Player.Count; i++)
			{
				knightSum += GetKnightStrengthByPlayer(gameState, i);
			}

			return knightSum;
		}

		public static int GetKnightStrengthValue(GamePieceType knight)
		{
			switch (knight)
			{
				case GamePieceType.Knight_Weak:
					return (int)KnightStrength.Weak;
				case GamePieceType.Knight_Strong:
					return (int)KnightStrength.Strong;
				case GamePieceType.Knight_Mighty:
					return (int)KnightStrength.Mighty;
				default:
					return 0;
			}
		}


		public static int StepsUntilBarbariansArrived(CyrevioGameState gameState)
		{
			PositionedGamePiece barbar = BoardQuery.GetBarbarIndicatorTile(gameState);
			return MAX_BARBARIAN_STEPS - barbar.Piece.AsBarbar.CurrentBarbarStep;
		}

		/// <summary>
		/// Each building other than a settlement adds one point, e.g. two cities and a metropol
		/// give 3.
		/// </summary>
		public static int GetTotalBarbarStrength(CyrevioGameState gameState)
		{
			int barbarSum = 0;
			List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildings(gameState);
			foreach (PositionedGamePiece building in buildings)
			{
				if (building.Piece.Type != GamePieceType.Settlement)
				{
					barbarSum++;
				}
			}
			return barbarSum;
		}

		/// <summary>
		/// Example: 3 barbarian points against 3 knight points is a defeat of the barbarians; 3
		/// against 2 is not. With both at 0, the barbarians are not defeated.
		/// </summary>
		public static bool GetBarbariansAreDefeated(CyrevioGameState gameState)
		{
			int barbarSum = GetTotalBarbarStrength(gameState);
			int knightSum = GetTotalKnightStrength(gameState);
			if (barbarSum == 0 && knightSum == 0)
			{
				return false;
			}
			return knightSum >= barbarSum;
		}

		public static List<int> GetAffectedPlayers(CyrevioGameState gameState, bool barbarResult)
		{
			if (barbarResult)
			{
				// After a barbarian defeat, the players with the highest active knight strength
				// are affected.
				return CreatePlayerList(gameState, -1, IsHigher);
			}
			List<int> playerWithCities = GetPlayerWithCities(gameState);
			// Otherwise only players owning a city can lose one, and among them those with the
			// lowest strength are affected.
			return CreatePlayerList(gameState, 99, IsLower, playerWithCities);
		}

		/// <summary>
		/// Keeps the best value found so far. A strictly better player restarts the list and a tie
		/// appends to it. Start value -1 lets the first player's strength (0 or more) win at once;
		/// 99 serves as a ceiling above any strength.
		/// </summary>
		private static List<int> CreatePlayerList(CyrevioGameState gameState, int startValue, Func<int, int, bool> check, List<int> playerList = null)
		{
			List<int> affectedPlayers = new List<int>();
			int valueToCheck = startValue;

			int activePlayerId = gameState.Match.GetActivePlayerId(gameState);
			for (int i = 0; i < gameState.Player.Count; i++)
			{
				// The scan starts at the active player and wraps: with 4 players and active player
				// 2 the order is 2, 3, 0, 1. The result keeps this order, which becomes the
				// sequence of choosing slots.
				int currentPlayerId = (i + activePlayerId) % gameState.Player.Count;

				if (playerList != null)
				{
					if (!playerList.Contains(currentPlayerId))
						continue;
				}

				int knightValue = GetKnightStrengthByPlayer(gameState, currentPlayerId);
				if (check(valueToCheck, knightValue))
				{
					affectedPlayers = new List<int>();
					affectedPlayers.Add(currentPlayerId);
					valueToCheck = knightValue;
				}
				else if (knightValue == valueToCheck)
				{
					affectedPlayers.Add(currentPlayerId);
				}
			}

			return affectedPlayers;
		}

		/// <summary>
		/// True when the new strength toCheck is below the best so far.
		/// </summary>
		private static bool IsLower(int current, int toCheck)
		{
			return current > toCheck;
		}

		/// <summary>
		/// True when the new strength toCheck is above the best so far.
		/// </summary>
		private static bool IsHigher(int current, int toCheck)
		{
			return current < toCheck;
		}

		/// <summary>
		/// Collects the ids of players that own at least one city.
		/// </summary>
		public static List<int> GetPlayerWithCities(CyrevioGameState gameState)
		{
			List<int> playerWithCities = new List<int>();

			for (int i = 0; i < gameState.Player.Count; i++)
			{
				List<PositionedGamePiece> cities = BoardQuery.GetAllCitiesByPlayer(gameState, i);
				if (cities.Count > 0)
				{
					playerWithCities.Add(i);
				}
			}

			return playerWithCities;
		}

		public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState)
		{
			PositionedGamePiece barbar = BoardQuery.GetBarbarIndicatorTile(gameState);
			// The indicator takes the step carried by the action; with no indicator tile on the
			// board the step is skipped.
			if (barbar != null)
				barbar.Piece.AsBarbar.CurrentBarbarStep = actionState.AsMoveBarbarians.Barbar.CurrentBarbarStep;

			if (actionState.AsMoveBarbarians.Incoming)
			{
				// A fresh result replaces the previous attack's, so nothing but what CreateEmpty
				// sets carries over into the new attack.
				gameState.IntermediateState.BarbarArrivedResult = BarbarArrivedResult.CreateEmpty();
				// BarbariansDefeated must be set on an arriving action; .Value throws on null.
				gameState.IntermediateState.BarbarArrivedResult.BarbariansAreDefeated = actionState.AsMoveBarbarians.BarbariansDefeated.Value;
				gameState.IntermediateState.BarbarArrivedResult.AffectedPlayers = actionState.AsMoveBarbarians.PlayersAffected;
				gameState.StaticState.BarbarianArrivedOnced = true;

				List<PositionedGamePiece> knights = BoardQuery.GetAllUnits(gameState);
				// Every active knight is deactivated and stamped with the current turn number.
				foreach (PositionedGamePiece element in knights)
				{
					if (element.Piece.IsActive ?? false)
					{
						element.Piece.IsActive = false;
						element.Piece.ActivateRoundNumber = gameState.Match.TurnNumber;
					}
				}
			}
		}
	}
}
