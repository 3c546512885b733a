/*
 * Asks a player who has no display name to pick one. The main menu's player-name click opens it
 * only when the local name is empty. Submitting sends the name to the server, refreshes player
 * details and returns to Main, with the UI disabled meanwhile.
 */
using System;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
	public class MetaTutorialNamePlayerState : BaseGameHubState<MetaTutorialNamePlayerScreen>
	{
		public MetaTutorialNamePlayerState(string name)
			: base(name, "MetaTutorialNamePlayer")
		{
			var mainMenu = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
			// Subscribed for the state's lifetime; Dispose removes it.
			mainMenu.PlayerNameClickEvent += OnPlayerNameClicked;
		}

		private void OnPlayerNameClicked()
		{
			if (string.IsNullOrEmpty(CommonNetworking.Instance.LocalPlayer.Details.Name))
			{
				SetState(GameHubMenuStates.MetaTutorialNamePlayerState);
			}
		}

		protected override void OpenScreen(Action onDone = null)
		{
			screen.OnNameEntered += OnNameEntered;
			screen.OnCloseButton += OnClosed;
			screen.Show(onDone);

			screen.EnableUi(true);
		}

		protected override void CloseScreen(Action onDone = null)
		{
			screen.OnNameEntered -= OnNameEntered;
			screen.OnCloseButton -= OnClosed;
			screen.Hide(onDone);
		}

		public override void Dispose()
		{
			base.Dispose();

			var mainMenu = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
			// Guards against the main menu screen no longer being found at disposal.
			if (mainMenu != null)
			{
				mainMenu.PlayerNameClickEvent -= OnPlayerNameClicked;
			}
		}

		private void OnClosed()
		{
			BackToLastState();
		}

		private void OnNameEntered(string playername)
		{
			// The UI stays disabled until the server answers, so the name cannot be submitted
			// twice; every branch enables it again.
			screen.EnableUi(false);
			CommonNetworking.Instance.GameSparksSender.SendSetDisplayName(playername, error =>
			{
				if (error == ErrorCode.NONE)
				{
					// Main is set only after the details are reloaded, so the new name is loaded
					// before Main is entered.
					CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(t =>
					{
						Statemachine.SetActiveState(GameHubMenuStates.Main.ToString());
						screen.EnableUi(true);
					});
				}
				else
				{
					// On error the player stays on this screen and sees the error.
					screen.EnableUi(true);

					screen.ShowError(error);
				}
			});
		}
	}
}
