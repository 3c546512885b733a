/*
 * Decides whether the AI should play the Medicine progress card, which hinges on building a city.
 * DecisionNr stays -3 when no city pieces remain in inventory, becomes 25 when a building project
 * is of city type, and 9 when a city is merely affordable. Playing also requires the first
 * building project to be a city.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;
using System;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class MedicineCard : ProgressCard
	{
		public MedicineCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			SequenceNr = 720;
			DecisionNr = -3;
			Type = ProgressCardType.Medicine;
			// This is computed before the early return; on that return ShouldPlay is left as the
			// base constructor set it.
			bool CityIsBuildable = IsCityBuildable(aiData);
			if (AreAllCitiesBuild(aiData))
			{
				return;
			}
			if (ProgressCards.BuildingProjectIsTypeOf(aiData, AIBuildingProject.BuildProjectType.City))
			{
				DecisionNr = 25;
			}
			else if (CityIsBuildable)
			{
				DecisionNr = 9;
			}
			ShouldPlay = CityIsBuildable && aiData.BuildingProjects.Count > 0 && aiData.BuildingProjects[0].GetBuildingProjectType() == AIBuildingProject.BuildProjectType.City;
		}

		private bool IsCityBuildable(CyrevioPlayerDataCache aiData)
		{
			if (InventoryOperations.HasGamePieceOfType(GamePieceType.City, aiData.PlayerId, aiData.GameState))
			{
				ResourceVector CityCost = new ResourceVector(0, 0, 0, 1, 2, 0, 0, 0, 0);
				// Clamping with MaxZero ignores any surplus, so a sum of 0 means every cost
				// component is covered. Being one short in a single component gives a sum of 1 and
				// false.
				ResourceVector ResourcesNeeded = (CityCost - aiData.ActivePlayerResources).MaxZero;
				return ResourcesNeeded.Sum == 0;
			}
			return false;
		}

		private bool AreAllCitiesBuild(CyrevioPlayerDataCache aiData)
		{
			return !InventoryOperations.HasGamePieceOfType(GamePieceType.City, aiData.PlayerId, aiData.GameState);
		}

		private PlayerInventoryState GetInventory(CyrevioPlayerDataCache aiData)
		{
			return InventoryOperations.GetPlayerState(aiData.PlayerId, aiData.GameState).Inventory;
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
		}
	}
}
