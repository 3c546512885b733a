/*
 * Drives the reveal of fog tiles. CreateShuffleState expands and shuffles the board's extra value
 * chips, land tiles and start tiles into an action state, and Apply stores those lists on the
 * board. Later, CreateFogState builds a reveal action for a fog tile touching a newly placed path.
 * ApplyReveal turns that action into board changes: it consumes the head of RandomLandTileList and
 * the placed value chip from its list, and updates reveal statistics. ApplyRevealTreasureIsland
 * adds a treasure draw on top. CreateFogState only peeks at RandomLandTileList, so the list must
 * be unchanged until ApplyReveal removes the entry it read.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class FogFieldRule
    {
        /// <summary>
        /// Reads index 0 without removing it, and an empty list throws ArgumentOutOfRangeException.
        /// RemoveFirstTile is the matching removal, called from ApplyReveal once the type is
        /// actually placed.
        /// </summary>
        static TileTypes GetNewTileType(CyrevioGameState gameState)
        {
            return gameState.Board.RandomLandTileList[0];
        }


        static void RemoveFirstTile(CyrevioGameState gameState)
        {
            gameState.Board.RandomLandTileList.RemoveAt(0);
        }

        /// <summary>
        /// Each source list on the board is expanded by ValueChipRule.GenerateList and shuffled in
        /// place. A null source leaves the matching list in the action state as CreateEmpty left
        /// it.
        /// </summary>
        public static ShuffleFogField_GameActionState CreateShuffleState(CommonGameState gameState)
        {
            var returnActionState = ShuffleFogField_GameActionState.CreateEmpty();
            // All three shuffles draw from this one generator in order (value chips, then land
            // tiles, then start tiles), so reordering or skipping a block changes the results of
            // the later ones.
            FastRandom rng = gameState.CreateRNG(42);

            if (gameState.CyrevioGameState.Board.AdditionalValueChips != null)
            {
                returnActionState.ValueChipList =
                    ValueChipRule.GenerateList(gameState.CyrevioGameState.Board.AdditionalValueChips);
                rng.ShuffleList(ref returnActionState.ValueChipList);
            }

            if (gameState.CyrevioGameState.Board.AdditionalLandTiles != null)
            {
                returnActionState.LandTileList =
                    ValueChipRule.GenerateList(gameState.CyrevioGameState.Board.AdditionalLandTiles);
                rng.ShuffleList(ref returnActionState.LandTileList);
            }

            if (gameState.CyrevioGameState.Board.StartIslandTiles != null)
            {
                returnActionState.StartLandTileList =
                    ValueChipRule.GenerateList(gameState.CyrevioGameState.Board.StartIslandTiles);
                rng.ShuffleList(ref returnActionState.StartLandTileList);
            }

            return returnActionState;
        }

        /// <summary>
        /// Replaces the board's three random lists with the ones from the shuffle action, so later
        /// draws by this rule and by SeafarerShuffleMapRule use the shuffled order.
        /// </summary>
        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
        {
            gameState.Board.RandomLandTileList = actionState.CyrevioGameActionState.AsShuffleFogField.LandTileList;
            gameState.Board.RandomValueChipList = actionState.CyrevioGameActionState.AsShuffleFogField.ValueChipList;
            gameState.Board.RandomStartTileList = actionState.CyrevioGameActionState.AsShuffleFogField.StartLandTileList;
        }

        /// <summary>
        /// Returns null when there is no path or the path is not on an edge. Otherwise it walks the
        /// corners next to the edge and builds an action for the first fog tile found. Later
        /// corners are not checked, so at most one tile is revealed per call.
        /// </summary>
        public static FogField_GameActionState CreateFogState(CyrevioGameState gameState, PositionedGamePiece currentPath)
        {
            if (currentPath == null || currentPath.Position.AsEdgePos == null)
            {
                return null;
            }

            int playerId = currentPath.Piece.OwnedByPlayer;
            List<HexGridPosition> cornerNeigbors = HexGridLinks.Instance.GetCornerNeighbors(currentPath.Position.AsEdgePos);
            foreach(HexGridPosition cornerPos in cornerNeigbors)
            {
                PositionedGamePiece fogTile = BoardQuery.GetFogTileFromCorner(cornerPos, gameState);
                if (fogTile != null)
                {
                    FogField_GameActionState action = FogField_GameActionState.CreateEmpty();
                    action.PlayerId = playerId;
                    action.TilePosition = fogTile.Position;

                    // A tile without a type gets the next land tile from the shuffled list. A tile
                    // that already has a type sends Undefined, which ApplyReveal reads as keeping
                    // the current type.
                    if (fogTile.Piece.AsTile.Type == TileTypes.Undefined)
                    {
                        action.TileType = GetNewTileType(gameState);
                    }
                    else
                    {
                        action.TileType = TileTypes.Undefined;
                    }

                    // Water and desert get no chip here, so ValueChip stays at the CreateEmpty
                    // default. An already typed tile gets None, and a newly typed land tile gets
                    // the chip ValueChipRule picks for that face.
                    if (action.TileType != TileTypes.Water && action.TileType != TileTypes.Desert)
                    {
                        if (action.TileType == TileTypes.Undefined)
                        {
                            action.ValueChip = ValueChipTypes.None;
                        }
                        else
                        {
                            action.ValueChip = ValueChipRule.GetValueChip(gameState, fogTile.Position.AsFacePos);
                        }
                    }


                    return action;
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the fog on the tile at the action's face, then applies the type and chip carried
        /// by the action. The action must come from CreateFogState on the same state, since the
        /// removal here assumes the type came from the head of RandomLandTileList.
        /// </summary>
        public static void ApplyReveal(CyrevioGameState gameState, FogField_GameActionState fogField)
        {
            PositionedGamePiece tileToReveal = BoardQuery.GetTileAt(fogField.TilePosition.AsFacePos, gameState);
            tileToReveal.Piece.AsTile.HasFog = false;

            // Only a newly assigned type consumes a land tile. Undefined keeps the existing type
            // and leaves the list untouched.
            if (fogField.TileType != TileTypes.Undefined)
            {
                tileToReveal.Piece.AsTile.Type = fogField.TileType;
                RemoveFirstTile(gameState);
            }

            // A chip is placed on the board and taken out of the chip list only for tiles other
            // than desert and water, and only if CreateFogState chose one.
            if (fogField.TileType != TileTypes.Desert
                && fogField.TileType != TileTypes.Water
                && fogField.ValueChip != ValueChipTypes.None)
            {
                PositionedGamePiece valueChip = GamePieceFactory.CreateValueChip(fogField.ValueChip, fogField.TilePosition.AsFacePos);
                Operations.BoardOperations.AddValueChip(gameState, valueChip);
                ValueChipRule.RemoveValueChipFromList(gameState, fogField.ValueChip.ToInt());
            }

            // stats
            int activatePlayerId = gameState.Match.GetActivePlayerIdOverall(gameState);
            // The list is created on the first reveal, and each reveal appends its position, so
            // the list grows by one per call.
            if (gameState.Board.RevealedFogTiles == null)
            {
                gameState.Board.RevealedFogTiles = new List<HexGridPosition>();
            }
            gameState.Board.RevealedFogTiles.Add(fogField.TilePosition);
            // The counter only grows when it is already non-null, so a null counter stays null
            // rather than becoming 1. The statistic is credited to the overall active player, not
            // to fogField.PlayerId.
            int? fogFieldAmount = gameState.StatisticState.PlayerStatistics[activatePlayerId].FogfieldsRevealed;
            if (fogFieldAmount != null)
            {
                gameState.StatisticState.PlayerStatistics[activatePlayerId].FogfieldsRevealed = fogFieldAmount + 1;
            }

            // Records the revealed tile itself as the last placed piece and refreshes its cache
            // entry, so code reading LastPlacedPathPiece afterwards sees this tile.
            gameState.IntermediateState.LastPlacedPathPiece = tileToReveal;
            CyrevioBoardCache.UpdatePiece(gameState, tileToReveal);
        }

        /// <summary>
        /// Runs the normal reveal first. When the revealed tile is desert or water, the top
        /// treasure becomes the active treasure and leaves RandomTreasureList; an empty treasure
        /// list throws when index 0 is read.
        /// </summary>
        public static void ApplyRevealTreasureIsland(CyrevioGameState gameState, FogField_GameActionState fogField)
        {

            ApplyReveal(gameState, fogField);

            if (fogField.TileType == TileTypes.Desert || fogField.TileType == TileTypes.Water)
            {
                // Gets first value and removes it
                TreasureType activeTreasure = gameState.Board.RandomTreasureList[0];
                gameState.IntermediateState.ActiveTreasure = activeTreasure;
                // List.Remove drops the first equal element, which is the one just read at index
                // 0.
                gameState.Board.RandomTreasureList.Remove(activeTreasure);
            }
        }


        /// <summary>
        /// Only checks for null, so any non-null action counts as valid.
        /// </summary>
        public static bool IsValidFogTreasure(FogField_GameActionState fogField)
        {
            if (fogField == null)
            {
                return false;
            }

            return true;
        }
    }
}
