/*
 * Static helper that queues a yes/no quit dialogue on the window overlay layer. "Yes" quits the
 * application. "No" and the back button hide the window overlays owned by the given creator
 * object, which is also the owner the dialogue was queued under.
 */
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace GameHub.States
{
	public static class QuitGame
	{
		public static void ShowDialogue(object creator)
		{
			LString header  = new LString("quit_game_header");
			LString content = new LString("quit_game_text");
			OverlaySetup overlaySetup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, content, header, OnConfirmClick, () => OnCancelClick(creator));
			overlaySetup.ButtonNaming = ButtonNaming.YES_NO;
			overlaySetup.EnableBackbutton = true;
			
			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, creator, overlaySetup);
		}

		private static void OnCancelClick(object creator)
		{
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, creator, null);
		}

		private static void OnConfirmClick()
		{
			Application.Quit();
		}
	}
}
