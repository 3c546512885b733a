/*
 * Cached view of one tile: its number chip, its fog state, and links to neighbor faces, corners
 * and edges that FastBoard.Init fills in; UpdateFog and UpdateChip re-read the game state.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class FastFace
    {
        public FacePosition position;
        public HexGridPosition hexGridPosition;
        public List<FastEdge> edges;
        public List<FastCorner> corners;
        public List<FastFace> neighbors;
        /// <summary>
        /// Starts at -1; the constructor does not set it.
        /// </summary>
        public int islandGroup = -1;
        
        public bool isFog;
        public bool isDiscovered;
        private ValueChipTypes valueChip;

        //only call with real face position
        public FastFace(CyrevioGameState gameState, HexGridPosition hexGridPosition)
        {
            edges = new List<FastEdge>();
            corners = new List<FastCorner>();
            neighbors = new List<FastFace>();
            this.hexGridPosition = hexGridPosition;
            position = hexGridPosition.AsFacePos;
            // Read once here; UpdateChip reads it again after the tile changes.
            valueChip = CyrevioBoardBridge.GetNumberChipFromTile(gameState, position);
        }

        public void UpdateFog(CyrevioGameState gameState)
        {
            // isFog is worked out again on every call, while isDiscovered is only written while
            // false, so once a tile is revealed it stays discovered.
            isFog = false;

            if (CyrevioBoardBridge.GetAllFogTiles(gameState).Contains(position))
                isFog = true;

            if (!isDiscovered && gameState.Board.RevealedFogTiles != null)
                isDiscovered = gameState.Board.RevealedFogTiles.Contains(hexGridPosition);
        }

        public void UpdateChip(CyrevioGameState gameState)
        {
            valueChip = CyrevioBoardBridge.GetNumberChipFromTile(gameState, position);
        }
    }
}
