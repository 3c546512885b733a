/*
 * Runs the friends menu of the game hub by tying the friends screen's panels to the local player's
 * friends, blacklist and mail services. The constructor hooks the player screen's friends click
 * and incoming friend requests for the whole life of the state. OpenScreen attaches the panel,
 * toggle and button handlers, and CloseScreen detaches them. isScreenShown guards CloseScreen, so
 * a close with no open in between only runs the callback. One search field per panel holds that
 * panel's current filter, and a non-null friends filter makes Back clear the search instead of
 * leaving the state.
 */
using Common.Net;
using Common.PlayerAccount.Blacklist;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub.Screens;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Friends = Common.Net.Friends;

namespace GameHub.States
{
    public class FriendsState : BaseGameHubState<FriendsScreen>
    {
        /// <summary>
        /// Kept so Dispose can remove the click handler that the constructor attaches.
        /// </summary>
        private PlayerMainScreen playerScreen;
        /// <summary>
        /// True from OpenScreen until CloseScreen; it decides whether incoming requests flash the
        /// menu button and whether CloseScreen has anything to undo.
        /// </summary>
        private bool isScreenShown;

        /// <summary>
        /// Filter for the blocked list; null or empty means the whole blacklist is listed.
        /// </summary>
        private string searchBlockedDisplayName;

        /// <summary>
        /// Last add-friend query; the block and unblock dialogues rerun the search with it, so the
        /// results reflect the new state.
        /// </summary>
        private string searchAddPlayerName;
        /// <summary>
        /// Server results for the last query after known friends are removed; null after
        /// ResetAndUpdateAddFriendList.
        /// </summary>
        private List<PlayerDetails> searchAddPlayerDetails;

        /// <summary>
        /// A non-null value means a friends search is active, and BackToLastState then clears the
        /// search instead of leaving the state.
        /// </summary>
        private string searchDisplayName;

        public FriendsState(string name) : base(name, "Friends")
        {
            // The player screen's click can enter this state from outside, so this subscription is
            // made once here rather than in OpenScreen.
            playerScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            playerScreen.FriendsClickEvent += OnFriendsClickEvent;

            // Stays subscribed while the screen is hidden, which is when it matters; Dispose
            // removes it.
            CommonNetworking.Instance.LocalPlayer.Friends.NewFriendOrFriendshipRequest += OnNewFriendOrRequest;
        }

        private void OnNewFriendOrRequest(PlayerDetails details)
        {
            // Only flashes the button while the screen is hidden; OpenScreen switches the flash
            // off again.
            if (!isScreenShown)
            {
                MainMenuScreen screen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
                screen.EnableFlashlightForButton(MainMenuScreen.ButtonType.FRIENDS, true);
            }
        }

        private void OnFriendsClickEvent()
        {
            // Entering needs a live connection; clicks made while offline do nothing.
            if (CommonNetworking.Instance.Connection.IsConnected)
            {
               SetState(GameHubMenuStates.Friends);
            }
        }

        /// <summary>
        /// The state BackToLastState falls back to when no search or mail panel is open.
        /// </summary>
        protected override GameHubMenuStates LastMainState => GameHubMenuStates.PlayerMain;

        public override void Update()
        {
        }

        public override void Dispose()
        {
            // Undoes the constructor subscriptions and also removes FriendsListChangedEvent in
            // case the state is disposed while shown; removing a delegate that is not attached has
            // no effect.
            playerScreen.FriendsClickEvent -= OnFriendsClickEvent;

            CommonNetworking.Instance.LocalPlayer.Friends.NewFriendOrFriendshipRequest -= OnNewFriendOrRequest;
            CommonNetworking.Instance.LocalPlayer.Friends.FriendsListChangedEvent -= ResetAndUpdateFriendList;
        }

