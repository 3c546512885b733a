/*
 * Offers a player one settlement-building action during the action phase, filled with the build
 * card, an empty candidate set and the settlement spots computed for that player. Validation is
 * left entirely to BaseBuildSettlementRule. Apply only starts the build through
 * BaseBuildRule.ApplyBuildStarted, so the settlement is placed by later steps. The action is
 * played by a player and leaves its context afterwards.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_BuildSettlement_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId (RivalsGameActionContextId.Base_ActionPhase)
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_BuildSettlement);
			action.PlayerId = playerId;
			action.RivalsGameActionState.BuildCard = BaseBuildSettlementRule.CreateCardState ();
			// AsBuildCandidates has to exist before its SettlementCandidates is assigned on the
			// next line.
			action.RivalsGameActionState.AsBuildCandidates = BaseBuildCandidates.CreateEmpty ();
			action.RivalsGameActionState.AsBuildCandidates.SettlementCandidates = RivalsCandidateRule.CreateSettlementCandidates (gameState.RivalsGameState, playerId);


			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Reads PlayerId.Value, which GenerateAll sets to the acting player.
			return	BaseBuildSettlementRule.IsValid (gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value, validationBeforeApply);
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseBuildRule.ApplyBuildStarted (gameState.RivalsGameState, actionState);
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
