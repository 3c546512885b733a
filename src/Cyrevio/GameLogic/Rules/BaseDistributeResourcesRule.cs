/*
 * Works out which players receive which resources from the board, both after a dice roll and for a
 * settlement placed at the start, and adds them to player inventories. GetTileResources and
 * GetStartTileResources build a map from board position to per-player card bundles, and both use
 * ResourceTypeForTile to turn a tile type into a resource. Apply and ApplyCak read a map of the
 * same shape from a resource-distribution action and add each bundle to the resources of the
 * player it is keyed by. Computing the payout and changing inventories happen in separate calls.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseDistributeResourcesRule
    {
        /// <summary>
        /// Always accepts; neither the player nor the game state is checked.
        /// </summary>
        public static bool IsValid(int playerId, CyrevioGameState gameState)
        {
            return true;
        }

        /// <summary>
        /// Variant of Apply that also records who was paid. Every player's GainedResourcesLastRound
        /// is cleared first, then set for each player id found in the distribution, so a player
        /// absent from every tile ends with false.
        /// </summary>
        public static void ApplyCak(CyrevioGameState gameState, CyrevioGameActionState action)
        {
            for (int index = 0; index < gameState.Player.Count; index++)
            {
                gameState.Player[index].GainedResourcesLastRound = false;
            }
            foreach (KeyValuePair<HexGridPosition, Dictionary<int, CardBundleModel>> tileKvp in action.AsResourceDistribution.ResourcesPerPlayerPerTile)
            {
                foreach (KeyValuePair<int, CardBundleModel> resourceKvp in tileKvp.Value)
                {
                    // Player ids from the inner dictionary are used directly as indices into
                    // gameState.Player, so they must be in range.
                    var player = gameState.Player[resourceKvp.Key];
                    gameState.Player[resourceKvp.Key].GainedResourcesLastRound = true;
                    
                    player.Inventory.Resources.Add(resourceKvp.Value);
                }
            }
        }
        /// <summary>
        /// Adds each bundle to its player's resources without touching GainedResourcesLastRound; a
        /// player listed under several tiles receives each bundle separately.
        /// </summary>
        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState action)
        {
            foreach (KeyValuePair<HexGridPosition, Dictionary<int, CardBundleModel>> tileKvp in action.AsResourceDistribution.ResourcesPerPlayerPerTile)
            {
                foreach (KeyValuePair<int, CardBundleModel> resourceKvp in tileKvp.Value)
                {
                    var player = gameState.Player[resourceKvp.Key];
                    player.Inventory.Resources.Add(resourceKvp.Value);
                }
            }
        }

        /// <summary>
        /// For each building, every position in its AsCornerPos set is checked. A payout happens
        /// where the face there has a value chip equal to the current dice sum and a tile that
        /// yields a resource. Settlements pay 1 card and any other building type pays 2. Example:
        /// with dice sum 8, a city next to a Hills face carrying chip 8 adds 2 Brick for its owner
        /// under that position.
        /// </summary>
        public static Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> GetTileResources(CyrevioGameState gameState)
        {
            var tileResources = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>();

            var diceSum = gameState.Match.ResourceDiceSum;
            var buildings = BoardQuery.GetAllBuildings(gameState);
            var robber = BoardQuery.GetRobberTile(gameState);

            foreach (var building in buildings)
            {
                var playerId = building.Piece.OwnedByPlayer;
                var ownerFactor = building.Piece.Type == GamePieceType.Settlement ? 1 : 2;
                foreach (var position in building.Position.AsCornerPos)
                {
                    var valueChip = BoardQuery.GetValueChipAt(gameState, position.AsFacePos);
                    var tile = BoardQuery.GetTileAt(position.AsFacePos, gameState);

                    // A position whose face matches the robber's position is skipped before any
                    // chip check, so the blocked tile pays nobody.
                    if (robber.Position.HasSameFacePosition(position))
                        continue;


                    if (valueChip != null && tile != null &&
                        valueChip.Piece.AsValueChip.Value == NumberChipRules.FromInt(diceSum))
                    {
                        var resType = ResourceTypeForTile(tile.Piece.AsTile.Type);
                        // A tile type outside the five mapped in ResourceTypeForTile pays nothing.
                        if (resType == null)
                            continue;

                        // The inner dictionary is created when first needed; if the player already
                        // has a bundle at this position, AddAmount is called on it instead of
                        // adding a new entry.
                        if (!tileResources.ContainsKey(position))
                            tileResources.Add(position, new Dictionary<int, CardBundleModel>());

                        if (!tileResources[position].ContainsKey(playerId))
                            tileResources[position].Add(playerId, CardBundleModel.CreateEmpty().AddAmount(resType.Value, ownerFactor));
                        else
                            tileResources[position][playerId].AddAmount(resType.Value, ownerFactor);
                    }
                }
            }
            return tileResources;
        }

        /// <summary>
        /// Start-of-game payout for one settlement: one card for each producing face around
        /// settlementPosition, with no dice-sum or robber check. A null position returns an empty
        /// map. Example: a settlement touching Fields, Pasture and a face without a chip yields one
        /// Grain entry and one Wool entry.
        /// </summary>
        public static Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> GetStartTileResources(CyrevioGameState gameState, int playerId, HexGridPosition settlementPosition)
        {
            var tileResources = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>();

            if (settlementPosition == null)
                return tileResources;
            
            foreach (HexGridPosition position in settlementPosition.AsCornerPos)
            {
                var valueChip = BoardQuery.GetValueChipAt(gameState, position.AsFacePos);
                var tile = BoardQuery.GetTileAt(position.AsFacePos, gameState);

                // A face needs both a value chip and a tile, so a tile without a chip gives
                // nothing.
                if (valueChip == null || tile == null)
                    continue;

                var resType = ResourceTypeForTile(tile.Piece.AsTile.Type);
                if (resType == null)
                    continue;

                if (!tileResources.ContainsKey(position))
                    tileResources.Add(position, new Dictionary<int, CardBundleModel>());

                if (!tileResources[position].ContainsKey(playerId))
                    tileResources[position].Add(playerId, CardBundleModel.CreateEmpty().AddAmount(resType.Value, 1));
                else
                    tileResources[position][playerId].AddAmount(resType.Value, 1);

            }
            return tileResources;
        }

        /// <summary>
        /// Maps the five producing tile types to their resources; every other TileTypes value
        /// returns null, which both payout methods treat as no payout.
        /// </summary>
        public static BaseResourceType? ResourceTypeForTile(TileTypes tileType)
        {
            switch (tileType)
            {
                case TileTypes.Forest: return BaseResourceType.Lumber;
                case TileTypes.Hills: return BaseResourceType.Brick;
                case TileTypes.Mountains: return BaseResourceType.Ore;
                case TileTypes.Pasture: return BaseResourceType.Wool;
                case TileTypes.Fields: return BaseResourceType.Grain;
            }
            return null;
        }
    }
}
