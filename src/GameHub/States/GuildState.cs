/*
 * Drives the hub's guild screen by wiring the list, create, overview and edit panels to handlers
 * that pass player actions (create, join, leave, close, kick, accept, decline, edit) to the local
 * player's guild service, then refresh panels from the callbacks. The guild list is loaded in
 * pages of ENTRY_COUNT_PER_CALL, either by a sort mode or by name search. Shared fields track the
 * offsets, an in-flight flag and a queued reload, so at most one list request is outstanding at a
 * time. OpenScreen subscribes to panel and network events and CloseScreen removes the same set,
 * while the constructor and Dispose pair up the entry-point click handlers. Two comparers order
 * guilds by Elo or by member count, highest first, with ties broken by name.
 */
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

namespace GameHub.States
{
    /// <summary>
    /// LastState and SelectedGuild are public static, so they outlive a single open/close cycle and
    /// are readable and writable from outside; CloseScreen resets both.
    /// </summary>
    public class GuildState : BaseGameHubState<Screens.GuildScreen>
    {
        /// <summary>
        /// The Guild buttons on PlayerMainScreen and MainMenu stay subscribed for the whole life of
        /// this state, not just while it is open. Dispose removes these same handlers, so both
        /// places must look the screens up by the same names.
        /// </summary>
        public GuildState(string name) :   base(name, "GuildScreen")
        {
            // Default return target reported through LastMainState; CloseScreen sets it back to
            // this value.
            LastState = GameHubMenuStates.PlayerMain;
            PlayerMainScreen screen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            screen.GuildsClickEvent += HandleGuildClickEvent;
            MainMenuScreen menu = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            menu.GuildClickEvent += HandleGuildClickEvent;
        }

        /// <summary>
        /// Subscribed only while the screen is open. If the local player is now a guild member, the
        /// state is entered again as Guilds; the buttons are refreshed in either case.
        /// </summary>
        private void OnGuildUpdated()
        {
            if (CommonNetworking.Instance.LocalPlayer.Guilds.IsGuildMember())
            {
                SetState(GameHubMenuStates.Guilds);
            }
            screen.UpdateButtons();
        }

        /// <summary>
        /// The name is validated locally before any network call. The create button is disabled
        /// while the request runs, and in this class it is re-enabled only by the continue callback
        /// of the error overlay in ShowError.
        /// </summary>
        private void CreateOwnGuild()
        { 
            Error error = Validation.GuildPreValidation(screen.GuildCreatePanel.GuildName);
            if (error.Code == ErrorCode.OK)
            {
                screen.GuildCreatePanel.GuildCreationInteractable = false;
                CommonNetworking.Instance.LocalPlayer.Guilds.CreateGuild(screen.GuildCreatePanel.GuildName, screen.GuildCreatePanel.GuildDescription, screen.GuildCreatePanel.GuildMessageOfTheDay, (error_, guild_) =>
                    {
                        if (error_.Code == ErrorCode.OK)
                        {
                            Analytics.CustomEvent("guildCreated");
                            // Player details are refreshed so the new membership is reflected, the
                            // list is reloaded so the new guild appears, and then the guild
                            // returned by the service is shown in the overview.
                            CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer();
                            UpdateGuildList();
                            screen.GuildOverviewPanel.SetActiveGuild(guild_);
                            screen.SwitchToPanel(screen.GuildOverviewPanel);
                        }
                        else
                        {
                            ShowError(error_);
                        }
                        // Runs after both outcomes of the create request.
                        screen.UpdateButtons();
                    });
            }
            else
            {
                // When validation fails, no request is sent and the error is shown at once.
                ShowError(error);
                screen.UpdateButtons();
            }
        }

