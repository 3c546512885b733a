/*
 * Handles a player losing a city after the barbarians win. CreateRemoveCityCandidates offers the
 * player's city positions. CreateLoseCity fixes which affected-player slot acts and what replaces
 * the city. IsValid checks that the acting player is the one at that slot. Apply swaps the city
 * for a settlement or a destroyed city and moves
 * IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer on to the next slot, which the
 * next CreateLoseCity then reads.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CaKBarbarianLoseCityRule
	{
		/// <summary>
		/// Offers every city position of the player; if the player has no city the list stays
		/// empty, and IsValid rejects that in its first, pre-apply pass.
		/// </summary>
		public static CandidateSelection_GameActionState CreateRemoveCityCandidates(CyrevioGameState gameState, int playerId)
		{
			List<PositionedGamePiece> cities = BoardQuery.GetAllCitiesByPlayer(gameState, playerId);
			CandidateSelection_GameActionState candidates = CandidateSelection_GameActionState.CreateEmpty();
			foreach (PositionedGamePiece element in cities)
			{
				candidates.ValidPositions.Add(element.Position);
			}
			return candidates;
		}

		public static LoseCityFromBarbarians_GameAction CreateLoseCity(CyrevioGameState cyrevioGameState, int playerId)
		{
			List<PositionedGamePiece> pieces = InventoryOperations.GetGamePiecesOfType(GamePieceType.Settlement, playerId, cyrevioGameState);
			LoseCityFromBarbarians_GameAction action = LoseCityFromBarbarians_GameAction.CreateEmpty();
			// A null index means no one has chosen yet, so slot 0 acts; after Apply for slot 0 the
			// index is 1, so the next action targets AffectedPlayers[1].
			action.ChoosingSlot = cyrevioGameState.IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer ?? 0;
			// With no settlement piece returned for the player, the city cannot fall back to a
			// settlement and becomes a DestroyedCity instead.
			if (pieces.Count == 0)
			{
				action.NewSettlementType = GamePieceType.DestroyedCity;
			}
			else
			{
				action.NewSettlementType = GamePieceType.Settlement;
			}

			return action;
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply)
		{
			// The first pass, made before a position is chosen, needs at least one candidate
			// position.
			if (!validationBeforeApply)
			{
				if (actionState.CyrevioGameActionState.AsCandidates == null || actionState.CyrevioGameActionState.AsCandidates.ValidPositions.Count == 0)
				{
					return false;
				}
			}
			// The second pass, just before Apply, needs a valid selected position.
			if (validationBeforeApply && !actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.IsValid())
				return false;

			int assignedPlayerId = gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.AffectedPlayers[actionState.CyrevioGameActionState.AsLoseCityFromBarbarians.ChoosingSlot];
			// A null PlayerId maps to 0 in the comparison, so the explicit null test stops it from
			// matching a slot that holds player 0.
			if (assignedPlayerId != (actionState.PlayerId ?? 0) || actionState.PlayerId == null)
				return false;

			return true;
		}

		public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
		{
			PositionedGamePiece buildingAtPosition = BoardQuery.GetBuildingAtPosition(gameState, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition);
			// Only a City is reduced; any other building or an empty position changes nothing, and
			// the choosing index does not advance either.
			if (buildingAtPosition != null && buildingAtPosition.Piece.Type == GamePieceType.City)
			{
				// A wall at the city's position goes back to its owner's inventory first, and
				// LoseWall records that it was lost.
				if (BoardQuery.GetGamePiecesOfTypeWall(gameState).ContainsKey(buildingAtPosition.Position))
				{
					PositionedGamePiece wall = BoardQuery.GetGamePiecesOfTypeWall(gameState)[buildingAtPosition.Position];
					CommonOperations.PlaceInInventoryFromBoard(GamePieceType.Wall, wall.Position, wall.Piece.OwnedByPlayer, gameState);
					actionState.CyrevioGameActionState.AsLoseCityFromBarbarians.LoseWall = true;
				}
				// The city returns to the inventory before its replacement is placed on the same
				// position.
				CommonOperations.PlaceInInventoryFromBoard(GamePieceType.City, buildingAtPosition.Position, buildingAtPosition.Piece.OwnedByPlayer, gameState);
				if (actionState.CyrevioGameActionState.AsLoseCityFromBarbarians.NewSettlementType == GamePieceType.DestroyedCity)
				{
					// A destroyed city is placed directly rather than taken from the inventory.
					CommonOperations.PlaceOnBoard(GamePieceType.DestroyedCity, buildingAtPosition.Position, buildingAtPosition.Piece.OwnedByPlayer, gameState);
				}
				else
				{
					CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, buildingAtPosition.Position, buildingAtPosition.Piece.OwnedByPlayer, gameState);
				}
				// Moves the turn on to the next affected player's slot.
				gameState.IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer = actionState.CyrevioGameActionState.AsLoseCityFromBarbarians.ChoosingSlot + 1;
			}
		}
	}
}