        protected override void OpenScreen(Action onDone = null)
        {
            screen.Show(onDone);

            // The blocked toggle's current value picks the panel that is shown first.
            if (screen.BlockedToggle.isOn)
            {
                SwitchToBlockedPlayers();
            }
            else
            {
                SwitchToFriends();
            }

            MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            mainMenuScreen.EnableFlashlightForButton(MainMenuScreen.ButtonType.FRIENDS, false);

            // Set before the handlers are attached, so OnNewFriendOrRequest stops flashing the
            // button from here on.
            isScreenShown = true;

            CommonNetworking.Instance.LocalPlayer.Friends.FriendsListChangedEvent += ResetAndUpdateFriendList;


            // On the friends side this second pass also asks the server for fresh friend details;
            // InitializeAfterUpdatePlayer rebuilds the list when they arrive.
            if(screen.BlockedToggle.isOn)
            {
                SwitchToBlockedPlayers();
            }
            else
            {
                SwitchToFriends();
                // Subscribed before the request, so a reply that completes inside
                // UpdateFriendsDetails is still caught.
                CommonNetworking.Instance.LocalPlayer.Friends.OnUpdatedFriendsDetails += InitializeAfterUpdatePlayer;
                CommonNetworking.Instance.LocalPlayer.Friends.UpdateFriendsDetails();
            }


            screen.FriendsPanel.CancelRequestContextEvent += OnCancelFriendshipButtonClicked;
            screen.FriendsPanel.ConfirmRequestContextEvent += OnConfirmFriendshipButtonClicked;
            screen.FriendsPanel.MailToPlayerContextEvent += OnMailToFriendButtonClicked;
            screen.FriendsPanel.ShowPlayerProfileContextEvent += OnShowPlayerButtonClicked;
            screen.FriendsPanel.BlockPlayerContextEvent += OnBlockPlayerButtonClicked;
            screen.FriendsPanel.ReportPlayerContextEvent += OnReportPlayerButtonClicked;
            screen.FriendsPanel.ShowGuildContextEvent += OnShowGuild;
            screen.BlockedPlayersPanel.AddPlayerContextEvent += OnBlockButtonClicked;
            screen.BlockedPlayersPanel.CancelRequestContextEvent += OnUnblockButtonClicked;
            screen.BlockedPlayersPanel.ReportPlayerContextEvent += OnReportPlayerButtonClicked;
            screen.BlockedPlayersPanel.ShowPlayerProfileContextEvent += OnShowPlayerButtonClicked;
            screen.BlockedPlayersPanel.ShowGuildContextEvent += OnShowGuild;

            // Toggle listeners get the new value, and the handlers act only when it is true, so a
            // toggle switching off does nothing by itself.
            screen.BlockedToggle.onValueChanged.AddListener(OnBlockedPlayersButtonClicked);
            screen.FriendsToggle.onValueChanged.AddListener(OnFriendsButtonClicked);
            screen.AddFriendsButton.onClick.AddListener(OnAddFriendsButtonClicked);

            screen.AddFriendsPanel.SearchPlayerEditedEvent += OnSearchAddPlayerEdited;
            screen.AddFriendsPanel.AddPlayerContextEvent += OnAddFriend;
            screen.AddFriendsPanel.ShowGuildContextEvent += OnShowGuild;
            screen.AddFriendsPanel.BlockPlayerContextEvent += OnBlockPlayer;
            screen.AddFriendsPanel.ShowPlayerProfileContextEvent += OnShowPlayerButtonClicked;
            screen.AddFriendsPanel.ReportPlayerContextEvent += OnReportPlayerButtonClicked;

            screen.SendMailClickEvent += OnSendMailClicked;
        }

        /// <summary>
        /// Removes itself first, so each friend-details update asked for by OpenScreen rebuilds the
        /// list only once.
        /// </summary>
        private void InitializeAfterUpdatePlayer()
        {
            CommonNetworking.Instance.LocalPlayer.Friends.OnUpdatedFriendsDetails -= InitializeAfterUpdatePlayer;
            SwitchToFriends();
        }

