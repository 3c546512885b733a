/*
 * Drives the result statistics view as a menu state, split on GameRoot.IsDesktop(). On desktop it
 * uses the ResultStatistics screen and its button events; on mobile it passes the same data to
 * IngameOptions and leaves the social log and options visible. The constructor records the latest
 * DelayedControllerEvent from every played action and from the win-game action, and Start passes
 * it along with the current server and player statistics. On desktop, isShowingScreen tracks
 * whether the stats panel is up and is flipped only through ShowOrHideScreen; the exit, block and
 * report handlers hide the panel for a dialog and bring it back by toggling again. The social log,
 * ingame options, HUD and camera control are mostly set opposite to the panel's visibility.
 */
using UnityEngine;
using System;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Utils;
using Common.Screens.Overlay;

using Cn = Common.Net;
using Common.GameLogic.Unity;
using Common.IngameMenu.IngameOptions;
using Common.Net.PlayerStatistics;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.PlayerAccount.Blacklist;
using Common.Unity;
using System.Collections.Generic;
using UnityGameBase.Core.Globalization;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;
using Common.Unity.UI.SocialLog;
using Common.Unity.UI;

namespace Common.IngameMenu 
{
	/// <summary>
	/// This state manages the visibility of the ResultStatistics screen
	/// Depending on the Device Type (Desktop or Mobile)
	/// </summary>
    public class ResultStatisticsState : BaseState
    {
        /// <summary>
        /// Looked up once by name in the constructor and reused for every desktop show and hide.
        /// </summary>
        private ResultStatisticsScreen statsScreen;

		/// <summary>
		/// Overwritten by SaveDelayedEvent each time an action is played, so Start hands over
		/// whichever event came last; it stays null until the first action is played.
		/// </summary>
		private DelayedControllerEvent delayedEvent;

		/// <summary>
		/// True while the desktop stats panel is visible; Start sets it, and after that only
		/// ShowOrHideScreen flips it, so the handlers restore the panel by toggling rather than by
		/// setting a value.
		/// </summary>
		private bool isShowingScreen;

