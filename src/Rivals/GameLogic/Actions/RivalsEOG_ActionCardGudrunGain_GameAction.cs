/*
 * Handles the gain step of the Gudrun card within the EOG_ActionCardGudrunGain context.
 * GenerateAll creates one action and passes it to EOGActionCardGudrunRule for setup.
 * IsValidGudrunGain checks the result, and ApplyGudrunGain carries it out. All three stages go
 * through the same rule class, so Apply sees the fields that setup wrote.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public class RivalsEOG_ActionCardGudrunGain_GameAction 
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOG_ActionCardGudrunGain) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.EOG_ActionCardGudrunGain);
			action.PlayerId = playerID;

			// Unlike the Base setups, this one receives the whole game state and the full action
			// wrapper, not just their Rivals parts. That gives it access to fields outside
			// RivalsGameActionState.
			EOGActionCardGudrunRule.SetupGudrunGainAction(gameState, action, playerID);
			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return EOGActionCardGudrunRule.IsValidGudrunGain(action, gameState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState action)
		{
			// Only the Rivals part of the action and the player id reach the rule here.
			// PlayerId.Value throws if PlayerId is null.
			EOGActionCardGudrunRule.ApplyGudrunGain (gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