        /// <summary>
        /// Queues an error overlay on the WINDOW layer, owned by this state. Its continue callback
        /// re-enables guild creation and hides this state's window overlays, so the player can
        /// retry after any create error.
        /// </summary>
        private void ShowError(Error error)
        {
            Action continueCallback = () =>
            {
                screen.GuildCreatePanel.GuildCreationInteractable = true;
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            };
            var setup = OverlaySetup.CreateError(OverlayType.MAINMENU_ERROR, error, continueCallback, null);
            Common.Screens.OverlayGenerator.Instance.EnqueueOverlay(Common.Screens.Overlay.OverlayLayer.WINDOW, this, setup);
        }

        /// <summary>
        /// Submitting the edit panel reuses the description update below.
        /// </summary>
        private void OnEditGuildSubmit()
        {
            OnDescriptionChanged();
        }

        /// <summary>
        /// An empty description returns before anything is sent, but an empty message of the day is
        /// still sent. Once the server acknowledges, guild details are reloaded and the overview
        /// shows the refreshed guild.
        /// </summary>
        private void OnDescriptionChanged()
        {
            string descText = screen.GuildEditPanel.guildDescription.text;
            string messageText = screen.GuildEditPanel.guildMessageOfTheDay.text;
            if (string.IsNullOrEmpty(descText))
            {
                return;
            }

            CommonNetworking.Instance.GameSparksSender.SendSetGuildDescription(descText, messageText, () =>
                {
                    CommonNetworking.Instance.LocalPlayer.Guilds.UpdateGuildDetails((guild_) =>
                        {
                            screen.GuildOverviewPanel.SetActiveGuild(guild_);
                            screen.SwitchToPanel(screen.GuildOverviewPanel);
                        });
                });
        }

        public void OnAcceptGuildJoinRequest(PlayerDetails player)
        {
            // The edit panel and the ticker update only after the service returns the changed
            // guild. The ticker text is localized, with the player's name filled in.
            CommonNetworking.Instance.LocalPlayer.Guilds.AcceptGuildAspirant(player.Id, guild =>
                {
                    screen.GuildEditPanel.ActiveGuild = guild;
                    screen.SwitchToPanel(screen.GuildEditPanel);
                    LString titleKey = new LString("guild_message_header");
                    string messageText = new LString("guild_request_accepted").Params(player.Name);
                    MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                });
        }

        /// <summary>
        /// One handler covers two cases. If the player already belongs to the guild shown in the
        /// edit panel, declining means kicking them; otherwise it declines their pending request.
        /// Both cases ask for confirmation first, with the player's name put into the localized
        /// text.
        /// </summary>
        public void OnDeclineGuildJoineRequest(PlayerDetails player)
        {
            string playerName = player.Name;

            if (player.IsInGuild(screen.GuildEditPanel.ActiveGuild))
            {
                Action confirmCallback = () =>
                {
                    CommonNetworking.Instance.LocalPlayer.Guilds.KickGuildMember(player.Id, guild =>
                        {
                            screen.SwitchToPanel(screen.GuildEditPanel);
                        });
                    // In the kick branch, the ticker is shown right after the kick call is issued,
                    // not inside its callback, so it appears before the server answers.
                    LString titleKey = new LString("guild_message_header");
                    string messageText = new LString("guild_membership_removed").Params(player.Name);
                    MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                };
                // No cancel action is passed; ShowOverlay's cancel wrapper still hides the dialog.
                ShowOverlay("guild_kick_member_header", "guild_kick_member_text", playerName, confirmCallback, null);
            }
            else
            {
                Action confirmCallback = () =>
                {
                    // In the decline branch, the ticker waits for the updated guild to come back.
                    CommonNetworking.Instance.LocalPlayer.Guilds.DeclineGuildAspirant(player.Id, guild =>
                        {
                            screen.GuildEditPanel.ActiveGuild = guild;
                            screen.SwitchToPanel(screen.GuildEditPanel);
                            LString titleKey = new LString("guild_message_header");
                            string messageText = new LString("guild_request_declined").Params(player.Name);
                            MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                        });
                };
                ShowOverlay("guild_decline_aspirant_header", "guild_decline_aspirant_text", playerName, confirmCallback, null);
            }
        }

