/*
 * Places the knight built for the Deserter progress card, in its build-knight context. GenerateAll
 * takes the knight-building candidates from CakBuildKnightRule. It then sets the knight held in
 * IntermediateState.ToReplacedKnight as the moved piece, so the rule knows which knight is being
 * replaced. IsValid and Apply go through CakProgressCardDeserterRule, and Apply then clears
 * ToReplacedKnight.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	public static class CyrevioCak_Deserter_BuildKnight_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Deserter_BuildKnight) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Deserter_BuildKnight);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCandidates = CakBuildKnightRule.CreateCandidates(gameState, playerId);
			action.CyrevioGameActionState.AsCandidates.MovedGamePiece = gameState.CyrevioGameState.IntermediateState.ToReplacedKnight;
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// This is the only IsValid among these actions that passes validationBeforeApply on to
			// its rule.
			return CakProgressCardDeserterRule.IsValidBuildKnight(gameState.CyrevioGameState, actionState.CyrevioGameActionState, actionState.PlayerId.Value, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakProgressCardDeserterRule.ApplyBuildKnight(gameState.CyrevioGameState, actionState.CyrevioGameActionState, actionState.PlayerId.Value);
			// The knight reference is reset only after the rule has used the action state, which
			// holds the same piece in MovedGamePiece.
			gameState.CyrevioGameState.IntermediateState.ToReplacedKnight = null;
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
