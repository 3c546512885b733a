/*
 * Handles a knight that has been pushed off its position and is held in
 * IntermediateState.ToReplacedKnight. The replace path offers the owner the knight moves computed
 * by CakKnightMoveRule. It is valid only if such a move exists and the knight belongs to the
 * acting player, and it puts the knight back on the board. The remove path is valid only when no
 * move exists, and it returns the knight, deactivated, to its owner's inventory. Both apply
 * methods clear ToReplacedKnight and ContextToReturn.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakReplaceKnightRule
    {
        public static CandidateSelection_GameActionState CreateReplaceKnightState(CommonGameState gameState, int playerId)
        {
            CandidateSelection_GameActionState state = CandidateSelection_GameActionState.CreateEmpty();
            
            PositionedGamePiece knightToReplace = gameState.CyrevioGameState.IntermediateState.ToReplacedKnight;
            
            // The candidates are computed for the acting player with the knight itself as the
            // moving piece.
            List<HexGridPosition> validPositions = CakKnightMoveRule.GetPossibleKnightMoves(gameState.CyrevioGameState, playerId, knightToReplace, true, false);
            
            state.ValidPositions = validPositions;
            state.MovedGamePiece = knightToReplace;
            // The knight's own type is carried along so that the replacement keeps the same piece
            // type.
            state.SelectedType = knightToReplace.Piece.Type;
            
            return state;
        }

        public static bool IsReplaceValid(int playerId, CyrevioGameState cyrevioGameState, CyrevioGameActionState action, bool isSecoundValidation)
        {
            // On the first validation an empty candidate list rejects the action. On the second
            // validation this check is skipped and only ownership is checked.
            if ((!isSecoundValidation) && (action.AsCandidates.ValidPositions.Count <= 0))
            {
                return false;
            }
            
            if (playerId != action.AsCandidates.MovedGamePiece.Piece.OwnedByPlayer)
            {
                return false;
            }

            return true;
        }

        public static void ApplyReplace(int playerId, CyrevioGameActionState actionState, CyrevioGameState gameState)
        {
            PositionedGamePiece movedKnight = actionState.AsCandidates.MovedGamePiece;
            // The chosen position is written onto the same positioned piece object before it is
            // added back to the board.
            movedKnight.Position = actionState.AsCandidates.SelectedPosition;
            
            BoardOperations.AddGamePieceOfType(movedKnight, movedKnight.Piece.Type, gameState);
            
            // Both fields are cleared so that no knight stays pending after the replacement.
            gameState.IntermediateState.ToReplacedKnight = null;
            gameState.IntermediateState.ContextToReturn = null;
        }
        
        internal static CandidateSelection_GameActionState CreateRemoveKnightState(CommonGameState gameState)
        {
            CandidateSelection_GameActionState state = CandidateSelection_GameActionState.CreateEmpty();
            
            PositionedGamePiece knightToRemove = gameState.CyrevioGameState.IntermediateState.ToReplacedKnight;
            
            // Here the moves are computed for the knight's owner and not for any caller, because
            // this method takes no player id.
            List<HexGridPosition> validPositions = CakKnightMoveRule.GetPossibleKnightMoves(gameState.CyrevioGameState,knightToRemove.Piece.OwnedByPlayer, knightToRemove, true, false);
            
            state.MovedGamePiece = knightToRemove;
            state.ValidPositions = validPositions;
            
            return state;
        }

        internal static bool IsRemoveValid(CyrevioGameActionState action)
        {
            // This check is the reverse of the replace check. Removal is allowed only when the
            // knight has nowhere to go.
            if (action.AsCandidates.ValidPositions.Count <= 0)
            {
                return true;
            }
            
            return false;
        }

        internal static void ApplyRemoveKnight(CyrevioGameActionState action, CyrevioGameState gameState)
        {
            PositionedGamePiece knightToRemove = action.AsCandidates.MovedGamePiece;
            // The inventory receiving the knight is chosen by the piece's owner, not by the acting
            // player.
            int playerId = knightToRemove.Piece.OwnedByPlayer;
            
            // The knight is deactivated before it goes back to the inventory.
            knightToRemove.Piece.IsActive = false;
            
            InventoryOperations.AddGamePiece(knightToRemove, playerId, gameState);
            
            gameState.IntermediateState.ToReplacedKnight = null;
            gameState.IntermediateState.ContextToReturn = null;
        }
    }
}
