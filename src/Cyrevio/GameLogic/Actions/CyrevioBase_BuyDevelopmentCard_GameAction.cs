/*
 * Creates the in-turn action for buying a development card and hands validation and the purchase
 * to BuyDevelopmentCardRule. GenerateAll attaches the card returned by the stack's GetTopElement
 * together with the development card costs. Apply passes the whole Cyrevio action state, card
 * included, to the rule. During a running tutorial, the card type can be replaced by a scripted
 * one for the current turn.
 */
using System;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Common.IngameMenu.ViewControllers;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{

	public static class CyrevioBase_BuyDevelopmentCard_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { new CommonContextId{CyrevioContextId = CyrevioGameActionContextId.Base_InTurn} };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_BuyDevelopmentCard);
            action.PlayerId = playerId;

			action.CyrevioGameActionState.AsBuyDevelopmentCard = Base_BuyDevelopmentCard_GameActionState.CreateEmpty();
			// The card is read when the action is generated, not when it is applied, so the action
			// carries the card that was on top at generation time.
			action.CyrevioGameActionState.AsBuyDevelopmentCard.DevelopmentCard = gameState.CyrevioGameState.DevCardStack.GetTopElement();

			// Both tutorial checks must hold: the scripted card type is looked up by the match's
			// turn number only while the tutorial is running and has a card for that turn.
			if (MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning && MonoBehaviourSingleton<IngameTutorialController>.Instance.HasDevelopmentCardOnStack(gameState.CyrevioGameState.Match.TurnNumber))
			{
				action.CyrevioGameActionState.AsBuyDevelopmentCard.DevelopmentCard.CardType = MonoBehaviourSingleton<IngameTutorialController>.Instance.GetDevelopmentCardFromStack(gameState.CyrevioGameState.Match.TurnNumber);
			}

			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Base_DevelopmentCard, gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static Boolean IsValid(CommonGameState gameState, CommonGameActionState actionState, Boolean validationBeforeApply, CommonHintCollection hints = null)
		{
			return BuyDevelopmentCardRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BuyDevelopmentCardRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState, gameState.CyrevioGameState);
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
