/*
 * Grants one resource when a piece is placed next to a revealed tile. CreateDistributeState reads
 * LastPlacedPathPiece, maps its tile type to a resource, and builds one entry giving the acting
 * player a single card of that resource at that tile's position. Apply adds every entry to the
 * players' resources and then clears LastPlacedPathPiece, so the state must be created before
 * Apply runs.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class FogDistributeResourceRule
    {
        public static ResourceDistribution_GameActionState CreateDistributeState(CommonGameState gameState, CommonGameActionState actionState)
        {
            ResourceDistribution_GameActionState state = ResourceDistribution_GameActionState.CreateEmpty();
            
            TileTypes lastType = gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile.Type;
            // A tile type with no matching resource returns null, and the returned state then
            // carries no entries.
            BaseResourceType? resType = BaseDistributeResourcesRule.ResourceTypeForTile(lastType);
            
            if (resType != null)
            {
            	// as there is just one player, create the state for this player
                HexGridPosition key = gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Position;
                // The grant is always one card of the tile's resource. For example, a tile that
                // yields ore gives exactly one ore.
                CardBundleModel resources = CardBundleModel.CreateEmpty().AddAmount((BaseResourceType)resType, 1);
                Dictionary<int, CardBundleModel> resourcesPerPlayer = new Dictionary<int, CardBundleModel> { { actionState.PlayerId.Value, resources } };
                state.ResourcesPerPlayerPerTile = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>() { { key, resourcesPerPlayer } };
            }

            return state;
        }
        
        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState)
        {
            foreach (HexGridPosition key in actionState.AsResourceDistribution.ResourcesPerPlayerPerTile.Keys)
            {
                Dictionary<int, CardBundleModel> resources = actionState.AsResourceDistribution.ResourcesPerPlayerPerTile[key];

                foreach (KeyValuePair<int, CardBundleModel> resourcePair in resources)
                {   
					CardBundleModel bundle = InventoryOperations.GetResources(resourcePair.Key, gameState);
                    // Each player's bundle is added to the resource bundle that GetResources
                    // returns for that player.
                    bundle.Add(resourcePair.Value);
                }
            }
            // Clearing the marker means a later CreateDistributeState would dereference a null
            // value until a new path piece is recorded.
            gameState.IntermediateState.LastPlacedPathPiece = null;
        }
    }
}
