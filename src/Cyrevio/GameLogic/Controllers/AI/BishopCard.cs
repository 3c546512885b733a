/*
 * Decides whether and where the AI plays the Bishop progress card. The constructor sets the card's
 * ranking numbers, picks a robber target tile and sets ShouldPlay from whether a tile was found.
 * SetupAction later copies that tile into the pending action as a robber placement, so it depends
 * on the constructor's result.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Controllers.AI
{
    internal class BishopCard : ProgressCard
    {
        /// <summary>
        /// Target tile for the robber; null when no candidate qualified, which also leaves
        /// ShouldPlay false.
        /// </summary>
        private FacePosition robber;

        public BishopCard(CyrevioPlayerDataCache aiData) 
            : base(aiData)
        {
            DecisionNr = 22;
            SequenceNr = 220;
            Type = ProgressCardType.Bishop;
            robber = FindFieldWithMostImpact(aiData);
            // On Hard difficulty a non-null tile from KnightForce.ChainRobberAction replaces the
            // one found above; a null result keeps the earlier choice.
            if (aiData.Difficulty == Common.GameLogic.Model.AIDifficulty.Hard)
            {
                var hexPos = KnightForce.ChainRobberAction(aiData, null, true);
                if (hexPos != null)
                    robber = hexPos.AsFacePos;
            }
            ShouldPlay = robber != null;
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            action.CyrevioGameActionState.AsCandidates.SelectedPosition = new HexGridPosition(robber);
            action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Robber;
        }

        /// <summary>
        /// Picks the robber candidate with no building of the AI's own on its corners and the most
        /// buildings of other players, breaking ties by the higher TileDisturbanceFactor. Because
        /// the best count and risk both start at zero, a tile with no foreign buildings and zero
        /// risk is never chosen, so the result can be null. Example: tile A with 2 foreign
        /// buildings and risk 0.1 loses to tile B with 2 and risk 0.4.
        /// </summary>
        private FacePosition FindFieldWithMostImpact(CyrevioPlayerDataCache aiData)
        {
            FacePosition result = null;
            var possibleFieldPositions = BaseRobberRule.CreateRobberCandidates(aiData.GameState).Select(hexPosition => 
                                                                       hexPosition.AsFacePos).ToList();
            
            var buildingCount = 0;
            var risk = 0.0d;
            foreach (var candidate in possibleFieldPositions)
            {
                var hasMyBuilding = false;
                var currentCount = 0;
                var allCorners = candidate.GetCorners();

                foreach (var cornerPos in allCorners)
                {
                    var building = CyrevioBoardBridge.GetBuildingAtPosition(aiData.GameState,cornerPos);
                    if (building != null)
                    {
                        if (building.Piece.OwnedByPlayer == aiData.PlayerId)
                        {
                            hasMyBuilding = true;
                        }
                        else
                        {
                            currentCount++;
                        }
                    }
                }
                var currentRisk = AIData.TileDisturbanceFactor.GetValueOrDefault(candidate, 0.0d);
                // One own building on any corner rules the tile out, however many foreign
                // buildings it touches.
                if (!hasMyBuilding)
                {
                    if (currentCount > buildingCount || (currentCount == buildingCount && currentRisk > risk))
                    {
                        buildingCount = currentCount;
                        result = candidate;
                        risk = currentRisk;
                    }

                }
            }
            return result;
        }
    }
}
