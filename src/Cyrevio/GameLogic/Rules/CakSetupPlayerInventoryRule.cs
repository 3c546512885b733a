/*
 * Gives a player's inventory its city-improvement levels, starting at 0 for Trade, Politics and
 * Science.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakSetupPlayerInventoryRule
    {
        public static void SetupPlayerInventory(int playerId, CyrevioGameState gameState)
        {
            CyrevioPlayerState playerState = gameState.Player[playerId];
            // The dictionary is created only when it is missing, so calling this again keeps the
            // existing levels.
            if (playerState.Inventory.CityImprovements == null)
            {
                playerState.Inventory.CityImprovements = new Dictionary<CityImprovementType, int>();
                playerState.Inventory.CityImprovements.Add(CityImprovementType.Trade, 0);
                playerState.Inventory.CityImprovements.Add(CityImprovementType.Politics, 0);
                playerState.Inventory.CityImprovements.Add(CityImprovementType.Science, 0);
            }
        }
    }
}
