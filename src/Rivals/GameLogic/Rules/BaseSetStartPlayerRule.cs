/*
 * Starts the match: the rule is valid only before the game has started, and it resets the turn
 * counter to 0 and clears the record of active skill charges used.
 */
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class BaseSetStartPlayerRule
    {
        public static bool IsValid(RivalsGameState gameState) {
            return !gameState.MatchState.IsGameStarted;
        }

        public static void Apply(RivalsGameState gameState) {
            // reset TurnNumber as the game is starting
            gameState.MatchState.TurnNumber = 0;

            BaseActiveSkillCommonRule.ClearIntermediateStateActiveSkillChargesUsed(gameState);
        }
    }
}
