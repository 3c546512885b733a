using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
	/// <summary>
	/// Shared by the robber selection and the knight development card selection. The exit command
	/// is None, so the context stays active after the choice.
	/// </summary>
	public static class CyrevioBase_SelectPlayerToRob_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
                 CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_SelectRobPlayer),
                 CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardKnightSelectRobPlayer)
                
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
			// Only the active player gets a selection action. For any other player, nothing is
			// added to the list.
			if (playerId != gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState))
			{
				return;
			}

			var listOfPlayerToSelect = BaseRobPlayerRule.GetPlayersToRob(gameState.CyrevioGameState, playerId);

            // When no player can be robbed, no action is added. The caller then sees no selection
            // action from this class.
            if (listOfPlayerToSelect.Count > 0) {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_SelectPlayerToRob);

                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsSelectAblePlayers = SelectPlayer_GameActionState.CreateEmpty();
                action.CyrevioGameActionState.AsSelectAblePlayers.PlayersList = listOfPlayerToSelect;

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
            return BaseRobPlayerRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            // Apply only records the chosen player in IntermediateState and changes nothing else.
            // SelectedPlayer must be set, because reading .Value of an empty nullable throws.
            gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob  = actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer.Value;
		}

		/// <summary>
		/// Play Type. Just for information.
		/// </summary>
		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