        protected override void CloseScreen(Action onDone = null)
        {
            // Unsubscribing only when shown keeps it paired with OpenScreen; otherwise onDone is
            // still invoked so the caller waiting on the transition goes on.
            if (isScreenShown)
            {
                isScreenShown = false;

                CommonNetworking.Instance.LocalPlayer.Friends.FriendsListChangedEvent -= ResetAndUpdateFriendList;

                screen.FriendsPanel.CancelRequestContextEvent -= OnCancelFriendshipButtonClicked;
                screen.FriendsPanel.ConfirmRequestContextEvent -= OnConfirmFriendshipButtonClicked;
                screen.FriendsPanel.MailToPlayerContextEvent -= OnMailToFriendButtonClicked;
                screen.FriendsPanel.ShowPlayerProfileContextEvent -= OnShowPlayerButtonClicked;
                screen.FriendsPanel.BlockPlayerContextEvent -= OnBlockPlayerButtonClicked;
                screen.FriendsPanel.ReportPlayerContextEvent -= OnReportPlayerButtonClicked;
                screen.FriendsPanel.ShowPlayerProfileContextEvent -= OnShowGuild;
                screen.FriendsPanel.ShowGuildContextEvent -= OnShowGuild;
                screen.BlockedPlayersPanel.AddPlayerContextEvent -= OnBlockButtonClicked;
                screen.BlockedPlayersPanel.CancelRequestContextEvent -= OnUnblockButtonClicked;
                screen.BlockedPlayersPanel.ReportPlayerContextEvent -= OnReportPlayerButtonClicked;
                screen.BlockedPlayersPanel.ShowPlayerProfileContextEvent -= OnShowPlayerButtonClicked;
                screen.BlockedPlayersPanel.ShowGuildContextEvent -= OnShowGuild;

                screen.BlockedToggle.onValueChanged.RemoveListener(OnBlockedPlayersButtonClicked);
                screen.FriendsToggle.onValueChanged.RemoveListener(OnFriendsButtonClicked);
                screen.AddFriendsButton.onClick.RemoveListener(OnAddFriendsButtonClicked);

                screen.AddFriendsPanel.SearchPlayerEditedEvent -= OnSearchAddPlayerEdited;
                screen.AddFriendsPanel.AddPlayerContextEvent -= OnAddFriend;
                screen.AddFriendsPanel.ShowGuildContextEvent -= OnShowGuild;
                screen.AddFriendsPanel.BlockPlayerContextEvent -= OnBlockPlayer;
                screen.AddFriendsPanel.ShowPlayerProfileContextEvent -= OnShowPlayerButtonClicked;
                screen.AddFriendsPanel.ReportPlayerContextEvent -= OnReportPlayerButtonClicked;

                screen.SendMailClickEvent -= OnSendMailClicked;

                // Sub-panels are hidden and the friends search text is cleared, so the next
                // opening starts with no leftover panel or query.
                screen.AddFriendsPanel.Hide(false);
                screen.FriendsPanel.Hide(false);
                screen.FriendsPanel.ClearSearchField();
                screen.BlockedPlayersPanel.Hide(false);

                screen.Hide(onDone);
            }
            else
            {
                onDone?.Invoke();
            }
        }

        protected override void OnConnectionChanged(bool connected)
        {
            // Panels follow the connection state, to match the connection check made before
            // entering.
            base.OnConnectionChanged(connected);
            screen.FriendsPanel.SetInteractable(connected);
            screen.BlockedPlayersPanel.SetInteractable(connected);
            screen.AddFriendsPanel.SetInteractable(connected);
        }

        protected override void BackToLastState()
        {
            // Back order: first an active friends search is cleared, then the mail panel returns
            // to the friends list, and only then does the state leave for LastMainState.
            if (searchDisplayName != null)
            {
                ResetAndUpdateFriendList();
            }
            else if (screen.State == FriendsScreen.PanelState.SEND_MAIL)
            {
                screen.SwitchToFriendsPanel();
            }
            else
            {
                SetState(LastMainState);
            }
        }

