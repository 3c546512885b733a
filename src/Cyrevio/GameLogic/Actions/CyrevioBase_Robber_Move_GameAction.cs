using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_Robber_Move_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			// Shared by the robber move after a roll and the knight card's robber move.
			return new CommonContextId[]{
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_MoveRobber),
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardKnightMoveRobber)
				
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		/// <summary>
		/// Generates all actions.
		/// </summary>
		/// <returns>The all actions.</returns>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="playerId">Player identifier.</param>
		/// <param name="actions">Actions.</param>
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) 
		{
		    // Only the active player gets an action. Every other player gets none.
		    if (playerId == gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState))
		    {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_Robber_Move);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();

                // Candidates are computed from the current board, and MovedGamePiece records the
                // tile the robber starts from.
                action.CyrevioGameActionState.AsCandidates.ValidPositions = BaseRobberRule.CreateRobberCandidates(gameState.CyrevioGameState);
                var robberTile = BoardQuery.GetRobberTile(gameState.CyrevioGameState);
                action.CyrevioGameActionState.AsCandidates.MovedGamePiece = robberTile;

                actions.Add(action);
            }
		}

		/// <summary>
		/// Check inParam for validity
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		/// <param name="validationBeforeApply">If set to <c>true</c> validation before apply.</param>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			// Validation reads only the action state and its candidate count, not the current game
			// state.
			return BaseRobberRule.IsValidRobberMovePosition(actionState, validationBeforeApply, actionState.CyrevioGameActionState.AsCandidates.ValidPositions.Count);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			BaseRobberRule.ApplyMoveRobber (gameState.CyrevioGameState, actionState);
		}

		/// <summary>
		/// Play Type. Just for information.
		/// </summary>
		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			// The context is not left here, so the following robbery step can run in it.
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
