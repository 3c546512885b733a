/*
 * Carries out a progress card in which the active player picks an opponent and one of that
 * opponent's units, and the active player may then build a replacement unit. GetPossiblePlayers
 * and CreatePlayerState offer only opponents with at least one unit on the board, and
 * ApplySelectPlayer stores the choice in ProgressCardState. CreateSelectKnightState and
 * ApplySelectKnight then offer that player's units, return the chosen one to the inventory and,
 * when possible, record a replacement in IntermediateState.ToReplacedKnight. IsValidBuildKnight
 * and ApplyBuildKnight finish by placing the moved piece at the selected position.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakProgressCardDeserterRule
	{
		public static List<int> GetPossiblePlayers(CyrevioGameState gameState, List<int> opponents)
		{
			var players = new List<int>();
			// Opponents with no units are dropped, so every id returned can feed
			// CreateSelectKnightState without producing an empty candidate list.
			foreach (int elm in opponents)
			{
				var units = BoardQuery.GetAllUnitsByPlayer(gameState, elm);
				if (units.Count > 0)
				{
					players.Add(elm);
				}
			}

			return players;
		}

		public static SelectPlayer_GameActionState CreatePlayerState(Common.GameLogic.Model.CommonGameState gameState, int playerId)
		{
			var state = SelectPlayer_GameActionState.CreateEmpty();
			state.PlayersList = GetPossiblePlayers(gameState.CyrevioGameState, PlayerUtil.GetOpponents(gameState, playerId));
			return state;
		}

		/// <summary>
		/// Checks only that the caller is the active player.
		/// </summary>
		public static bool IsValid(CyrevioGameState gameState, int playerId)
		{
			//check correct player
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
			{
				return false;
			}

			return true;
		}
		public static void ApplySelectPlayer(CyrevioGameState gameState, int selectedPlayer)
		{
			gameState.IntermediateState.ProgressCardState.SelectedPlayer = selectedPlayer;
		}

		//================ get knights=====================
		public static List<HexGridPosition> GetKnightsFromPlayer(CyrevioGameState gameState, int playerId)
		{
			var knightPositions = new List<HexGridPosition>();
			// Every unit the player owns counts, whatever its type or level.
			List<PositionedGamePiece> units = BoardQuery.GetAllUnitsByPlayer(gameState, playerId);

			foreach (var elm in units)
			{
				knightPositions.Add(elm.Position);
			}

			return knightPositions;
		}
		public static CandidateSelection_GameActionState CreateSelectKnightState(Common.GameLogic.Model.CommonGameState gameState, int playerId)
		{
			//generate a new game action
			var entity = CandidateSelection_GameActionState.CreateEmpty();

			entity.ValidPositions = GetKnightsFromPlayer(gameState.CyrevioGameState, playerId);
			// Preselects the first unit, so this needs at least one unit; GetPossiblePlayers only
			// offers players that have one.
			entity.SelectedPosition = entity.ValidPositions[0];

			return entity;
		}
		public static void ApplySelectKnight(CyrevioGameState gameState, CyrevioGameActionState actionState, int playerId)
		{
			PositionedGamePiece knight = BoardQuery.GetUnitAtPosition(gameState, actionState.AsCandidates.SelectedPosition);
			int activePlayer = gameState.Match.GetActivePlayerId(gameState);
			// The replacement is only recorded when the active player has a unit of the same or a
			// lower level in the inventory and there is at least one free build position.
			var knightsPositions = BuildOperations.GetKnightPositions(activePlayer, gameState);

			if (CheckNextKnight(gameState, activePlayer, knight.Piece.Type).HasValue && knightsPositions.Count > 0)
			{
				// This runs before the unit goes back to the owner's inventory, so the removed
				// unit is never counted as its own replacement; GetValidKnight rewrites type and
				// owner on the result of Copy().
				gameState.IntermediateState.ToReplacedKnight = GetValidKnight(gameState, knight.Copy());
			}

			CommonOperations.PlaceInInventoryFromBoard(knight.Piece.Type, knight.Position, playerId, gameState);
			gameState.IntermediateState.NeedToCheckLongestRoad = true;
		}

		/***
		 * Return the first possible weaker knight in the inventory;
		 ***/
		private static PositionedGamePiece GetValidKnight(CyrevioGameState gameState, PositionedGamePiece knight)
		{
			int playerId = gameState.Match.GetActivePlayerId(gameState);
			var next = CheckNextKnight(gameState, playerId, knight.Piece.Type);

			if (!next.HasValue)
			{
				return null;
			}

			knight.Piece.Type = next.Value;
			knight.Piece.OwnedByPlayer = playerId;
			return knight;
		}


		/***
		 * Check if the lvl weaker knight is available in the inventory;
		 ***/
		private static System.Nullable<GamePieceType> CheckNextKnight(CyrevioGameState gameState, int playerId, GamePieceType type)
		{
			// Searches downward from the given level: with none of this type in the inventory it
			// recurses on GetPrevKnightType, and it returns null once Knight_Weak is also missing.
			// For example, with no piece at the removed level but one a level lower, it returns
			// that lower type.
			List<PositionedGamePiece> pieces = InventoryOperations.GetGamePiecesOfType(type, playerId, gameState);

			if (pieces.Count == 0)
			{
				if (type == GamePieceType.Knight_Weak)
				{
					return null;
				}

				GamePieceType next = CakKnightUpgradeRule.GetPrevKnightType(type);
				return CheckNextKnight(gameState, playerId, next);
			}

			return type;
		}
		//===================build knight===============
		public static bool IsValidBuildKnight(CyrevioGameState gameState, CyrevioGameActionState actionState, int playerId, bool validationBeforeApply)
		{
			//check correct player
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
			{
				return false;
			}

			// With validationBeforeApply false the generated state must have candidates and a
			// moved piece; with true only the chosen position is checked.
			if (!validationBeforeApply && actionState.AsCandidates.ValidPositions.Count == 0)
			{
				return false;
			}

			if (!validationBeforeApply && actionState.AsCandidates.MovedGamePiece == null)
			{
				return false;
			}

			if (validationBeforeApply && !actionState.AsCandidates.SelectedPosition.IsValid())
			{
				return false;
			}

			return true;
		}

		public static void ApplyBuildKnight(CyrevioGameState gameState, CyrevioGameActionState actionState, int playerId)
		{
			PositionedGamePiece knight = actionState.AsCandidates.MovedGamePiece;
			CommonOperations.PlaceOnBoardFromInventory(knight.Piece.Type, actionState.AsCandidates.SelectedPosition, playerId, gameState);
			// Copies the moved piece's active flag onto the placed unit; a null flag places it as
			// inactive.
			BoardOperations.SetActivaStateOfUnitAtPosition(gameState, actionState.AsCandidates.SelectedPosition,knight.Piece.IsActive.GetValueOrDefault());
		}
	}
}
