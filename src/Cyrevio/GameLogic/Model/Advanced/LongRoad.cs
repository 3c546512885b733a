/*
 * Rebuilds a road from a FastEdge and the chain of parent edges behind it, keeping its edges and
 * tracking its two open ends and the corners it passes through.
 */
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Model.Advanced
{
    /// <summary>
    /// Longest continuous road for a given player.
    /// </summary>
    public class LongRoad
    {
        private List<FastEdge> roads;
        private CornerPosition end1, end2;
        private CornerPosition endSpare;
        private List<CornerPosition> innerIntersections;

        public LongRoad()
        {
            this.roads = new List<FastEdge>();
            this.innerIntersections = new List<CornerPosition>();
        }

        public LongRoad(FastEdge road) : this()
        {
            // Follows parent links until null, so the given edge and each of its ancestors are
            // added.
            for (FastEdge curr = road; curr != null; curr = curr.parent)
                AddRoadAndEnds(curr);
        }

        private void AddRoadAndEnds(FastEdge road)
        {
            this.roads.Add(road);
            // endSpare is cleared for each road, so it only holds a corner from the same edge.
            this.endSpare = null;

            foreach (FastCorner corner in road.corners)
                CheckEnds(corner.position);
        }

        /// <summary>
        /// A corner matching an end becomes inner and that end moves to endSpare. For edges A-B
        /// then B-C: A and B become the ends, then B matches end2 and turns inner while C fills the
        /// empty end, leaving A and C. If C is seen before B, C waits in endSpare and replaces B
        /// once B is found.
        /// </summary>
        private void CheckEnds(CornerPosition corner)
        {
            if (corner.Equals(end1) || corner.Equals(end2))
            {
                if (corner.Equals(end1))
                    end1 = endSpare;
                else
                    end2 = endSpare;

                innerIntersections.Add(corner);
            }
            else if (end1 == null)
                end1 = corner;
            else if (end2 == null)
                end2 = corner;
            else
                endSpare = corner;
        }
    }
}
