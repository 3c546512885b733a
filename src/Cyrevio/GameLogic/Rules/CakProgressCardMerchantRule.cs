/*
 * Runs the merchant progress card. CreateCandidates collects the distinct tile positions touching
 * the player's buildings that carry a value chip and are not gold. IsValid requires the active
 * player and a selected position. Apply either places a new merchant or moves the existing one and
 * hands it to the player. HasPlayerTheMerchant reports the current owner, which
 * CakVictoryPointsRule counts as one victory point.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    public class CakProgressCardMerchantRule
    {
        public static bool HasPlayerTheMerchant(CyrevioGameState gameState, int playerId)
        {
            // Returns false when no merchant tile is on the board, so nobody owns it before the
            // first play.
            PositionedGamePiece tile = BoardQuery.GetMerchantTile(gameState);
            if (tile != null)
            {
            	return tile.Piece.OwnedByPlayer == playerId;
            }

            return false;
        }
        
        public static CandidateSelection_GameActionState CreateCandidates(CommonGameState gameState, int playerId)
        {
            CandidateSelection_GameActionState state = CandidateSelection_GameActionState.CreateEmpty();
			List<HexGridPosition> validPositions = new List<HexGridPosition>();
			
			List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState.CyrevioGameState, playerId);
			foreach (PositionedGamePiece building in buildings)
			{
				// Each building yields several corner positions, and each one maps to a face
				// through AsFacePos. As a result, the same tile can be reached from more than one
				// building.
				foreach (HexGridPosition pos in building.Position.AsCornerPos)
                {
					PositionedGamePiece valueChip = BoardQuery.GetValueChipAt(gameState.CyrevioGameState, pos.AsFacePos);
					PositionedGamePiece tile = BoardQuery.GetTileAt(pos.AsFacePos, gameState.CyrevioGameState);
					
					// A face without a value chip cannot be chosen as a merchant target.
					if (valueChip == null)
					{
						continue;
					}
					
					//You cannot move the merchant to the gold field
					if (tile.Piece.AsTile.Type == TileTypes.Gold)
					{
						continue;
					}

					// The Contains check removes duplicates. A tile shared by two of the player's
					// buildings is listed once.
					if (!validPositions.Contains(tile.Position))
					{
						validPositions.Add(tile.Position);
					}
            	}
			}
			
			state.ValidPositions = validPositions;

            return state;
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply)
        {
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) != actionState.PlayerId.Value)
            {
                return false;
            }
            
            if (actionState.CyrevioGameActionState.AsCandidates.SelectedPosition == null)
            {
                return false;
            }


            return true;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState, int playerId)
        {
            PositionedGamePiece piece = BoardQuery.GetMerchantTile(gameState);
			// With no merchant on the board yet, a new one is created at the chosen position.
			// MovedGamePiece is set only in the other branch.
			if (piece == null)
			{
				CommonOperations.PlaceMerchantOnBoard(gameState, actionState.AsCandidates.SelectedPosition, playerId);
			}
			else
			{
            	// The existing merchant is recorded as the moved piece, relocated, and its
            	// ownership switched to the playing player.
            	actionState.AsCandidates.MovedGamePiece = piece;
				piece.MoveToPosition(actionState.AsCandidates.SelectedPosition);
				piece.Piece.OwnedByPlayer = playerId;
			}
        }
    }
}
