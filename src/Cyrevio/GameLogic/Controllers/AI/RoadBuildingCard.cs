/*
 * Decides whether the AI should play the Road Building progress card. DecisionNr checks, in order,
 * a longest road emergency, a settlement target one or two steps away and a road or ship building
 * project, keeping 4 otherwise. Whether to play is left entirely to
 * DevCards.ShouldPlayRoadBuilding, independent of DecisionNr.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class RoadBuildingCard : ProgressCard
	{
		public RoadBuildingCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			DecisionNr = 4;
			if (IsLongestRoadEmergencyCase(aiData))
			{
				DecisionNr = 32;
			}
			else if (AreRoadsMissingToSolveEmergencyCase(aiData))
			{
				DecisionNr = 26;
			}
			else if (ProgressCards.BuildingProjectIsTypeOf(aiData, AIBuildingProject.BuildProjectType.Roads)
				|| ProgressCards.BuildingProjectIsTypeOf(aiData, AIBuildingProject.BuildProjectType.Ships))
			{
				DecisionNr = 12;
			}

			SequenceNr = 130;
			Type = ProgressCardType.RoadBuilding;
			ShouldPlay = DevCards.ShouldPlayRoadBuilding(aiData);
		}

		private bool IsLongestRoadEmergencyCase(CyrevioPlayerDataCache aiData)
		{
			return ProgressCards.HasLongestRoadEmergency(aiData);
		}

		private bool AreRoadsMissingToSolveEmergencyCase(CyrevioPlayerDataCache aiData)
		{
			Attractive<CornerPathNode> attractive = aiData.BestTargetForSettlement(aiData.PlayerId);
			if (attractive != null)
			{
				int distanceToNextBuildingSite = attractive.Value.distance;
				// A distance of 0, or of 3 or more, does not count; a target three steps away
				// yields false.
				return distanceToNextBuildingSite == 1 || distanceToNextBuildingSite == 2;
			}

			return false;
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			// Picks, among the action's valid positions, the edge leading toward the most
			// attractive settlement site.
			FastEdge BestRoad = DegreesOfFreedom.BestPointForRoadToAttractiveSettlement(
				AIData, AIData.PlayerId, action.CyrevioGameActionState.AsCandidates.ValidPositions);
			action.CyrevioGameActionState.AsCandidates.SelectedPosition = BestRoad.hexGridPosition;
		}
	}
}
