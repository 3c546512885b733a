/*
 * Lets a player start the Merchant Caravan card during the action phase. GenerateAll lists one
 * enter action per call, and BaseActionCardMerchantCaravanRule.IsValidMerchantCaravanEnter decides
 * whether it is playable. Apply hands off to BaseSharedRules.ApplySimpleActionCardEnter, the same
 * routine the Goldsmith, Relocation, Scout and Gudrun enter actions use.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_ActionCardMerchantCaravanEnter_GameAction 
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			// The action is created bare: no hand index or card-specific data is set before it is
			// added.
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_ActionCardMerchantCaravanEnter);
			action.PlayerId = playerID;
			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseActionCardMerchantCaravanRule.IsValidMerchantCaravanEnter(actionState, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			// PlayerId.Value throws if PlayerId is null, so this relies on the player set in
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
