/*
 * Shows and hides an in-game disconnect overlay and keeps the kick timer screen current as players
 * drop out and come back. Start subscribes to the GameSparksListener leave, return and kick events
 * and to connection changes, and OnDestroy removes those handlers. When connectivity is lost, the
 * handler reuses OnPlayerLeaveGame with the local player's id and no timer list, so the same
 * overlay path serves both cases. ShowOverlay and HideOverlay share isShowingOverlay, so only one
 * overlay from this handler is queued at a time. HideOverlay also resumes the player controller
 * and re-enables the HUD.
 */
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using Common.GameLogic.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Common.Unity.Audio;
using Common.IngameMenu.Screens;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.Handlers
{
    public class ConnectionLostHandler : MonoBehaviour
    {
        protected bool isShowingOverlay;
        protected bool currentlyDisconnected;
        /// <summary>
        /// Starts as true, so a first report of "online" does nothing and the first "offline"
        /// report starts the leave handling.
        /// </summary>
        private bool lastOnlineState = true;

        private void Start()
        {
            CommonNetworking.Instance.GameSparksListener.PlayerLeaveGameEvent += OnPlayerLeaveGame;
            CommonNetworking.Instance.GameSparksListener.PlayerReturnGameEvent += OnPlayerReturnGame;
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent += OnPlayerWasKicked;
            CommonNetworking.Instance.Connection.OnConnectionChanged += Instance_AvailableEvent;
        }

        private void Instance_AvailableEvent(bool networkAvailable)
        {
            // Only changes of state count, so two "offline" reports in a row show the overlay
            // once.
            if (networkAvailable == lastOnlineState)
                return;

            lastOnlineState = networkAvailable;

            if (!networkAvailable)
            {
                // The null timer list is what makes OnPlayerLeaveGame treat the local player as
                // the one leaving.
                OnPlayerLeaveGame(CommonNetworking.Instance.LocalPlayer.Details.Id, null);
            }
        }

        private void OnDestroy()
        {
            PlayerCollection.Instance.PlayerDetailsChangedEvent -= OnPlayerDetailsChanged;
            CommonNetworking.Instance.GameSparksListener.PlayerLeaveGameEvent -= OnPlayerLeaveGame;
            CommonNetworking.Instance.GameSparksListener.PlayerReturnGameEvent -= OnPlayerReturnGame;
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent -= OnPlayerWasKicked;
            CommonNetworking.Instance.Connection.OnConnectionChanged -= Instance_AvailableEvent;

        }

        private void OnPlayerWasKicked(string playerId)
        {
            // Stops the kicked player's countdown. The overlay stays up while any other player's
            // timer is still running.
            KickTimerScreen kickTimerScreen = ScreenManager.Instance.GetScreen<KickTimerScreen>("KickTimerScreen");
            kickTimerScreen.StopTimerForPlayer(playerId);

            if (!kickTimerScreen.IsAnyKickTimerRunning())
            {
                HideOverlay();
            }
        }

        private void OnPlayerLeaveGame(string playerId, List<PlayerKickTimerData> kickTimers)
        {
            // Outside a running multiplayer game, neither the overlay nor the timers change.
            if (!SceneHelper.IsInGame || !CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
                return;

            // The local player counts as leaving if the connection is down or if the event carried
            // no timer list. The second case is the path from Instance_AvailableEvent.
            bool localPlayerIsLeaving = !CommonNetworking.Instance.Connection.IsConnected || kickTimers == null;

            // If the local player is leaving, only the local timer is shown. Otherwise the screen
            // takes the list sent with the event.
            UpdateKickTimers(kickTimers, localPlayerIsLeaving);

            LString header = new LString("network_disconnected_header");
            string message = localPlayerIsLeaving ? new LString("network_disconnected_self_text") : new LString("network_disconnected_others_text");

            // HideOverlay is the overlay's callback, so dismissing it resumes play and the HUD.
            var setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_DISCONNECT, message, header, HideOverlay);

            ShowOverlay(setup);
        }

        private void UpdateKickTimers(List<PlayerKickTimerData> kickTimers, bool myKickTimerRunning = false)
        {
            KickTimerScreen kickTimerScreen = ScreenManager.Instance.GetScreen<KickTimerScreen>("KickTimerScreen");

            if (myKickTimerRunning)
            {
                kickTimerScreen.ShowMyKickTimerOnly();
            }
            else
            {
                kickTimerScreen.UpdateKickTimers(kickTimers);
            }
        }

        private void OnPlayerReturnGame(string playerId, List<PlayerKickTimerData> kickTimers)
        {
            // myKickTimerRunning defaults to false here, so the received list is always applied.
            // The overlay closes only once no timer is left running.
            UpdateKickTimers(kickTimers);

            KickTimerScreen kickTimerScreen = ScreenManager.Instance.GetScreen<KickTimerScreen>("KickTimerScreen");

            if (!kickTimerScreen.IsAnyKickTimerRunning())
            {
                HideOverlay();
            }
        }

        protected virtual void OnPlayerDetailsChanged()
        {
            bool somebodyIsNotInGame = !PlayerCollection.Instance.AreAllPlayersInGame;
            // currentlyDisconnected makes this branch run once per disconnect, and it pauses play
            // only then. Later changes while someone is still missing do nothing.
            if (somebodyIsNotInGame && !currentlyDisconnected)
            {
                currentlyDisconnected = true;
                UnityPlayerController.Instance.Pause();
                IngameHudController.Instance.SetHudInteractable(false);

                LString header = new LString("network_disconnected_header");
                // The message depends on whether this client still has its connection. If it does,
                // another player dropped; if not, this client did.
                string message = CommonNetworking.Instance.Connection.IsConnected ? new LString("network_disconnected_others_text") : new LString("network_disconnected_self_text");

                var setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_DISCONNECT, message, header, HideOverlay);
                setup.ButtonNaming = ButtonNaming.OK_CANCEL;

                ShowOverlay(setup);
            }
            else if (!somebodyIsNotInGame)
            {
                HideOverlay();
                currentlyDisconnected = false;
            }
        }

        private void ShowOverlay(OverlaySetup setup)
        {
            // Any overlay showing on the window layer is hidden and the flag reset, so the new
            // setup takes its place. If none is showing but the flag is still set, nothing new is
            // queued.
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW))
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                isShowingOverlay = false;
            }

            if (!isShowingOverlay)
            {
                isShowingOverlay = true;
                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
            }
        }

        private void HideOverlay()
        {
            if (isShowingOverlay)
            {
                // The flag is cleared only in the completion callback, after play and HUD are
                // restored. The null checks skip either step if that controller no longer exists.
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, () =>
                {
                    if (UnityPlayerController.Instance != null)
                    {
                        UnityPlayerController.Instance.ContinueAfterPause();
                    }

                    if (IngameHudController.Instance != null)
                    {
                        IngameHudController.Instance.SetHudInteractable(true);
                    }
                    isShowingOverlay = false;
                });
            }
        }
    }
}
