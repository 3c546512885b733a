/*
 * Lets the player choose a resource type for the Monopoly development card in the
 * Base_DevCardMonopolyChooseResourceType context. GenerateAll only adds an empty type-choice state
 * for the player to fill. BaseDevCardMonopolyChooseResTypeRule then validates the choice and
 * applies it. The action is played by the player and leaves its context once applied.
 */
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_DevCard_Monopoly_SelectResourceType_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardMonopolyChooseResourceType) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType);
            action.PlayerId = playerId;

			// No type is preset, so what IsValid sees depends entirely on what is set into this
			// state after generation.
			action.CyrevioGameActionState.AsResourceTypeToChoose = ResourceTypeToChoose_GameActionState.CreateEmpty();
			actions.Add(action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseDevCardMonopolyChooseResTypeRule.IsValid(gameState.CyrevioGameState, actionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseDevCardMonopolyChooseResTypeRule.Apply(gameState.CyrevioGameState, actionState);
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
