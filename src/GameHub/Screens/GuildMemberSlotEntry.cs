/*
 * Shows one guild member or join request in a player list. It adds owner highlighting, a level and
 * Elo line, confirm and cancel buttons, and a context menu that depends on the local player's
 * rights. SetGuild stores the guild and runs UpdatePlayerData again, so the owner check always
 * uses the guild passed last.
 */
using Common.Net;
using Common.Screens;
using Common.Unity.UI;
using Common.Unity.UI.ToolTips;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common;

namespace GameHub.Screens
{
    public class GuildMemberSlotEntry : BaseOnlinePlayerEntry
    {
        [SerializeField]
        private Image ownerBackgroundImage;
        [SerializeField]
        private LocalizedTextComponent playerInfo;
        [SerializeField]
        private Button ConfirmButton;
        [SerializeField]
        private Button CancelButton;
        [SerializeField]
        private Toggle toggle;

        public event Action<PlayerDetails> WhisperEvent;

        private Guild guild;
        public Toggle Toggle { get { return toggle; } }

        public override void SetInteractable(bool connected)
        {
            base.SetInteractable(connected);

            toggle.interactable = connected;
            // The confirm and cancel buttons are handled as a pair. If either is unassigned,
            // neither is touched here, in OnEnable or in OnDisable.
            if (ConfirmButton != null && CancelButton != null)
            {
                CancelButton.interactable = connected;
                ConfirmButton.interactable = connected;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (ConfirmButton != null && CancelButton != null)
            {
                ConfirmButton.onClick.AddListener(OnConfirmClicked);
                CancelButton.onClick.AddListener(OnCancelClicked);
            }
        }


        protected override void OnDisable()
        {
            base.OnDisable();

            if (ConfirmButton != null && CancelButton != null)
            {
                ConfirmButton.onClick.RemoveListener(OnConfirmClicked);
                CancelButton.onClick.RemoveListener(OnCancelClicked);
            }
        }

        public override void UpdatePlayerData()
        {
            base.UpdatePlayerData();

            if (guild != null)
            {
                // Only the guild owner's row switches the background on; the other rows leave it
                // as it is.
                bool isOwner = DataObject.IsGuildOwner(guild);
                if (isOwner)
                {
                    SetBackgroundImageEnabled(true);
                }
            }

            if (playerInfo != null)
            {
                // Casting Elo to int drops the fraction: Level 12 with EloMax 1534.7 shows "Level:
                // 12 Elo: 1534".
                playerInfo.text = "Level: " + DataObject.Level + " Elo: " + (int)DataObject.EloMax;
            }
        }

        public void SetGuild(Guild g)
        {
            guild = g;
            UpdatePlayerData();
        }

        /// <summary>
        /// Viewing the profile is always offered. Removing a member or declining a request is
        /// offered only when the local player owns this entry's guild, and both use the cancel
        /// handler. Friendship is offered to players who are not friends yet, and whispering only
        /// on desktop.
        /// </summary>
        public override List<ContextMenuEntryVO> GetContextMenuEntries()
        {
            var res = new List<ContextMenuEntryVO>()
            {
                new ContextMenuEntryVO("contextmenu_view_player", OnShowPlayerButtonClicked)
            };

            // Compares Ids, so the local player's guild object and the guild set on this entry
            // need not be the same instance.
            bool hasPermission = CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null
                && CommonNetworking.Instance.LocalPlayer.Guilds.Guild.OwnedByLocalUser
                && CommonNetworking.Instance.LocalPlayer.Guilds.Guild.Id == guild.Id;

            if (hasPermission)
            {
                if (DataObject.IsInGuild(guild))
                {
                    res.Add(new ContextMenuEntryVO("guild_remove_member", OnCancelClicked));
                }
                else if (DataObject.IsGuildAspirant(guild))
                {
                    res.Add(new ContextMenuEntryVO("guild_decline_request", OnCancelClicked));
                }
            }

            if (!CommonNetworking.Instance.LocalPlayer.Friends.IsFriendId(DataObject.Id))
            {
                res.Add(new ContextMenuEntryVO("contextmenu_request_friendship", OnAddClicked));
            }
            if (GameRoot.IsDesktop())
            {
                res.Add(new ContextMenuEntryVO("chat_whisper", OnWhisperPlayer));
            }
            return res;
        }
    }
}
