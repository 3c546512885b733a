/*
 * Picks the next start-phase piece for a player: a settlement first, then a city once any
 * settlement of theirs is on the board.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakStartPhaseRule
    {
        public static GamePieceType GetCurrentBuildItem(int playerId, CyrevioGameState gameState)
        {
            if (BoardQuery.HasPlayerBuildingOfType(gameState, GamePieceType.Settlement, playerId))
            {
                return GamePieceType.City;

            }
            return GamePieceType.Settlement;
        }
    }
}
