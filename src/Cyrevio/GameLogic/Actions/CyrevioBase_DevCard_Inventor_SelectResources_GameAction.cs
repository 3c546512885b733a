/*
 * Lets the player pick resources for the Inventor development card in the
 * Base_DevCardInventorSelectResources context. GenerateAll prepares a selection state that asks
 * for a fixed number of resources and holds an empty bundle of chosen cards.
 * BaseDevCardInventorChooseResourcesRule checks and applies the player's choice.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_DevCard_Inventor_SelectResources_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardInventorSelectResources)};
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_DevCard_Inventor_SelectResources);
            action.PlayerId = playerId;

			action.CyrevioGameActionState.AsResourcesToChoose = ResourcesToChoose_GameActionState.CreateEmpty();
			// The count is set to 2 for every generated action regardless of game state, and the
			// chosen bundle starts empty for the player to fill.
			action.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose = 2;
			action.CyrevioGameActionState.AsResourcesToChoose.ChosenResources = CardBundleModel.CreateEmpty();
			actions.Add(action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseDevCardInventorChooseResourcesRule.IsValid(gameState.CyrevioGameState, actionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			// Unlike the distribute step, Apply here does not reset
			// IntermediateState.DevCardState.
			BaseDevCardInventorChooseResourcesRule.Apply(gameState.CyrevioGameState, actionState);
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
