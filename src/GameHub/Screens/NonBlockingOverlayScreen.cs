/*
 * Overlay that shows only a header, sub-header, text and an optional image. It hides the help
 * button, link text, and confirm and cancel buttons, so it offers no action. Setup values are
 * stored and redrawn at once when the screen is active, or drawn by Show once the references are
 * found.
 */
using Common.Screens.Overlay;
using UnityEngine;
using System;

namespace GameHub.Screens
{
    public class NonBlockingOverlayScreen : BaseOverlayScreen
	{
		private BaseOverlayReferences refs;
		
		private string notificationText;
		private string headlineText;
		private string subHeadlineText;
		private Sprite contextImage;

		public NonBlockingOverlayScreen() { }
		
		public override void SetupOverlay(OverlaySetup setup)
		{
			notificationText = setup.Text;
			headlineText = setup.Header;
			subHeadlineText = setup.SubHeader;
			contextImage = setup.Sprite;
			
			if (IsScreenActive)
			{
				UpdateScreen();
			}
		}

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			
			refs = screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);
			UpdateScreen();
		}

		
		private void UpdateScreen()
		{
			SetActive(refs.helpButton, false);
			SetActive(refs.uriText, false);
						
			SetText(refs.header, headlineText);
			SetText(refs.subHeader, subHeadlineText);

			SetText(refs.notification, notificationText);

			if(refs.notificationWrapText != null)
				refs.notificationWrapText.Wrap();

			SetImage(refs.image, contextImage);

			if (refs.imagePanel != null)
				refs.imagePanel.SetActive(contextImage != null);

			// Confirm and cancel may be unassigned in the references, so each is checked before it
			// is hidden.
			if (refs.confirmButton != null)
			{
				refs.confirmButton.gameObject.SetActive (false);
			}

			if (refs.cancelButton != null)
			{
				refs.cancelButton.gameObject.SetActive (false);
			}

			EnableScrollRectIfNeeded(refs.scrollrect);
		}
	}
}
