/*
 * Starts the Scout card from the Base_ActionCardScoutEnterOrSkip context, where it is listed
 * alongside the skip action. Generation records which hand cards the player could play and clears
 * the scout data held in the shared intermediate state. BaseActionCardScoutRule.IsValidScoutEnter
 * decides validity, and applying it goes through the shared simple enter routine.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_ActionCardScoutEnter_GameAction 
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_ActionCardScoutEnter);
			action.PlayerId = playerID;
			// The playable indices are computed once, when the action is generated, and are stored
			// on the action for later use.
			action.RivalsGameActionState.HandCardIndicesPossibleToBePlayed = BaseBuildHandCardRule.GetPlayableHandCardsIndices(gameState, playerID);

			// This changes gameState while actions are only being listed, not during Apply. So
			// querying this context resets the scout information even if the enter action is never
			// played.
			BaseActionCardScoutRule.ResetIntermediateStateScoutInfo(gameState.RivalsGameState);

			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseActionCardScoutRule.IsValidScoutEnter (action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			// PlayerId.Value throws on a null PlayerId, so this relies on the player assigned in
			// GenerateAll.
			Rules.BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
