/*
 * Decides whether the AI should play the Smith progress card and which knight to upgrade. Play
 * requires at least one upgradable knight, plus either more than one knight on the board or a
 * barbarian emergency. DecisionNr ranks the emergency first, then a knight building project, and
 * is -3 otherwise.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class SmithCard : ProgressCard
	{
		public SmithCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			int numOfKnights = CyrevioBoardBridge.GetAllPlayerUnits(aiData.GameState, aiData.PlayerId).Count;
			List<HexGridPosition> upgradableKnights = CakKnightUpgradeRule.KnightsAvailable(AIData.GameState, AIData.PlayerId);
			ShouldPlay = upgradableKnights.Count > 0 && (numOfKnights > 1 || IsBarbarianEmergency);
			DecisionNr = IsBarbarianEmergency ? 56 : ProgressCards.BuildingProjectIsTypeOf(aiData, AIBuildingProject.BuildProjectType.BuildKnight) ? 13 : -3;
			Type = ProgressCardType.Smith;
			SequenceNr = 120;
		}

		public bool IsBarbarianEmergency
		{
			// Queried afresh on each access, so the constructor asks twice.
			get
			{
				return ProgressCards.HasBarbarianEmergency(AIData);
			}
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			action.CyrevioGameActionState.AsCandidates.SelectedPosition = KnightForce.ChooseBestUpgradeKnightPosition(AIData, action.CyrevioGameActionState.AsUsingKnight.PossibleKnights);
		}
	}
}
