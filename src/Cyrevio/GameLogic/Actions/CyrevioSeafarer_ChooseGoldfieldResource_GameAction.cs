/*
 * Lets a player pick a resource from a gold field while the game is in the gold-field resource
 * context. GenerateAll creates one player-played action for the given playerId, with its state
 * from GoldfieldRule.CreateGoldState. Both validation and application are delegated entirely to
 * GoldfieldRule, which receives the whole action state rather than only the gold-field part.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_ChooseGoldfieldResource_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_Goldfield_Resource }
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_ChooseGoldfieldResource);
            // Unlike the system fog and treasure checks, the action is owned by the player it is
            // generated for, not the overall active player; nothing in this method limits which
            // player that may be.
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsGoldfield = GoldfieldRule.CreateGoldState(gameState.CyrevioGameState, playerId);
            
            actions.Add(action);
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validation receives both the full common game state and the action, so any check on
            // the player's choice happens inside GoldfieldRule.
            return GoldfieldRule.IsValid(gameState,actionState);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            GoldfieldRule.Apply(gameState.CyrevioGameState,actionState);
        }


        public static ActionClassDelegate.ActionPlayType PlayType ()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
