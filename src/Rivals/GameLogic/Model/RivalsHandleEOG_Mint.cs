/*
 * Drives the mint active skill, which trades one resource field for another, in four steps. First,
 * while the enter action is available, the mint cards are made selectable through the shared
 * UpdateActiveSkillCards helper; they are reset again when that action becomes unavailable or is
 * played. Second, a cancel action, when offered, is bound to the skip button. Third, once the play
 * action arrives, the player touches a highlighted field to pay. That swaps the click handler to
 * the gain step. Fourth, touching a gain field opens a yes/no overlay: confirming plays the trade
 * and declining plays the stored cancel action. The action objects and the event are kept in
 * fields because each step runs in a later callback.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Input.TouchDetection;

namespace Rivals.GameLogic.Model
{
	public class RivalsHandleEOG_Mint : MonoBehaviour
	{
		private CommonGameActionState actionEnter;
		private CommonGameActionState actionCancel;
		private CommonGameActionState actionPlay;
		/// <summary>
		/// The event of the play action, kept because the pay and gain handlers need its game state
		/// after the availability callback has returned.
		/// </summary>
		private DelayedControllerEvent eventPlay;

		/// <summary>
		/// Identifies the mint card to both the shared card-update helper and the stored-selection
		/// rule.
		/// </summary>
		private RivalsCardIds skillCardID = RivalsCardIds.EOG_Mint;

		private void Start()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter), this, OnActiveSkillEnterAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter), this, ResetActiveSkillCards);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter), this, ResetActiveSkillCards);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldCancel), this, OnActiveSkillCancelAvailable);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGold), this, OnActiveSkillPlayAvailable);
		}

		private void OnDestroy()
		{
			if (Application.isPlaying && UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		private void OnActiveSkillEnterAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			actionEnter = action;
			// The click callback and the list of possible mints enable selection;
			// ResetActiveSkillCards passes null for both to disable it again.
			RivalsHandleLargeTradeShip.UpdateActiveSkillCards(action, delayedEvent, ClickSelectActiveSkillCard, skillCardID, action.RivalsGameActionState.EogMintGoldTradeRegions.PossibleMints);
		}

		private void ResetActiveSkillCards(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsHandleLargeTradeShip.UpdateActiveSkillCards(action, delayedEvent, null, skillCardID, null);
		}

		private void ClickSelectActiveSkillCard(RivalsGameCardState card)
		{
			// A card the rule does not store leaves the selection open, and the enter action is
			// not played.
			if (!BaseActiveSkillCommonRule.SuccessfullyStoredSelectedCard(actionEnter.RivalsGameActionState, card, skillCardID))
			{
				return;
			}
			ActiveSkillEnter();
		}

		private void ActiveSkillEnter()
		{
			ResetUI();
			UnityPlayerController.Instance.PlayAction(actionEnter);
		}

		private void OnActiveSkillCancelAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			actionCancel = action;
			// The skip button plays the cancel action; ResetUI later sets the button back to
			// Deactivated.
			RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, ActiveSkillCancel);
		}

		private void ActiveSkillCancel()
		{
			ResetUI();
			UnityPlayerController.Instance.PlayAction(actionCancel);
		}

		private void ResetUI()
		{
			// ResetUI serves every exit path: enter, cancel, confirm and decline. It therefore
			// closes any confirm overlay, clears highlights and the button, and deregisters both
			// touch handlers, whichever step was active.
			OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this, null);
			RivalsPrincipalitysComponent.Instance.HideAllHighlights();
			RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed, false);
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained, false);
		}

		private void OnActiveSkillPlayAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			actionPlay = action;
			eventPlay = delayedEvent;
			int playerId = action.PlayerId.Value;
			RivalsPrincipalityView rivalsPrincipality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerId);
			foreach (RivalsCardData region in action.RivalsGameActionState.EogMintGoldTradeRegions.PossibleRegionsPay)
			{
				rivalsPrincipality.HighlightCardAtPosition(region.GridPosition, RivalsHighlightType.PayResources, true);
			}
			// Deregistering first stops a repeated availability event from adding this handler on
			// top of an existing registration.
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed, false);
			RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourcePayed, false);
		}

		private void HandleTouchForResourcePayed(TouchInformation touchInfo)
		{
			RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard(null);
			if (card == null)
			{
				return;
			}
			RivalsGameCardState cardState = card.currentState;
			if (!EOGActiveSkillMintRule.IsCardDataValidForPay(actionPlay.RivalsGameActionState, cardState.CardData))
			{
				return;
			}
			// Turns the paid field down one step, matching the fixed pay amount of 1 shown later
			// in the confirm text.
			RivalsHandleResourcePayment.ViewTurnResourceFieldDown(card, null, 1);
			actionPlay.RivalsGameActionState.EogMintGoldTradeRegions.SelectedFieldPay = cardState.CardData;
			RivalsPrincipalitysComponent.Instance.HideAllHighlights();
			RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(eventPlay.RivalsGameState, actionPlay.PlayerId.Value);
			principality.HighlightCardsForTradeResourceTypeGain(RivalsCardAttribute.Gold);
			// Swapping handlers moves input to the gain step, so further touches choose the gained
			// field instead of re-paying.
			RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed, false);
			RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourceGained, false);
		}

		private void HandleTouchForResourceGained(TouchInformation touchInfo)
		{
			RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard(null);
			if (card == null)
			{
				return;
			}
			RivalsGameCardState cardState = card.currentState;
			// The gain field must be the player's own non-gold resource and must show less than 3
			// from rotation. For example, a field at 2 is accepted and one at 3 is ignored.
			if (!cardState.CardData.IsResource() || cardState.CardData.OwnerPlayerID.Value != actionPlay.PlayerId.Value || cardState.CardData.GetResourceType() == RivalsCardAttribute.Gold || cardState.GetTotalAttributeAmountFromRotation() >= 3)
			{
				return;
			}
			actionPlay.RivalsGameActionState.EogMintGoldTradeRegions.SelectedFieldGain = cardState.CardData;
			// The principality is looked up by player id in the stored event's board state so that
			// the paid and gained cards can be re-read at their grid positions for their resource
			// names.
			RivalsPrincipalityState principality = eventPlay.RivalsGameState.BoardState.Principalities[actionPlay.PlayerId.Value];
			int payAmount = 1;
			RivalsGameCardState cardPay = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, actionPlay.RivalsGameActionState.EogMintGoldTradeRegions.SelectedFieldPay.GridPosition);
			string payResourceName = cardPay.GetResourceName();
			int gainedAmount = BaseTradeResourceRule.GetTradeGainedResourceAmount();
			RivalsGameCardState cardGained = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, actionPlay.RivalsGameActionState.EogMintGoldTradeRegions.SelectedFieldGain.GridPosition);
			string gainedResourceName = cardGained.GetResourceName();
			LString headerText = new LString("rivals_trade_resource_confirm_trade_header");
			// The placeholder order is pay amount, pay name, gained amount, gained name; the
			// localized text must use the same order.
			string bodyText = new LString("rivals_trade_resource_confirm_trade_text").Params(new object[]
			{
				payAmount,
				payResourceName,
				gainedAmount,
				gainedResourceName
			});
			OverlaySetup overlaySetup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, bodyText, headerText, OverlayConfirmTrade, OverlayDeclineTrade, null);
			// With the back button disabled, the overlay can only be closed by the yes or no
			// buttons, each of which ends in a played action.
			overlaySetup.EnableBackbutton = false;
			overlaySetup.ButtonNaming = ButtonNaming.YES_NO;
			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup, false);
		}

		private void OverlayConfirmTrade()
		{
			AudioResources.Play(FX.ClickButton);
			ResetUI();
			UnityPlayerController.Instance.PlayAction(actionPlay);
		}

		private void OverlayDeclineTrade()
		{
			AudioResources.Play(FX.ClickCancel);
			// Declining reuses the cancel path, so it plays whatever action
			// OnActiveSkillCancelAvailable last stored.
			ActiveSkillCancel();
		}
	}
}
