/*
 * Replaces the development card stack with Copy() of the card list carried by a shuffle action;
 * IsValid always accepts.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseShuffleDevCardStackRule
    {
        public static bool IsValid(CyrevioGameState gameState)
        {
            return true;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState action)
        {
            gameState.DevCardStack = action.AsShuffleDevelopmentCards.Cards.Copy();
        }
    }
}
