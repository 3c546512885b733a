/*
 * Pays out the resources chosen through the Inventor development card in the
 * Base_DevCardInventorDistributeResources context. GenerateAll puts the chosen resources from the
 * intermediate development card state into a bank-distribution action state.
 * BaseDevCardInventorDistributeResourcesRule validates and applies it, and Apply then clears that
 * intermediate state. Its play type is Automatically, and the context is left afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_DevCard_Inventor_DistributeResources_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardInventorDistributeResources) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_DevCard_Inventor_DistributeResources);
            action.PlayerId = playerId;

			action.CyrevioGameActionState.AsResourceDistributionFromBank = ResourceDistributionFromBank.CreateEmpty();
			// Requires IntermediateState.DevCardState to be non-null; if it is null, this line
			// throws a NullReferenceException, as it would, for example, once Apply has reset it.
			action.CyrevioGameActionState.AsResourceDistributionFromBank.Resources = gameState.CyrevioGameState.IntermediateState.DevCardState.ChosenResources;
			actions.Add(action);
		}
		
		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseDevCardInventorDistributeResourcesRule.IsValid(gameState.CyrevioGameState, actionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseDevCardInventorDistributeResourcesRule.Apply(gameState.CyrevioGameState, actionState);
			gameState.CyrevioGameState.IntermediateState.DevCardState = null;
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Automatically;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}

}
