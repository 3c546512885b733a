/*
 * Tracks whether the acting player may discard one of their own board cards, decides for each card
 * whether the boom button shows, and plays the discard after a yes/no overlay. The action state
 * comes in through the callbacks registered in Start and is cleared when the action becomes
 * unavailable, so ShouldBoomButtonBeDisplayed returns false outside that window. A button click
 * stores the card in the action's ChosenBoardCard; confirming plays the action with it, and
 * cancelling clears it again.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Rivals.GameLogic.Controller
{
	public class RivalsHandleDiscardBoardCard : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it points to the most recently awakened instance; other code reaches
		/// the handler through it.
		/// </summary>
		public static RivalsHandleDiscardBoardCard Instance { get; private set; }
		void Awake() {
			Instance = this;
		}


		/// <summary>
		/// Non-null only between the available and unavailable callbacks; supplies the acting
		/// player's id and carries the chosen card.
		/// </summary>
		private CommonGameActionState discardBoardCardAction;


		private void Start()
		{
			// Both callbacks are registered with this as owner, which lets OnDestroy remove them
			// in one call.
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DiscardBoardCard), this, DiscardBoardCardAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DiscardBoardCard), this, DiscardBoardCardUnavailable);
		}

        private void OnDestroy() {
            // Skips cleanup when play has stopped or the controller is already gone during
            // teardown.
            if(Application.isPlaying && (UnityPlayerController.Instance != null)) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

		/// <summary>
		/// All four checks must pass: a card is given, the discard action is open, the card belongs
		/// to the acting player, and the theme rule allows its definition to be discarded.
		/// </summary>
		public bool ShouldBoomButtonBeDisplayed(RivalsGameCardState card)
		{
			if (card == null)
                return false;
            if (discardBoardCardAction == null)
                return false;
                
            if (card.CardData.OwnerPlayerID != this.discardBoardCardAction.PlayerId.Value)
                return false;

            RivalsGameCardDefinition definition = card.CardData.GetCardDefinition();
            if (!ThemeDiscardBoardCardRule.CanBoardCardBeDiscarded(definition))
                return false;

            return true;
		}

		private void DiscardBoardCardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			this.discardBoardCardAction = action;
		}

		private void DiscardBoardCardUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			this.discardBoardCardAction = null;
		}

		public void OnBoomButtonClicked(RivalsGameCardState card)
		{
			// Expects the discard action to be available. The card is stored on the action before
			// the overlay opens, so the confirm callback can play the action without the card
			// being passed along.
			this.discardBoardCardAction.RivalsGameActionState.ChosenBoardCard = card;
			LString descriptionLString = new LString(card.CardData.GetCardDefinition().DescriptionHeadlineLoca);
			string content = new LString("rivals_discard_board_card_content").Params(descriptionLString);
            // Confirm runs PlayDiscardBoardCard and cancel runs OnClickCancelButton; the content
            // text embeds the card's headline.
            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, content, string.Empty, PlayDiscardBoardCard, OnClickCancelButton);
            overlay.ButtonNaming = ButtonNaming.YES_NO;
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
		}

		private void PlayDiscardBoardCard()
		{
			AudioResources.Play(FX.ClickButton);
			OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this);
			UnityPlayerController.Instance.PlayAction(discardBoardCardAction);
		}

		private void OnClickCancelButton()
		{
			AudioResources.Play(FX.ClickCancel);
			OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this);
			// Clearing the choice keeps a later confirm from reusing this card.
			this.discardBoardCardAction.RivalsGameActionState.ChosenBoardCard = null;
		}
	}
}
