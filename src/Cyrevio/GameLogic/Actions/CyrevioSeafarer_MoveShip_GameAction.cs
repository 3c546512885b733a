/*
 * Offers the active player one ship move per turn in the base in-turn context. GenerateAll builds
 * the action only when the player is active and has not already moved a ship in the current turn.
 * It attaches an empty candidate selection, whose SelectedPosition Apply later reads, and a
 * move-ship state from MoveShipRule.CreateState. IsValid and Apply both delegate to MoveShipRule.
 * Apply passes the selected position and the ship stored in the move-ship state, and the context
 * is left afterwards.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_MoveShip_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Base_InTurn }
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // For example, if LastMovedShipInTurn is 5 and TurnNumber is 5, no action is
            // generated; when LastMovedShipInTurn is unset, it is treated as -1 and compared
            // against the current TurnNumber.
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == playerId 
                && gameState.CyrevioGameState.Player[playerId].LastMovedShipInTurn.GetValueOrDefault(-1) != gameState.CyrevioGameState.Match.TurnNumber)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_MoveShip);
                action.PlayerId = playerId;
                // The candidate selection starts empty; the target position is expected to be
                // written into it before Apply.
                action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
                action.CyrevioGameActionState.AsMoveShip = MoveShipRule.CreateState(gameState.CyrevioGameState, playerId);
                actions.Add(action);
            }
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validation uses only the player id and game state; the selected position carried by
            // the action is not checked here.
            return MoveShipRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // MovedShip comes from the state built at generation, and SelectedPosition comes from
            // the candidate selection.
            MoveShipRule.Apply(actionState, actionState.PlayerId.Value, 
                actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, 
                actionState.CyrevioGameActionState.AsMoveShip.MovedShip,
                gameState.CyrevioGameState);
        }


        public static ActionClassDelegate.ActionPlayType PlayType ()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
