/*
 * Computes the resources that buildings collect from neighbouring tiles. GetTileResources handles
 * a dice roll: it walks every building's corner positions, skips the robber's tile, matches each
 * tile's number chip against the dice sum and groups the yield by position and then by player id.
 * GetBonusResourcesForPlayerForType gives 2 of a chosen base resource for each tile next to the
 * given player's buildings that produces that resource, without any dice or robber check.
 * ResourceForTile sets the per-tile yield: settlements and destroyed cities get the base amount,
 * and every other building type gets one extra card.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakDistributeResourcesRule
    {
        /// <summary>
        /// Gets all resources for all players to be distributed after a dice roll
        /// </summary>
        /// <param name="gameState"></param>
        /// <param name="diceSum">Total sum of the dice from the dice roll</param>
        /// <returns></returns>
        public static Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> GetTileResources(CyrevioGameState gameState, int diceSum)
        {
            Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> tileResources = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>();
            List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildings(gameState);
            PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gameState);
            foreach (var building in buildings)
            {
                int playerId = building.Piece.OwnedByPlayer;
                // Any building that is not a settlement or destroyed city counts as a city here,
                // so metropolises get the larger yield.
                bool isCityOrMetropole = building.Piece.Type != GamePieceType.Settlement && building.Piece.Type != GamePieceType.DestroyedCity; 

                foreach (var towerPos in building.Position.AsCornerPos)
                {
                    if ( robberTile.Position.HasSameFacePosition(towerPos) )
                    {
                        // Robber is on this tile, no resources will be distributed
                        continue;
                    }

                    PositionedGamePiece numberChip = BoardQuery.GetValueChipAt(gameState, towerPos.AsFacePos);
                    PositionedGamePiece tile = BoardQuery.GetTileAt(towerPos.AsFacePos, gameState);

                    // A position pays out only if it has both a tile and a number chip and the
                    // chip value equals the roll. For example, a roll of 8 pays a city next to an
                    // 8 Forest tile 1 Lumber and 1 Paper.
                    if (numberChip != null && tile != null && numberChip.Piece.AsValueChip.Value.ToInt() == diceSum)
                    {
                        CardBundleModel tilesResource = ResourceForTile(tile.Piece.AsTile.Type, isCityOrMetropole);
                        // Empty bundles from water, desert, gold or undefined tiles are dropped,
                        // so those positions get no entry.
                        if (tilesResource.GetTotalAmount() > 0)
                        {
                            if (!tileResources.ContainsKey(towerPos))
                            {
                                tileResources.Add(towerPos, new Dictionary<int, CardBundleModel>());
                        	}
                			// Grouping is by position and then by player; a second bundle for the
                			// same player at the same position is merged into the first with Add.
                			if (!tileResources[towerPos].ContainsKey(playerId))
                			{
                                tileResources[towerPos].Add(playerId, tilesResource);
                            }
                			else {
                                tileResources[towerPos][playerId].Add(tilesResource);
                            }
                        }
                    }
                }
            }
            return tileResources;
        }
        
		public static Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> GetBonusResourcesForPlayerForType(CyrevioGameState gameState, int playerId, BaseResourceType type)
		{
			Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> tileResources = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>();
			List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildings(gameState);
			foreach (PositionedGamePiece building in buildings)
			{
				// Only buildings owned by the requested player are considered.
				int goldOwner = building.Piece.OwnedByPlayer;
				if (goldOwner != playerId) continue;
				foreach (HexGridPosition towerPos in building.Position.AsCornerPos)
				{
					PositionedGamePiece tile = BoardQuery.GetTileAt(towerPos.AsFacePos, gameState);
					if (tile == null) continue;
                    
                    BaseResourceType? resourceOfTile = BaseDistributeResourcesRule.ResourceTypeForTile(tile.Piece.AsTile.Type);
                    // A tile type with no base resource yields null, which never equals the
                    // requested type.
                    if (resourceOfTile == type)
					{
                        CardBundleModel goldResource= CardBundleModel.CreateEmpty();
						goldResource.AddAmount(type, 2);
						if (goldResource.GetTotalAmount() > 0)
						{
							if (!tileResources.ContainsKey(towerPos))
							{
								tileResources.Add(towerPos, new Dictionary<int, CardBundleModel>());
							}
							// Unlike the dice payout, a second building at the same position adds
							// nothing; the first bundle recorded stays.
							if (!tileResources[towerPos].ContainsKey(goldOwner ))
							{
								tileResources[towerPos].Add(goldOwner, goldResource);
							}
						}
					}
				}
			}
			return tileResources;
		}

		/// <summary>
		/// City yields: Forest adds Paper, Mountains adds Coin, Pasture adds Cloth, and Hills and
		/// Fields double their base card. Water, desert, gold, undefined and unknown types return
		/// an empty bundle.
		/// </summary>
		private static CardBundleModel ResourceForTile(TileTypes tileType, bool isCityOrMetropole)
        {
            CardBundleModel tilesResource = CardBundleModel.CreateEmpty();
            switch (tileType)
            {
                case TileTypes.Forest:
                    tilesResource.AddAmount(BaseResourceType.Lumber, 1);
                    if (isCityOrMetropole)
                    {
                        tilesResource.AddAmount(CakResourceType.Paper, 1);
                    }
                    break;
                case TileTypes.Hills:
                    tilesResource.AddAmount(BaseResourceType.Brick, 1);
                    if (isCityOrMetropole)
                    {
                        tilesResource.AddAmount(BaseResourceType.Brick, 1);
                    }
                    break;
                case TileTypes.Mountains:
                    tilesResource.AddAmount(BaseResourceType.Ore, 1);

                    if (isCityOrMetropole)
                    {
                        tilesResource.AddAmount(CakResourceType.Coin, 1);
                    }
                    break;
                case TileTypes.Pasture:
                    tilesResource.AddAmount(BaseResourceType.Wool, 1);
                    if (isCityOrMetropole)
                    {
                        tilesResource.AddAmount(CakResourceType.Cloth, 1);
                    }
                    break;
                case TileTypes.Fields:
                    tilesResource.AddAmount(BaseResourceType.Grain, 1);
                    if (isCityOrMetropole)
                    {
                        tilesResource.AddAmount(BaseResourceType.Grain, 1);
                    }
                    break;
                case TileTypes.Undefined:
                    break;
                case TileTypes.Water:
                    //Do nothing
                    break;
                case TileTypes.Desert:
                    break;
                case TileTypes.Gold:
                    break;
                default:
                    break;
            }

            return tilesResource;
        }
    }
}
