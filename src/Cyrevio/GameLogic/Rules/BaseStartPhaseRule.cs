/*
 * Start-phase helpers that measure progress by a turn counter, which ends the phase once it
 * reaches twice the number of players.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseStartPhaseRule
    {
        public static List<HexGridPosition> GetValidSettlementLocations(int playerId, CyrevioGameState gameState)
        {
            return BuildOperations.GetSettlementPositionsStartPhase(playerId, gameState);
        }

        public static bool IsStartphaseFinished(CyrevioGameState gameState)
        {
            // With 4 players the phase is finished once StartPhaseTurnNumber reaches 8; the >=
            // also holds for the value SkipStartPhase writes.
            return gameState.Match.StartPhaseTurnNumber >= gameState.Player.Count * 2;
        }

        public static bool IsLastPlayersFirstStartphaseMove(CyrevioGameState gameState)
        {
            // True only when the counter equals the player count minus one, for example counter 3
            // with 4 players.
            return gameState.Match.StartPhaseTurnNumber == gameState.Player.Count - 1;
        }

        public static void SkipStartPhase(CyrevioGameState gameState)
        {
            // Sets the counter straight to the end value so IsStartphaseFinished returns true.
            gameState.Match.StartPhaseTurnNumber = gameState.Player.Count * 2;
        }
    }
}
