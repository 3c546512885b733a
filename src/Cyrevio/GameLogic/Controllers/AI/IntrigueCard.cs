/*
 * Decides whether the AI plays Intrigue and which opposing knight it targets. The constructor asks
 * CakProgressCardIntrigueRule for the knight positions open to the AI and sets the rank. It then
 * picks a target through FindKnightToBanish and sets ShouldPlay from the difficulty and the helper
 * checks. The chosen position is kept in banishedKnight, and SetupAction later copies it into the
 * action's candidate selection, so the constructor's result is what the action carries.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class IntrigueCard : ProgressCard
    {
        /// <summary>
        /// Caps how many of the AI's leading building projects FindKnightToBanish compares with
        /// each candidate knight.
        /// </summary>
        private const int MAX_PROJECTS_TO_CHECK = 3;
        /// <summary>
        /// Target chosen at construction; null when there is no candidate knight or no building
        /// project, and SetupAction then writes null into the action.
        /// </summary>
        private HexGridPosition banishedKnight;

        public IntrigueCard(CyrevioPlayerDataCache aiData)
            : base(aiData)
        {
            var knightPositions = CakProgressCardIntrigueRule.CreatePossibleKnightPositions(aiData.GameState, aiData.OpponentIds, aiData.PlayerId);
            var cornerPositions = knightPositions.Select(hexPosition => hexPosition.AsCornerPos).ToList();

            // No candidate knight gives rank 0, which ChooseCardToDiscard treats like a card
            // without an evaluator; any candidate gives 24.
            DecisionNr = knightPositions.Count == 0 ? 0 : 24;
            SequenceNr = 160;
            Type = ProgressCardType.Intrigue;

            var bestKnightPos = FindKnightToBanish(aiData, cornerPositions);
            banishedKnight = bestKnightPos != null ? new HexGridPosition(bestKnightPos) : null;

            // On Easy any found target is enough; other levels also need the target on a corner of
            // a settlement or knight project of the AI, or BanishedKnightWouldBeDestroyed to hold.
            if (aiData.Difficulty == AIDifficulty.Easy)
            {
                ShouldPlay = banishedKnight != null;
            }
            else
            {
                ShouldPlay = (banishedKnight != null) && (KnightPositionIsPossibleSettlementOrKnightSpot(aiData, bestKnightPos) ||
                    BanishedKnightWouldBeDestroyed(aiData, bestKnightPos));
            }
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            action.CyrevioGameActionState.AsCandidates.SelectedPosition = banishedKnight;
        }

        /// <summary>
        /// True when any Settlement or BuildKnight project of the AI includes the knight's corner;
        /// other project types are ignored, and an empty project list gives false.
        /// </summary>
        private bool KnightPositionIsPossibleSettlementOrKnightSpot(CyrevioPlayerDataCache aiData, CornerPosition knightCorner)
        {
            foreach(var project in aiData.BuildingProjects)
            {
                if((project.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.Settlement) ||
                   (project.GetBuildingProjectType() == AIBuildingProject.BuildProjectType.BuildKnight))
                {
                    if(project.PositionIncludesCorner(aiData, knightCorner))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the unit on the corner, asks BuildOperations.GetKnightPositions for that unit's
        /// owner, and returns true only when that list is empty.
        /// </summary>
        private bool BanishedKnightWouldBeDestroyed(CyrevioPlayerDataCache aiData, CornerPosition knightPosition)
        {
            var knight = CyrevioBoardBridge.GetUnitAtPosition(aiData.GameState, knightPosition);
            var allKnights = BuildOperations.GetKnightPositions(knight.Piece.OwnedByPlayer, aiData.GameState);

            return allKnights.Count == 0;
        }

        /// <summary>
        /// Checks candidates in the order the rule returned them. For each one it tests the leading
        /// projects, then the AI's longest road, then its virtual longest road, and returns the
        /// first candidate found on any of them. With no match the first candidate is returned, so
        /// null comes only from the early exit.
        /// </summary>
        private CornerPosition FindKnightToBanish(CyrevioPlayerDataCache aiData, List<CornerPosition> knightCorners)
        {
            if(knightCorners.Count == 0 || aiData.BuildingProjects.Count == 0)
            {
                return null;
            }

            var currentProjects = new List<AIBuildingProject>();
            // With 5 projects this takes the first 3, since Min(3, 4) is 3.
            currentProjects = aiData.BuildingProjects.GetRange(0, System.Math.Min(MAX_PROJECTS_TO_CHECK, aiData.BuildingProjects.Count - 1));

            foreach(var currentKnightCorner in knightCorners)
            {
                foreach(var project in currentProjects)
                {
                    if(project.PositionIncludesCorner(aiData, currentKnightCorner))
                    {
                        return currentKnightCorner;
                    }
                }

                // Both road paths are read again for every candidate, and a null road is skipped.
                var longestRoad = aiData.LongestRoad(aiData.PlayerId);

                if(longestRoad != null)
                {
                    foreach(var node in longestRoad.Path)
                    {
                        if(node.cornerPosition.Equals(currentKnightCorner))
                        {
                            return currentKnightCorner;
                        }
                    }
                }

                var virtualLongestRoad = aiData.VirtualLongestRoad;

                if(virtualLongestRoad != null)
                {
                    foreach(var node in virtualLongestRoad.Path)
                    {
                        if(node.cornerPosition.Equals(currentKnightCorner))
                        {
                            return currentKnightCorner;
                        }
                    }
                }
            }

            return knightCorners[0];
        }
    }
}
