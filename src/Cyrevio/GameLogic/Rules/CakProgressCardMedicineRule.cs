/*
 * Decides whether the medicine card can be played at its reduced city cost of 1 grain and 2 ore.
 * This needs a settlement on the board to upgrade, a city piece left in the inventory, and enough
 * of both resources.
 */
namespace Cyrevio.GameLogic.Rules
{
	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Operations;
	using Cyrevio.GameLogic.Queries;
	using Common.GameLogic.Model;
	using System.Collections.Generic;
	using UnityEngine;

	public class CakProgressCardMedicineRule : MonoBehaviour
	{
		private const int REDUCED_GRAIN_COST = 1;
		private const int REDUCED_ORE_COST = 2;

		public CakProgressCardMedicineRule() { }

		internal static bool IsCardPlayable(CommonGameState gameState, int playerId)
		{
			bool retVal = true;
			CardBundleModel current = InventoryOperations.GetResources(playerId, gameState.CyrevioGameState);
			// The cities counted are spare pieces in the inventory, not cities already on the
			// board.
			List<PositionedGamePiece> citys = InventoryOperations.GetGamePiecesOfType(GamePieceType.City, playerId, gameState.CyrevioGameState);
			List<PositionedGamePiece> settlement = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState.CyrevioGameState, playerId, GamePieceType.Settlement);

			// Any single missing requirement makes the card unplayable; for example, 2 ore but 0
			// grain fails.
			if (settlement.Count == 0 || citys.Count == 0 || current.GetAmount(BaseResourceType.Grain) < REDUCED_GRAIN_COST
				|| current.GetAmount(BaseResourceType.Ore) < REDUCED_ORE_COST)
			{
				retVal = false;
			}

			return retVal;
		}
	}
}