        /// <summary>
        /// Only one request runs at a time. A call made during a load only sets waitingForNextLoad,
        /// and OnGuildsReceived then issues exactly one more request, so several calls during one
        /// load collapse into a single reload.
        /// </summary>
        public void UpdateGuildList()
        {
            if (isLoadingGuildEntries)
            {
                waitingForNextLoad = true;
                return;
            }

            isLoadingGuildEntries = true;

            screen.GuildListPanel.ShowLoader(true);
            // The offset follows the last scroll direction. For example, after two downward
            // scrolls bottomOffset is 40, so the request starts at entry 40.
            int offset = isScrollingToBottom ? bottomOffset : topOffset;

            // Search mode routes through OnGuildsSearchListReceived, which orders the results
            // locally before the common handler runs.
            switch (guildListSortState)
            {
                case GuildListSortState.ELO_SORTED_LIST:
                    CommonNetworking.Instance.GameSparksSender.SendGetGuildsSortedByELO(offset, OnGuildsReceived);
                    break;
                case GuildListSortState.MEMBERCOUNT_SORTED_LIST:
                    CommonNetworking.Instance.GameSparksSender.SendGetGuildsSortedByMemberCount(offset, OnGuildsReceived);
                    break;
                case GuildListSortState.SEARCH_LIST:
                    CommonNetworking.Instance.GameSparksSender.SendFindGuildByName(offset, currentGuildNameEntered, OnGuildsSearchListReceived);
                    break;
            }
            screen.GuildListPanel.ShowLoader(true);
        }

        /// <summary>
        /// Resets paging for a fresh list. The next result replaces the slots instead of appending
        /// to them, both offsets restart at 0, and maxOffset -1 means the end has not been found
        /// yet.
        /// </summary>
        private void ResetScrollLoading()
        {
            addToList = false;
            topOffset = 0;
            bottomOffset = 0;
            maxOffset = -1;
        }

        /// <summary>
        /// Scrolling down adds 20 to bottomOffset and loads, unless an empty page has already
        /// marked the end (maxOffset &gt;= 0). Scrolling up subtracts 20 from topOffset. For
        /// example, 20 becomes 0 and page 0 is loaded, while 0 becomes -20, is clamped back to 0,
        /// and nothing is requested.
        /// </summary>
        private void OnHasScrolled(bool bottom)
        {
            isScrollingToBottom = bottom;

            if (bottom)
            {
                if (maxOffset < 0)
                {
                    bottomOffset += ENTRY_COUNT_PER_CALL;
                    UpdateGuildList();
                }
            }
            else
            {
                topOffset -= ENTRY_COUNT_PER_CALL;
                if (topOffset < 0)
                {
                    topOffset = 0;
                }
                else
                {
                    UpdateGuildList();
                }
            }
        }

        /// <summary>
        /// Search results are ordered by the panel's toggle: by member count when that toggle is
        /// set, and by Elo for any other toggle state.
        /// </summary>
        private void OnGuildsSearchListReceived(List<Guild> guilds)
        {
            IComparer<Guild> sortMethod;
            switch(screen.GuildListPanel.CurrentToggleState)
            {
                case Screens.GuildListPanel.ToggleState.MEMBERCOUNT:
                    sortMethod = new GuildsMemberCountComparer();
                    break;
                default:
                    sortMethod = new GuildsEloComparer();
                    break;
            }
            // OnGuildsReceived has no SEARCH_LIST case, so the order set here is kept.
            guilds.Sort(sortMethod);
            OnGuildsReceived(guilds);
        }

