/*
 * Handles one exchange under the Commercial Harbor progress card, in the context where a commodity
 * is selected. GenerateAll builds a trade from CakProgressCardCommercialHarborRule for the acting
 * player. IsValid checks that the trade names a valid opponent, and Apply performs it. After each
 * trade, the card state is kept only while players remain in its PlayerList and the card can still
 * be played, so another exchange can follow.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	public static class CyrevioCak_CommercialHarbor_PlayerChooseCommodity_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_SelectCommodity) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCommercialHarbor = CakProgressCardCommercialHarborRule.CreateTradeWithPlayer(gameState.CyrevioGameState, playerId);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return CakProgressCardCommercialHarborRule.IsValidOpponent(actionState.CyrevioGameActionState, actionState.PlayerId.Value);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakProgressCardCommercialHarborRule.ApplyTrade(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsCommercialHarbor, actionState.PlayerId.Value);
			// Either condition ends the card: an empty PlayerList, or AbleToPlayCard returning
			// false. The ability check is asked for the match's active player rather than
			// actionState.PlayerId; when either holds, ProgressCardState is set to null.
			if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayerList.Count == 0 || !CakProgressCardCommercialHarborRule.AbleToPlayCard(gameState, gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState)))
			{
				gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
			}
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
