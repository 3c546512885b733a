/*
 * Shows one guild's name, member count, Elo and description, the join, leave or edit buttons the
 * local player may use, and the guild's member list. Callers set the guild with SetActiveGuild and
 * then call Show. Show refreshes the local player's details, then Setup and ShowActiveGuild fill
 * the member panel, and the edit panel gets the same guild. Button clicks and member context menu
 * actions are raised as this panel's events rather than handled here. While shown, the panel
 * listens for updates to the local player's guild and rebuilds the member list when that guild is
 * the one on display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Unity.Utilities;
using Common.Net;
using Common.Unity.UI;
using Common.Unity.UI.ToolTips;
using UnityGameBase.Core.Input;
using GameHub.Misc;

namespace GameHub.Screens
{
    public class GuildOverviewPanel : BasePanel
    {
        [SerializeField]
        private LocalizedTextComponent memberCount;
        [SerializeField]
        private LocalizedTextComponent elo;
        [SerializeField]
        private LocalizedTextComponent description;
        [SerializeField]
        private GuildMembersPanel guildMembersPanel;
        [SerializeField]
        private Button editButton;
        [SerializeField]
        private Button joinButton;
        [SerializeField]
        private Button leaveButton;
        [SerializeField]
        private Transform buttonPanel;
        [SerializeField]
        private LocalizedTextComponent headLine;
        [SerializeField]
        private Toggle infoToggle;
        [SerializeField]
        private Toggle membersToggle;
        [SerializeField]
        private GameObject infoPanel;
        [SerializeField]
        private GuildEditPanel guildEditPanel;
        [SerializeField]
        private GuildMembersPanel guildRequestsPanel;

        private Guild activeGuild;
        public Guild ActiveGuild { get { return activeGuild; } }

        public event Action EditButtonClicked;
        public event Action JoinButtonClicked;
        public event Action LeaveButtonClicked;
        public event Action<PlayerDetails> KickPlayerFromGuild;
        public event Action<PlayerDetails> ShowPlayerProfileEvent;
        public event Action<PlayerDetails> AddFriendEvent;

        /// <summary>
        /// The member loader is shown when no guild was set yet, or when g has the current guild's
        /// Id. Switching to a guild with another Id skips the loader, and so does passing null.
        /// Null also skips the button and text refresh but still clears activeGuild.
        /// </summary>
        public void SetActiveGuild(Guild g)
        {
            // first time we set the guild
            var showLoader = activeGuild == null || (g != null && g.Id == activeGuild.Id);

            activeGuild = g;
            if (activeGuild != null)
            {
                UpdateButtons();
                UpdateGuild();
            }

            if (showLoader)
            {
                guildMembersPanel.ShowLoader(true);
            }
        }

        /// <summary>
        /// The two toggles are optional references and are skipped when unassigned.
        /// </summary>
        public void SetInteractable(bool connected)
        {
            editButton.interactable = connected;
            joinButton.interactable = connected;
            leaveButton.interactable = connected;
            if (infoToggle != null)
            {
                infoToggle.interactable = connected;
            }
            if (membersToggle != null)
            {
                membersToggle.interactable = connected;
            }
        }

        /// <summary>
        /// Applies the permission decision made by the parameterless overload, and relies on
        /// playerDetails having been set there.
        /// </summary>
        private void UpdateButtons(bool canEdit, bool canJoin, bool canLeave)
        {
            // check if the local player has an running request to join
            canJoin &= !playerDetails.IsGuildAspirant(ActiveGuild);

            editButton.gameObject.SetActive(canEdit);
            joinButton.gameObject.SetActive(canJoin);
            leaveButton.gameObject.SetActive(canLeave);
            // The row that holds the buttons is hidden when none of them is visible.
            buttonPanel.gameObject.SetActive(canEdit || canJoin || canLeave);
        }

        private void UpdateGuild()
        {
            memberCount.text = ActiveGuild.MemberCount.ToString();
            description.text = ActiveGuild.Description;
            elo.text = ActiveGuild.Elo.ToString();
            headLine.text = ActiveGuild.Name;
        }

        /// <summary>
        /// Checked in order: the owner of this guild may edit and a member may leave. A member of
        /// another guild gets no buttons. Anyone else may join, unless a join request is already
        /// pending.
        /// </summary>
        private void UpdateButtons()
        {
            playerDetails = CommonNetworking.Instance.LocalPlayer.Details;

            if (playerDetails.IsGuildOwner(ActiveGuild))
            {
                UpdateButtons(canEdit: true, canJoin: false, canLeave: false);
            }
            else if (playerDetails.IsInGuild(ActiveGuild))
            {
                UpdateButtons(canEdit: false, canJoin: false, canLeave: true);
            }
            else
            {
                if (playerDetails.IsInGuild())
                {
                    UpdateButtons(canEdit: false, canJoin: false, canLeave: false);
                }
                else
                {
                    UpdateButtons(canEdit: false, canJoin: true, canLeave: false);
                }
            }
        }

        /// <summary>
        /// Without a guild the panel logs an error, shrinks the background panel and hides itself,
        /// instead of showing an empty view.
        /// </summary>
        public void Setup()
        {
            if (ActiveGuild == null)
            {
                Debug.LogError("No guild given for GuildOverviewScreen");
                ScreenBackgroundPanel.ShowSmallCenteredPanel(false);
                Hide();
                return;
            }

            ShowActiveGuild();
        }

        /// <summary>
        /// The list is built from the guild's Details. If Details is null, the list starts empty.
        /// </summary>
        private void ShowActiveGuild()
        {
            List<PlayerDetails> members = new List<PlayerDetails>();

            if (ActiveGuild.Details != null)
            {
                members.AddRange(ActiveGuild.Details.Members);
            }

            //remove local player from list
           
            string myId = playerDetails.Id;
            members.RemoveAll((PlayerDetails p) => p.Id == myId);

            guildMembersPanel.SetGuild(ActiveGuild);

            // The loader is shown only when someone besides the local player is expected. An owner
            // counts as one member, so an owner of a guild with MemberCount 1 gets no loader,
            // while a non-owner viewing that same guild does.
            bool showLoader = (ActiveGuild.OwnedByLocalUser && ActiveGuild.MemberCount > 1) || (!ActiveGuild.OwnedByLocalUser && ActiveGuild.MemberCount > 0);

            guildMembersPanel.UpdateListOfSlots(members, false, true, showLoader);
        }

        /// <summary>
        /// A second Show while already showing skips base.Show and the subscriptions and calls
        /// onDone at once. It still refreshes the details, the contents and the edit panel.
        /// </summary>
        public override void Show(Action onDone = null)
        {
            if (!IsShowing)
            {
                base.Show(onDone);

                CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedEvent += OnPlayersGuildUpdated;
                editButton.onClick.AddListener(OnEditButtonClicked);
                joinButton.onClick.AddListener(OnJoinButtonClicked);
                leaveButton.onClick.AddListener(OnLeaveButtonClicked);
                if (infoToggle != null)
                {
                    infoToggle.onValueChanged.AddListener(OnInfoButtonClicked);
                }
                if (membersToggle != null)
                {
                    membersToggle.onValueChanged.AddListener(OnMembersButtonClicked);
                }

                // The info panel starts hidden, so the member list is the first view.
                if (infoPanel != null)
                {
                    infoPanel.gameObject.SetActive(false);
                }

                guildMembersPanel.Show();

                guildMembersPanel.ShowPlayerProfileContextEvent += ShowPlayerProfile;
                guildMembersPanel.AddPlayerContextEvent += OnAddFriend;
                guildMembersPanel.CancelRequestContextEvent += OnRemoveFromGuild;
            }
            else
            {
                if (onDone != null)
                {
                    onDone();
                }
            }
            // Refreshed before Setup because ShowActiveGuild reads the local player's Id from it
            // to drop them from the list.
            playerDetails = CommonNetworking.Instance.LocalPlayer.Details;
            Setup();

            if (guildEditPanel != null)
            {
                guildEditPanel.ActiveGuild = ActiveGuild;
                guildEditPanel.Setup();
            }
        }

        /// <summary>
        /// Unsubscribes whether or not the panel was showing; removing handlers that were never
        /// added has no effect.
        /// </summary>
        public override void Hide(Action onDone = null, bool instantly = false)
        {
            base.Hide(onDone, instantly);

            CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedEvent -= OnPlayersGuildUpdated;
            editButton.onClick.RemoveListener(OnEditButtonClicked);
            joinButton.onClick.RemoveListener(OnJoinButtonClicked);
            leaveButton.onClick.RemoveListener(OnLeaveButtonClicked);

            if (infoToggle != null)
            {
                infoToggle.onValueChanged.RemoveListener(OnInfoButtonClicked);
            }
            if (membersToggle != null)
            {
                membersToggle.onValueChanged.RemoveListener(OnMembersButtonClicked);
            }

            guildMembersPanel.Hide(false);

            guildMembersPanel.ShowPlayerProfileContextEvent -= ShowPlayerProfile;
            guildMembersPanel.AddPlayerContextEvent -= OnAddFriend;
            guildMembersPanel.CancelRequestContextEvent -= OnRemoveFromGuild;
        }

        /// <summary>
        /// Acts only when the updated guild has the viewed guild's Id and the member panel is
        /// showing. Only the member list is rebuilt; the stat texts and buttons keep their values
        /// until SetActiveGuild or Show runs again.
        /// </summary>
        private void OnPlayersGuildUpdated()
        {
            var g = CommonNetworking.Instance.LocalPlayer.Guilds.Guild;
            if (activeGuild != null && g != null && g.Id == activeGuild.Id && guildMembersPanel.IsShowing)
            {
                activeGuild = g;
                ShowActiveGuild();
            }
        }

        private void OnAddFriend(PlayerDetails obj)
        {
            if (AddFriendEvent != null)
            {
                AddFriendEvent.Invoke(obj);
            }
        }

        private void OnRemoveFromGuild(PlayerDetails player)
        {
            if (KickPlayerFromGuild != null)
            {
                KickPlayerFromGuild.Invoke(player);
            }
        }

        private void OnEditButtonClicked()
        {
            if (EditButtonClicked != null)
            {
                EditButtonClicked.Invoke();
            }
        }

        private void ShowPlayerProfile(PlayerDetails details)
        {
            if (ShowPlayerProfileEvent != null)
            {
                ShowPlayerProfileEvent.Invoke(details);
            }
        }

        private void OnJoinButtonClicked()
        {
            if (JoinButtonClicked != null)
            {
                JoinButtonClicked.Invoke();
            }
            //makes button dissappear temporarily
            joinButton.gameObject.SetActive(false);
        }

        private void OnLeaveButtonClicked()
        {
            if (LeaveButtonClicked != null)
            {
                LeaveButtonClicked.Invoke();
            }
        }

        /// <summary>
        /// The value is not read. Any change of this toggle hides the member list and shows the
        /// info panel.
        /// </summary>
        private void OnInfoButtonClicked(bool val)
        {
            guildMembersPanel.Hide(false);
            infoPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// The value is not read here either. Any change of this toggle shows the member list and
        /// hides the info panel.
        /// </summary>
        private void OnMembersButtonClicked(bool val)
        {
            guildMembersPanel.Show();
            infoPanel.gameObject.SetActive(false);
        }
    }
}
