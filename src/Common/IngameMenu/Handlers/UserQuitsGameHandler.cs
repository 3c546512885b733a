/*
 * Decides what happens when the player chooses quit on the in-game options screen or is kicked by
 * their own turn timer. Start looks up the options screen, removes this component if the screen is
 * missing, and subscribes to both events; OnDestroy unsubscribes. A single-player game quits at
 * once. In multiplayer the player either leaves at once or first sees a confirmation overlay,
 * whose confirm, cancel and question-mark actions hide the overlay and then act. The static
 * UserHasQuit flag is reset on each Start and set by QuitGame.
 */
using UnityEngine;

using Common.IngameMenu.IngameOptions;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;
using Common.Unity.Audio;

using UnityGameBase.Core.XUI;


namespace Common.IngameMenu.Handlers
{
    public class UserQuitsGameHandler : MonoBehaviour
    {
        public static bool UserHasQuit { get; private set; }

        private IngameOptionsScreen optionScreen;

        private void Start()
        {
			UserHasQuit = false;
			optionScreen = ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");
			if (optionScreen == null)
			{
				UnityEngine.Object.Destroy(this);
				return;
			}
			// Removing the handler before adding it keeps it attached at most once, even if it was
			// already registered.
			optionScreen.OnQuitGameClicked -= OnQuitGameClicked;
			optionScreen.OnQuitGameClicked += OnQuitGameClicked;

            PlayerKickTimer.localPlayerKickedByOwnTimerEvent -= OnLocalPlayerKickedByOwnTimerEvent;
			PlayerKickTimer.localPlayerKickedByOwnTimerEvent += OnLocalPlayerKickedByOwnTimerEvent;
        }

        private void OnDestroy()
        {
			if (optionScreen != null)
			{
				optionScreen.OnQuitGameClicked -= OnQuitGameClicked;
			}

			PlayerKickTimer.localPlayerKickedByOwnTimerEvent -= OnLocalPlayerKickedByOwnTimerEvent;
        }

        private void OnQuitGameClicked()
        {
            // any other controller does not use the overlays, so we have to close the options here
			optionScreen.CloseScreen();

            // State is saved only when a tutorial controller exists and no tutorial is running. A
            // closed challenge, a kicked local player or a sole remaining player all leave without
            // a warning. The warning appears only while others are still in the match and the
            // local player was not kicked.
            if (!CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                if (MonoBehaviourSingleton<IngameTutorialController>.Instance != null && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning)
                {
                    GameLogic.Unity.UnityPlayerController.Instance.SaveCurrentGameState();
                }

                QuitGame();
            }
            else if (CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
            {
                QuitMultiplayerGame();
            }
            else if (!PlayerCollection.Instance.WasLocalPlayerKicked() && !PlayerCollection.Instance.IsLocalPlayerOnlyOneRemaining())
            {
                DisplayQuitMultiplayerWarning();
            }
            else
            {
                QuitMultiplayerGame();
            }
        }

        protected virtual void DisplayQuitMultiplayerWarning()
        {
            LString textHeaderLstring = new LString("ingame_quit_multiplayer_headline");
            LString textLstring = new LString("ingame_quit_multiplayer_description");

            System.Action confirmAction = ConfirmAction;
            System.Action cancelAction = CancelAction;
            System.Action questionMarkAction = QuestionMarkAction;

            // Custom matches use their own description and pass a null question-mark action, which
            // drops that button.
            if (CommonNetworking.Instance.MatchConnecting.GameInfo.AnalyticsMatchType == MatchType.CUSTOM_MATCH)
            {
                textLstring = new LString("ingame_quit_custommatch_description");
                questionMarkAction = null;
            }

            OverlaySetup overlay = OverlaySetup.CreateWithOrientationAndQuestionmark(OverlayType.INGAME_ERROR, textLstring, textHeaderLstring, confirmAction, cancelAction, questionMarkAction);
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
        }

        protected virtual void ConfirmAction()
        {
            // The overlay is hidden first, and the quit runs in the hide callback.
            HideOverlay(() => {
                QuitMultiplayerGame();
            });
        }

        protected void QuestionMarkAction()
        {
            HideOverlay(() => {
                Common.Unity.UI.IngameOptions.Instance.GotoAlmanacEntry("almanac_90a");
            });
        }

        protected virtual void CancelAction()
        {
            HideOverlay();
        }

        #region PlayerKicked

        /// <summary>
        /// When the local player's own timer kicks them, they leave the lobby if they are in it,
        /// report that they left, and exit.
        /// </summary>
        private void OnLocalPlayerKickedByOwnTimerEvent()
        {
            if (CommonNetworking.Instance.Lobby.IsInLobby)
            {
                CommonNetworking.Instance.Lobby.LeaveLobby();
            }

            CommonNetworking.Instance.GameSparksSender.SendPlayerLeftGame(true);
            QuitGame();
        }

        #endregion

        public void QuitGame()
        {
			UserHasQuit = true;
			IngameUtils.ExitGame();
        }

        /// <summary>
        /// QuitGame runs first, so UserHasQuit is already true before the lobby is left and the
        /// left-game message is sent.
        /// </summary>
        private void QuitMultiplayerGame()
        {
			QuitGame();

            if (CommonNetworking.Instance.Lobby.IsInLobby)
            {
                CommonNetworking.Instance.Lobby.LeaveLobby();
            }

            CommonNetworking.Instance.GameSparksSender.SendPlayerLeftGame(true);
        }

		/// <summary>
		/// onDone runs after the window overlays owned by this handler are hidden; null means
		/// nothing follows.
		/// </summary>
		protected void HideOverlay(System.Action onDone = null)
		{
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, onDone);
		}
	}
}
