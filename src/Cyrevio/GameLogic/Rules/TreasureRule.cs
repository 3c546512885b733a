/*
 * Manages treasure chips. CreateShuffleState shuffles the board's treasure counts into a draw
 * list, and Apply stores that list as RandomTreasureList. CreateTreasureState looks for a treasure
 * chip at the corners of LastPlacedPathPiece. The receive, resource and progress-card methods hand
 * out the reward and consume the chip.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using UnityEngine;

namespace Cyrevio.GameLogic.Rules {
	public static class TreasureRule {
		public static ShuffleTreasures_GameActionState CreateShuffleState(CommonGameState gameState) {
			ShuffleTreasures_GameActionState state = ShuffleTreasures_GameActionState.CreateEmpty();

			FastRandom rng = gameState.CreateRNG(42);

			if (gameState.CyrevioGameState.Board.Treasures != null) {//falls Treasurechips auf Board existieren, dann shufflen
				// GenerateList expands counts into repeated entries before the shuffle; for
				// example, {A:2, B:1} gives [A, A, B]. When the board has no treasures, the list
				// stays as CreateEmpty left it.
				state.TreasureList = ValueChipRule.GenerateList<TreasureType>(gameState.CyrevioGameState.Board.Treasures);
				rng.ShuffleList(ref state.TreasureList);
			}

			return state;
		}

		public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState) {
			gameState.Board.RandomTreasureList = actionState.CyrevioGameActionState.AsShuffleTreasures.TreasureList;
		}

		public static Treasures_GameActionState CreateTreasureState(CyrevioGameState gameState) {
			Treasures_GameActionState state = Treasures_GameActionState.CreateEmpty();

			// Only the corners of the edge holding the last placed road or ship are checked. The
			// first corner with a treasure chip decides the result and the method returns; if no
			// corner has one, it returns null.
			List<HexGridPosition> cornersPos = HexGridLinks.Instance.GetCornerNeighbors(gameState.IntermediateState.LastPlacedPathPiece.Position.AsEdgePos);

			foreach (HexGridPosition cornerPos in cornersPos) {
				PositionedGamePiece pgp = BoardQuery.GetTreasureAtPosition(gameState, cornerPos);
				if(pgp != null) { //Wenn man auf Treasure chipp neben sich baut:
					state.PlayerId = gameState.Match.GetActivePlayerId(gameState);
					state.Position = cornerPos;
					// The reward is the top entry of the shuffled list, not a value read from the
					// chip itself.
					state.TreasureType = gameState.Board.RandomTreasureList[0];
					return state;
				}
			}
		
			return null;
		}

		public static void ApplyReceiveTreasure(CyrevioGameState gameState, Treasures_GameActionState asTreasures) {
			gameState.IntermediateState.ActiveTreasure = asTreasures.TreasureType;

			// Removes one entry of that type from the draw list and removes the chip from the
			// board. ActiveTreasure stays set until ApplyTreasureResource clears it.
			gameState.Board.RandomTreasureList.Remove(asTreasures.TreasureType);//Chip wird vom Stapel genommen

			//entferne chip vom brett
			BoardOperations.RemoveGamePieceByTypeAndPos(GamePieceType.Treasure, asTreasures.Position, gameState);
		}
		
		public static void ApplyTreasureResource(CyrevioGameState gameState, int playerId, ResourcesToChoose_GameActionState asResourcesToChoose) {
			gameState.Player[playerId].Inventory.Resources.Add(asResourcesToChoose.ChosenResources);
			gameState.IntermediateState.ActiveTreasure = null;
		}

		public static void ApplyProgressCard(CyrevioGameState gameState, ChooseProgresscard_GameActionState actionState, int playerId) {
			CityImprovementType citytype = actionState.SelectedType.Value;
			ProgressCard progressCard = actionState.ProgressCards[citytype];
			GameCard card = GameCard.Create(progressCard, 1);//Eine Karte kriegen (Treasure)
			gameState.Player[playerId].Inventory.Cards.Add(card);//Karte zum inventory hinzufünge
			// The player receives one card of the chosen category, and that category's stack loses
			// its top card.
			gameState.ProgressCardStacks.RemoveTopElement(progressCard.CategoryType);
		}
	}
}
