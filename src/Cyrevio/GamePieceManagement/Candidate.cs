/*
 * Plain data holder for one option a player could choose, such as building, upgrading, moving or
 * removing the robber, with its hex position, resource vectors, piece type, game action, event and
 * city-improvement details.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;

namespace Cyrevio.GamePieceManagement
{
    public class Candidate
    {
        /// <summary>
        /// Undefined comes first, so it is the value of a buildType field that was never assigned.
        /// </summary>
        public enum CandidateType { Undefined, BuildRoad, BuildShip, BuildSettlement, BuildCity, BuildWall, UpgradeCity, MoveShip, BuildKnight, ActivateKnight, UpgradeKnight, MoveKnight, RemoveRobber }
        public string lokaKey = string.Empty;
        public string leftValue = string.Empty;
        public string rightValue = string.Empty;
        public HexGridPosition position;
        public ResourceVector neededResources;
        public ResourceVector givenResources;
        public CandidateType buildType;
        public GamePieceType pieceType;
        public CommonGameActionState action;
        public DelayedControllerEvent eventController;
        public CityImprovementType cityImprovementType;
        public int cityImprovementLevel;
        public bool canBuild;
        public bool isCityImprovement;
    }
}
