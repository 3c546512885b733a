/*
 * Shows a ticker notification overlay. SetupOverlay stores the text and color, and either Show or
 * SetupOverlay (when the screen is already active) pushes them into the screen's references. Each
 * push hides the help button and link text, sets both notification texts and tints every listed
 * image and text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Screens;
using Common.Screens.Overlay;

namespace GameHub.Screens
{
	public class TickerOverlayReferences : BaseOverlayReferences
	{
		public Image[] colorizeImages;
		public Text[] colorizeTexts;
	}

	public class TickerOverlayScreen : BaseOverlayScreen, IOverlayScreen
	{
		/// <summary>
		/// Looked up in Show, so it stays null until the first Show.
		/// </summary>
		TickerOverlayReferences refs = null;

		string notificationText;
		Color color;

		public override void SetupOverlay(OverlaySetup setup)
		{
			notificationText = setup.Text;
			color = setup.Color;

			if(IsScreenActive)
				UpdateScreen();
		}

		public override bool InvokeConfirmButtonAction()
		{
			return false;
		}

		public override bool InvokeCancelButtonAction()
		{
			return false;
		}

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			refs = screenInstance.GetComponentInChildren<TickerOverlayReferences>(true);
			UpdateScreen();
		}

		void UpdateScreen()
		{
			SetActive(refs.helpButton, false);
			SetActive(refs.uriText, false);

			SetText(refs.notification, notificationText);
			SetText(refs.duplicateNotification, notificationText);

			foreach (var image in refs.colorizeImages)
			{
				image.color = color;
			}

			foreach (var text in refs.colorizeTexts)
			{
				text.color = color;
			}

			if (refs.notificationWrapText != null)
			{
				refs.notificationWrapText.Wrap();
			}

			if (refs.tickerAnimator != null) {
				// Each UpdateScreen call fires the trigger again, replaying the ticker animation.
				var animator = refs.tickerAnimator.GetComponent<Animator> ();
				animator.SetTrigger ("show");
			}

			EnableScrollRectIfNeeded(refs.scrollrect);
		}
	}
}
