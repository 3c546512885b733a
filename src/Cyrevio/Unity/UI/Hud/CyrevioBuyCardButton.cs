/*
 * Shows a HUD button for buying a development card while the player controller reports that buy
 * action as available, and plays the action after the user confirms in an overlay. Start registers
 * a game-start callback and hides the object. Once the game starts, availability callbacks store
 * or clear the current action state and toggle visibility and tooltip. Pressing the button opens a
 * confirmation overlay. Its confirm path raises OnPurchaseConfirmed, closes the window overlay,
 * plays the stored action and clears it.
 */
namespace Cyrevio.Unity.UI.Hud
{
    using System;
	using Cyrevio.GameLogic.Model;
	using Cyrevio.Unity.UI.Buttons;
	using Common.GameLogic.Controllers;
	using Common.GameLogic.Model;
    using Common.GameLogic.Unity;
	using Common.IngameMenu;
	using Common.IngameMenu.ViewControllers;
    using Common.Net;
	using Common.Screens;
	using Common.Screens.Overlay;
	using Common.Unity.Utilities;
	using Common.Unity.UI;
    using UnityEngine;
	using UnityGameBase.Core.Globalization;
	using Common.Unity.UI.ToolTips;
	using Common;

	public class CyrevioBuyCardButton : CyrevioButtonBase<CyrevioBuyCardButton>
	{
        [SerializeField] private ToolTipComponent tooltip;
		/// <summary>
		/// Action state handed over by the availability callback; null means buying is not possible
		/// right now, and it is cleared again after being played.
		/// </summary>
		private CommonGameActionState currentAction;

        public event Action OnPurchaseConfirmed;

		protected override void Start()
		{
			base.Start();
			UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
			// Hidden until the buy action is first reported available.
			gameObject.SetActive(false);
		}

		private void OnGameStarted(DelayedControllerEvent delayedEvent)
		{
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuyDevelopmentCard), this, SetDevCardBuyable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuyDevelopmentCard), this, ResetDevCardBuyable);
		}

		public override void InvokeButtonAction()
		{
			BuyDevCard();
		}

		public override void ShowButton()
		{
		}

		public override void HideButton()
		{
		}

		private void BuyDevCard()
		{
            bool isTutorial = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;
            // Outside a tutorial the check passes; during one it passes only if the tutorial
            // allows the development card stack element.
            bool availableForTutorial = !isTutorial || isTutorial && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsButtonAvailable(TutorialUiReferences.UiElement.DEVELOPMENTCARD_STACK);
            if (currentAction != null && availableForTutorial)
            {
                BuyDevcardOverlayState.ShowBuyDevCardOverlay(this, BuyCard, CancelBuy, null);
            }
		}

		private void BuyCard()
		{
			if (OnPurchaseConfirmed != null)
            {
                OnPurchaseConfirmed();
            }

			CancelDialogue();
            // The overlay is closed before the action is played, then the stored state is dropped.
            UnityPlayerController.Instance.PlayAction(currentAction);
			currentAction = null;
		}

		private void CancelBuy()
		{
			CancelDialogue();
		}

		private void CancelDialogue()
		{
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, null);
		}

		private void ResetDevCardBuyable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			currentAction = null;
			gameObject.SetActive(false);
            tooltip.Text = string.Empty;
		}

		private void SetDevCardBuyable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			currentAction = state;
			gameObject.SetActive(true);
            // Tooltip text is set only on desktop; other platforms get an empty string.
            tooltip.Text = GameRoot.IsDesktop() ? new LString("game_buy_devcard_tooltip").ToString() : string.Empty;
		}

	}
}
