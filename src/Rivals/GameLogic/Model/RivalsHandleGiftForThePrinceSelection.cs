/*
 * Lets the player pick, one touch at a time, which gold regions receive the gold from the
 * gift-for-the-prince event. On availability, each possible gold region is highlighted and a touch
 * handler is registered. Each accepted touch appends the region to the chosen list and animates
 * that field up. After each touch, the running count is checked against the event rule. Once the
 * rule is satisfied, highlights are cleared, the action is played and the handler is removed. A
 * flag blocks touches while a field's flip animation runs.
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
	public class RivalsHandleGiftForThePrinceSelection : MonoBehaviour
	{
		private CommonGameActionState giftForThePrinceAction;
		private DelayedControllerEvent giftForThePrinceEvent;
		/// <summary>
		/// True from the start of a field's turn-up tween until its completion callback; touches in
		/// between are ignored.
		/// </summary>
		private bool isAnimating;

		private void Start()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_EventCardGiftForThePrinceGain), this, OnGiftForThePrinceAvailable);
		}

		private void OnDestroy()
		{
			if (Application.isPlaying && UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		private void OnGiftForThePrinceAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			giftForThePrinceAction = action;
			giftForThePrinceEvent = delayedEvent;
			int playerId = action.PlayerId.Value;
			RivalsPrincipalityView rivalsPrincipality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerId);
			foreach (RivalsCardData data in action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.PossibleGoldRegions)
			{
				rivalsPrincipality.HighlightCardAtPosition(data.GridPosition, RivalsHighlightType.GainResources, true);
			}
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldGained, false);
			RivalsCardClick.Instance.RegisterCardClick(HandleTouchForGoldGained, false);
		}

		private void HandleTouchForGoldGained(global::UnityGameBase.TouchInformation touchInfo)
		{
			RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard(null);
			if (isAnimating)
			{
				return;
			}
			if (card == null)
			{
				return;
			}
			// Only cards in the offered gold regions count; any other touch is ignored.
			if (!giftForThePrinceAction.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.PossibleGoldRegions.Contains(card.currentState.CardData))
			{
				return;
			}
			RivalsGameCardState cardState = card.currentState;
			giftForThePrinceAction.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.ChosenGoldRegions.Add(cardState.CardData);
			isAnimating = true;
			// The tween callback clears the flag, so the next region can be chosen only after the
			// animation ends.
			RivalsHandleResourcePayment.ViewTurnResourceFieldUp(card, (AbstractGoTween tween) =>
			{
				isAnimating = false;
			});
			// The amount is the size of the chosen list. For example, after the second accepted
			// touch it is 2 and the rule decides whether that is enough.
			int amountGained = giftForThePrinceAction.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions.ChosenGoldRegions.Count;
			CheckIfEnoughGoldDistributed(amountGained);
		}

		private void CheckIfEnoughGoldDistributed(int amount)
		{
			if (!EOGEventCardGiftForThePrinceRule.CheckIfEnoughGoldGained(giftForThePrinceAction, giftForThePrinceEvent, amount))
			{
				return;
			}
			// The action is played before the handler is removed; both steps run only once the
			// rule reports enough gold.
			ConfirmPlayAction();
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldGained, false);
		}

		private void ConfirmPlayAction()
		{
			RivalsPrincipalitysComponent.Instance.HideAllHighlights();
			UnityPlayerController.Instance.PlayAction(giftForThePrinceAction);
		}
	}
}
