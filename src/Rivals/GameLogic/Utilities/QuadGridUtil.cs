/*
 * Builds lists of grid positions around a cell, with X growing to the right and Y growing toward
 * the top, as the inline labels show. The candidate rules take these lists and then filter them by
 * what occupies each cell. Every call returns a new list, so callers may change it freely.
 */
using System.Collections.Generic;

using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Utilities
{
    public static class QuadGridUtil
    {
        public static List<CardGridPosition> GetGridNeighbors(CardGridPosition faceCoordinate)
        {
            return new List<CardGridPosition>()
            {
                new CardGridPosition(faceCoordinate.PositionX + 1, faceCoordinate.PositionY),  // right
				new CardGridPosition(faceCoordinate.PositionX,  faceCoordinate.PositionY - 1),  // bottom
				new CardGridPosition(faceCoordinate.PositionX - 1, faceCoordinate.PositionY),    // left
				new CardGridPosition(faceCoordinate.PositionX, faceCoordinate.PositionY + 1),   // top
            };
        }

        public static List<CardGridPosition> GetGridCorners(CardGridPosition faceCoordinate)
        {
            return new List<CardGridPosition>()
            {
                // all four corners
                new CardGridPosition(faceCoordinate.PositionX + 1, faceCoordinate.PositionY + 1), // top-right corner
                new CardGridPosition(faceCoordinate.PositionX + 1, faceCoordinate.PositionY - 1), // bottom-right corner
                new CardGridPosition(faceCoordinate.PositionX - 1, faceCoordinate.PositionY - 1), // bottom-left corner
                new CardGridPosition(faceCoordinate.PositionX - 1, faceCoordinate.PositionY + 1), // top-left corner
            };
        }

        /// <summary>
        /// Returns only the cells to the left and right; there are no vertical or diagonal
        /// neighbours.
        /// </summary>
        public static List<CardGridPosition> GetGridNeighborsInLine(CardGridPosition faceCoordinate)
        {
            return new List<CardGridPosition>()
            {
                new CardGridPosition(faceCoordinate.PositionX + 1, faceCoordinate.PositionY),    // right
				new CardGridPosition(faceCoordinate.PositionX - 1, faceCoordinate.PositionY),    // left
            };
        }

        /// <summary>
        /// Returns the cells in the same column up to range rows away, closest first and bottom
        /// before top. For example, (0,0) with range 2 gives (0,-1), (0,1), (0,-2), (0,2). A range
        /// below 1 gives an empty list, and the default of 1 gives only the cells directly below
        /// and above.
        /// </summary>
        public static List<CardGridPosition> GetGridNeighborsInColumn(CardGridPosition faceCoordinate, int range = 1)
        {
            List<CardGridPosition> neighbours = new List<CardGridPosition>();

            if (range < 1) return neighbours;

            for (int i = 1; i <= range; i++)
            {
                neighbours.Add(new CardGridPosition(faceCoordinate.PositionX, faceCoordinate.PositionY - i)); // bottom
                neighbours.Add(new CardGridPosition(faceCoordinate.PositionX, faceCoordinate.PositionY + i)); // top
            }

            return neighbours;
        }
    }
}
