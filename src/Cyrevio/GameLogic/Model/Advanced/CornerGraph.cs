/*
 * Builds, for every cached corner, the list of outgoing steps an AI search may take. An edge is
 * kept when it is in the board's free ways or carries a player-owned piece. Each kept step records
 * its target corner, road owner, ship flag and the owner of its start corner, with -1 meaning no
 * owner. Edges and neighbors are read by one shared index, so each corner's neighbors must line up
 * one for one with its edges.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class CornerGraph
    {
        public Dictionary<FastCorner, List<CornerGraphEdge>> edges;

        public CornerGraph()
        {
            edges = new Dictionary<FastCorner, List<CornerGraphEdge>>();
        }

        public static CornerGraph CreateFromBoard(CyrevioGameState gameState, AIBoardData board)
        {
            CornerGraph g = new CornerGraph();
            foreach (var corner in CyrevioBoardCache.GetAllFastCorners(gameState).Values)
            {
                var fromEdges = corner.edges;
                var toCorners = corner.neighbors;
                List<CornerGraphEdge> listOfEdges = new List<CornerGraphEdge>();
                // i runs in step with fromEdges so that toCorners[i] is the corner across edge i,
                // which is why it also advances on the skip path.
                int i = 0;
                foreach (var edge in fromEdges)
                {
                    int roadOwner = (edge.piece != null && edge.piece.Piece.IsPlayerOwned) ? edge.piece.Piece.OwnedByPlayer : -1;
                    var isShip = edge.isShip;
                    bool removable = board.freeWays.Contains(fromEdges[i]);
                    if (!removable && roadOwner == -1)
                    {
                        ++i; continue;
                    }

                    CornerGraphEdge cgEdge = new CornerGraphEdge();
                    cgEdge.from = corner;
                    cgEdge.via = edge;
                    cgEdge.to = toCorners[i];
                    cgEdge.roadOwner = roadOwner;
                    cgEdge.isShip = isShip;
                    cgEdge.fromCornerOwner = (cgEdge.from.piece != null && cgEdge.from.piece.Piece.IsPlayerOwned) ? cgEdge.from.piece.Piece.OwnedByPlayer : -1;

                    listOfEdges.Add(cgEdge);
                    ++i;
                }

                g.edges.Add(corner, listOfEdges);
            }

            return g;
        }
    }
}
