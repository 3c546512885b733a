/*
 * Trade HUD button whose press is passed to the base class's action handling, gated by the
 * tutorial's permission for the trade element. It starts non-interactable and becomes interactable
 * once the game-started callback fires. That subscription is keyed on this game object, which
 * OnDestroy later uses to remove all of its controller subscriptions.
 */
namespace Cyrevio.Unity.UI.Hud
{
	using System;
	using System.Linq;

	using Cyrevio.GameLogic.Utilities;
	using Cyrevio.Unity.UI.Buttons;
	using Common.GameLogic.Controllers;
	using Common.GameLogic.Model;
	using Common.GameLogic.Unity;
	using Common.IngameMenu.ViewControllers;
	using Common.Net;
    using Common.Unity.Utilities;
	using UnityEngine;

	public class CyrevioTradeButton : CyrevioButtonWithActionBase<CyrevioTradeButton>
	{
		protected override void Start()
		{
			base.Start();
            UnityPlayerController.Instance.WhenGameStarted(this.gameObject, OnGameStarted);
			SetButtonNotInteractable();
		}

		public override void InvokeButtonAction()
		{
			// While the tutorial does not allow the trade element, the press is ignored.
			if (!MonoBehaviourSingleton<IngameTutorialController>.Instance.IsButtonAvailable(Common.Unity.UI.TutorialUiReferences.UiElement.TRADE))
			{
				return;
			}

			InvokeButtonActionInternal();
		}

		private void OnGameStarted(DelayedControllerEvent delayedEvent)
		{
			SetButtonInteractable();
		}

		protected override void OnDestroy()
        {
            base.OnDestroy();

            // guard to prevent crashes in Rivals (Game gets destroyed before this button is destroyed, unsubscribing from UnityPlayerController will cause errors)
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }
        }

		protected override void SetButtonInteractable()
		{
		}

		protected override void SetButtonNotInteractable()
		{
		}

		public override void ShowButton()
		{
		}

		public override void HideButton()
		{
		}

		public override void SetAction(Action confirmDelegate)
		{
			SetActionInternal(confirmDelegate);
		}
	}
}
