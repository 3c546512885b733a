/*
 * Decides whether the AI should play the Mining progress card, following the same pattern as
 * Irrigation but for ore. DecisionNr starts at 1 and is raised for a barbarian emergency that
 * needs ore, otherwise for a build project missing ore. Play requires ore bonus resources for the
 * player, and on Easy difficulty also one of those two needs.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class MiningCard : ProgressCard
	{
		public MiningCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			DecisionNr = 1;
			bool IsRequiredToSolveEmergency = IsOreRequiredToSolveBarbarEmergencyCase(aiData);
			bool IsRequiredToSolveProject = OreIsMissingForBuildProject(aiData);
			if (IsRequiredToSolveEmergency)
			{
				DecisionNr = 55;
			}
			else if (IsRequiredToSolveProject)
			{
				DecisionNr = 18;
			}

			Type = ProgressCardType.Mining;
			SequenceNr = 420;

			if (CakDistributeResourcesRule.GetBonusResourcesForPlayerForType(aiData.GameState, aiData.PlayerId, BaseResourceType.Ore).Count == 0)
			{
				ShouldPlay = false;
			}
			else
			{
				if (aiData.Difficulty == AIDifficulty.Easy)
				{
					ShouldPlay = IsRequiredToSolveEmergency || IsRequiredToSolveProject;
				}
				else
				{
					ShouldPlay = IsRequiredToSolveEmergency || IsRequiredToSolveProject || ResourceEngine.CanBuildFirstProjectWithResourceBonusOfType(aiData, BaseResourceType.Ore);
				}
			}
		}

		private bool IsOreRequiredToSolveBarbarEmergencyCase(CyrevioPlayerDataCache aiData)
		{
			AIPlayerData PlayerData = aiData.Player;
			CaseOfEmergency emergency = CodeRed.HasCaseOfEmergency(aiData, CaseOfEmergencyType.CaK_Barbarians);
			if (emergency == null)
			{
				return false;
			}
			// Ore counts as required only when this player is the one
			// KnightStrengthMaxWeakestPlayer returns and ore is missing for buying or upgrading a
			// knight. Both costs are computed even when the player is not the weakest.
			bool weakestKnights = ProgressCards.KnightStrengthMaxWeakestPlayer(aiData) == PlayerData.playerId;
			ResourceVector buyKnightOreCost = ResourceEngine.MissingResources(aiData, PlayerData.playerId, CyrevioBuildCostType.CaK_BuyKnight);
			ResourceVector upgradeKnightOreCost = ResourceEngine.MissingResources(aiData, PlayerData.playerId, CyrevioBuildCostType.CaK_UpgradeKnight);
			return weakestKnights && (buyKnightOreCost.ore > 0 || upgradeKnightOreCost.ore > 0);
		}

		private bool OreIsMissingForBuildProject(CyrevioPlayerDataCache aiData)
		{
			// Looks only at the ore component of the resources missing for the primary build
			// project.
			return ResourceEngine.MissingPrimaryResources(aiData).ore > 0;
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
		}
	}
}