        private void OnBlockPlayer(PlayerDetails player)
        {
            // One action serves both ways: a blocked player gets the unblock dialogue and anyone
            // else the block dialogue.
            bool blocked = CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(player);
            if(blocked)
            {
                BlacklistCollection.UnblockPlayerDialogue(this, player, OverlayType.MAINMENU, () =>
                {
                    // Reruns the stored search; if searchAddPlayerName is null, both checks in
                    // OnSearchAddPlayerEdited fail and nothing happens.
                    OnSearchAddPlayerEdited(searchAddPlayerName);
                    return;
                }, false);
            }
            else
            {
                BlacklistCollection.BlockPlayerDialogue(this, player, OverlayType.MAINMENU, () =>
                {
                    OnSearchAddPlayerEdited(searchAddPlayerName);
                    return;
                }, false);
            }
        }

        private void OnShowGuild(PlayerDetails obj)
        {
            // The guild lookup answers later; GuildState learns the return state and the guild
            // only in the callback, just before the switch.
            CommonNetworking.Instance.GameSparksSender.SendGetGuildDetailsForPlayerId(obj.Id, (Guild guild) =>
            {
                GuildState.LastState = GameHubMenuStates.Friends;
                GuildState.SelectedGuild = guild;
                SetState(GameHubMenuStates.Guilds);
            });
        }


        public void SwitchToBlockedPlayers()
        {
            screen.SwitchToBlockedPlayersPanel();
            // Switching panels also drops any blocked-list filter.
            ResetAndUpdateBlockedPlayersList();
        }


        private void OnBlockButtonClicked(PlayerDetails player)
        {
            BlacklistCollection.BlockPlayerDialogue(this, player, OverlayType.MAINMENU, () =>
            {
                ResetAndUpdateBlockedPlayersList();
            }, true);
        }

        private void OnUnblockButtonClicked(PlayerDetails player)
        {
            BlacklistCollection.UnblockPlayerDialogue(this, player, OverlayType.MAINMENU, () =>
            {
                ResetAndUpdateBlockedPlayersList();
            }, true);
        }

        private void OnBlockedPlayersButtonClicked(bool isOn)
        {
            if (isOn)
            {
                SwitchToBlockedPlayers();
            }
        }

        private void ResetAndUpdateBlockedPlayersList()
        {
            // Filter and search field are reset, then the panel is cleared and refilled from the
            // full BlockedPlayers list in its stored order.
            searchBlockedDisplayName = null;

            screen.BlockedPlayersPanel.ClearSearchField();

            List<PlayerDetails> list = CommonNetworking.Instance.LocalPlayer.Blacklist.BlockedPlayers;
            screen.BlockedPlayersPanel.Clear();
            screen.BlockedPlayersPanel.UpdateListOfSlots(list, false, true, false);
        }

        private void OnSearchBlockedPlayerEdited(string displayName)
        {
            // Three cases: text emptied after a search restores the full list; non-empty text
            // filters locally and sorts by name; empty text with no active search changes nothing.
            // Example: typing "al" filters, then clearing the field brings back the whole list.
            if (!string.IsNullOrEmpty(searchBlockedDisplayName)
                && string.IsNullOrEmpty(displayName))
            {
                ResetAndUpdateBlockedPlayersList();
            }
            else if (!string.IsNullOrEmpty(displayName))
            {
                searchBlockedDisplayName = displayName;

                List<PlayerDetails> list = CommonNetworking.Instance.LocalPlayer.Blacklist.GetPlayersNameContains(searchBlockedDisplayName);
                // Sorts the list returned by GetPlayersNameContains in place, by Name with
                // string.CompareTo.
                list.Sort((a, b) => a.Name.CompareTo(b.Name));

                screen.BlockedPlayersPanel.UpdateListOfSlots(list, false, true, false);
            }
        }

        private void OnAddFriendsButtonClicked()
        {
            screen.MailPanel.Hide(false);
            // The button stays disabled while the add panel is open; OnAddFriend turns it back on.
            screen.AddFriendsButton.interactable = false;

            screen.AddFriendsPanel.Clear();
            screen.AddFriendsPanel.Show();
        }

