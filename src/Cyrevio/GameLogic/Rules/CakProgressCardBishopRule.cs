/*
 * Takes one random resource from each player the active player may rob and gives it to the active
 * player. CreateRobedResourcesState picks the resources in advance and stores them per player in
 * the action state. Apply then moves exactly those bundles and counts each robbery in the
 * statistics.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakProgressCardBishopRule
    {
        public static ResourcesFromPlayers_GameActionState CreateRobedResourcesState(CommonGameState gameState, int playerId)
        {
            var robedResourcesState = ResourcesFromPlayers_GameActionState.CreateEmpty();
            var playersToRob = BaseRobPlayerRule.GetPlayersToRob(gameState.CyrevioGameState, playerId);
            // Seeded from NextUniqueId, or 0 when it is null, so the same state gives the same
            // picks. One generator serves every player, so each pick depends on loop order.
            var randomGenerator = gameState.CreateRNG(gameState.ContextState.NextUniqueId.GetValueOrDefault());


            foreach (var otherPlayer in playersToRob)
            {
                var pickedRandomResource = gameState.CyrevioGameState.Player[otherPlayer].Inventory.Resources.GetRandomResources(1, randomGenerator);
                robedResourcesState.Resources.Add(otherPlayer, pickedRandomResource);
            }

            return robedResourcesState;
        }

        public static bool IsValide(CyrevioGameState gameState, int playerId)
        {
            if (playerId != gameState.Match.GetActivePlayerId(gameState))
            {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, ResourcesFromPlayers_GameActionState resourcesFromPlayers, int currentPlayer)
        {
            foreach (int otherPlayerId in resourcesFromPlayers.Resources.Keys)
            {
                CardBundleModel pickedCardFromOtherPlayer = resourcesFromPlayers.Resources[otherPlayerId];
                // Each stored bundle is added to the card player and subtracted from its owner,
                // and that owner's RobbedCount rises by one.
                gameState.Player[currentPlayer].Inventory.Resources.Add(pickedCardFromOtherPlayer);
                gameState.Player[otherPlayerId].Inventory.Resources.Sub(pickedCardFromOtherPlayer);

                gameState.StatisticState.PlayerStatistics[otherPlayerId].RobbedCount++;
            }
        }
    }
}
