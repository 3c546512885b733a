/*
 * Lets the active player choose whom to rob, in the base and knight-card rob-player contexts.
 * GenerateAll takes the list of robbable players from BaseRobPlayerRule for the robber, or from
 * SeafarerPiratRule for the pirate, based on IntermediateState.RobberType. It emits an action only
 * when that list is non-empty. Validation goes through BaseRobPlayerRule.IsValid for both piece
 * types. Apply only records the chosen player in IntermediateState.SelectedPlayerToRob, and no
 * resources move in this action.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_RobberPirat_SelectPlayer_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_SelectRobPlayer),
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardKnightSelectRobPlayer)
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // gameState2 is a shorthand for the Cyrevio part of the game state.
            var gameState2 = gameState.CyrevioGameState;
            
            // Players other than the active one get no action.
            if (playerId != gameState2.Match.GetActivePlayerId(gameState2))
                return;

            List<int> availablePlayers = null;
            
            // Any RobberType other than Robber, including Pirat, takes the pirate rule's list.
            if (gameState2.IntermediateState.RobberType.Value == GamePieceType.Robber)
            {
                availablePlayers = BaseRobPlayerRule.GetPlayersToRob (gameState2, playerId);
            }
            else
            {
                availablePlayers = SeafarerPiratRule.GetPlayersToRob (gameState2, playerId);
            }
            
            // An empty candidate list produces no action, so nothing can be played in this context
            // for that player.
            if (availablePlayers.Count > 0)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsSelectAblePlayers = SelectPlayer_GameActionState.CreateEmpty ();
                // The robbable players are stored as the selectable list; SelectedPlayer is left
                // unset here and is what Apply reads.
                action.CyrevioGameActionState.AsSelectAblePlayers.PlayersList = availablePlayers;
                action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty ();
                // SelectedType carries the current RobberType into the action state.
                action.CyrevioGameActionState.AsCandidates.SelectedType = gameState2.IntermediateState.RobberType.Value;
                actions.Add(action);                
            }
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The base rule is used for both robber and pirate, and validationBeforeApply is
            // passed through to it.
            return BaseRobPlayerRule.IsValid (gameState.CyrevioGameState, actionState, validationBeforeApply);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // This only stores the selection; SelectedPlayer.Value has to be set by the time Apply
            // runs.
            gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob = actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer.Value;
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
