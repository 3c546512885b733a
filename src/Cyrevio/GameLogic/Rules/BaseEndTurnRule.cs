/*
 * Handles the end of a turn: whether a player may end it, clearing the rolled dice and cost
 * modifiers, and advancing the turn counter.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseEndTurnRule
    {
        public static bool IsPlayerAllowedToEndTurn(int playerId, CyrevioGameState gameState)
        {
            // Only the player that Match.GetActivePlayerId reports may end the turn.
            if (playerId != gameState.Match.GetActivePlayerId(gameState))
                return false;

            return true;
        }

        public static void NextPlayer(CyrevioGameState gameState)
        {
            // Only the turn counter changes here; no player state is touched.
            gameState.Match.TurnNumber += 1;
        }

        public static void EndTurnByPlayer(CyrevioGameState gameState)
        {
            // Clearing the dice lets BaseRollDiceRule.Apply accept a new roll, because it stores
            // values only when DiceValues is null or empty.
            gameState.Match.DiceValues.Clear();
            CostModifyerOperations.ResetModifyer(gameState);
        }
    }
}
