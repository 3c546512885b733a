/*
 * Shows the statistics screen for whichever player the static PlayerDetails property names,
 * falling back to the local player. Two entry points, the profile click on the player main screen
 * and the name click on the main menu, set that property to the local player and switch here.
 * Other code can set PlayerDetails and LastState before switching to show another player and
 * choose where Back leads. LastState is reset to PlayerMain on every close, so such a choice
 * applies to one visit only.
 */
using System;
using Common.Net;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
    public class PlayerStatisticsState : BaseGameHubState<PlayerStatisticsScreen>
    {
        #region Fields

        #endregion

        #region Constructors and Destructors

        public PlayerStatisticsState(string name)
            : base(name, "PlayerStatisticsScreen")
        {
            // Starts with the player main state as the default Back target.
            LastState = GameHubMenuStates.PlayerMain;
            PlayerMainScreen playerMainScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            playerMainScreen.PlayerProfileClickEvent += HandlePlayerProfileClickEvent;
            MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            mainMenuScreen.PlayerNameClickEvent += OnPlayerNameClicked;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static, so it is shared by every instance and survives after the screen closes.
        /// </summary>
        public static PlayerDetails PlayerDetails { get; set; }
        protected override GameHubMenuStates LastMainState
        {
            get { return LastState; }
        }

        public static GameHubMenuStates LastState { get; set; }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Each screen lookup is null-checked before unsubscribing.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            if (mainMenuScreen != null)
            {
                mainMenuScreen.PlayerNameClickEvent -= OnPlayerNameClicked;
            }
            PlayerMainScreen playerMainScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            if (playerMainScreen != null)
            {
                playerMainScreen.PlayerProfileClickEvent -= HandlePlayerProfileClickEvent;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing while the local player has no name yet. The profile click below has no such
        /// check.
        /// </summary>
        private void OnPlayerNameClicked()
        {
            if (!string.IsNullOrEmpty(CommonNetworking.Instance.LocalPlayer.Details.Name))
            {
                PlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
                SetState(GameHubMenuStates.PlayerStatistics);
            }
        }

        private void HandlePlayerProfileClickEvent()
        {
			PlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
            SetState(GameHubMenuStates.PlayerStatistics);
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// The screen is filled at once from the details already held. A GameSparks account-details
        /// request for the same Id then passes screen.UpdatePlayerDetails as its callback, so the
        /// screen is refreshed when the response arrives. The main menu's avatar display is
        /// switched to this player as well.
        /// </summary>
        protected override void OpenScreen(Action onDone = null)
        {
            if (PlayerDetails == null)
            {
                Debug.logger.LogWarning("PlayerStatisticsState", "No PlayerDetails set... using local player.");
                PlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
            }
            screen.Show(onDone);
            screen.UpdatePlayerDetails(PlayerDetails);
            CommonNetworking.Instance.GameSparksSender.SendGetAccountDetailsForId(PlayerDetails.Id, PlayerDetails, screen.UpdatePlayerDetails);
            MonoBehaviourSingleton<MainMenu>.Instance.AvatarDisplay.ShowAvatar(PlayerDetails);
        }

        /// <summary>
        /// The local player's avatar data is reset to its original state before the screen hides.
        /// Once hidden, onDone runs first (null-checked), then the main menu replays the tile
        /// animation for its last expansion.
        /// </summary>
        protected override void CloseScreen(Action onDone = null)
        {
            CommonNetworking.Instance.LocalPlayer.Details.AvatarData.ResetToOriginal();
            screen.Hide(() =>
                            {
                                if (onDone != null)
                                {
                                    onDone();
                                }

                                MonoBehaviourSingleton<MainMenu>.Instance.Animations.ShowTileAnimation(MonoBehaviourSingleton<MainMenu>.Instance.Animations.LastExpansion);
                            }
                );
            // Drops any Back target set by other code, so the next visit returns to the player
            // main state unless it is set again.
            LastState = GameHubMenuStates.PlayerMain;
        }
        #endregion
    }
}