        private void OnAddFriend(PlayerDetails details)
        {
            // The ticker shows only once the request callback runs, but the friends list below is
            // refreshed at once, without waiting for it.
            CommonNetworking.Instance.LocalPlayer.Friends.RequestFriendship(details, () =>
            {
                string text = new LString("friends_wanna_be_friends_text").Params(details.Name);
                LString header = new LString("friends_wanna_be_friends_header");
                MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(header, text);
            });

            ResetAndUpdateFriendList();

            screen.AddFriendsButton.interactable = true;
            screen.AddFriendsPanel.Hide(false);
        }

        private void ResetAndUpdateAddFriendList()
        {
            // With the query cleared, later reruns from OnBlockPlayer do nothing until a new query
            // is typed.
            searchAddPlayerName = null;
            searchAddPlayerDetails = null;

            screen.AddFriendsPanel.ClearSearchField();
            screen.AddFriendsPanel.Clear();
        }

        private void OnSearchAddPlayerEdited(string displayName)
        {
            // Same three cases as the blocked search, except that non-empty text searches the
            // server and the results arrive in a callback.
            if (!string.IsNullOrEmpty(searchAddPlayerName)
                && string.IsNullOrEmpty(displayName))
            {
                ResetAndUpdateAddFriendList();
            }
            else if (!string.IsNullOrEmpty(displayName))
            {
                searchAddPlayerName = displayName;

                CommonNetworking.Instance.GameSparksSender.SendFindPlayerByName(searchAddPlayerName, (details) =>
                {
                    searchAddPlayerDetails = details;

                    // A null reply empties the panel, not the list of the previous search.
                    if (searchAddPlayerDetails != null)
                    {
                        foreach (PlayerDetails detail in CommonNetworking.Instance.LocalPlayer.Friends.Friends)
                        {
                            // Drops every result whose Id matches an existing friend, so only
                            // non-friends can be added.
                            PlayerDetails d = detail;
                            searchAddPlayerDetails.RemoveAll(f => f.Id == d.Id);
                        }

                        foreach(PlayerDetails detail in searchAddPlayerDetails)
                        {
                            // What is left is marked NONE, so the panel treats each entry as
                            // having no friendship.
                            detail.Friendship = Friends.FriendshipState.NONE;
                        }

                        searchAddPlayerDetails.Sort((a, b) => a.Name.CompareTo(b.Name));
                        screen.AddFriendsPanel.UpdateListOfSlots(searchAddPlayerDetails, false, true, false);
                    }
                    else
                    {
                        screen.AddFriendsPanel.Clear();
                    }
                });
            }
        }

        private void OnFriendsButtonClicked(bool isOn)
        {
            if (isOn)
            {
                SwitchToFriends();
            }
        }

        private void SwitchToFriends()
        {
            screen.SwitchToFriendsPanel();
            // Switching panels also drops the friends search.
            ResetAndUpdateFriendList();
        }

        private void CreateSearchListAndAddToScreen()
        {
            // Friends whose names match searchDisplayName, sorted by Name in place before display.
            List<PlayerDetails> list = CommonNetworking.Instance.LocalPlayer.Friends.GetFriendsNameContains(searchDisplayName);
            list.Sort((a, b) => a.Name.CompareTo(b.Name));

            screen.FriendsPanel.UpdateListOfSlots(list, false, true, false);
        }

        private void OnShowPlayerButtonClicked(PlayerDetails details)
        {
            // A null player is ignored; otherwise the statistics state gets the player and the way
            // back before the switch.
            if (details != null)
            {
                PlayerStatisticsState.PlayerDetails = details;
                PlayerStatisticsState.LastState = GameHubMenuStates.Friends;
                SetState(GameHubMenuStates.PlayerStatistics);
            }
        }

        private void OnBlockPlayerButtonClicked(PlayerDetails details)
        {
            BlacklistCollection.BlockPlayerDialogue(this, details, OverlayType.MAINMENU, () =>
            {
                // After a block from the friends list, the friend details are fetched again rather
                // than the list being rebuilt here.
                CommonNetworking.Instance.LocalPlayer.Friends.UpdateFriendsDetails();
            }, true);
        }

