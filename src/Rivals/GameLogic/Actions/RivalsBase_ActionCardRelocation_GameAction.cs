/*
 * Produces, validates and applies the Relocation play inside the Relocation card context.
 * GenerateAll creates one action and lets BaseActionCardRelocationRule set its card-specific
 * fields. It then overwrites the hand index with the build-card index kept in the shared
 * intermediate state. IsValid and Apply both hand off to the same rule class, so they read exactly
 * what generation prepared.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_ActionCardRelocation_GameAction 
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionCardRelocation) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_ActionCardRelocation);
			action.PlayerId = playerID;

			// Setup happens before the hand index line, so BuildCardHandIndex replaces any
			// HandCardIndex that setup may have written.
			BaseActionCardRelocationRule.SetupRelocationAction (gameState.RivalsGameState, action.RivalsGameActionState, playerID);
			// The index is captured when the action is generated, reflecting BuildCardHandIndex at
			// that moment.
			action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;
			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseActionCardRelocationRule.IsValidRelocationPlay (action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			// PlayerId.Value throws if PlayerId is null, so the action needs the player set at
			// generation.
			BaseActionCardRelocationRule.ApplyRelocationPlay (gameState, action.RivalsGameActionState, action.PlayerId.Value);
		}

		public static Common.GameLogic.Actions.ActionClassDelegate.ActionPlayType PlayType()
		{
			return Common.GameLogic.Actions.ActionClassDelegate.ActionPlayType.Player;
		}

		public static Common.GameLogic.Actions.ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return Common.GameLogic.Actions.ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