        private void OnGuildsReceived(List<Guild> guilds)
        {
            // The in-flight flag is cleared first so that the queued reload further down can start
            // a new request.
            isLoadingGuildEntries = false;
            switch (guildListSortState)
            {
                case GuildListSortState.ELO_SORTED_LIST:
                    guilds.Sort(new GuildsEloComparer());
                    break;
                case GuildListSortState.MEMBERCOUNT_SORTED_LIST:
                    guilds.Sort(new GuildsMemberCountComparer());
                    break;
            }
            
            screen.GuildListPanel.ShowLoader(false);

            // addToList is false only for the first result after ResetScrollLoading, so that
            // result replaces the slots and later pages are appended.
            screen.GuildListPanel.UpdateListOfSlots(guilds, addToList, isScrollingToBottom);
            addToList = true;

            // An empty page marks the end of the list: maxOffset takes the current bottomOffset,
            // and OnHasScrolled stops requesting further pages downward.
            if (guilds.Count == 0)
            {
                maxOffset = bottomOffset;
            }

            // Runs the single reload that was queued while this request was in flight.
            if (waitingForNextLoad)
            {
                waitingForNextLoad = false;
                UpdateGuildList();
            }
        }

        /// <summary>
        /// Changing the toggle replays the current search text, which resets paging and picks the
        /// mode again.
        /// </summary>
        private void OnToggleStateChanged()
        {
            OnGuildNameEntered(currentGuildNameEntered);
        }

        /// <summary>
        /// Wired to both the entered and the edited search events, so every edit restarts paging
        /// from the top. Non-empty text selects search; empty text selects the toggle's sort, which
        /// is Elo for anything other than member count.
        /// </summary>
        private void OnGuildNameEntered(string guildName)
        {
            ResetScrollLoading();

            currentGuildNameEntered = guildName;
            if (!string.IsNullOrEmpty(currentGuildNameEntered))
            {
                guildListSortState = GuildListSortState.SEARCH_LIST;
            }
            else
            {
                switch (screen.GuildListPanel.CurrentToggleState)
                {
                    case Screens.GuildListPanel.ToggleState.MEMBERCOUNT:
                        guildListSortState = GuildListSortState.MEMBERCOUNT_SORTED_LIST;
                        break;
                    default:
                        guildListSortState = GuildListSortState.ELO_SORTED_LIST;
                        break;
                }
            }

            UpdateGuildList();
        }

        /// <summary>
        /// Asks for YES/NO confirmation first. On confirm, the guild name is read before LeaveGuild
        /// is called and used in the ticker. The overlay hide and the ticker happen at once, while
        /// the details refresh, list reload and panel switch wait for the leave callback.
        /// </summary>
        private void LeaveGuild()
        {
            LString headerText = new LString("guild_leave_request_header");
            LString subText = new LString("guild_leave_request_text");
            OverlayGenerator overlay = Common.Screens.OverlayGenerator.Instance;
            Action confirmCallback = () =>
                {
                    string guildName = CommonNetworking.Instance.LocalPlayer.Guilds.Guild.Name;
                    CommonNetworking.Instance.LocalPlayer.Guilds.LeaveGuild(() =>
                        {
                            CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer();
                            UpdateGuildList();
                            screen.SwitchToPanel(null);
                        });
                    overlay.HideOverlays(OverlayLayer.WINDOW, this);
                    LString titleKey = new LString("guild_message_header");
                    string messageText = new LString("guild_resign_text").Params(guildName);
                    MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                };
            Action cancelCallback = () =>
                {
                    overlay.HideOverlays(OverlayLayer.WINDOW, this);
                };

            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, subText, headerText, confirmCallback, cancelCallback);
            setup.ButtonNaming = ButtonNaming.YES_NO;
            
            overlay.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        /// <summary>
        /// Only players authenticated with credentials can ask to join; all others are sent to
        /// WannaLogin. On a join request, player details are refreshed whatever the outcome, and
        /// the ticker is shown only on success.
        /// </summary>
        private void JoinGuildRequest()
        {
            if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
            {
                string guildId = screen.GuildOverviewPanel.ActiveGuild.Id;
                
                CommonNetworking.Instance.LocalPlayer.Guilds.JoinGuildRequest(guildId, (success) =>
                    {
                        CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer();

                        if (success)
                        {
                            LString titleKey = new LString("guild_message_header");
                            string messageText = new LString("guild_request_sent").Params(screen.GuildOverviewPanel.ActiveGuild.Name);
                            MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                        }
                    });
            }
            else
            {
                SetState(GameHubMenuStates.WannaLogin);
            }
            // Runs in both branches, right after the request is issued rather than when it
            // completes.
            UpdateGuildList();
        }

