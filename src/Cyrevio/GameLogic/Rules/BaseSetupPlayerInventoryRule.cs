/*
 * Prepares a player at game start: an inventory built from the static initial inventory, with
 * every game piece in it marked as owned by that player, plus an empty statistics entry.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseSetupPlayerInventoryRule
    {
        public static void SetupPlayerInventory(int playerId, CyrevioGameState gameState)
        {
            var playerState = gameState.Player[playerId];
            playerState.Inventory = gameState.StaticState.InitialPlayerInventory.Copy();
            foreach (var piece in playerState.Inventory.GamePieces)
            {
                piece.Piece.IsPlayerOwned = true;
                piece.Piece.OwnedByPlayer = playerId;
            }
        }

        /// <summary>
        /// Creates the statistics container on first use and then adds an empty entry under this
        /// player id; other rules index PlayerStatistics by player id, such as RobbedCount in
        /// BaseRobPlayerRule.
        /// </summary>
        public static void SetupStatistics(int playerId, CyrevioGameState gameState)
        {
            if (gameState.StatisticState == null)
                gameState.StatisticState = CyrevioStatisticState.CreateEmpty();

            gameState.StatisticState.PlayerStatistics.Add(playerId, PlayerStatisticState.CreateEmpty());
        }
    }
}
