/*
 * Lets the local player choose the bath house that the doctor action card targets, then plays that
 * action. When the controller reports the action as available, a single possible bath house is
 * selected automatically and the action is played at once. Otherwise every candidate is
 * highlighted and a card-click handler waits for a touch. A touched card is kept only if the
 * doctor rule accepts it. The highlights and the handler are then cleared and the stored action is
 * played.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
	public class RivalsHandleDoctorBathHouseSelection : MonoBehaviour
	{
		private CommonGameActionState doctorAction;
		private bool isAnimating;

		private void Start()
		{
			// Passing this as the owner lets OnDestroy drop every subscription of this component
			// with one RemoveSubscriptions call.
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardDoctor), this, OnDoctorAvailable);
		}

		private void OnDestroy()
		{
			// Destruction can happen while a selection is still open, so the click handler is
			// removed here as well as in ResetUI. The null checks cover singletons that were torn
			// down first.
			if (RivalsCardClick.Instance != null)
			{
				RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForDoctorChosenBathHouse, false);
			}
			if (Application.isPlaying && UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		private void OnDoctorAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			doctorAction = action;
			RivalsPrincipalityState principalityState = delayedEvent.GameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
			// With exactly one candidate there is nothing to ask, so highlighting and click
			// registration are skipped. The return value of SetSelectedBathHouse is not checked on
			// this path.
			if (action.RivalsGameActionState.EopDoctorBathHouseRegion.PossibleBathHouses.Count == 1)
			{
				RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, action.RivalsGameActionState.EopDoctorBathHouseRegion.PossibleBathHouses[0].GridPosition);
				EOPActionCardDoctorRule.SetSelectedBathHouse(doctorAction.RivalsGameActionState, card);
				ConfirmPlayAction();
				return;
			}
			int playerId = action.PlayerId.Value;
			RivalsPrincipalityView rivalsPrincipality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerId);
			foreach (RivalsCardData data in action.RivalsGameActionState.EopDoctorBathHouseRegion.PossibleBathHouses)
			{
				rivalsPrincipality.HighlightCardAtPosition(data.GridPosition, RivalsHighlightType.GainResources, true);
			}
			// The handler stays registered until a valid bath house is touched, so several wrong
			// touches can come before the accepted one.
			RivalsCardClick.Instance.RegisterCardClick(HandleTouchForDoctorChosenBathHouse, false);
		}

		private void ConfirmPlayAction()
		{
			// Clearing highlights and the handler before PlayAction ensures no stale touch can
			// reach the already played action.
			ResetUI();
			UnityPlayerController.Instance.PlayAction(doctorAction);
		}

		private void ResetUI()
		{
			RivalsPrincipalitysComponent.Instance.HideAllHighlights();
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForDoctorChosenBathHouse, false);
		}

		private void HandleTouchForDoctorChosenBathHouse(global::UnityGameBase.TouchInformation touchInfo)
		{
			RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard(null);
			if (card == null)
			{
				return;
			}
			RivalsGameCardState cardState = card.currentState;
			// A card rejected by the rule returns without side effects, leaving the highlights and
			// handler in place for another try.
			if (!EOPActionCardDoctorRule.SetSelectedBathHouse(doctorAction.RivalsGameActionState, cardState))
			{
				return;
			}
			ConfirmPlayAction();
		}
	}
}
