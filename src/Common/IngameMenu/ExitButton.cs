/*
 * Hooks a Button click to a blocking in-game overlay with localized quit text and header, queued
 * on the window layer. The overlay's first callback hides the window overlays and exits the game
 * once hiding completes; its second only hides them.
 */
using Common.Screens;
using Common.Screens.Overlay;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;

namespace Common.IngameMenu
{
	public class ExitButton : MonoBehaviour
	{
		private static Action bbp;

        #region Unity Hooks

        void Start ()
		{
			var btn = GetComponent<Button>();
			// Start throws if no Button sits on the same GameObject, so the script needs one.
			if (btn == null)
			{
				throw new UnityException("Exit button not found!");
			}
			btn.onClick.AddListener(OnClick);
		}

		#endregion
		private void OnClick()
		{
			var overlay = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING,
				(string)new LString("quit_game_text"),
				(string)new LString("quit_game_header"),
				() =>
				{
					OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, () =>
					{
						IngameUtils.ExitGame();
					});
				},
				() =>
				{
					OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
				});

			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
		}
	}
}
