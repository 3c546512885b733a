/*
 * Decides whether the AI should play the Engineer progress card, based on how many city walls are
 * still in the player's inventory, at most three. The constructor checks the cases in order, sets
 * DecisionNr from the first match and plays only when that value is positive. In that case it
 * remembers the best corner for a wall, which SetupAction turns into the selected position.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;
using System.Collections.Generic;
using System.Linq;

namespace Cyrevio.GameLogic.Controllers.AI
{
	public class EngineerCard : ProgressCard
	{
		private const int MAX_INVENTORY_WALLS = 3;
		private Attractive<CornerPosition> bestPointForCityWall = null;
		
		public EngineerCard(CyrevioPlayerDataCache aiData) : base(aiData)
		{
			Type = ProgressCardType.Engineer;
			SequenceNr = 190;
			// With no walls left in inventory, the constructor returns before ShouldPlay and the
			// wall point are set.
			if (HaveBuildAllCityWalls(aiData))
			{
				DecisionNr = -4;
				return;
			}
			else if (HaveBuildNoCityWalls(aiData))
			{
				DecisionNr = 20;
			}
			else if (HaveBuildCityWallAndBadRevenue(aiData))
			{
				DecisionNr = 14;
			}
			else if (HaveBuildTwoCityWalls(aiData))
			{
				DecisionNr = 8;
			}
			// If no case matched, DecisionNr keeps the value set by the base constructor. For
			// example, two walls left with brick revenue above 2 matches no case.
			ShouldPlay = DecisionNr > 0;
			if (ShouldPlay)
			{
				bestPointForCityWall = aiData.BestPointForCityWall(aiData.PlayerId);
			}
		}

		private bool HaveBuildAllCityWalls(CyrevioPlayerDataCache aiData)
		{
			return GetCityWallInventoryCount(aiData) == 0;
		}

		private bool HaveBuildNoCityWalls(CyrevioPlayerDataCache aiData)
		{
			return GetCityWallInventoryCount(aiData) == MAX_INVENTORY_WALLS;
		}

		/// <summary>
		/// Fewer than three walls in inventory means at least one wall is built; this case also
		/// needs brick revenue of 2 or less.
		/// </summary>
		private bool HaveBuildCityWallAndBadRevenue(CyrevioPlayerDataCache aiData)
		{
			if (GetCityWallInventoryCount(aiData) < MAX_INVENTORY_WALLS)
			{
				ResourceVector revenue = aiData.PlayerResourceDistribution[aiData.PlayerId].Revenue;
				return revenue.brick <= 2;
			}
			return false;
		}

		private bool HaveBuildTwoCityWalls(CyrevioPlayerDataCache aiData)
		{
			// One wall left in inventory means two of the three are built.
			return GetCityWallInventoryCount(aiData) == 1;
		}

		private int GetCityWallInventoryCount(CyrevioPlayerDataCache aiData)
		{
			PlayerInventoryState Inventory = InventoryOperations.GetPlayerState(aiData.PlayerId, aiData.GameState).Inventory;
			List<PositionedGamePiece> AvailableWalls = Inventory.GamePieces.FindAll(gamePiece => gamePiece.Piece.Type == GamePieceType.Wall);
			return AvailableWalls.Count;
		}

		public override void SetupAction(ref CommonGameActionState action)
		{
			// Without a remembered point, falls back to the first valid position; First throws if
			// ValidPositions is empty.
			HexGridPosition selectedPosition = bestPointForCityWall != null
			? bestPointForCityWall.Value.ToHexGridPosition
			: action.CyrevioGameActionState.AsCandidates.ValidPositions.First();
			action.CyrevioGameActionState.AsCandidates.SelectedPosition = selectedPosition;
		}
	}
}
