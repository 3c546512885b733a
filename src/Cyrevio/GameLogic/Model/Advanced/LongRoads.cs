/*
 * Measures and plans a player's road network for the AI. UpdateLongestRoads counts roads on the
 * live board with a depth-first walk over FastEdge objects kept in static fields, so each call
 * overwrites the state of the one before, and CreateDFSVector resets only the edges that
 * UpdateLongestRoads loaded. The other methods work on CornerPathNode paths from DegreesOfFreedom.
 * RoadClusters splits the player's starts by whether the first start's road network contains them,
 * and LongestPathPerCluster and LongestRoad pick the longest path per cluster and overall.
 * ActiveEndsTargets, VirtualLongestRoadLink and VirtualLongestRoad score settlement corners beyond
 * the road ends and look for a short link joining two clusters, and the difference helpers compare
 * such lengths with the opponents'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Model.Advanced
{
    internal class LongRoads
    {
        /// <summary>
        /// Roads of the player last passed to UpdateLongestRoads; replaced on each call.
        /// </summary>
        static List<PositionedGamePiece> playerRoads;

        /// <summary>
        /// Board edges for playerRoads, in the same order. CreateDFSVector resets distance and
        /// parent on exactly these entries, so edges outside this list keep whatever values an
        /// earlier walk left on them.
        /// </summary>
        static List<FastEdge> roadInfos = new List<FastEdge>();

        //solution inspired by this thread
        // https://stackoverflow.com/questions/12386865/finding-all-cycles-in-undirected-graph
        //with ideas from this thread
        // https://stackoverflow.com/questions/14751540/efficient-algorithm-to-determine-the-longest-road-in-each-players-road-network-i
        public static int UpdateLongestRoads(CyrevioPlayerDataCache aiData, int playerId)
        {
            var gameState = aiData.GameState;
            
            playerRoads = BoardQuery.GetAllPathesByPlayer(gameState, playerId);

            // Cleared before refilling so that edges from an earlier call or another player never
            // join this walk.
            roadInfos.Clear();
            foreach (var road in playerRoads)
            {
                // The lookup maps each piece's edge position to the shared FastEdge object, and
                // the walk writes its distance and parent fields directly on that object.
                roadInfos.Add(CyrevioBoardCache.GetAllFastEdges(gameState)[road.Position.AsEdgePos]);
            }

            // Stays 0 when the player has no roads, because the loop below then never runs.
            Int32 maxLongestRoad = 0;
            // calculate longest shortest path between all nodes


            foreach (FastEdge r in roadInfos)
            {

                // Each road is tried as the root in turn, because the deepest point of a walk
                // depends on where it starts. For roads A-B-C in a line, root B reaches depth 1
                // and root A reaches depth 2.
                var pathsVector = CreateDFSVector(r, gameState, playerId);

                // The root is always added first, so index 0 exists and serves as the starting
                // maximum with distance 0.
                var longestShortestPath = pathsVector[0];

                foreach (var route in pathsVector)
                {
                    if (longestShortestPath.distance < route.distance)
                    {
                        longestShortestPath = route;
                    }
                }

                // Distances count steps from the root edge, which itself has distance 0, so adding
                // 1 turns a depth into a number of roads: depth 2 from root A in A-B-C gives 3.
                var longestRoad = longestShortestPath.distance + 1;

                maxLongestRoad = Math.Max(maxLongestRoad, longestRoad);
            }

            return maxLongestRoad;
        }

        /// <summary>
        /// Creates the DFS vector.
        /// </summary>
        /// <returns>The DFS vector.</returns>
        /// <param name="root">Root.</param>
        private static List<FastEdge> CreateDFSVector(FastEdge root, CyrevioGameState gameState, int playerId)
        {
            // initialize the vector with MAX distances

            List<FastEdge> visited = new List<FastEdge>();

            // -1 marks an edge as not yet reached, and DFSVisitNode enters only edges still at -1,
            // so this reset has to come before every walk.
            foreach (var gn in roadInfos)
            {
                gn.distance = -1;
                gn.parent = null;
            }

            // the distance of the root to itself is 0

            root.distance = 0;

            // add the root as start of the depth-first search
            visited.Add(root);

            // perform the depth-first search
            DFSVisitNode(gameState, root, null, visited, playerId);

            // Holds the edges in visiting order with the root first, each carrying its distance
            // from the root.
            return visited;
        }

        /// <summary>
        /// Depthes the first search visit the note.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="visited">Visited.</param>
        private static void DFSVisitNode(CyrevioGameState gameState, FastEdge parent, FastCorner parentCorner, List<FastEdge> visited, int playerId)
        {
            // for each branches
            foreach (FastCorner corner in parent.corners)
            {
                // The corner shared with the previous edge is skipped so the walk does not turn
                // back along the edge it came from. For the root this is null, so both of its
                // corners are explored.
                if(corner.Equals(parentCorner))
                {
                    continue;
                }

                // A corner holding another player's building breaks the road, so no branch
                // continues through it.
                if (corner.isBuilding && corner.piece.Piece.OwnedByPlayer != playerId)
                {
                    continue;
                }

                // Another player's unit on the corner blocks the road in the same way.
                if (corner.isUnit && corner.piece.Piece.OwnedByPlayer != playerId)
                {
                    continue;
                }

                foreach (var branch in corner.edges)
                {
                    // Only the player's own pieces extend the road; edges with no piece are passed
                    // over.
                    if (branch.piece != null && branch.piece.Piece.OwnedByPlayer == playerId)
                    {
                        // Each edge gets a distance once per walk, from whichever branch reaches
                        // it first. A distance is therefore the edge's depth in this walk's tree,
                        // not necessarily the longest way to it.
                        if (branch.distance == -1)
                        {
                            // A branch continues only when its piece type matches the previous
                            // edge's type, or when the player's own building stands on the shared
                            // corner, where the type may change.
                            if (branch.piece.Piece.Type == parent.piece.Piece.Type || (corner.isBuilding && corner.piece.Piece.OwnedByPlayer == playerId))
                            {
                                branch.distance = parent.distance + 1;
                                branch.parent = parent;

                                visited.Add(branch);

                                // The corner just crossed is passed on as the one to skip, so the
                                // recursion moves away from it along the new edge.
                                DFSVisitNode(gameState, branch, corner, visited, playerId);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// returns two clusters - one with all the starts thats connected, 
        /// and one with everything thats not connected to the main network (for 
        /// exampe if two starts are separate)
        /// </summary>
        /// <returns>list with all clusters</returns>
        /// <param name="aiData">Ai data.</param>
        /// <param name="playerId">Player identifier.</param>
        static public List<HashSet<FastCorner>> RoadClusters(CyrevioPlayerDataCache aiData, int playerId)
        {


            List<HashSet<FastCorner>> result = new List<HashSet<FastCorner>>();
            HashSet<FastCorner> cluster1 = new HashSet<FastCorner>();
            HashSet<FastCorner> cluster2 = new HashSet<FastCorner>();

            // With no starts the method returns an empty list.
            HashSet<FastCorner> allStarts = aiData.Board.players[playerId].allStarts;

            if (allStarts.Count > 0)
            {
                var owns0set = new HashSet<FastCorner>();
                // Only the first start seeds the search. Set order decides which start that is,
                // and the starts in its network form cluster1.
                owns0set.Add(allStarts.First());

                DegreesOfFreedom.ShortestPathRule longestPathRule = DegreesOfFreedom.ShortestPathRule.FollowRoadNetwork;
                var pathTree0 = DegreesOfFreedom.ShortestPathForest
                            (aiData, playerId, owns0set,
                                aiData.CornerGraph, longestPathRule);

                // With a single seed corner the forest is read through its first tree, whose
                // Unrolled map has the corners reached from that start as keys.
                var roadNetwork = pathTree0[0];
                Dictionary<FastCorner, CornerPathNode> unrolled0 = roadNetwork.Unrolled;


                //split into two sets: one that we can build on and one that is beyond or repeated
          
                foreach (FastCorner start in allStarts)
                {
                    // A start found in that map shares the first start's network and goes to
                    // cluster1. Every other start goes to cluster2, so several separate outer
                    // networks still end up in one set.
                    if (unrolled0.ContainsKey(start))
                    {
                        cluster1.Add(start);
                    }
                    else
                    {
                        cluster2.Add(start);
                    }
                }

                //cluster definitions
                result.Add(cluster1);
                // The result holds one cluster, or two when some start lies outside the first
                // network; it never holds more than two.
                if (cluster2.Count > 0)
                {
                    result.Add(cluster2);
                }
            }


            return result;
        }

        public static CornerPathNode VirtualLongestRoadLink(CyrevioPlayerDataCache aiData,
                                                            int playerId,
                                                            List<CornerPathNode> longestPathsPerCluster)
        {
            CornerPathNode result = null;
            // Needs at least two non-null cluster paths and joins only the first two; otherwise
            // null is returned.
            if (longestPathsPerCluster.Count > 1
                && longestPathsPerCluster[0] != null
                && longestPathsPerCluster[1] != null)
            {
                // The road ends of both clusters are scored for nearby settlement corners. The
                // Root corners of the chosen targets' paths then form the two corner sets to
                // connect.
                AttractiveList<CornerPathNode> ActiveEndsTargets0 = ActiveEndsTargets(aiData, playerId, longestPathsPerCluster[0]);
                AttractiveList<CornerPathNode> ActiveEndsTargets1 = ActiveEndsTargets(aiData, playerId, longestPathsPerCluster[1]);

                //ways between the two, may have higher cost than the two separately but up to no.3 its still good
                HashSet<FastCorner> owns0set = new HashSet<FastCorner>(ActiveEndsTargets0.Select((target) => target.Value.Root.cornerPosition));
                HashSet<FastCorner> owns1set = new HashSet<FastCorner>(ActiveEndsTargets1.Select((target) => target.Value.Root.cornerPosition));

                DegreesOfFreedom.ShortestPathRule longestPathRule = DegreesOfFreedom.ShortestPathRule.FreeWays;
                // Searches for a route under the FreeWays rule from any corner of the first set to
                // any corner of the second.
                result = DegreesOfFreedom.ShortestPath
                                (playerId, owns0set, owns1set, aiData.CornerGraph, longestPathRule);
            }

            return result;
        }


        public static CornerPathNode VirtualLongestRoad(CyrevioPlayerDataCache aiData,
                                                        int playerId,
                                                        List<CornerPathNode> longestPathsPerCluster)
        {
            CornerPathNode result = null;
            // Joining is considered only with exactly two clusters whose longest paths each have
            // distance 3 or more.
            if (longestPathsPerCluster.Count == 2
                && longestPathsPerCluster[0] != null
                && longestPathsPerCluster[1] != null
                && longestPathsPerCluster[0].distance >= 3
                && longestPathsPerCluster[1].distance >= 3)
            {

                // The link is read from aiData rather than recomputed here.
                CornerPathNode virtualLongestRoadLink = aiData.VirtualLongestRoadLink;
                // A missing link, or one with distance above 3, leaves the result null.
                if (virtualLongestRoadLink != null && virtualLongestRoadLink.distance <= 3)
                {
                    // The link is appended to the first cluster's path, and the second cluster's
                    // path is appended to that, giving one path across both clusters.
                    CornerPathNode virtualLongestRoad0 = longestPathsPerCluster[0].ConcatPaths(virtualLongestRoadLink);
                    result = virtualLongestRoad0.ConcatPaths(longestPathsPerCluster[1]);
                }
            }

            return result;
        }

        public static CornerPathNode LongestPathInCluster(CyrevioPlayerDataCache aiData, int playerId, HashSet<FastCorner> cluster)
        {
            CornerPathNode result = null;

            // Each corner of the cluster is tried as a start; starts that yield no path are
            // skipped.
            foreach (var maybeStart in cluster)
            {
                var path = DegreesOfFreedom.LongestPath(playerId, maybeStart, aiData);
                if (path != null)
                {
                    // take the longest path in the unrolled tree as the candindate
                    if (result == null || path.distance > result.distance)
                    {
                        // Only a strictly longer path replaces the current one, so among equal
                        // distances the first start in set order wins. An empty cluster yields
                        // null.
                        result = path;
                    }
                }
            }

            return result;

        }

        public static List<CornerPathNode> LongestPathPerCluster(CyrevioPlayerDataCache aiData, int playerId)
        {
            List<HashSet<FastCorner>> clusters = aiData.RoadClusters(playerId);
            // Entries keep the cluster order of RoadClusters and may be null, which is why the
            // virtual-road methods check each one.
            List<CornerPathNode> result = new List<CornerPathNode>(clusters.Count);

            foreach (HashSet<FastCorner> cluster in clusters)
            {
                result.Add(LongestPathInCluster(aiData, playerId, cluster));
            }

            return result;
        }

        public static AttractiveList<CornerPathNode> ActiveEndsTargets(CyrevioPlayerDataCache aiData,
                                                                       int playerId,
                                                                       CornerPathNode longestRoad)
        {
            //two ways of expanding longest road
            HashSet<FastCorner> owns0set = new HashSet<FastCorner>();
            // The path's Root corner and its own corner are both used as seeds for the growth
            // search; if they are the same corner, the set holds it once.
            owns0set.Add(longestRoad.Root.cornerPosition);
            owns0set.Add(longestRoad.cornerPosition);

            Dictionary<FastCorner, double> cornerAttractivenessMap = aiData.CornerAttractiveness(playerId);
            DegreesOfFreedom.ShortestPathRule freeWaysRule = DegreesOfFreedom.ShortestPathRule.FreeWays;
            // The forest is grown under the FreeWays rule from those seed corners.
            List<CornerPathNode> pathTree = DegreesOfFreedom.ShortestPathForest
                       (aiData, playerId, owns0set,
                           aiData.CornerGraph, freeWaysRule);

            // Scores one reachable corner; double.MinValue marks corners that cannot be a target.
            Func<CornerPathNode, double> MostAttractiveTarget = (cornerPathNode) =>
            {

                double result = 0;

                //how far away can be estimated quickly but can't build if there's a port in the way
                if (cornerPathNode.distance > 0
                    && DegreesOfFreedom.IsPathBlockedByMissingPort(aiData, cornerPathNode) == null
                    && aiData.PointsOfSettlement.Contains(cornerPathNode.cornerPosition)
                    && cornerAttractivenessMap.TryGetValue(cornerPathNode.cornerPosition, out result))
                {
                    // Attractiveness decays by a factor of 0.8 per step. A corner worth 10 at
                    // distance 2 scores 10 × 0.64 = 6.4 and beats a corner worth 7 at distance 1,
                    // which scores 5.6.
                    return result * Math.Pow(0.8, cornerPathNode.distance);
                }
                // Reached by distance 0 (a seed corner itself), a path blocked by a missing port,
                // a corner outside PointsOfSettlement, or a corner missing from the attractiveness
                // map.
                return double.MinValue;
            };

            AttractiveList<CornerPathNode> ActiveEndsTargets = new AttractiveList<CornerPathNode>();

            foreach (CornerPathNode cornerPathNode in pathTree)
            {
                // FindBest picks the best node of each tree under this score, so the list holds
                // one entry per tree.
                ActiveEndsTargets.Add(cornerPathNode.FindBest(MostAttractiveTarget));
            }

            return ActiveEndsTargets;
        }


        public static Attractive<CornerPathNode> BestActiveEndTarget(CyrevioPlayerDataCache aiData,
                                                                     int playerId)
        {
            Attractive<CornerPathNode> result = null;

            CornerPathNode longestRoad = aiData.LongestRoad(playerId);
            // When aiData reports no longest road, null is returned without scoring any corners.
            if (longestRoad != null)
            {
                AttractiveList<CornerPathNode> activeEndsTargets = ActiveEndsTargets(aiData, playerId, longestRoad);
                result = activeEndsTargets.FindMostAttractive();
            }
            return result;
        }

        public static bool PlayerHasLongestRoad(CyrevioPlayerDataCache aiData, int opponentId)
        {
            // Compares with the holder recorded in the match, not with any computed road length.
            return aiData.GameState.Match.LongestRoadPlayerId == opponentId;
        }

        public static int? OpponentWithLongestRoad(CyrevioPlayerDataCache aiData)
        {
            int result = aiData.GameState.Match.LongestRoadPlayerId;

            // -1 is treated as no holder, and the AI's own id also yields null, so a value comes
            // back only for another player.
            if (result != -1 && result != aiData.PlayerId)
            {
                return result;
            }

            return null;
        }

        public static int LongestRoadDifference(CyrevioPlayerDataCache aiData)
        {
            CornerPathNode ownPath = aiData.LongestRoad(aiData.PlayerId);
            // A missing path counts as distance 0, here and for each opponent.
            int result = (ownPath != null ? ownPath.distance : 0);
            int maxOpponentPath = 0;
            foreach (int opponentId in aiData.OpponentIds)
            {
                CornerPathNode opPath = aiData.LongestRoad(opponentId);
                int opponentDistance = (opPath != null ? opPath.distance : 0);
                maxOpponentPath = Math.Max(opponentDistance, maxOpponentPath);
            }
            // Positive when ahead of the best opponent. Own 5 against opponents 3 and 6 gives 5 -
            // 6 = -1; with no opponents, the own distance is returned.
            return result - maxOpponentPath;
        }

        public static int VirtualLongestRoadDifference(CyrevioPlayerDataCache aiData, int playerId)
        {
            // Uses the joined path across both clusters for the AI itself but plain longest roads
            // for opponents, so the link counts toward the AI's side only.
            CornerPathNode ownPath = aiData.VirtualLongestRoad;
            int result = (ownPath != null ? ownPath.distance : 0);
            int maxOpponentPath = 0;
            foreach (int opponentId in aiData.OpponentIds)
            {
                CornerPathNode opPath = aiData.LongestRoad(opponentId);
                int opponentDistance = (opPath != null ? opPath.distance : 0);
                maxOpponentPath = Math.Max(opponentDistance, maxOpponentPath);
            }
            return result - maxOpponentPath;
        }


        public static CornerPathNode LongestRoad(CyrevioPlayerDataCache aiData, int playerId)
        {
            var longestPathPerCluster = LongestPathPerCluster(aiData, playerId);

            //longest road is the longest of these

            CornerPathNode result = null;

            foreach (CornerPathNode path in longestPathPerCluster)
            {
                // Only a strictly longer path replaces the current one, so among equal distances
                // the earlier cluster is kept.
                if (path != null && (result == null || path.distance > result.distance))
                {
                    result = path;
                }
            }
            // Paths below distance 4 count as no longest road: a best distance of 3 returns null.
            if (result != null && result.distance >= 4)
            {
                return result;
            }
            return null;
        }
    }


}