        private void OnReportPlayerButtonClicked(PlayerDetails details)
        {
            // Both values are set before switching, so the report state has its target and its way
            // back.
            ReportPlayerState.LastState = GameHubMenuStates.Friends;
            ReportPlayerState.Player = details;

            SetState(GameHubMenuStates.ReportPlayer);
        }

        private void OnCancelFriendshipButtonClicked(PlayerDetails details)
        {
            string friend = details.Name;

            string header;
            string message;
            // A pending request in either direction uses the decline wording; an existing
            // friendship uses the cancel wording. Either text is formatted with the friend's name.
            if (details.Friendship == Friends.FriendshipState.I_REQUESTED_FRIENDSHIP_FROM || details.Friendship == Friends.FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME)
            {
                header = new LString("friends_wanna_decline_friendship_request_header");
                message = new LString("friends_wanna_decline_friendship_request");
            }
            else
            {
                header = new LString("friends_wanna_cancel_friendship_header");
                message = new LString("friends_wanna_cancel_friendship");
            }
            message = string.Format(message, friend);

            // Runs on Yes: it cancels, then picks the ticker text from details.Friendship as read
            // after the cancel call; the default text covers friendships that were not pending.
            Action confirmOperation = () =>
            {
                CommonNetworking.Instance.LocalPlayer.Friends.CancelFriendshipOrRequest(details);

                LString header2 = new LString("friendship_cancelled_header");
                string message2 = new LString("friendship_cancelled_text").Params(details.Name);

                if (details.Friendship == Friends.FriendshipState.I_REQUESTED_FRIENDSHIP_FROM)
                {
                    header2 = new LString("friends_wanna_be_friends_header");
                    message2 = new LString("friend_request_out_cancelled_text").Params(details.Name);
                }
                else if (details.Friendship == Friends.FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME)
                {
                    header2 = new LString("friends_wanna_be_friends_header");
                    message2 = new LString("friend_request_in_cancelled_text").Params(details.Name);
                }

                MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(header2, message2);
                ResetAndUpdateFriendList();
                // Yes and No both close the window overlays owned by this state.
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };

            Action dismissOperation = () =>
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };

            OverlaySetup overlaySetup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, message, header, confirmOperation, dismissOperation);
            // Shows the confirm and cancel buttons as Yes and No.
            overlaySetup.ButtonNaming = ButtonNaming.YES_NO;
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup);
        }

        private void OnConfirmFriendshipButtonClicked(PlayerDetails friend)
        {
            // The list is rebuilt right after the accept call, not in a callback.
            CommonNetworking.Instance.LocalPlayer.Friends.AcceptFriendshipRequest(friend);
            ResetAndUpdateFriendList();
        }

        private void OnMailToFriendButtonClicked(PlayerDetails friend)
        {
            // The add-friends panel is hidden first, so only the mail panel is open over the
            // friends screen.
            screen.AddFriendsPanel.Hide(false);
            screen.SwitchToMailPanel(friend);
        }

        private void OnSendMailClicked(string subject, string message, List<PlayerDetails> to)
        {
            CommonNetworking.Instance.LocalPlayer.Mails.SendMail(subject, message, to);
            // The confirmation ticker is shown right after SendMail returns; there is no
            // completion callback here.
            MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca("mainmenu_message_message", "mainmenu_message_sent");
        }

        private void ResetAndUpdateFriendList()
        {
            // Also handles FriendsListChangedEvent, so any change to the friends list clears an
            // active search and its typed text, then shows the full list in its stored order.
            searchDisplayName = null;

            screen.FriendsPanel.ClearSearchField();

            List<PlayerDetails> list = CommonNetworking.Instance.LocalPlayer.Friends.Friends;
            screen.FriendsPanel.UpdateListOfSlots(list, false, true, false);
        }
    }
}
