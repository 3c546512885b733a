/*
 * Static helpers that let an AI player search a corner graph of the board and turn cached rankings
 * into concrete build or move targets. LongestPath walks the player's own roads and ships
 * depth-first. ShortestPath and ShortestPathForest search breadth-first from a set of start
 * corners, and the two path-map methods walk the forest's child links to index the corners it
 * reached. The BestPointFor… methods read targets and attractiveness lists from
 * CyrevioPlayerDataCache and return the first edge or corner of the chosen path, optionally
 * limited to caller-supplied valid positions. DegreeOfCompetitionMap compares this player's
 * settlement path distances with each opponent's, and every method works only on the cache and
 * arguments it is given.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI {
    class DegreesOfFreedom {
        /// <summary>
        /// FreeWays only crosses edges whose roadOwner is -1, that is, edges with no owner.
        /// FollowRoadNetwork only crosses edges whose roadOwner is the searching player.
        /// </summary>
        public enum ShortestPathRule { FreeWays, FollowRoadNetwork }

        /// <summary>
        /// Competition score for a corner where no opponent is within MAX_COMPETITION_VALUE steps
        /// of this player's distance.
        /// </summary>
        public static int NO_COMPETITION_VALUE = 0;
        /// <summary>
        /// Score used when an opponent is exactly as far from a corner as this player. It sits
        /// outside the -2..2 range of the other scores, so a tie is never confused with them.
        /// </summary>
        public static int SAME_COMPETITION_VALUE = 10;
        /// <summary>
        /// Largest distance gap, in either direction, that still counts as competition. Gaps from
        /// -2 to 2 other than 0 are stored as the gap itself.
        /// </summary>
        public static int MAX_COMPETITION_VALUE = 2;

        //
        // Static methods for determining target points of actions
        //

        public static CornerPathNode LongestPath(int playerId, FastCorner startingPosition, CyrevioPlayerDataCache aiData) {
            // Depth-first search from startingPosition over edges owned by playerId that keeps the
            // deepest node found. If the start corner has no entry in the graph, nothing is pushed
            // and the method returns null.
            CornerGraph graph = aiData.CornerGraph;

            CornerPathNode longest = null;
            Stack<CornerPathNode> agenda = new Stack<CornerPathNode>();
            // This set is shared by every branch of the search rather than kept per path. Once a
            // popped node's edge is recorded, no later node extends over that edge.
            HashSet<FastEdge> usedEdges = new HashSet<FastEdge>();

            CornerPathNode root = null;
            if (graph.edges.ContainsKey(startingPosition)) {
                // The root gets int.MaxValue roads and ships, so piece counts never limit this
                // walk.
                root = CornerPathNode.CreateAsRoot(startingPosition, int.MaxValue, int.MaxValue);
                agenda.Push(root);
                longest = root;
            }

            while (agenda.Count > 0) {
                CornerPathNode candidate = agenda.Pop();

                // The comparison is strict, so among paths of equal length the first one popped is
                // kept.
                if (candidate.distance > longest.distance) {
                    longest = candidate;
                }

                // This check runs after the longest comparison. A corner holding an opponent's
                // piece can still end the longest path, but the path is not extended through it.
                // The root is exempt, so a search may start at any corner.
                if (candidate != root) {
                    PositionedGamePiece piece = BoardQuery.GetGamePieceAtCorner(aiData.GameState, candidate.cornerPosition.hexGridPosition);
                    if (piece != null
                        && piece.Piece.OwnedByPlayer != playerId) {
                        continue;
                    }
                }
                
                // The root has no parent or incoming edge, so only real path steps are recorded as
                // used.
                if (candidate.parent != null && candidate.viaEdge != null) {
                    usedEdges.Add(candidate.viaEdge);
                }

                List<CornerGraphEdge> outgoingEdgeList;
                if (graph.edges.TryGetValue(candidate.cornerPosition, out outgoingEdgeList)) {
                    foreach (CornerGraphEdge outgoingEdge in outgoingEdgeList) {
                        bool isUsed = false;
                        // An outgoing edge is skipped when any recorded edge equals it.
                        foreach (FastEdge visited in usedEdges) {
                            if (visited.Equals(outgoingEdge.via)) {
                                isUsed = true;
                                break;
                            }
                        }
                        if (!isUsed && outgoingEdge.roadOwner == playerId) {
                            // The new node's piece type follows the edge's isShip flag.
                            CornerPathNode newNode = CornerPathNode.CreateFromEdge(candidate, outgoingEdge, outgoingEdge.isShip ? GamePieceType.Ship : GamePieceType.Road);
                            agenda.Push(newNode);
                        }
                    }
                }
            }

            return longest;
        }

        /// <summary>
        /// Breadth-first search from all starting corners at once. It returns the first node
        /// created on a target corner, which lies on a path with the fewest edges, or null if no
        /// target can be reached.
        /// </summary>
        public static CornerPathNode ShortestPath(int playerId, HashSet<FastCorner> startingPositions, HashSet<FastCorner> targetPositions, CornerGraph graph, ShortestPathRule rule) {

            Queue<CornerPathNode> agenda = new Queue<CornerPathNode>();
            // Corners are marked when they are queued, not when they are dequeued, so each corner
            // enters the queue at most once.
            HashSet<FastCorner> used = new HashSet<FastCorner>();

            foreach (FastCorner position in startingPositions) {
                // Start corners with no outgoing edges in the graph are ignored. They are not
                // marked as used either.
                if (graph.edges.ContainsKey(position)) {
                    CornerPathNode rootNode = CornerPathNode.CreateAsRoot(position, int.MaxValue, int.MaxValue);
                    agenda.Enqueue(rootNode);
                    used.Add(position);
                }
            }

            int edgeOwnerCheck;
            switch (rule) {
                case ShortestPathRule.FollowRoadNetwork:
                    edgeOwnerCheck = playerId;
                    break;
                case ShortestPathRule.FreeWays:
                default:
                    // -1 is the owner value of an unbuilt edge, so FreeWays searches only over
                    // open ground.
                    edgeOwnerCheck = -1;
                    break;
            }

            while (agenda.Count > 0) {
                CornerPathNode node = agenda.Dequeue();

                List<CornerGraphEdge> outgoingEdgeList;
                if (graph.edges.TryGetValue(node.cornerPosition, out outgoingEdgeList)) {
                    foreach (CornerGraphEdge outgoingEdge in outgoingEdgeList) {
                        if (!used.Contains(outgoingEdge.to)) {
                            // The search may not leave a corner that another player owns. Corners
                            // with owner -1 or owned by this player are passable.
                            bool isFreeFromCornerOwner = outgoingEdge.fromCornerOwner == -1 || outgoingEdge.fromCornerOwner == playerId;
                            if (outgoingEdge.roadOwner == edgeOwnerCheck && isFreeFromCornerOwner) {
                                used.Add(outgoingEdge.to);
                                CornerPathNode newNode = CornerPathNode.CreateFromEdge(node, outgoingEdge, outgoingEdge.isShip ? GamePieceType.Ship : GamePieceType.Road);
                                // Targets are only tested on newly created nodes. A start corner
                                // that is also a target is never returned, and any result is at
                                // least one edge away.
                                if (targetPositions.Contains(outgoingEdge.to)) {
                                    return newNode;
                                }
                                agenda.Enqueue(newNode);
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the corner of the first node in the list whose distance equals the given value,
        /// or null when none does.
        /// </summary>
        public static FastCorner GetCornerOfPath(List<CornerPathNode> path, int distance) {
            foreach(CornerPathNode node in path) {
                if(node.distance == distance) {
                    return node.cornerPosition;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a breadth-first forest from every starting corner that is in the graph and
        /// returns the roots. Callers reach the rest of the tree through each node's children. Each
        /// corner is used at most once across all trees, so it hangs under whichever root reaches
        /// it in the fewest steps.
        /// </summary>
        public static List<CornerPathNode> ShortestPathForest(CyrevioPlayerDataCache aiData, int playerId, HashSet<FastCorner> startingPositions, CornerGraph graph, ShortestPathRule rule) {
            AIPlayerData aiPlayerData = aiData.Board.players[playerId];
            List<CornerPathNode> roots = new List<CornerPathNode>();
            Queue<CornerPathNode> agenda = new Queue<CornerPathNode>();
            HashSet<FastCorner> used = new HashSet<FastCorner>();

            // Under FollowRoadNetwork the roots carry int.MaxValue pieces and are never limited.
            // Under FreeWays they carry the player's actual remaining roads and ships.
            int currentRemainingRoads = int.MaxValue;
            int currentRemainingShips = int.MaxValue;
            switch (rule) {
                case ShortestPathRule.FreeWays:
                    currentRemainingRoads = aiData.Board.players[playerId].remainingRoads;
                    currentRemainingShips = aiData.Board.players[playerId].remainingShips;
                    break;
                case ShortestPathRule.FollowRoadNetwork:
                default:
                    break;
            }

            foreach (FastCorner position in startingPositions) {
                if (graph.edges.ContainsKey(position)) {
                    CornerPathNode rootNode = CornerPathNode.CreateAsRoot(position, currentRemainingRoads, currentRemainingShips);
                    roots.Add(rootNode);
                    agenda.Enqueue(rootNode);
                    used.Add(position);
                }
            }

            int edgeOwnerCheck;
            switch (rule) {
                case ShortestPathRule.FollowRoadNetwork:
                    edgeOwnerCheck = playerId;
                    break;
                case ShortestPathRule.FreeWays:
                default:
                    edgeOwnerCheck = -1;
                    break;
            }

            while (agenda.Count > 0) {
                CornerPathNode node = agenda.Dequeue();

                // A corner with this player's own building may continue with either a road or a
                // ship.
                bool nodeHasMyBuilding = node.cornerPosition.isBuilding && node.cornerPosition.piece.Piece.OwnedByPlayer == playerId;
                // Otherwise a path continues with the same piece type it arrived by. Roots have no
                // incoming piece, so they fall back to the player's shipStarts or roadStarts sets.
                bool nodeCanHaveShip = nodeHasMyBuilding || (node.viaPiece.HasValue ? node.viaPiece.Value == GamePieceType.Ship : aiPlayerData.shipStarts.Contains(node.cornerPosition));
                // The node's own remaining ship count must be positive before another ship step is
                // allowed. Road steps below use remainingRoads the same way.
                bool nodeCanHaveShipAndMoreShips = nodeCanHaveShip && node.remainingShips > 0;
                bool nodeCanHaveRoad = nodeHasMyBuilding || (node.viaPiece.HasValue ? node.viaPiece.Value == GamePieceType.Road : aiPlayerData.roadStarts.Contains(node.cornerPosition));
                bool nodeCanHaveRoadAndMoreRoads = nodeCanHaveRoad && node.remainingRoads > 0;

                List<CornerGraphEdge> outgoingEdgeList;
                if (graph.edges.TryGetValue(node.cornerPosition, out outgoingEdgeList)) {
                    foreach (CornerGraphEdge outgoingEdge in outgoingEdgeList) {
                        
                        bool toVisited = used.Contains(outgoingEdge.to);
                        if (!toVisited) {
                            bool isFreeFromCornerOwner = outgoingEdge.fromCornerOwner == -1 || outgoingEdge.fromCornerOwner == playerId;
                            if (outgoingEdge.roadOwner == edgeOwnerCheck && isFreeFromCornerOwner) {
                                // The break statements below leave only this switch, not the edge
                                // loop.
                                switch (rule) {
                                    case ShortestPathRule.FollowRoadNetwork:
                                        used.Add(outgoingEdge.to);
                                        // Following the road network needs no piece budget or
                                        // free-way check. Every owned, passable edge is taken.
                                        agenda.Enqueue(CornerPathNode.CreateFromEdge(node, outgoingEdge, outgoingEdge.isShip ? GamePieceType.Ship : GamePieceType.Road));
                                        break;
                                    case ShortestPathRule.FreeWays:
                                    default:
                                        // Check for remaining ships for traversal of ship edges and remaining roads for traversal of road edges
                                        bool nodeCanExtendWithShip = nodeCanHaveShipAndMoreShips && aiData.Board.freeWaterWays.Contains(outgoingEdge.via);
                                        if (nodeCanExtendWithShip) {
                                            used.Add(outgoingEdge.to);
                                            agenda.Enqueue(CornerPathNode.CreateFromEdge(node, outgoingEdge, GamePieceType.Ship));
                                            break;
                                        }
                                        bool nodeCanExtendWithRoad = nodeCanHaveRoadAndMoreRoads && aiData.Board.freeLandWays.Contains(outgoingEdge.via);
                                        if (nodeCanExtendWithRoad) {
                                            used.Add(outgoingEdge.to);
                                            agenda.Enqueue(CornerPathNode.CreateFromEdge(node, outgoingEdge, GamePieceType.Road));
                                            break;
                                        }
                                        // Neither piece type fits, so the edge is skipped. Its
                                        // target corner stays unmarked, so another node may still
                                        // reach it later.
                                        continue;
                                }
                            }
                        }
                    }
                }
            }

            return roots;
        }


        /// <summary>
        /// Maps each corner reached by the FreeWays forest that touches a free way to the node with
        /// the smallest distance reaching it.
        /// </summary>
        public static Dictionary<FastCorner, CornerPathNode> PointOfRoadTargetPathMap(CyrevioPlayerDataCache aiData, int playerId) {
            Dictionary<FastCorner, CornerPathNode> result = new Dictionary<FastCorner, CornerPathNode>();
            AIBoardData boardData = aiData.Board;
            AIPlayerData player = boardData.players[playerId];
            CornerGraph cornerGraph = aiData.CornerGraph;
            HashSet<FastCorner> ownerStarts = player.allStarts;

            // Starts are all of the player's start corners, so distances count new pieces needed
            // from any of them.
            List<CornerPathNode> forest = ShortestPathForest(aiData, playerId, ownerStarts, cornerGraph, ShortestPathRule.FreeWays);

            Queue<CornerPathNode> agenda = new Queue<CornerPathNode>();
            foreach (CornerPathNode root in forest) {
                agenda.Enqueue(root);
            }

            while (agenda.Count > 0) {
                CornerPathNode node = agenda.Dequeue();

                // Every free way is tested against every forest node. A corner is recorded when it
                // includes one of them.
                foreach (FastEdge via in boardData.freeWays) {
                    if (node.cornerPosition.Includes(via)) {
                        if (!result.ContainsKey(node.cornerPosition)) {
                            result.Add(node.cornerPosition, node);
                        } else if (result[node.cornerPosition].distance > node.distance) {
                            result[node.cornerPosition] = node;
                        }
                    }
                }

                foreach (KeyValuePair<FastEdge, CornerPathNode> child in node.children) {
                    agenda.Enqueue(child.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each corner in the forest that is also in the cache's PointsOfSettlement to the
        /// node that reaches it.
        /// </summary>
        public static Dictionary<FastCorner, CornerPathNode> PointOfSettlementPathMap(CyrevioPlayerDataCache aiData, int playerId) {
            Dictionary<FastCorner, CornerPathNode> result = new Dictionary<FastCorner, CornerPathNode>();
            AIBoardData boardData = aiData.Board;
            AIPlayerData player = boardData.players[playerId];
            CornerGraph cornerGraph = aiData.CornerGraph;
            HashSet<FastCorner> ownerStarts = player.allStarts;

            List<CornerPathNode> forest = ShortestPathForest(aiData, playerId, ownerStarts, cornerGraph, ShortestPathRule.FreeWays);

            Queue<CornerPathNode> agenda = new Queue<CornerPathNode>();
            foreach (CornerPathNode root in forest) {
                agenda.Enqueue(root);
            }

            while (agenda.Count > 0) {
                CornerPathNode node = agenda.Dequeue();

                if (aiData.PointsOfSettlement.Contains(node.cornerPosition)) {
                    // ShortestPathForest queues each corner at most once, so a corner should
                    // appear only once in the walk. Dictionary.Add would throw on a repeated key.
                    result.Add(node.cornerPosition, node);
                }

                foreach (KeyValuePair<FastEdge, CornerPathNode> child in node.children) {
                    agenda.Enqueue(child.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Scores each valid city location by the cache's corner attractiveness and keeps the
        /// highest. It returns null only when there are no valid locations.
        /// </summary>
        public static Attractive<CornerPosition> BestPointForCity(CyrevioPlayerDataCache aiData, int playerId) {
            Dictionary<FastCorner, double> cornerAttractiveness = aiData.CornerAttractiveness(playerId);
            List<HexGridPosition> validLocations = CakBuildCityRule.GetValidLocations(playerId, aiData.GameState);
            if (validLocations.Count > 0) {
                CornerPosition best = null;
                // Max starts at 0, so corners with negative or missing attractiveness are never
                // chosen. If none scores at least 0, the result wraps a null corner with
                // attraction 0.
                double max = 0;
                foreach (HexGridPosition cornerPos in validLocations) {
                    double attraction = 0;
                    if (cornerAttractiveness.TryGetValue(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[cornerPos.AsCornerPos], out attraction)
                        && attraction >= max) {
                        max = attraction;
                        best = cornerPos.AsCornerPos;
                    }
                }
                return new Attractive<CornerPosition>(best, max);
            }
            return null;
        }

        /// <summary>
        /// Ranks this player's attractive cities and drops corners that already have a wall. It
        /// then returns the most attractive remaining corner where the player has a City or
        /// Metropol.
        /// </summary>
        public static Attractive<CornerPosition> BestPointForCityWall(CyrevioPlayerDataCache aiData, int playerId) {
            List<PositionedGamePiece> playerBuildings = CyrevioBoardBridge.GetAllPlayerBuildings(aiData.GameState, playerId);
            AttractiveList<CornerPosition> attractiveBuildings = RevenuesAndAttractivenessFunctions.AttractiveCitiesList(aiData, playerId);
            List<PositionedGamePiece> existingWalls = CyrevioBoardBridge.GetAllPlayerWalls(aiData.GameState, playerId);
            foreach (PositionedGamePiece wall in existingWalls) {                
                // Removes every ranked entry whose corner matches this wall's position.
                attractiveBuildings.RemoveAll((Attractive<CornerPosition> w) => { return w.Value.Equals(wall.Position.AsCornerPos); });
            }

            return attractiveBuildings.FindMostAttractive(corner => playerBuildings.Any(building => building.Position.AsCornerPos.Equals(corner) &&
                    (building.Piece.Type == GamePieceType.City ||
                    building.Piece.Type == GamePieceType.Metropol)));
        }

        public static HexGridPosition ChooseBestStartingRoad(CyrevioPlayerDataCache aiData, List<HexGridPosition> validPositionsList) {
            // The valid edge positions are converted to FastEdges so they can be compared with
            // each path's first edge.
            HashSet<FastEdge> validPositions = new HashSet<FastEdge>(validPositionsList.Select((pos) => CyrevioBoardCache.GetAllFastEdges(aiData.GameState)[pos.AsEdgePos]));

            AttractiveList<CornerPathNode> attractiveList = aiData.AttractiveSettlementList(aiData.PlayerId);

            // Picks the most attractive settlement path whose first edge is one of the valid
            // positions.
            Attractive<CornerPathNode> best = validPositionsList == null ? attractiveList.FindMostAttractive()
                : attractiveList.FindMostAttractive((cornerNode) => validPositions.Contains(cornerNode.FirstEdge));

            if(best != null) {
                return best.Value.FirstEdge.hexGridPosition;
            } else {
                // When no path qualifies, the first valid position is used. The list must then be
                // non-empty, since First throws on an empty sequence.
                return validPositionsList.First();
            }            
        }

        /// <summary>
        /// Returns the first edge toward a longest-road target, or null. The target is the cache's
        /// VirtualLongestRoadLink when virtualLink is set, and its ActiveEndTarget otherwise. A
        /// non-null validPositions list limits the edges that may be returned.
        /// </summary>
        public static FastEdge BestPointForLongestRoad(CyrevioPlayerDataCache aiData, int playerId, bool virtualLink = false, List<HexGridPosition> validPositions = null) {
            HashSet<FastEdge> validPositionsSet = validPositions == null ? null : new HashSet<FastEdge>(validPositions.Select((HexGridPosition hexpos) => CyrevioBoardCache.GetAllFastEdges(aiData.GameState)[hexpos.AsEdgePos]));

            // The count of Road pieces the player still holds gates the whole search. With none
            // left, the method returns null.
            int remainingRoads = InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, playerId, aiData.GameState).Count;
            if (remainingRoads > 0) {

                if (virtualLink) {
                    CornerPathNode rootNode = aiData.VirtualLongestRoadLink;
                    if (rootNode != null) {
                        FastEdge result = rootNode.FirstEdge;
                        if (validPositionsSet == null || validPositionsSet.Contains(result)) {
                            return result;
                        }
                    }
                } else {
                    Attractive<CornerPathNode> rootNode = aiData.ActiveEndTarget;
                    if (rootNode != null) {
                        FastEdge result = rootNode.Value.FirstEdge;
                        if (result != null) {
                            if (validPositionsSet == null || validPositionsSet.Contains(result)) {
                                return result;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first edge of the most attractive settlement path whose first step is a road
        /// on a valid edge. Paths of distance 0 have no step and are skipped.
        /// </summary>
        public static FastEdge BestPointForRoadToAttractiveSettlement(CyrevioPlayerDataCache aiData, int playerId, List<HexGridPosition> validPositions = null) {
            HashSet<FastEdge> validPositionsSet = validPositions == null ? null : new HashSet<FastEdge>(validPositions.Select((HexGridPosition hexpos) => CyrevioBoardCache.GetAllFastEdges(aiData.GameState)[hexpos.AsEdgePos]));
            
            int remainingRoads = InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, playerId, aiData.GameState).Count;
            if (remainingRoads > 0) {
                AttractiveList<CornerPathNode> attractiveList = aiData.AttractiveSettlementList(playerId);

                Attractive<CornerPathNode> bestNode = attractiveList.FindMostAttractive(cornerNode => {
                    CornerPathNode target = cornerNode.distance > 0 ? cornerNode.Path[0] : null;
                    return target != null &&
                           target.viaPiece == GamePieceType.Road &&
                           (validPositionsSet == null || validPositionsSet.Contains(target.viaEdge));
                });
                if (bestNode != null) {
                    Attractive<CornerPathNode> rootNode = aiData.ActiveEndTarget;
                    if (rootNode != null) {
                        List<CornerPathNode> activePath = rootNode.Value.Path;
                        // When the active end target leads to the same corner over the same
                        // distance and also starts with a road, its first edge is returned
                        // instead. This keeps an equally long alternative path from replacing the
                        // one already being built.
                        if (bestNode.Value.cornerPosition.Equals(rootNode.Value.cornerPosition)
                            && rootNode.Value.distance == bestNode.Value.distance
                            && activePath[0].viaPiece == GamePieceType.Road) {
                            if (validPositionsSet == null || validPositionsSet.Contains(activePath[0].viaEdge)) {
                                return activePath[0].viaEdge;
                            }
                        }
                    }
                    // Falls back to the first step of the best-ranked path when the active target
                    // does not match or its edge is not valid.
                    return bestNode.Value.Path[0].viaEdge;
                }
            }

            return null;
        }

        /// <summary>
        /// Decides between building toward a settlement corner and discovering fog. All four
        /// results are always assigned. Attraction stays 0 when no settlement target exists.
        /// </summary>
        public static void CalculateBestRevenuePosition(CyrevioPlayerDataCache aiData, out CornerPathNode settlementTarget, out CornerPathNode fogTarget, out bool shouldDiscoverFog, out double attraction) {
            Attractive<CornerPathNode> bestSettlementTarget = aiData.BestTargetForSettlement(aiData.PlayerId);
            Attractive<CornerPathNode> bestFogDiscoverTarget = aiData.BestTargetForFogDiscover(aiData.PlayerId);

            // A best target missing, or marked IsBlocked by the knight corner tasks, is replaced
            // by the cache's alternative settlement target. That replacement may itself be null.
            if(bestSettlementTarget == null || aiData.KnightCornerTasks[bestSettlementTarget.Value.cornerPosition].Contains(KnightForce.KnightTask.IsBlocked)) {
                // The best one is blocked
                bestSettlementTarget = aiData.BestTargetForAlternativeSettlement(aiData.PlayerId);
            }

            attraction = 0d;
            // Look at all the fog corners and choose the discovery that is most attractive when all other methods fail
            bool isAdjacentToFog = aiData.FogBonusState != AIExpansion.High && bestSettlementTarget != null &&
                                   bestSettlementTarget.Value.Path.Count == 0 &&  bestSettlementTarget.Value.cornerPosition.neighbors.Where((n) => n != null && n.isFog).Count() >= 1;
            // With a High fog bonus, fog is favoured when the settlement target is already
            // discovered and worth less than the fog bonus.
            bool presentNonFog = aiData.FogBonusState == AIExpansion.High && bestSettlementTarget != null && 
                                 bestSettlementTarget.Value.cornerPosition.isDiscovered && bestSettlementTarget.Attraction < aiData.FogBonus;
            // Fog discovery needs a fog target at least one step away and a settlement target. For
            // example, a settlement worth 3.0 and a fog target worth 4.5 with a two-step path give
            // true, and attraction 4.5.
            shouldDiscoverFog = bestFogDiscoverTarget != null && bestFogDiscoverTarget.Value.Path.Count > 0 && bestSettlementTarget != null &&
                                (bestFogDiscoverTarget.Attraction > bestSettlementTarget.Attraction || isAdjacentToFog || presentNonFog);

            settlementTarget = bestSettlementTarget != null ? bestSettlementTarget.Value : null;
            // The fog target is returned even when it is not chosen, so callers can use it as a
            // fallback.
            fogTarget = bestFogDiscoverTarget != null ? bestFogDiscoverTarget.Value : null;

            if(settlementTarget != null) {
                if (!shouldDiscoverFog) {
                    attraction = bestSettlementTarget.Attraction;
                } else if (fogTarget != null) {
                    if (shouldDiscoverFog) {
                        attraction = bestFogDiscoverTarget.Attraction;
                    }
                }
            }            
        }
        
        /// <summary>
        /// Returns the first edge to place a ship on, or null when the player has no ships left or
        /// nothing qualifies.
        /// </summary>
        public static FastEdge BestPointForShip(CyrevioPlayerDataCache aiData, int playerId, List<HexGridPosition> validPositions = null) {
            HashSet<FastEdge> validPositionsSet = validPositions == null ? null : new HashSet<FastEdge>(validPositions.Select((HexGridPosition hexpos) => CyrevioBoardCache.GetAllFastEdges(aiData.GameState)[hexpos.AsEdgePos]));

            int remainingShips = InventoryOperations.GetGamePiecesOfType(GamePieceType.Ship, playerId, aiData.GameState).Count;
            if (remainingShips > 0) {
                CornerPathNode revenueTarget = null;
                CornerPathNode fogTarget = null;
                bool shouldDiscoverFog = false;
                double attraction;
                CalculateBestRevenuePosition(aiData, out revenueTarget, out fogTarget, out shouldDiscoverFog, out attraction);

                // The fog target is used when fog discovery wins; otherwise the revenue target is
                // used.
                CornerPathNode settlementTarget = shouldDiscoverFog ? fogTarget : revenueTarget;

                // The chosen target is dropped when it is missing, already reached, starts with a
                // road, or begins outside the valid positions. It is then replaced by the most
                // attractive settlement path whose first step is a ship on a valid edge.
                if (settlementTarget == null || settlementTarget.distance == 0 || settlementTarget.Path[0].viaPiece != GamePieceType.Ship
                    || (validPositionsSet != null && !validPositionsSet.Contains(settlementTarget.FirstEdge))) {
                    AttractiveList<CornerPathNode> attractiveList = aiData.AttractiveSettlementList(playerId);
                    Attractive<CornerPathNode> bestAlternativeNode = attractiveList.FindMostAttractive(cornerNode => {
                        CornerPathNode target = cornerNode.distance > 0 ? cornerNode.Path[0] : null;
                        return target != null &&
                               target.viaPiece == GamePieceType.Ship &&
                               (validPositionsSet == null || validPositionsSet.Contains(target.viaEdge));
                    });
                    settlementTarget = bestAlternativeNode == null ? null : bestAlternativeNode.Value;
                }

                if (settlementTarget != null) {
                    Attractive<CornerPathNode> rootNode = aiData.ActiveEndTarget;
                    if (rootNode != null) {
                        List<CornerPathNode> activePath = rootNode.Value.Path;
                        // As with roads, the active end target's first edge wins when it reaches
                        // the same corner at the same distance with a ship step.
                        if (settlementTarget.cornerPosition.Equals(rootNode.Value.cornerPosition)
                            && rootNode.Value.distance == settlementTarget.distance
                            && activePath[0].viaPiece == GamePieceType.Ship) {
                            if (validPositionsSet == null || validPositionsSet.Contains(activePath[0].viaEdge)) {
                                return activePath[0].viaEdge;
                            }
                        }
                    }

                    return settlementTarget.FirstEdge;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the corner of the most attractive settlement path within maxDist pieces and
        /// inside the valid set, or null when none qualifies.
        /// </summary>
        public static FastCorner FindBestPointForSettlementInDistance(CyrevioPlayerDataCache aiData, int playerId, int maxDist, List<HexGridPosition> validPositions = null) {
            HashSet<FastCorner> validPositionsSet = validPositions == null ? null : new HashSet<FastCorner>(validPositions.Select((HexGridPosition hexpos) => CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[hexpos.AsCornerPos]));
            
            AttractiveList<CornerPathNode> attractiveList = aiData.AttractiveSettlementList(playerId);

            Attractive<CornerPathNode> bestNode = attractiveList.FindMostAttractive(cornerNode => cornerNode.distance <= maxDist && (validPositionsSet == null || validPositionsSet.Contains(cornerNode.cornerPosition)));
            return bestNode == null ? null : bestNode.Value.cornerPosition;
        }

        public static FastCorner BestPointForSettlement(CyrevioPlayerDataCache aiData, int playerId, List<HexGridPosition> validPositions = null) {
            // maxDist 0 keeps only corners the player can settle without placing any more roads or
            // ships.
            return FindBestPointForSettlementInDistance(aiData, playerId, 0, validPositions);
        }

        /// <summary>
        /// Finds a single ship move toward a target that starts with a ship step. It returns
        /// (current ship edge, new edge) or null.
        /// </summary>
        public static Tuple<EdgePosition, EdgePosition> GoodShipMove(CyrevioPlayerDataCache aiData, Dictionary<HexGridPosition, List<HexGridPosition>> possibleMovePositionsPerShip) {
            Attractive<CornerPathNode> settlementTarget = aiData.BestTargetForSettlement(aiData.PlayerId);
            // Targets are tried in order: best settlement, alternative settlement, fog discovery,
            // and finally the virtual longest-road link. Each fallback is used only while the
            // current target is missing, reached, or does not start with a ship.
            if (settlementTarget == null || settlementTarget.Value.distance == 0 || settlementTarget.Value.Path[0].viaPiece != GamePieceType.Ship) {
                settlementTarget = aiData.BestTargetForAlternativeSettlement(aiData.PlayerId);
            }
            if (settlementTarget == null || settlementTarget.Value.distance == 0 || settlementTarget.Value.Path[0].viaPiece != GamePieceType.Ship) {
                settlementTarget = aiData.BestTargetForFogDiscover(aiData.PlayerId);
            }
            if (settlementTarget == null || settlementTarget.Value.distance == 0 || settlementTarget.Value.Path[0].viaPiece != GamePieceType.Ship) {
                CornerPathNode virtualLongestRoad = aiData.VirtualLongestRoadLink;
                if (virtualLongestRoad != null && virtualLongestRoad.Path.Count > 0 && virtualLongestRoad.Path[0].viaPiece == GamePieceType.Ship) {
                    // The virtual longest-road link has no ranking of its own, so it is wrapped
                    // with a fixed attraction of 1.
                    settlementTarget = new Attractive<CornerPathNode>(virtualLongestRoad, 1);
                }
            }

            // Move towards target
            if (settlementTarget != null && settlementTarget.Value.distance > 0 && settlementTarget.Value.Path[0].viaPiece == GamePieceType.Ship) {                
                // Returns the move of the first ship, in dictionary order, that can be moved onto
                // the target's first edge.
                foreach (KeyValuePair<HexGridPosition, List<HexGridPosition>> tuple in possibleMovePositionsPerShip) {
                    foreach (HexGridPosition option in tuple.Value) {
                        FastEdge edge = settlementTarget.Value.FirstEdge;
                        if (option.AsEdgePos.Equals(edge.position)) {
                            return new Tuple<EdgePosition, EdgePosition>(tuple.Key.AsEdgePos, option.AsEdgePos);
                        }
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// For each corner in this player's settlement path map, finds the opponent who reaches it
        /// in the fewest steps and scores the gap between the two distances.
        /// </summary>
        public static Dictionary<FastCorner, Competitor> DegreeOfCompetitionMap(CyrevioPlayerDataCache aiData) {
            Dictionary<FastCorner, Competitor> result = new Dictionary<FastCorner, Competitor>();

            Dictionary<FastCorner, CornerPathNode> myPathMap = aiData.SettlementPathMap(aiData.PlayerId);
            Dictionary<int, Dictionary<FastCorner, CornerPathNode>> otherPlayersPathMap = new Dictionary<int, Dictionary<FastCorner, CornerPathNode>>();
            foreach (int id in aiData.OpponentIds) {
                otherPlayersPathMap.Add(id, aiData.SettlementPathMap(id));
            }

            foreach(KeyValuePair<FastCorner, CornerPathNode> myEntry in myPathMap) {
                int myDistance = myEntry.Value.distance;
                // The competitor stays -1, and bestDistance stays int.MaxValue, when no opponent
                // can reach the corner. The gap is then far outside the window and the score is
                // NO_COMPETITION_VALUE.
                int bestCompetitorId = -1;
                int bestDistance = int.MaxValue;
                // Holds the first step of this player's path, or null when the corner is already
                // reachable without new pieces.
                CornerPathNode targetPathNode = myEntry.Value.Path.Count > 0 ? myEntry.Value.Path[0] : null;
                foreach (KeyValuePair<int, Dictionary<FastCorner, CornerPathNode>> otherEntry in otherPlayersPathMap) {
                    CornerPathNode node;
                    if (otherEntry.Value.TryGetValue(myEntry.Key, out node)) {
                        // The comparison is strict, so on equal distances the opponent listed
                        // first in the map is kept.
                        if (node.distance < bestDistance) {
                            bestDistance = node.distance;
                            bestCompetitorId = otherEntry.Key;
                        }
                    }
                }

                int value = NO_COMPETITION_VALUE;

                // The gap is positive when the opponent is further away. For example, mine 3 and
                // theirs 1 gives -2 (opponent ahead). Mine 1 and theirs 3 gives 2. Equal distances
                // give 10, and a gap of 4 gives 0.
                int distanceDifference = bestDistance - myDistance;
                if (distanceDifference <= MAX_COMPETITION_VALUE && distanceDifference >= -MAX_COMPETITION_VALUE) {
                    if (distanceDifference == 0) {
                        value = SAME_COMPETITION_VALUE;
                    } else {
                        value = distanceDifference;
                    }
                } 
                
                result[myEntry.Key] = new Competitor(bestCompetitorId, value, myEntry.Key, targetPathNode);
            }

            return result;
        }

        /// <summary>
        /// Maps each opponent's best settlement corner to that opponent's id. If two opponents
        /// share a corner, the later id in OpponentIds overwrites the earlier one.
        /// </summary>
        public static Dictionary<FastCorner, int> OpponentBestBuildingPoints(CyrevioPlayerDataCache aiData) {
            Dictionary<FastCorner, int> result = new Dictionary<FastCorner, int>();
            foreach (int i in aiData.OpponentIds) {
                Attractive<CornerPathNode> bestOwn = aiData.BestTargetForSettlement(i);
                if (bestOwn != null) {
                    result[bestOwn.Value.cornerPosition] = i;
                }
            }
            return result;
        }

        /// <summary>
        /// In seafarer games, returns the path's root corner when the first step is not a free land
        /// way and the root is not one of the player's ship starts. Otherwise, or for paths with no
        /// steps, it returns null.
        /// </summary>
        public static FastCorner IsPathBlockedByMissingPort(CyrevioPlayerDataCache aiData, CornerPathNode cornerNode) {
            if (aiData.IsSeafarer && cornerNode.distance > 0) {
                CornerPathNode current = cornerNode.Root;
                CornerPathNode first = cornerNode.Path.First();
                if(!aiData.Board.freeLandWays.Contains(first.viaEdge) && !aiData.Player.shipStarts.Contains(current.cornerPosition)) {
                    return current.cornerPosition;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the fewest pieces needed to reach any fog corner through the road target map, or
        /// int.MaxValue when no fog corner is reachable. For example, fog corners at distances 4
        /// and 2 give 2.
        /// </summary>
        public static int CalculateFogDistance(CyrevioPlayerDataCache aiData, int playerId) {
            Dictionary<FastCorner, CornerPathNode> roadTargetMap = aiData.RoadTargetPathMap(playerId);

            int currentMinDist = int.MaxValue;
            foreach(FastCorner fog in CyrevioBoardCache.GetAllFastFogCorners(aiData.GameState).Values) {
                if (roadTargetMap.ContainsKey(fog)) {
                    CornerPathNode fogNode = roadTargetMap[fog];
                    if (fogNode.distance < currentMinDist) {
                        currentMinDist = fogNode.distance;
                    }
                }
            }

            return currentMinDist;      
        }
    }
}