        /// <summary>
        /// Uses the same confirmation pattern as LeaveGuild. Here the list reload, panel switch and
        /// button refresh are nested inside the details refresh response, so they run after the
        /// player data has been updated.
        /// </summary>
        private void CloseGuild()
        {
            LString headerText = new LString("guild_close_header");
            LString subText = new LString("guild_close_text");
            OverlayGenerator overlay = Common.Screens.OverlayGenerator.Instance;
            Action confirmCallback = () =>
                {
                    string guildName = CommonNetworking.Instance.LocalPlayer.Guilds.Guild.Name;
                    CommonNetworking.Instance.LocalPlayer.Guilds.CloseGuild(() =>
                        {
                            Analytics.CustomEvent("guildClosed");
                            CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(resp =>
                                {
                                    UpdateGuildList();
                                    screen.SwitchToPanel(null);
                                    screen.UpdateButtons();
                                });
                        });
                    overlay.HideOverlays(OverlayLayer.WINDOW, this);
                };
            Action cancelCallback = () =>
                {
                    overlay.HideOverlays(OverlayLayer.WINDOW, this);
                };

            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, subText, headerText, confirmCallback, cancelCallback);
            setup.ButtonNaming = ButtonNaming.YES_NO;

            overlay.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        /// <summary>
        /// Returns at once unless the player details cached in OpenScreen own the guild shown in
        /// the overview. After a confirmed kick, the overview shows the guild the service returns.
        /// </summary>
        private void OnKickPlayer(PlayerDetails player)
        {
            if (!playerDetails.IsGuildOwner(screen.GuildOverviewPanel.ActiveGuild))
            {
                return;
            }
            
            Action confirmCallback = () =>
                {
                    CommonNetworking.Instance.LocalPlayer.Guilds.KickGuildMember(player.Id, resultGuild =>
                        {
                            screen.GuildOverviewPanel.SetActiveGuild(resultGuild);
                            screen.SwitchToPanel(screen.GuildOverviewPanel);
                            LString titleKey = new LString("guild_message_header");
                            string messageText = new LString("guild_membership_removed").Params(player.Name);
                            MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                        });
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                };

            Action cancelCallback = () =>
                {
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                };

            ShowOverlay("guild_kick_member_header", "guild_kick_member_text", player.Name, confirmCallback, cancelCallback);
        }

        /// <summary>
        /// Reports the static LastState to the base class. The constructor and every CloseScreen
        /// set it to PlayerMain.
        /// </summary>
        protected override GameHubMenuStates LastMainState
        {
            get { return LastState; }
        }

