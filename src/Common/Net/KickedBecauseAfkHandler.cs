/*
 * Reacts to the server kicking the local player for being AFK. When the player is in a game, the
 * handler sets a flag and exits the game, and the next scene change that lands in the main menu
 * shows the kick overlay once. Each scene change also resets a per-scene turn counter. In a
 * running non-custom multiplayer game that has a turn timer, the handler then subscribes to the
 * local player's next-round trigger, so the first two triggers show an AFK warning overlay.
 */
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Net
{
    public class KickedBecauseAfkHandler : MonoBehaviour
    {
        /// <summary>
        /// Set when the player is kicked, and cleared once the kick overlay is queued in the main
        /// menu.
        /// </summary>
        private bool shouldShowMessage;

        /// <summary>
        /// Counts the local player's next-round triggers since the last scene change.
        /// </summary>
        private int turnTimerCount;

        // Use this for initialization
        private void Start()
        {
            // These subscriptions are undone in OnDestroy.
            CommonNetworking.Instance.GameSparksListener.GameKickedBecauseAfk += OnPlayerWasKickedBecauseAfk;
            (UnityGameBase.Game.Instance as GameRoot).GameRootReadyAfterSceneChangeEvent += OnSceneChanged;
        }

        private void OnDestroy()
        {
            // Either singleton may already be gone during teardown, so each is checked before its
            // handler is removed.
            if (CommonNetworking.Instance != null)
            {
                CommonNetworking.Instance.GameSparksListener.GameKickedBecauseAfk -= OnPlayerWasKickedBecauseAfk;
            }

            if (UnityGameBase.Game.Instance != null)
            {
                (UnityGameBase.Game.Instance as GameRoot).GameRootReadyAfterSceneChangeEvent -= OnSceneChanged;
            }
        }

        private void OnSceneChanged()
        {
            // The flag survives scene changes that don't reach the main menu, so the overlay waits
            // until one does.
            if (shouldShowMessage && SceneHelper.IsInMainMenu)
            {
                // The flag is cleared first, so later scene changes don't queue the overlay again.
                shouldShowMessage = false;
                LString header = new LString("game_player_kicked_header");
                LString text = new LString("game_player_kicked_3x");
                Common.Screens.Overlay.OverlaySetup setup = Common.Screens.Overlay.OverlaySetup.CreateSimple(Common.Screens.Overlay.OverlayType.MAINMENU, text, header);
                setup.ButtonNaming = Common.Screens.Overlay.ButtonNaming.OK_CANCEL;

                setup.ConfirmAction = () => {
                    Common.Screens.OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this);
                };

                setup.HelpAction = () => {
                    Common.Screens.OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this);
                    Common.Unity.UI.IngameOptions.Instance.GotoAlmanacEntry("almanac_154");
                };

                Common.Screens.OverlayGenerator.Instance.EnqueueOverlay(Common.Screens.Overlay.OverlayLayer.WINDOW, this, setup);
            }

            // Reset turn counter
            turnTimerCount = 0;

            // If in game, listen for turn completed
            if (SceneHelper.IsInGame &&
                CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning &&
                CommonNetworking.Instance.MatchConnecting.GameInfo.AnalyticsMatchType != MatchType.CUSTOM_MATCH &&
                Cyrevio.Unity.Components.TurnTimer.Instance != null)
            {
                // Only subscribes when multiplayer is running, the match is not custom and a turn
                // timer exists.
                Cyrevio.Unity.Components.TurnTimer.Instance.LocalPlayerNextRoundTriggered += OnNextRoundTriggered;
            }
        }

        private void OnPlayerWasKickedBecauseAfk()
        {
            // The flag is set before exiting, so the scene change the exit causes finds it and
            // shows the overlay.
            shouldShowMessage = true;
            if (SceneHelper.IsInGame)
            {
                Common.IngameMenu.IngameUtils.ExitGame();
            }
            else
            {
                // Outside a game no scene change will follow, so the check runs right away and the
                // overlay appears at once when the player is already in the main menu.
                OnSceneChanged();
            }
        }

        private void OnNextRoundTriggered()
        {
            turnTimerCount++;
            // The counter rises before the test, so the first trigger (1) and the second (2) warn,
            // and the third (3) and later ones don't.
            if (!CommonNetworking.Instance.MatchConnecting.IsChallengeClosed && turnTimerCount < 3)
            {
                // No warning is shown when the local player is the only one left.
                if (!PlayerCollection.Instance.IsLocalPlayerOnlyOneRemaining())
                {
                    LString header = new LString("game_player_afk_header");
                    LString text = new LString("game_player_afk");
                    Common.Screens.Overlay.OverlaySetup setup = Common.Screens.Overlay.OverlaySetup.CreateSimple(Common.Screens.Overlay.OverlayType.MAINMENU, text, header);
                    setup.ButtonNaming = Common.Screens.Overlay.ButtonNaming.OK_CANCEL;
                    setup.ToggleText = new LString("common_dont_show_again");
                    setup.ConfirmAction = () => Common.Screens.OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this);
                    setup.HelpAction = () => {
                        Common.Unity.UI.IngameOptions.Instance.GotoAlmanacEntry("almanac_154");
                        Common.Screens.OverlayGenerator.Instance.HideOverlays(Common.Screens.Overlay.OverlayLayer.WINDOW, this);
                    };

                    Common.Screens.OverlayGenerator.Instance.EnqueueOverlay(Common.Screens.Overlay.OverlayLayer.WINDOW, this, setup);
                }
            }
        }
    }
}
