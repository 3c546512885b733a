/*
 * Checks for event-card draws and for the end of the start phase.
 */
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseDrawEventCardRule
	{
        public static bool IsValid(int playerId, RivalsGameState rivalsGameState)
        {
            //EndPhase?
            if (playerId != rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState)) { return false; }

            return true;
        }

        public static bool IsDrawStartPhaseFinished(RivalsGameState gameState)
        {
            // With two players the start phase ends once StartPhaseTurnNumber reaches 2.
            return gameState.MatchState.StartPhaseTurnNumber >= gameState.PlayerState.Count;
        }
    }
}
