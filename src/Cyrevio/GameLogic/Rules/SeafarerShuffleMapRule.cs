/*
 * Assigns types to tiles that still have none, using the shuffled lists on the board, and then
 * writes them onto the board. CreateIslands only reads the lists and removes no entries, and Apply
 * sets each listed tile's type.
 */
namespace Cyrevio.GameLogic.Rules
{
    using Model;
    using Queries;
    using System.Collections.Generic;

    public static class SeafarerShuffleMapRule
    {
        public static ShuffledIslands_GameActionState CreateIslands(CyrevioGameState gameState)
        {
            var returnState = ShuffledIslands_GameActionState.CreateEmpty();

            returnState.ChangedTiles = new Dictionary<HexGridPosition, TileTypes>();

            Dictionary<FacePosition, PositionedGamePiece> tile = BoardQuery.GetGamePiecesOfTypeTile(gameState);

            int currentStartIndex = 0;
            int currentIndex = 0;
            foreach (PositionedGamePiece kvp in tile.Values)
            {
                Tile t = kvp.Piece.AsTile;

                if (t.Type != TileTypes.Undefined)
                {
                    continue;
                }

                // Start island tiles and other tiles draw from separate lists with separate
                // counters, in the order the tile dictionary yields them. A null IsStartIsland
                // counts as not a start island. If a list runs out, the index read throws.
                if (t.IsStartIsland ?? false)
                {
                    returnState.ChangedTiles.Add(kvp.Position, gameState.Board.RandomStartTileList[currentStartIndex]);
                    currentStartIndex++;
                }
                else
                {
                    returnState.ChangedTiles.Add(kvp.Position, gameState.Board.RandomLandTileList[currentIndex]);
                    currentIndex++;
                }
            }

            return returnState;
        }

        public static void Apply(CyrevioGameState gameState, ShuffledIslands_GameActionState state)
        {
            foreach (KeyValuePair<HexGridPosition, TileTypes> kvp in state.ChangedTiles)
            {
                PositionedGamePiece tile = BoardQuery.GetTileAt(kvp.Key.AsFacePos, gameState);

                tile.Piece.AsTile.Type = kvp.Value;
            }
        }
    }
}
