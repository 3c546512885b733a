/*
 * Handles using an active knight to drive off the robber, or in the second variant the robber or
 * the pirate. A knight qualifies when it is active, was activated in an earlier turn and sits on a
 * corner of the target tile. IsValid also requires the active player, at least one candidate and
 * that the barbarians have arrived at least once. Both Apply methods mark the knight inactive and
 * set NeedToReplaceRobber so that a later step moves the piece. ApplyRobberPirat also records
 * which piece is to be moved.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakKnightCheaseRobberRule
	{
		public static bool IsValid(int  playerId, CyrevioGameState gameState, CyrevioGameActionState cyrevioGameActionState) {
			
			if(gameState.Match.GetActivePlayerId(gameState) != playerId) return false;
			if (cyrevioGameActionState.AsUsingKnight.PossibleKnights.Count <= 0) return false;
			// An unset arrival flag counts as false, so chasing is blocked until the barbarians
			// have arrived once.
			if (!gameState.StaticState.BarbarianArrivedOnced.GetValueOrDefault()) return false;
			
			return true;
		}
		
		public static Using_Knight_GameActionState CreateKnightState(CommonGameState gameState, int playerId)
        {
            Using_Knight_GameActionState modifyKnightState = Using_Knight_GameActionState.CreateEmpty();
			modifyKnightState.PossibleKnights.AddRange(GetValidLocations(gameState.CyrevioGameState, playerId));
            return modifyKnightState;
        }
        
        public static List<HexGridPosition> GetValidLocations(CyrevioGameState gameState, int playerId)
		{
			List<HexGridPosition> outPositions = new List<HexGridPosition>();
			PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gameState);
			List<PositionedGamePiece> units = BoardQuery.GetAllUnitsByPlayer(gameState, playerId);
			foreach (PositionedGamePiece unit in units)
			{
				if (!unit.Piece.IsActive.GetValueOrDefault(false)) continue; //Knight needs to be Activate
				// A knight activated in turn 5 is skipped while TurnNumber is 5 and qualifies from
				// turn 6. A knight with no recorded activation turn never qualifies.
				if (!unit.Piece.ActivateRoundNumber.HasValue || unit.Piece.ActivateRoundNumber.Value >= gameState.Match.TurnNumber) continue; //Knight need to active at least a round
				if (!unit.Position.IsCornerConnectedToFacePostion(robberTile.Position.AsFacePos)) continue; //Knight must be connected to Robber
				
				outPositions.Add(unit.Position);
			}
			return outPositions;
		}
		
		public static void Apply(int playerId, HexGridPosition knightPos, CyrevioGameState gameState)
		{
			// Using the knight spends its activation, so it must be activated again before another
			// use.
			BoardOperations.SetActivaStateOfUnitAtPosition(gameState, knightPos, false);
			gameState.IntermediateState.NeedToReplaceRobber = true;
		}
		
		public static Using_Knight_GameActionState CreatePiratRobberState(CommonGameState gameState, int playerId)
        {
			Using_Knight_GameActionState modifyKnightState = Using_Knight_GameActionState.CreateEmpty();
			
			PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gameState.CyrevioGameState);
			PositionedGamePiece piratTile = BoardQuery.GetPiratTile(gameState.CyrevioGameState);
			List<PositionedGamePiece> units = BoardQuery.GetAllUnitsByPlayer(gameState.CyrevioGameState, playerId);
			foreach (PositionedGamePiece unit in units)
			{
				if (!unit.Piece.IsActive.GetValueOrDefault(false)) continue; //Knight needs to be Activate
				if (!unit.Piece.ActivateRoundNumber.HasValue || unit.Piece.ActivateRoundNumber.Value >= gameState.CyrevioGameState.Match.TurnNumber) continue; //Knight need to active at least a round
				// Qualifies if the knight touches either tile. ApplyRobberPirat later works out
				// which one it was.
				if (!unit.Position.IsCornerConnectedToFacePostion(robberTile.Position.AsFacePos) && !unit.Position.IsCornerConnectedToFacePostion(piratTile.Position.AsFacePos)) continue;  //Knight must be connected to Robber or Pirat
				
				modifyKnightState.PossibleKnights.Add(unit.Position);
			}
			return modifyKnightState;
        }
        
		public static void ApplyRobberPirat(int playerId, HexGridPosition knightPos, CyrevioGameState gameState)
		{
			PositionedGamePiece knight = BoardQuery.GetUnitAtPosition(gameState, knightPos);
			knight.Piece.IsActive = false;
			
			PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gameState);
			PositionedGamePiece piratTile = BoardQuery.GetPiratTile(gameState);
			
			bool robberNearKnight = knight.Position.IsCornerConnectedToFacePostion(robberTile.Position.AsFacePos);
			bool piratNearKnight = knight.Position.IsCornerConnectedToFacePostion(piratTile.Position.AsFacePos);
			
			// When the knight touches both tiles, neither branch runs and RobberType keeps its
			// earlier value.
			if (robberNearKnight && !piratNearKnight) {
				gameState.IntermediateState.RobberType = GamePieceType.Robber;
			}else if (!robberNearKnight && piratNearKnight) {
				gameState.IntermediateState.RobberType = GamePieceType.Pirat;
				
				int? statPiratMoves = gameState.StatisticState.PlayerStatistics[playerId].MovePirate;
				// An unset pirate-move statistic stays unset instead of starting at 1.
				if (statPiratMoves.HasValue) {
					 gameState.StatisticState.PlayerStatistics[playerId].MovePirate = statPiratMoves.Value + 1;
				}
				
			}
			// Set in every case, so a robber or pirate replacement step always follows.
			gameState.IntermediateState.NeedToReplaceRobber = true;
		}
		
	}
}
