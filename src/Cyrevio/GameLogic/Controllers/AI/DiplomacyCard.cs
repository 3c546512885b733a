/*
 * Decides whether the AI plays the Diplomat progress card, and whether it uses the card to move
 * one of its own loose roads or ships or to remove an opponent's. The constructor finds own loose
 * pieces worth moving, then decides by difficulty. Easy weighs moving against hitting the leading
 * opponent. Harder levels first try to clear an emergency building spot, then move a piece, then
 * hit the leader if enough cards remain. SetupAction sends whichever position survived; the helper
 * queries only read the game state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Controllers.AI
{
    internal class DiplomacyCard : ProgressCard
    {
        private const int MAX_PROJECTS_TO_CHECK = 1;
        /// <summary>
        /// Own road or ship to relocate; when the constructor sets this, it clears roadToDestroy.
        /// </summary>
        private HexGridPosition roadToMove;
        /// <summary>
        /// Opponent road to remove; used only when roadToMove is null.
        /// </summary>
        private HexGridPosition roadToDestroy;

        public DiplomacyCard(CyrevioPlayerDataCache aiData)
            : base(aiData)
        {
            // The higher decision number applies during a longest-road emergency.
            if (ProgressCards.HasLongestRoadEmergency(aiData))
            {
                DecisionNr = 33;
            }
            else
            {
                DecisionNr = 11;
            }
            SequenceNr = 140;
            Type = ProgressCardType.Diplomat;
            var list = GetRoadsToMoveToAttractivePosition(aiData);
            // The first building project is treated as the AI's current goal.
            AIBuildingProject bestProject = aiData.BuildingProjects.FirstOrDefault();
            var isRoadProject = bestProject != null && bestProject.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.Roads;
            var isShipProject = bestProject != null && bestProject.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.Ships;
            var isExpansionProject = isRoadProject || isShipProject;
            if (list.Count > 0)
            {
                // If BuildingProject is Roads or Ships take the piece from our Collection
                // otherwise nothing is moved.
                if (isRoadProject)
                {
                    // Find returns null when none of the listed positions holds a road, so
                    // roadToMove can stay null even when the list is not empty.
                    roadToMove = list.Find(r => CyrevioBoardBridge.GetAllRoads(aiData.GameState).Exists(p => p.Position.AsEdgePos.Equals(r.AsEdgePos)));
                }
                else if (isShipProject)
                {
                    roadToMove = list.Find(r => CyrevioBoardBridge.GetAllShips(aiData.GameState).Exists(p => p.Position.AsEdgePos.Equals(r.AsEdgePos)));
                }
            }
            // Easy: moving wins over destroying when both are possible. If neither is possible,
            // ShouldPlay is not set here.
            if(aiData.Difficulty == Common.GameLogic.Model.AIDifficulty.Easy)
            {
                roadToDestroy = GetRoadFromLeadingPlayer(aiData);
                if (roadToMove != null && isExpansionProject)
                {
                    roadToDestroy = null;
                    ShouldPlay = true;
                }
                else if (roadToDestroy != null)
                {
                    roadToMove = null;
                    ShouldPlay = true;
                }
            }
            else
            {
                var playerDest = -1;
                // True with more than two cards in hand, or with exactly two while the
                // intermediate state shows a Diplomat progress card being played.
                bool isCardRemaining = (InventoryOperations.GetCards(aiData.PlayerId, aiData.GameState).Count > 2) || 
                    ((InventoryOperations.GetCards(aiData.PlayerId, aiData.GameState).Count == 2) && 
                     (aiData.GameState.IntermediateState.ProgressCardState != null) && 
                     (aiData.GameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Diplomat));

                // Priority: clearing a blocked emergency spot first, then moving for an expansion
                // project, then removing the leader's road only while cards remain.
                if (CheckSolveEmergencyByRoadRemoval(aiData, out playerDest, out roadToDestroy))
                {
                    roadToMove = null;
                    ShouldPlay = true;
                }
                else if (roadToMove != null && isExpansionProject)
                {
                    roadToDestroy = null;
                    ShouldPlay = true;
                }
                else if (isCardRemaining)
                {
                    roadToMove = null;
                    roadToDestroy = GetRoadFromLeadingPlayer(aiData);
                    ShouldPlay = (roadToDestroy != null);
                }
            }
        }

        /// <summary>
        /// Collects the AI's own roads and ships whose edge IsEdgeFullConnected reports false. A
        /// piece counts as attractive when a corner-graph edge from one of its corners runs via the
        /// edge from DegreesOfFreedom.BestPointForRoadToAttractiveSettlement. The loose
        /// non-attractive pieces are returned, and only when at least one attractive piece exists.
        /// Example: loose pieces A, B and C where only A reaches that edge return B and C; if none
        /// reach it, the list is empty.
        /// </summary>
        public List<HexGridPosition> GetRoadsToMoveToAttractivePosition(CyrevioPlayerDataCache aiData)
        {
            var allPathes = BoardQuery.GetAllPathes(aiData.GameState);
            var attractiveRoads = new List<HexGridPosition>();
            var roads = new List<HexGridPosition>();

            // Collect Road points where we can set a road to an attractive position
            foreach (var path in allPathes)
            {
                if (!BoardQuery.IsEdgeFullConnected(aiData.GameState, path.Piece.OwnedByPlayer, path.Position.AsEdgePos) &&
                     path.Piece.OwnedByPlayer == aiData.PlayerId)
                {
                    var position = path.Position.AsEdgePos.ToHexGridPosition;
                    roads.Add(position);
                    var cornersOfEdge = HexGridUtil.GetCornersForEdge(path.Position.AsEdgePos);
                    foreach (var corner in cornersOfEdge)
                    {
                        var attraciveSpot = DegreesOfFreedom.BestPointForRoadToAttractiveSettlement(aiData, aiData.PlayerId);
                        if (attraciveSpot != null)
                        {
                            var fastEdge = attraciveSpot.hexGridPosition;

                            List<CornerGraphEdge> edges;
                            // Only edge-type spots are compared, and a corner missing from the
                            // corner graph is skipped.
                            if (fastEdge.PosType == HexGridPositionType.Edge && 
                                aiData.CornerGraph.edges.TryGetValue(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[corner], out edges))
                            {
                                foreach (var edge in edges)
                                {
                                    if (fastEdge.AsEdgePos.Equals(edge.via))
                                    {
                                        if(!attractiveRoads.Contains(position))
                                            attractiveRoads.Add(position);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Attractive pieces are removed so that the piece already leading to the good spot is
            // never moved.
            roads = roads.Except(attractiveRoads).ToList();
            if (attractiveRoads.Count == 0)
            {
                return new List<HexGridPosition>();
            }
            else
            {
                return roads;
            }
        }

        /// <summary>
        /// Returns the first path of the leading opponent whose edge IsEdgeFullConnected reports
        /// false. Returns null when there is no leader or the leader is the AI itself.
        /// </summary>
        private HexGridPosition GetRoadFromLeadingPlayer(CyrevioPlayerDataCache aiData)
        {
            var leadingPlayer = EndGame.GetLeadingOpponent(aiData);
            var myPlayerId = aiData.PlayerId;
            if (leadingPlayer != myPlayerId && leadingPlayer != -1)
            {
                var allPathes = BoardQuery.GetAllPathes(aiData.GameState);
                foreach (var path in allPathes)
                {
                    if (!BoardQuery.IsEdgeFullConnected(aiData.GameState, path.Piece.OwnedByPlayer, path.Position.AsEdgePos) && path.Piece.OwnedByPlayer == leadingPlayer)
                    {
                        return path.Position;
                    }
                }
            }
            return null;
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            // roadToMove takes precedence; this can set null when neither position was chosen.
            action.CyrevioGameActionState.AsCandidates.SelectedPosition = roadToMove != null ? roadToMove : roadToDestroy;
        }

        /// <summary>
        /// Looks for an opponent's loose path on the emergency project's primary spot. A corner
        /// spot checks each of its edges; an edge spot checks that edge alone. The out values stay
        /// -1 and null when nothing matches.
        /// </summary>
        public bool CheckSolveEmergencyByRoadRemoval(CyrevioPlayerDataCache aiData, out int ownerPlayerId, out HexGridPosition roadToRemove)
        {
            AIBuildingProject bestProject = aiData.BuildingProjects.FirstOrDefault();
            var allPathes = BoardQuery.GetAllPathes(aiData.GameState);
            ownerPlayerId = -1;
            roadToRemove = null;
            if (bestProject != null && bestProject.IsEmergency && bestProject.PrimaryPosition != null)
            {
                if (bestProject.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.Settlement ||
                    bestProject.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.Roads ||
                    bestProject.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.Ships)
                {
                    if (bestProject.PrimaryPosition.AsCornerPos != null)
                    {
                        foreach (var edge in bestProject.PrimaryPosition.AsCornerPos.GetEdges())
                        {
                            if (CheckFreeAttractiveEdges(aiData, edge, allPathes, out ownerPlayerId, out roadToRemove))
                            {
                                return true;
                            }
                        }
                    }
                    else if (bestProject.PrimaryPosition.AsEdgePos != null)
                    {
                        if (CheckFreeAttractiveEdges(aiData, bestProject.PrimaryPosition.AsEdgePos, allPathes, out ownerPlayerId, out roadToRemove))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first path in roadsToCheck that sits on the given edge, belongs to another
        /// player and has an edge IsEdgeFullConnected reports false. On success its position and
        /// owner go to the out parameters.
        /// </summary>
        public bool CheckFreeAttractiveEdges(CyrevioPlayerDataCache aiData, EdgePosition edge, List<PositionedGamePiece> roadsToCheck, out int ownerPlayerId, out HexGridPosition roadToRemove)
        {
            ownerPlayerId = -1;
            roadToRemove = null;

            foreach (var path in roadsToCheck)
            {
                if (!BoardQuery.IsEdgeFullConnected(aiData.GameState, path.Piece.OwnedByPlayer, path.Position.AsEdgePos) &&
                    path.Piece.OwnedByPlayer != aiData.PlayerId && edge.Equals(path.Position.AsEdgePos))
                {
                    roadToRemove = path.Position;
                    ownerPlayerId = path.Piece.OwnedByPlayer;
                    return true;
                }
            }
            return false;
        }
    }
}
