/*
 * Starting a match always passes validation and sets the match turn counter back to zero.
 */
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseStartGameRule
    {
        public static bool IsValid(CyrevioGameState gameState)
        {
            return true;
        }

        public static void Apply(CyrevioGameState gameState)
        {
            gameState.Match.TurnNumber = 0;
        }
    }
}
