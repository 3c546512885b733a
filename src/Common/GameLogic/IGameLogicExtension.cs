using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic
{
    /// <summary>
    /// The game specific part of the GameLogic: sets up the players of a game and names the actions it enables.
    /// </summary>
    public interface IGameLogicExtension
    {
        void CreateNewPlayer(CommonGameState gameState, int playerId, PlayerType type, AIDifficulty aiDifficulty);

        /// <summary>
        /// Returns a set, so each enabled action id appears at most once.
        /// </summary>
        HashSet<CommonActionId> GetEnabledGameActions(CommonGameState gameState);
    }
}