        /// <summary>
        /// Shows the screen, then adds handlers that mirror the removals in CloseScreen exactly. A
        /// handler added here without a matching removal stays attached across reopenings and would
        /// fire more than once.
        /// </summary>
        protected override void OpenScreen(Action onDone = null)
        {
            screen.Show(onDone);

            CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedEvent += OnGuildUpdated;
            GuildRequestReceivedHandler.Instance.AcceptGuildJoin += OnAcceptGuildJoin;
            GuildRequestReceivedHandler.Instance.DeclineGuildJoin += OnDeclineGuildJoin;
            CommonNetworking.Instance.GameSparksListener.GuildClosedEvent += OnGuildClosed;

            // Both the entered and the edited search events go to the same handler.
            screen.GuildListPanel.GuildNameSearchEnteredEvent += OnGuildNameEntered;
            screen.GuildListPanel.GuildNameSearchEditedEvent += OnGuildNameEntered;
            screen.GuildListPanel.ToggleStateChanged += OnToggleStateChanged;
            screen.GuildListPanel.GuildEntryClicked += OnGuildSelected;
            screen.GuildListPanel.HasScrolledBeyondScrollRect += OnHasScrolled;

            screen.GuildCreatePanel.CreateGuildClickEvent += CreateOwnGuild;
            // The create and edit panels start hidden on every opening.
            screen.GuildCreatePanel.Hide(null, false);

            screen.GuildOverviewPanel.LeaveButtonClicked += LeaveGuild;
            screen.GuildOverviewPanel.JoinButtonClicked += JoinGuildRequest;
            screen.GuildOverviewPanel.KickPlayerFromGuild += OnKickPlayer;
            screen.GuildOverviewPanel.OnCancelledEvent += OnPanelCancelled;
            screen.GuildOverviewPanel.ShowPlayerProfileEvent += OnShowPlayerProfile;
            screen.GuildOverviewPanel.AddFriendEvent += OnAddFriend;

            screen.GuildEditPanel.SubmitButtonClicked += OnEditGuildSubmit;
            screen.GuildEditPanel.AcceptGuildJoinRequest += OnAcceptGuildJoinRequest;
            screen.GuildEditPanel.DeclineGuildJoinRequest += OnDeclineGuildJoineRequest;
            screen.GuildEditPanel.DeleteButtonClicked += CloseGuild;
            screen.GuildEditPanel.Hide(null, false);

            playerDetails = CommonNetworking.Instance.LocalPlayer.Details;

            // A guild chosen earlier, for example by clicking a list entry, takes priority. Only
            // when none is set does the player's own guild get shown, and with no guild at all the
            // overview is hidden.
            if (SelectedGuild == null)
            {
                SelectedGuild = CommonNetworking.Instance.LocalPlayer.Guilds.Guild;
            }

            if (SelectedGuild != null)
            {
                screen.ShowGuildDetails(SelectedGuild);
            }
            else
            {
                screen.GuildOverviewPanel.Hide(null, false);
            }

            // Loads with the sort mode and offsets as they stand on this instance; they are not
            // reset here.
            UpdateGuildList();
        }

        /// <summary>
        /// Removes every subscription OpenScreen added, hides the screen, then resets the static
        /// fields so the next opening starts with PlayerMain as the return target and no selected
        /// guild.
        /// </summary>
        protected override void CloseScreen(Action onDone = null)
        {
            CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedEvent -= OnGuildUpdated;
            GuildRequestReceivedHandler.Instance.AcceptGuildJoin -= OnAcceptGuildJoin;
            GuildRequestReceivedHandler.Instance.DeclineGuildJoin -= OnDeclineGuildJoin;
            CommonNetworking.Instance.GameSparksListener.GuildClosedEvent -= OnGuildClosed;

            screen.GuildListPanel.GuildNameSearchEnteredEvent -= OnGuildNameEntered;
            screen.GuildListPanel.GuildNameSearchEditedEvent -= OnGuildNameEntered;
            screen.GuildListPanel.ToggleStateChanged -= OnToggleStateChanged;
            screen.GuildListPanel.GuildEntryClicked -= OnGuildSelected;
            screen.GuildListPanel.HasScrolledBeyondScrollRect -= OnHasScrolled;

            screen.GuildCreatePanel.CreateGuildClickEvent -= CreateOwnGuild;

            screen.GuildOverviewPanel.LeaveButtonClicked -= LeaveGuild;
            screen.GuildOverviewPanel.JoinButtonClicked -= JoinGuildRequest;
            screen.GuildOverviewPanel.KickPlayerFromGuild -= OnKickPlayer;
            screen.GuildOverviewPanel.OnCancelledEvent -= OnPanelCancelled;
            screen.GuildOverviewPanel.ShowPlayerProfileEvent -= OnShowPlayerProfile;
            screen.GuildOverviewPanel.AddFriendEvent -= OnAddFriend;

            screen.GuildEditPanel.SubmitButtonClicked -= OnEditGuildSubmit;
            screen.GuildEditPanel.AcceptGuildJoinRequest -= OnAcceptGuildJoinRequest;
            screen.GuildEditPanel.DeclineGuildJoinRequest -= OnDeclineGuildJoineRequest;
            screen.GuildEditPanel.DeleteButtonClicked -= CloseGuild;

            screen.Hide(onDone);

            LastState = GameHubMenuStates.PlayerMain;
            SelectedGuild = null;
        }

