/*
 * Lets the active player move either the robber or the pirate, in the Base_MoveRobber and
 * Base_DevCardKnightMoveRobber contexts. GenerateAll builds the valid target positions with
 * SeafarerPiratRule.CreateValidePositions. When IntermediateState.RobberType is already set, it
 * preselects that piece type in the candidate selection. SeafarerPiratRule then validates the
 * whole action, and Apply hands it the player and the candidate selection. The context is left
 * after the move is applied.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_RobberPirat_Move_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_MoveRobber),
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardKnightMoveRobber)
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // Only the active player gets the action; other players receive nothing.
            if (playerId == gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState))
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_RobberPirat_Move);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
                // Target positions are computed from the game state alone, before this method
                // looks at any piece type.
                action.CyrevioGameActionState.AsSelectPositionOnTile = SeafarerPiratRule.CreateValidePositions(gameState.CyrevioGameState);
                // With no RobberType recorded, SelectedType stays as CreateEmpty left it, so the
                // choice of piece remains open. For example, a RobberType of Pirat presets
                // SelectedType to Pirat, and a value that is neither Robber nor Pirat also leaves
                // it unset.
                if (gameState.CyrevioGameState.IntermediateState.RobberType.HasValue)
                {
                    if (gameState.CyrevioGameState.IntermediateState.RobberType.Value == GamePieceType.Robber)
                        action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Robber;
                    else if (gameState.CyrevioGameState.IntermediateState.RobberType.Value == GamePieceType.Pirat)
                        action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Pirat;
                }
                
                actions.Add(action);                
            }
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            
            // The rule receives the whole action state, so it can check both the chosen piece type
            // and the position.
            return SeafarerPiratRule.IsValid(actionState, gameState.CyrevioGameState);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Apply forwards only the candidate selection; the AsSelectPositionOnTile state built
            // at generation is not passed.
            SeafarerPiratRule.Apply (gameState.CyrevioGameState, actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates);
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
