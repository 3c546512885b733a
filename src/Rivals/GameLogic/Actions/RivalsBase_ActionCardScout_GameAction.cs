/*
 * Builds, validates and applies the Scout play inside the Base_ActionCardScout context.
 * GenerateAll copies the build-card hand index from the shared intermediate state and attaches a
 * fresh card selection whose target amount is 2. BaseActionCardScoutRule then checks the action in
 * IsValid and carries it out in Apply, working from those prepared fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_ActionCardScout_GameAction 
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionCardScout) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_ActionCardScout);
			action.PlayerId = playerID;

			// The hand index reflects IntermediateState.BuildCardHandIndex at generation time.
			action.RivalsGameActionState.HandCardIndex = gameState.RivalsGameState.IntermediateState.BuildCardHandIndex;
			// Each generated action gets its own empty selection, so no selected cards carry over
			// from an earlier action.
			action.RivalsGameActionState.DrawSelectedCards = BaseDrawSelectedCardsGameActionState.CreateEmpty();
			// The target is fixed at 2 for every Scout action generated here; the selection starts
			// empty, with a target of two.
			action.RivalsGameActionState.DrawSelectedCards.TargetAmount = 2;

			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseActionCardScoutRule.IsValidScoutPlay (action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			// PlayerId.Value throws if PlayerId is null, so the player set at generation must
			// still be there.
			BaseActionCardScoutRule.ApplyScoutPlay (gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
