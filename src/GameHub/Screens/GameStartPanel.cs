/*
 * Main-menu screen that lists the game buttons, relays their clicks through `OnGameButtonClicked`,
 * and can play a highlight animation per expansion. Button subscriptions are added in `Show` and
 * removed in `Hide`, and `Hide` uses the `refs` found in `Show`.
 */
using System;
using Common.Unity;
using GameHub;
using Common.Unity.Utilities;
using UnityEngine;

namespace GameHub.Screens
{
	public class GameStartPanel : BaseMainMenuScreen
	{

		public event Action<MainMenuGameButton> OnGameButtonClicked;

		private GameStartReferences refs;

		public bool IsShowing { get; private set; }

		public override void Show(Action onDone = null)
		{
			// The flag is set before `base.Show`, so it is already in place while the base screen
			// is shown.
			dontAddBackButtonHandler = true;
			base.Show(onDone);
			IsShowing = true;
			refs = screenInstance.GetComponentInChildren<GameStartReferences>();

			foreach (var button in refs.gameButtons)
			{
				button.OnButtonClicked += OnButtonClicked;
			}
		}

		public override void Hide(Action onDone = null)
		{
			foreach (var button in refs.gameButtons)
			{
				button.OnButtonClicked -= OnButtonClicked;
			}
            
            base.Hide(() =>
            {
                // Cleared only when the base hide completes, so `IsShowing` stays true while the
                // screen is closing.
                IsShowing = false;
                if (onDone != null)
                    onDone();
            });
		}

		public void ShowGameHighlight(Common.Net.ExpansionsEnum expansion)
		{
			var index = (int) expansion;
			// Enum values map to highlights one below them: value 1 uses index 0. Value 0 or
			// anything past the array is ignored.
			index--;
			if (index > -1 && index < refs.gameHighlights.Length)
			{
				refs.gameHighlights[index].SetTrigger("highlight");
			}
		}

		void OnButtonClicked(MainMenuGameButton obj)
		{
			if (OnGameButtonClicked != null)
			{
				OnGameButtonClicked(obj);
			}
		}
	}
}
