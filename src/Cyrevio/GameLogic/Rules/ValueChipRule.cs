using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using UnityEngine;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.GameLogic.Rules {
	public static class ValueChipRule {
		/// <summary>
		/// Expands counts into repeated entries. For example, {A:2, B:1} gives [A, A, B]. Counts of
		/// zero or below add nothing.
		/// </summary>
		public static List<T> GenerateList<T>(Dictionary<T,int> dict) {
			List<T> result = new List<T>();

			//direkt füllen
			foreach (KeyValuePair<T, int> kvp in dict) {
				for (int i = 0; i < kvp.Value; i++) {
					result.Add(kvp.Key);
				}
			}
			return result;
		}

		/// <summary>
		/// Picks the first chip in the list whose placement is not next to a chip of the same pair.
		/// For example, with the list [6, 3] and an 8 next to the position, the 6 is skipped and 3
		/// is returned.
		/// </summary>
		public static ValueChipTypes GetValueChip(CyrevioGameState gameState, FacePosition checkPosition) {
			if (gameState.Board.RandomValueChipList.Count == 0) {
				return ValueChipTypes.None;
			}

			int result = 0;

			//versuche buchstäblich jede einzelne Valuechip mit der Funktion CheckIfPositionIsValid 
			//dann, wenn keine zahl mehr gefunden wurde, dann setze bliebige zahl.
			for (int i = 0; i < gameState.Board.RandomValueChipList.Count; i++) {
				//setze result auf den Value Chip 
				result = gameState.Board.RandomValueChipList[i];

				//flag
				bool found = true;

				//check 2 or 12
				if (result == 2 || result == 12) {
					found = CheckIfPositionIsValid(gameState, checkPosition, ValueChipTypes.N2, ValueChipTypes.N12);
				}
				//check 6 or 8
				else if (result == 6 || result == 8) {
					found = CheckIfPositionIsValid(gameState, checkPosition, ValueChipTypes.N6, ValueChipTypes.N8);
				}

				//Zahl wurde schon gefunden
				if (found) {
					break;
				}
				//nicht gefunen dann setze result auf 0
				result = 0;
			}

			//Falls alle Valuechips auf der Liste wirklich an der falschen Position stehen zieh normal die zahl.
			if (result == 0) {
				result = gameState.Board.RandomValueChipList[0];
			}
			 
			return NumberChipRules.FromInt(result);
		}

		/// <summary>
		/// List.Remove takes out only the first matching entry, so duplicate values stay in the
		/// list.
		/// </summary>
		public static void RemoveValueChipFromList(CyrevioGameState gameState, int value) {
			if(gameState.Board.RandomValueChipList.Count > 0) {
				//entferne Valuechip auf den Board, damit er nicht doppelt gezogen werden kann
				gameState.Board.RandomValueChipList.Remove(value);
			}		
		}

		/// <summary>
		/// Returns false as soon as any neighboring face carries either of the two given values.
		/// </summary>
		public static bool CheckIfPositionIsValid(CyrevioGameState gameState, FacePosition checkPosition, ValueChipTypes checkValue1, ValueChipTypes checkValue2) {
			//bekomme liste der Neighbors von der Ursprungscheckposition
			FacePosition[] list = checkPosition.GetNeighbors();

			foreach (FacePosition pos in list) {
				//bekomme pos des nachbars und guck auf der pos nach einem valuechip falls vorhanden
				PositionedGamePiece pgp = BoardQuery.GetValueChipAt(gameState, pos);
				if (pgp != null) {
					//guck ob valuechip hinter/links/rechts, oben/unten rechts/links von altem checkvalue auf dem board steht
					if (pgp.Piece.AsValueChip.Value == checkValue1 || pgp.Piece.AsValueChip.Value == checkValue2) {
						return false;
					}
				}
			}
			return true;
		}
	}
}
