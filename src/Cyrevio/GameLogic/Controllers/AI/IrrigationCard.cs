/*
 * Decides how the AI values the Irrigation progress card and whether to play it. The constructor
 * runs two private checks: whether grain is missing for the current build project, and whether
 * grain is needed to activate knights during a barbarian emergency. It then sets DecisionNr and
 * ShouldPlay from those results.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class IrrigationCard : ProgressCard
	{
		public IrrigationCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			DecisionNr = 2;
			bool IsRequiredToSolveProject = GrainIsMissingForBuildProject(aiData);
			bool IsRequiredToSolveEmergency = IsGrainRequiredToSolveBarbarEmergencyCase(aiData);
			// If both checks are true, the emergency value 56 wins over the project value 17.
			// Otherwise DecisionNr stays 2.
			if (IsRequiredToSolveEmergency)
			{
				DecisionNr = 56;
			}
			else if (IsRequiredToSolveProject)
			{
				DecisionNr = 17;
			}
			Type = ProgressCardType.Irrigation;
			SequenceNr = 410;

			// With no grain bonus for this player, the card is never played, whatever the need.
			if (CakDistributeResourcesRule.GetBonusResourcesForPlayerForType(aiData.GameState, aiData.PlayerId, BaseResourceType.Grain).Count == 0)
			{
				ShouldPlay = false;
			}
			else
			{
				if (aiData.Difficulty == AIDifficulty.Easy)
				{
					ShouldPlay = IsRequiredToSolveProject || IsRequiredToSolveEmergency;
				}
				else
				{
					// Non-easy AIs also play the card when the grain bonus alone lets them build
					// their first project.
					ShouldPlay = IsRequiredToSolveProject || IsRequiredToSolveEmergency || ResourceEngine.CanBuildFirstProjectWithResourceBonusOfType(aiData, BaseResourceType.Grain);
				}
			}
		}

		private bool IsGrainRequiredToSolveBarbarEmergencyCase(CyrevioPlayerDataCache aiData)
		{
			CaseOfEmergency emergency = CodeRed.HasCaseOfEmergency(aiData, CaseOfEmergencyType.CaK_Barbarians);
			if (emergency == null)
			{
				return false;
			}
			AIPlayerData PlayerData = aiData.Player;
			int localKnightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, PlayerData.playerId);
			int maxKnightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, PlayerData.playerId, true);
			// Checks only when current knight strength is below the strength with all knights
			// counted.
			if (localKnightStrength < maxKnightStrength)
			{
				int InactiveKnights = 0;
				foreach (PositionedGamePiece Unit in CyrevioBoardBridge.GetAllPlayerUnits(aiData.GameState, PlayerData.playerId))
				{
					if (Unit.Piece.IsActive != true)
					{
						InactiveKnights++;
					}
				}
				// For example, 1 grain and 3 inactive units gives -2, so grain is required.
				double resourcesMissingToUnfoldAllKnights = aiData.ActivePlayerResources.grain - InactiveKnights;
				return resourcesMissingToUnfoldAllKnights < 0;
			}

			return false;
		}

		private bool GrainIsMissingForBuildProject(CyrevioPlayerDataCache aiData)
		{
			return ResourceEngine.MissingPrimaryResources(aiData).grain > 0;
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
		}
	}
}
