using System;
using Common.Screens;
using Common.Screens.Overlay;
using UnityGameBase.Core.Globalization;

namespace Common.IngameMenu
{
	/// <summary>What the in-game menus share: leaving the game for the main menu, and asking first whether to.</summary>
	public static class IngameUtils
	{
		/// <summary>
		/// Loading the main menu scene is the whole exit; nothing is saved or disconnected here
		/// first.
		/// </summary>
		public static void ExitGame()
		{
			UnityGameBase.Game.Instance.sceneTransition.LoadScene(GameRoot.GetMainMenuScene());
		}

		/// <summary>Asks on a blocking overlay whether to leave; onYes or onNo runs once the overlay is hidden.</summary>
		public static void ShowExitDialogue(object overlayCreator, string textKey, string headerKey, Action onYes, Action onNo)
		{
			var overlay = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING,
				(string)new LString(textKey),
				(string)new LString(headerKey),
				() => OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, overlayCreator, onYes),
				() => OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, overlayCreator, onNo));

			// The overlay is queued rather than shown at once; both answers hide the window layer
			// for the same creator before their action runs.
			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, overlayCreator, overlay);
		}
	}
}
