/*
 * Builds a new game's starting state on the result of gameState.Copy() rather than on the passed
 * state. It opens the Base_Start context on that copy and then runs the rule-definition update
 * before returning it.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Game
{

    public static class RivalsGameLogicSetup
    {

        //==============================================================
        public static CommonGameState SetupNewGame(CommonGameState gameState)
        {

            var gameStateCopy = gameState.Copy();
            
            // The start context is created before the rule-definition update, so that update sees
            // the state with Base_Start already open.
            ActionContext.CreateNextContext(CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_Start), gameStateCopy);

            UpdateFromGameRuleDefinition(gameStateCopy.RivalsGameState);

            return gameStateCopy;
        }

        private static void UpdateFromGameRuleDefinition(RivalsGameState gameState)
        {

        }

    }


}
