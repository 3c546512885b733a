/*
 * Lets a player pick a resource during a plentiful-harvest dice event or a trade-ships-race event
 * card. GenerateAll offers as target fields those of the player's resource cards that are not
 * maxed out. BaseChooseAResourceRule validates the selection and applies it. The exit command is
 * None, so the action does not itself leave the event context.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_ChooseAResource_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId (RivalsGameActionContextId.Base_DiceEventPlentifulHarvest),
				CommonContextId.AsRivalsId (RivalsGameActionContextId.Base_EventCardTradeShipsRace),
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_ChooseAResource);
			action.PlayerId = playerID;

			// The principality state is looked up only to compute the candidate list; it is not
			// stored on the action.
			RivalsPrincipalityState playerState = gameState.RivalsGameState.GetPrincipalityStateForPlayer (playerID);

			action.RivalsGameActionState.TargetFields = BaseSelectedFields.CreateEmpty ();
			// regions is reached through the type name, so it is a static member. The candidates
			// reflect the player's state at the moment the action is generated.
			action.RivalsGameActionState.TargetFields.SelectedFields = RivalsPrincipalityManager.regions.GetResourceCardsNotMaxedOut (playerState);

			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	BaseChooseAResourceRule.IsValid (actionState, gameState, validationBeforeApply);
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseChooseAResourceRule.Apply (gameState.RivalsGameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType ()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
