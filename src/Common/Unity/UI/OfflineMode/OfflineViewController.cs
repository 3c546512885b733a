/*
 * Shows or hides the offline overlay from the network connection state, but only in the main menu
 * or during a running multiplayer game. Authentication, scene and screen-state events go through
 * CheckShowOfflineOverlay, which hides the overlay in every other context. Connection changes go
 * through OnConnectionChanged, which leaves the overlay alone outside those contexts. Both end in
 * UpdateScreen, which subscribes to the overlay's button only while the overlay is shown. A button
 * click asks GameSparks to reconnect, hides the overlay at once, then re-reads the connection
 * after waitForReconnectDelay seconds.
 */
using System.Collections;
using Common.Unity.UI.OfflineMode;
using GameSparks.Core;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI.OfflineMode
{
    public class OfflineViewController : MonoBehaviour
    {
        /// <summary>
        /// Filled on first use by the OfflineScreen property.
        /// </summary>
        private OfflineModeOverlayScreen offlineScreen;

        /// <summary>
        /// Seconds WaitForReconnect waits after a reconnect attempt before it re-reads the
        /// connection state.
        /// </summary>
        [SerializeField] private float waitForReconnectDelay = 5f;

        private OfflineModeOverlayScreen OfflineScreen
        {
            get
            {
                // The lookup runs again on every access until the screen manager returns a screen;
                // while it returns null, callers exit early.
                if (offlineScreen == null)
                {
                    offlineScreen = ScreenManager.Instance.GetScreen<OfflineModeOverlayScreen>("OfflineModeOverlay");
                }
                return offlineScreen;
            }
        }

        private void Start()
        {
            Net.CommonNetworking.Instance.Authentication.AuthenticationChanged += CheckShowOfflineOverlay;
            Net.CommonNetworking.Instance.Connection.OnConnectionChanged += OnConnectionChanged;
            Game.Instance.sceneTransition.SceneHasChanged += OnSceneChanged;
            (Game.Instance as GameRoot).ScreenStateMachineStateChangeFinishedEvent += OnScreenChanged;

            // Runs the check once at startup so the overlay matches the current state without
            // waiting for an event; OnSceneChanged ignores its argument, so null is fine.
            OnSceneChanged(null);
        }

        private void OnDestroy()
        {
            // Both singletons are null-checked, so teardown does not throw if either is already
            // gone.
            if (Game.Instance != null)
            {
                Game.Instance.sceneTransition.SceneHasChanged -= OnSceneChanged;
                (Game.Instance as GameRoot).ScreenStateMachineStateChangeFinishedEvent -= OnScreenChanged;
            }

            if (Net.CommonNetworking.Instance != null)
            {
                Net.CommonNetworking.Instance.Connection.OnConnectionChanged -= OnConnectionChanged;
                Net.CommonNetworking.Instance.Authentication.AuthenticationChanged -= CheckShowOfflineOverlay;
            }
        }

        private void CheckShowOfflineOverlay()
        {
            if (OfflineScreen == null)
            {
                return;
            }

            // Outside the main menu or a running multiplayer game, the overlay is forced hidden
            // even while offline.
            if (IsMainMenuOrMP())
            {
                UpdateScreen(!Net.CommonNetworking.Instance.IsConnected);
            }
            else
            {
                UpdateScreen(false);
            }
        }

        private void OnScreenChanged(BaseState obj)
        {
            CheckShowOfflineOverlay();
        }

        private void OnSceneChanged(NextScene scene)
        {
            CheckShowOfflineOverlay();
        }

        private void OnConnectionChanged(bool online)
        {
            if (OfflineScreen == null)
            {
                return;
            }

            // Cancels any pending WaitForReconnect, so an older delayed check cannot overwrite the
            // state just reported.
            StopAllCoroutines();
            // Unlike CheckShowOfflineOverlay, this does nothing outside these contexts, so an
            // overlay that is already shown stays up.
            if (IsMainMenuOrMP())
            {
                UpdateScreen(!online);
            }
        }

        private void UpdateScreen(bool show)
        {
            // The IsShowing checks make repeated calls harmless: the click handler is added once
            // per show and removed on hide, so subscriptions never stack.
            if (show && !OfflineScreen.IsShowing)
            {
                OfflineScreen.Show();
                OfflineScreen.OnButtonClick += OnButtonClick;
            }
            else if (!show && OfflineScreen.IsShowing)
            {
                OfflineScreen.Hide();
                OfflineScreen.OnButtonClick -= OnButtonClick;
            }
        }

        private bool IsMainMenuOrMP()
        {
            // The main menu always qualifies; a game scene qualifies only while a multiplayer
            // match is running.
            return (SceneHelper.IsInMainMenu) || ((SceneHelper.IsInGame) && (Net.CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning));
        }

        private void OnButtonClick()
        {
            // Order matters: start the reconnect, hide the overlay through
            // OnConnectionChanged(true), then schedule the delayed check that shows the overlay
            // again if the reconnect failed.
            GS.Reconnect();
            OnConnectionChanged(true);
            StopAllCoroutines();
            StartCoroutine(WaitForReconnect());
        }

        private IEnumerator WaitForReconnect()
        {
            yield return new WaitForSeconds(waitForReconnectDelay);
            // The delayed result goes through OnConnectionChanged, so it is ignored if the player
            // has left the main menu or multiplayer by then.
            var connected = Net.CommonNetworking.Instance.Connection.IsConnected;
            OnConnectionChanged(connected);
        }
    }
}
