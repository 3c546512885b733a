/*
 * Shows one city-improvement category as a row of tiles. SetupTiles flips as many tiles as the
 * player's level in that category, and ImprovementBought animates the next one.
 */
using Cyrevio.GameLogic;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.Components;
using Common.Net;
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.UI {
	public class CityImprovementCategoryComponent : GameComponent<GameRoot> {
		[SerializeField]
		private CityImprovementType CategoryType;
		
		[SerializeField]
		private CityImprovementTileComponent[] tiles;

		private int improvementLevel=0;

		public bool CanBuyImprovement {get; set;}

		public void SetupTiles (CyrevioGameState gameState, int playerId) {
			int counter=0;
			foreach(CityImprovementTileComponent tile in this.tiles){
				bool set=false;
				// Tile counter is flipped while the level exceeds counter. For level 2 with 5
				// tiles, tiles 0 and 1 are set and improvementLevel becomes 2.
				if(gameState.Player[playerId].Inventory.CityImprovements!=null &&
				   gameState.Player[playerId].Inventory.CityImprovements[CategoryType] > counter){
					set=true;
					improvementLevel=counter+1;
				}
				tile.SetupTile(counter, CategoryType, set);
				counter++;
			}
		}

		/// <summary>
		/// Expects improvementLevel to be below tiles.Length, so it applies only to a category that
		/// is not yet full.
		/// </summary>
		public void ImprovementBought(){
			this.tiles [improvementLevel].RotateTile ();
			improvementLevel++;
		}
	}
}