        public static GameHubMenuStates LastState
        {
            get;
            set;
        }

        /// <summary>
        /// The guild to show on opening. It is set by list clicks, and cleared on close and when a
        /// guild-closed event arrives.
        /// </summary>
        public static Guild SelectedGuild
        {
            get;
            set;
        }

        /// <summary>
        /// All four panels follow the connection state, so they are disabled while offline.
        /// </summary>
        protected override void OnConnectionChanged(bool connected)
        {
            base.OnConnectionChanged(connected);

            screen.GuildListPanel.SetInteractable(connected);
            screen.GuildOverviewPanel.SetInteractable(connected);
            screen.GuildCreatePanel.SetInteractable(connected);
            screen.GuildEditPanel.SetInteractable(connected);
        }

        /// <summary>
        /// Server event for a closed guild. It drops the selection, reloads the list and switches
        /// the panel away.
        /// </summary>
        private void OnGuildClosed()
        {
            SelectedGuild = null;
            UpdateGuildList();
            screen.SwitchToPanel(null);
        }

        private void OnAddFriend(PlayerDetails d)
        {
            // The ticker appears only after the friend request callback runs.
            CommonNetworking.Instance.LocalPlayer.Friends.RequestFriendship(d, () =>
                {
                    string messageText = new LString("friends_wanna_be_friends_text").Params(d.Name);
                    LString titleKey = new LString("friends_wanna_be_friends_header");
                    MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(titleKey, messageText);
                    
                });
        }

        /// <summary>
        /// Only stores the choice; within this class SelectedGuild is read only by OpenScreen.
        /// </summary>
        private void OnGuildSelected(Guild g)
        {
            SelectedGuild = g;
        }

        /// <summary>
        /// A null profile is ignored. The details and the return state are handed to
        /// PlayerStatisticsState before switching state.
        /// </summary>
        private void OnShowPlayerProfile(PlayerDetails details)
        {
            if (details != null)
            {
                PlayerStatisticsState.PlayerDetails = details;
                PlayerStatisticsState.LastState = GameHubMenuStates.Guilds;
                SetState(GameHubMenuStates.PlayerStatistics);
            }
        }

        /// <summary>
        /// An accepted or declined join request only triggers a list reload.
        /// </summary>
        private void OnAcceptGuildJoin(Guild guild)
        {
            UpdateGuildList();
        }

        private void OnDeclineGuildJoin(Guild guild)
        {
            UpdateGuildList();
        }

        /// <summary>
        /// Removes the click handlers added in the constructor. The local screen variable hides the
        /// inherited field inside this method.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            PlayerMainScreen screen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
            screen.GuildsClickEvent -= HandleGuildClickEvent;
            MainMenuScreen menu = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            menu.GuildClickEvent -= HandleGuildClickEvent;
        }

        /// <summary>
        /// Connected with credentials leads to Guilds. Without credentials the player goes to
        /// WannaLogin regardless of connection. With credentials but no connection, nothing
        /// happens.
        /// </summary>
        private void HandleGuildClickEvent()
        {
            if (CommonNetworking.Instance.Connection.IsConnected && CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
            {
                SetState(GameHubMenuStates.Guilds);
            }
            else if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Credentials)
            {
                SetState(GameHubMenuStates.WannaLogin);
            }
        }

        /// <summary>
        /// Closing a panel reloads the list, switches the panel away and refreshes the buttons.
        /// </summary>
        private void OnPanelCancelled()
        {
            UpdateGuildList();
            screen.SwitchToPanel(null);
            screen.UpdateButtons();
        }

