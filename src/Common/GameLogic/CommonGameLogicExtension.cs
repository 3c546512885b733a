/*
 * Default game-logic extension whose hooks do nothing. Cheating actions are allowed only when the
 * command-line controller reports a non-production environment.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;

namespace Common.GameLogic
{
    public class CommonGameLogicExtension : IGameLogicExtension
    {
        public virtual void CreateNewPlayer(CommonGameState gameState, int playerId, PlayerType type, AIDifficulty aiDifficulty)
        {
        }

        public virtual HashSet<CommonActionId> GetEnabledGameActions(CommonGameState gameState)
        {
            // Null is returned rather than an empty set, so callers must test for null.
            return null;
        }
        
        protected bool AreCheatingActionsAllowed()
        {
            return !MonoBehaviourSingleton<CommandLineController>.Instance.IsProductionEnvironment;
        }
    }
}