        public ResultStatisticsState(string name)
            : base(name)
        {
            statsScreen = ScreenManager.Instance.GetScreen<ResultStatisticsScreen>("ResultStatistics");
			
			// Both subscriptions feed the same handler; the win-game subscription is registered in
			// addition to the catch-all one.
			UnityPlayerController.Instance.WhenAnyActionPlayed(this, SaveDelayedEvent);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_WinGame), this, SaveDelayedEvent);
        }

		public override void Start(Action onDone = null)
		{
			isShowingScreen = true;
			
			// Camera input stays off for the whole state on both platforms; End turns it back on.
			CameraController.Instance.EnableUserControlling = false;
			if(GameRoot.IsDesktop())
            {
                ShowDesktopScreen(onDone);

                if (statsScreen != null && statsScreen.refs != null)
                {
                    // The tutorial step is anchored to the statistics button, so it is skipped
                    // when the screen or its refs are missing.
                    MonoBehaviourSingleton<IngameTutorialController>.Instance.ShowTutorialStepWithButton(CyrevioMenuStates.ResultStatistics, statsScreen.refs.statisticButton);
                }
            }
			else
			{
				// On mobile onDone runs before the view is filled, so the caller's continuation
				// does not wait for the statistics to be shown.
				if(onDone != null)
					onDone();
				ShowMobileScreen();
			}
		}

		public override void End(Action onDone = null)
		{
			CameraController.Instance.EnableUserControlling = true;
			if(GameRoot.IsDesktop())
				HideDesktopScreen(onDone);
			else
				HideMobileScreen(onDone);
		}

		public override bool IsTransitionAllowed (BaseState target)
		{
			return base.IsTransitionAllowed (target);
		}

		public override void Update()
		{
			
		}

		public override void Dispose()
		{
            // Only the desktop path subscribed to screen events, so only desktop unsubscribes; if
            // the panel is still up, it is toggled off, which also clears isShowingScreen.
            if (GameRoot.IsDesktop())
            {
                if (statsScreen != null)
                {
                    statsScreen.ExitButtonEvent -= OnExitClicked;
                    statsScreen.ShowHideStatsButtonEvent -= ShowOrHideScreenAndOthers;
                    statsScreen.PlayerClickedEvent -= OnPlayerClicked;
                    statsScreen.PlayerBlockClickedEvent -= OnPlayerBlockClicked;
                    statsScreen.PlayerReportClickedEvent -= OnPlayerReportClicked;
                    statsScreen.PlayerAddClickedEvent -= OnPlayerAddClicked;

                    if (isShowingScreen)
                        ShowOrHideScreen();
                }
            }
		}

		/// <summary>
		/// Mobile keeps the social log and ingame options visible and shows the statistics inside
		/// IngameOptions rather than on the dedicated screen.
		/// </summary>
		private void ShowMobileScreen()
		{
			ShowLogAndIngameOptions(true);

			ServerStatistics serverStats = ServerStatistics.CurrentServerStats;
			List<PlayerStatistics> statistics = PlayerStatistics.CurrentPlayerStatistics;
			Common.Unity.UI.IngameOptions.Instance.ShowResultStatistics(serverStats, delayedEvent, statistics);
		}

		/// <summary>
		/// Mobile has nothing to hide here, so only onDone is forwarded.
		/// </summary>
		private void HideMobileScreen(Action onDone)
		{
			if(onDone != null)
				onDone();
		}

		/// <summary>
		/// Hides the log and options, fills the dedicated screen with the same data as the mobile
		/// path, then subscribes the handlers that HideDesktopScreen and Dispose remove.
		/// </summary>
		private void ShowDesktopScreen(Action onDone)
		{
			ShowLogAndIngameOptions(false);

			ServerStatistics serverStats = ServerStatistics.CurrentServerStats;
			List<PlayerStatistics> statistics = PlayerStatistics.CurrentPlayerStatistics;
			statsScreen.SetupStatistics(serverStats, delayedEvent, statistics);

			statsScreen.ExitButtonEvent += OnExitClicked;
            statsScreen.ShowHideStatsButtonEvent += ShowOrHideScreenAndOthers;
            statsScreen.PlayerClickedEvent += OnPlayerClicked;
			statsScreen.PlayerBlockClickedEvent += OnPlayerBlockClicked;
			statsScreen.PlayerReportClickedEvent += OnPlayerReportClicked;
			statsScreen.PlayerAddClickedEvent += OnPlayerAddClicked;
            
			statsScreen.Show(onDone);
		}

		private void HideDesktopScreen(Action onDone)
		{
            // If statsScreen is null, no handler is removed and onDone is not invoked.
            if (statsScreen != null)
            {
                statsScreen.ExitButtonEvent -= OnExitClicked;
                statsScreen.ShowHideStatsButtonEvent -= ShowOrHideScreenAndOthers;
                statsScreen.PlayerClickedEvent -= OnPlayerClicked;
                statsScreen.PlayerBlockClickedEvent -= OnPlayerBlockClicked;
                statsScreen.PlayerReportClickedEvent -= OnPlayerReportClicked;
                statsScreen.PlayerAddClickedEvent -= OnPlayerAddClicked;

                statsScreen.Hide(onDone);
            }
		}
        
        private void OnExitClicked()
        {
            // The restore callback is picked before HideScreenAndOthers changes isShowingScreen.
            // If the panel was up, ShowOrHideScreenAndOthers later toggles it back on and hides
            // the others again; otherwise ShowOthers only brings back the log, options, HUD and
            // camera.
            Action othersDone = ShowOthers;
            if (isShowingScreen)
                othersDone = ShowOrHideScreenAndOthers;

            Action onYes = () =>
            {
                Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
            };

			// Everything is hidden while the exit dialogue is open, and the dialogue receives
			// othersDone to restore the view.
			HideScreenAndOthers();
            IngameUtils.ShowExitDialogue(this, "quit_game_text", "quit_game_header", onYes, othersDone);
        }

        private void ShowLogAndIngameOptions(bool show)
        {
            SocialLog.Instance.ShowLog(show);
            // With show true, the social log and the options screen are displayed; with false,
            // both are hidden.
            IngameOptionsScreen ingameOptions = ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");
            if (show)
                ingameOptions.Show();
            else
                ingameOptions.Hide();
        }

		/// <summary>
		/// Only the delayed event is kept; the action state is ignored.
		/// </summary>
		private void SaveDelayedEvent(CommonGameActionState state, DelayedControllerEvent theD)
		{
			delayedEvent = theD;
		}
        
        private void OnPlayerClicked(int playerIndex)
        {
            statsScreen.ShowPlayerWithIndex(playerIndex);
        }

		private void OnPlayerBlockClicked(int playerIndex)
		{
			// Indices that are not in the current game's player list are ignored.
			if (Cn.PlayerCollection.Instance.PlayersInCurrentGame.ContainsKey(playerIndex))
			{
                // Hides the panel while the dialog is open; onDone toggles it back and refreshes
                // the buttons so they reflect the changed block state.
                ShowOrHideScreen();

                Action onDone = () =>
                    {
                        ShowOrHideScreen();
                        statsScreen.UpdatePlayerButtons();
                    };

				Cn.PlayerDetails playerDetails = Cn.PlayerCollection.Instance.PlayersInCurrentGame[playerIndex];
				
				// The dialog offered depends on the current blacklist entry: a blocked player gets
				// the unblock dialog, anyone else gets the block dialog.
				if (Cn.CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(playerDetails))
				{
					BlacklistCollection.UnblockPlayerDialogue(this, playerDetails, OverlayType.INGAME_BLOCKING, onDone, true);
				}
				else
				{
					BlacklistCollection.BlockPlayerDialogue(this, playerDetails, OverlayType.INGAME_BLOCKING, onDone, true);
				}
			}
		}

		private void OnPlayerAddClicked(int playerIndex)
		{
			if (Cn.PlayerCollection.Instance.PlayersInCurrentGame.ContainsKey(playerIndex))
			{
				Cn.PlayerDetails playerDetails = Cn.PlayerCollection.Instance.PlayersInCurrentGame[playerIndex];
				// The panel stays up here; the callback given to RequestFriendship only refreshes
				// the player buttons.
				Cn.CommonNetworking.Instance.LocalPlayer.Friends.RequestFriendship(playerDetails, () =>
				             	{
									statsScreen.UpdatePlayerButtons();
								});
			}
		}

        private void OnPlayerReportClicked(int playerIndex)
        {
            if (Cn.PlayerCollection.Instance.PlayersInCurrentGame.ContainsKey(playerIndex))
            {
                // Uses the same hide-then-toggle-back pattern as blocking, with ShowOrHideScreen
                // passed as the report's completion callback.
                ShowOrHideScreen();
                Cn.PlayerDetails playerDetails = Cn.PlayerCollection.Instance.PlayersInCurrentGame[playerIndex];
                MonoBehaviourSingleton<ReportScreenController>.Instance.ShowReport(playerDetails, ShowOrHideScreen);
            }
        }

        private void OnReportFinished(ReportReason reason, string description)
        {
            ShowOrHideScreenAndOthers();
        }

        private void ShowOrHideScreen()
        {
            // Example: with the panel shown (true), one call sets false and hides it; a second
            // call shows it again.
            isShowingScreen = !isShowingScreen;
            statsScreen.ShowStats(isShowingScreen);
        }

        private void ShowOrHideScreenAndOthers()
        {
            ShowOrHideScreen();
            // Everything else follows the new panel state inversely. After the panel is hidden,
            // the log, options and HUD reappear and the camera accepts input; after it is shown,
            // they are hidden and input is off.
            ShowLogAndIngameOptions(!isShowingScreen);
            MonoBehaviourSingleton<IngameHudController>.Instance.SetHudVisible(!isShowingScreen);
            CameraController.Instance.EnableUserControlling = !isShowingScreen;
        }
        
        /// <summary>
        /// Restores the surroundings without touching the panel or isShowingScreen.
        /// </summary>
        private void ShowOthers()
        {
            ShowLogAndIngameOptions(true);
            MonoBehaviourSingleton<IngameHudController>.Instance.SetHudVisible(true);
            CameraController.Instance.EnableUserControlling = true;
        }

		private void HideScreenAndOthers()
		{
			// Guarded so that a hidden panel is not toggled back on.
			if(isShowingScreen)
				ShowOrHideScreen();

			ShowLogAndIngameOptions(false);
			MonoBehaviourSingleton<IngameHudController>.Instance.SetHudVisible(false);
			CameraController.Instance.EnableUserControlling = false;
		}
    }
}
