/*
 * Builds, validates and applies the action that hands over the resources gathered by a Monopoly
 * development card. Generation reads the resource type already chosen in the intermediate dev-card
 * state and records each holder's full stock of it. Validation and the transfer itself are
 * delegated to a rule class, and the dev-card state is then cleared. The action plays
 * automatically and leaves its context afterwards.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.Unity.Utilities;

namespace Cyrevio.GameLogic.Actions
{

	public static class CyrevioBase_DevCard_Monopoly_HandOverResourcesToPlayer_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardMonopolyHandoverResources) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			// No action is generated until a dev-card state exists with a chosen resource type, so
			// the choice must come first.
			if (gameState.CyrevioGameState.IntermediateState.DevCardState == null || !gameState.CyrevioGameState.IntermediateState.DevCardState.ChosenResourceType.HasValue)
			{
				return;
			}

			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_DevCard_Monopoly_HandOverResourcesToPlayer);
            action.PlayerId = playerId;

			action.CyrevioGameActionState.AsResourcesFromPlayers = ResourcesFromPlayers_GameActionState.CreateEmpty();
			BaseResourceType selectedResourceType = gameState.CyrevioGameState.IntermediateState.DevCardState.ChosenResourceType.Value;

			// Every player is scanned, the acting player included; with holdings of 0, 3 and 2,
			// the map gets two entries, 3 and 2, and zero holders are left out.
			foreach (CommonPlayerState commonPlayerState in gameState.CommonPlayerStates)
			{
				CyrevioPlayerState cyrevioPlayerState = gameState.CyrevioGameState.Player[commonPlayerState.Id];
				Int32 amount = cyrevioPlayerState.Inventory.Resources.GetAmount(selectedResourceType);

				if (amount > 0)
				{
					CardBundleModel cardBundle = CardBundleModel.CreateEmpty();
					cardBundle.AddAmount(selectedResourceType, amount);
					action.CyrevioGameActionState.AsResourcesFromPlayers.Resources.Add(commonPlayerState.Id, cardBundle);
				}
			}
			// Exactly one action is added, even when nobody holds the resource and the map stays
			// empty.
			actions.Add(action);
		}
		
		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BaseDevCardMonopolyTransferResRule.IsValid(gameState.CyrevioGameState, actionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseDevCardMonopolyTransferResRule.Apply(gameState.CyrevioGameState, actionState);
			// Clearing the dev-card state makes GenerateAll stop offering this handover.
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
