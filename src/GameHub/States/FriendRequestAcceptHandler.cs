/*
 * Asks the player, through yes/no overlays, to accept or refuse incoming friend requests. Start
 * and every friends list change restart a coroutine that reads the pending requests. While the
 * Friends menu state is not active and no window overlay is showing, the coroutine enqueues an
 * overlay for the first request not yet prompted. alreadyShownFriendshipRequests remembers
 * prompted players by ID so a request is not queued twice, and either answer removes the entry
 * after accepting or cancelling the request.
 */
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using System.Collections;
using GameHub.Screens;
using Friends = Common.Net.Friends;
using Overlay = Common.Screens.Overlay;

namespace GameHub.States
{
    public class FriendRequestAcceptHandler : MonoBehaviour
    {
        private MainMenuScreen mainMenuScreen;

        private readonly List<PlayerDetails> alreadyShownFriendshipRequests = new List<PlayerDetails>();

        private void Start()
        {
            mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            CommonNetworking.Instance.LocalPlayer.Friends.FriendsListChangedEvent += CheckShowFriendRequests;
            CheckShowFriendRequests();
        }

        private void OnDestroy()
        {
            CommonNetworking.Instance.LocalPlayer.Friends.FriendsListChangedEvent -= CheckShowFriendRequests;
        }

        private void RemoveFromAlreadyShownList (PlayerDetails player)
        {
            alreadyShownFriendshipRequests.RemoveAll(p => p.Id == player.Id);
        }

        private void HideOverlay()
        {
            OverlayGenerator overlayGenerator = OverlayGenerator.Instance;
            overlayGenerator.HideOverlays(Overlay.OverlayLayer.WINDOW, this, null);
        }

        private void ShowFlashlight(bool show)
        {
            mainMenuScreen.EnableFlashlightForButton(MainMenuScreen.ButtonType.FRIENDS, show);
        }

        private void CheckShowFriendRequests()
        {
            // Stopping first keeps a single scan running, and the restarted scan reads a fresh
            // request list.
            StopAllCoroutines();
            StartCoroutine(WaitForFriendRequestsToShow());
        }

        private IEnumerator WaitForFriendRequestsToShow()
        {
            OverlayGenerator overlayGenerator = OverlayGenerator.Instance;
            // The list is read once per run, so requests that arrive during the run are not seen
            // by it.
            List<PlayerDetails> players = CommonNetworking.Instance.LocalPlayer.Friends.GetFriendsWithState(Friends.FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME);

            bool showed = false;
            // Each pass queues at most one overlay and then waits half a second. The loop ends
            // after a pass that queued nothing, including a pass blocked by the Friends state or a
            // showing window overlay, so this run does not retry a blocked pass.
            while (!showed)
            {
                showed = true;
                string activeMenuState = (Game.Instance as GameRoot).GetActiveMenuState();
                if (activeMenuState != GameHubMenuStates.Friends.ToString() && !overlayGenerator.IsShowingOverlay(Overlay.OverlayLayer.WINDOW))
                {
                    foreach (PlayerDetails player in players)
                    {
                        PlayerDetails alreadyShownPlayer = alreadyShownFriendshipRequests.Find(p => p.Id == player.Id);
                        if (alreadyShownPlayer == null)
                        {
                            // The player is marked before queuing, so later passes and restarts
                            // skip them while their overlay is pending.
                            alreadyShownFriendshipRequests.Add(player);

                            string playerName = player.Name;
                            LString header = new LString("friends_wanna_be_friends_header");
                            LString text = new LString("friends_wanna_be_friends");
                            string formattedText = string.Format(text, playerName);

                            // Both answers hide this handler's window overlays and unmark the
                            // player, so the same player can be prompted again if their request is
                            // listed again.
                            Action onYesClicked = () => {
                                CommonNetworking.Instance.LocalPlayer.Friends.AcceptFriendshipRequest(player);
                                HideOverlay();
                                RemoveFromAlreadyShownList(player);
                            };

                            Action onNoClicked = () => {
                                CommonNetworking.Instance.LocalPlayer.Friends.CancelFriendshipOrRequest(player);
                                HideOverlay();
                                RemoveFromAlreadyShownList(player);
                            };

                            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, formattedText, header, onYesClicked, onNoClicked);
                            overlay.ButtonNaming = ButtonNaming.YES_NO;

                            OverlayGenerator.Instance.EnqueueOverlay(Overlay.OverlayLayer.WINDOW, this, overlay);
                            showed = false;
                            break;
                        }
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }

            // Reached whenever the loop ends, so every run finishes with the friends button
            // highlight switched off.
            ShowFlashlight(false);
        }
    }
}