        /// <summary>
        /// Both keys are localized, and the player name is inserted through string.Format as
        /// argument {0}. Placeholders with a higher index in the text would throw a
        /// FormatException.
        /// </summary>
        protected void ShowOverlay(string headerKey, string textKey, string playername, Action onConfirm, Action onCancel)
        {
            string headerText = new LString(headerKey);
            string subText = new LString(textKey);
            string txt = string.Format(subText, playername);

            OverlayGenerator overlay = Common.Screens.OverlayGenerator.Instance;
            // Each wrapper runs the optional callback and then always hides this state's window
            // overlays, so a null callback still closes the dialog.
            Action confirmCallback = () =>
                {
                    if(onConfirm != null)
                    {
                        onConfirm();
                    }
                    overlay.HideOverlays(OverlayLayer.WINDOW, this);
                };

            Action cancelCallback = () =>
                {
                    if(onCancel != null)
                    {
                        onCancel();
                    }
                    overlay.HideOverlays(OverlayLayer.WINDOW, this);
                };

            OverlaySetup setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, txt, headerText, confirmCallback, cancelCallback);
            setup.ButtonNaming = ButtonNaming.YES_NO;

            overlay.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        /// <summary>
        /// Page size used for both scroll directions.
        /// </summary>
        private const int ENTRY_COUNT_PER_CALL = 20;
        private string currentGuildNameEntered = string.Empty;

        /// <summary>
        /// The list starts in member-count mode until a search or a toggle change picks another
        /// mode.
        /// </summary>
        private GuildListSortState guildListSortState = GuildListSortState.MEMBERCOUNT_SORTED_LIST;

        /// <summary>
        /// isLoadingGuildEntries marks a request in flight; waitingForNextLoad queues one reload
        /// behind it.
        /// </summary>
        private bool isLoadingGuildEntries;
        private bool waitingForNextLoad;

        /// <summary>
        /// The direction of the last scroll chooses the offset and is passed to the panel with each
        /// result. addToList is false until the first result after a reset.
        /// </summary>
        private bool isScrollingToBottom;
        private bool addToList;

        private int topOffset;
        private int bottomOffset;
        /// <summary>
        /// -1 means the end is not known yet. Otherwise it holds the bottomOffset at which an empty
        /// page came back.
        /// </summary>
        private int maxOffset = -1;

        /// <summary>
        /// Cached in OpenScreen and checked by OnKickPlayer.
        /// </summary>
        private PlayerDetails playerDetails;

        private enum GuildListSortState
        {
            ELO_SORTED_LIST,
            MEMBERCOUNT_SORTED_LIST,
            SEARCH_LIST
        }
    }

    /// <summary>
    /// Higher Elo sorts first. For example, Compare(1500, 1200) returns 1200.CompareTo(1500), which
    /// is negative, so 1500 comes first. Equal Elo falls back to ascending name order using
    /// string.CompareTo.
    /// </summary>
    public class GuildsEloComparer : IComparer<Guild>
    {
        public GuildsEloComparer()
        {
        }

        public int Compare(Guild first, Guild second)
        {
            if (first.Elo == second.Elo)
            {
                return first.Name.CompareTo(second.Name);
            }
            else
            {
                return second.Elo.CompareTo(first.Elo);
            }
        }
    }

    /// <summary>
    /// Orders guilds the same way as the Elo comparer, but by member count: larger guilds first,
    /// with equal counts ordered by name.
    /// </summary>
    public class GuildsMemberCountComparer : IComparer<Guild>
    {
        public GuildsMemberCountComparer()
        {
        }

        public int Compare(Guild first, Guild second)
        {
            if (first.MemberCount == second.MemberCount)
            {
                return first.Name.CompareTo(second.Name);
            }
            else
            {
                return second.MemberCount.CompareTo(first.MemberCount);
            }
        }
    }
}
