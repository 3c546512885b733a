/*
 * Lists a guild's members as slot entries and shows the avatar of whichever member is toggled on.
 * SetGuild must be called before slots are set up, because SetupSlot hands the stored guild to
 * each new entry. GuildOverviewPanel does this before it fills the list.
 */
using Common.Net;
using Common.Unity.UI;
using Common.Unity.UI.ToolTips;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Input;
using Common.Unity.Utilities;

namespace GameHub.Screens
{

    public class GuildMembersPanel : BasePlayerListPanel<GuildMemberSlotEntry>
    {
        [SerializeField]
        protected GameObject playersPanel;
        [SerializeField]
        protected GameObject requestsPanel;

        public event Action<PlayerDetails> WhisperPlayerEvent;

        private Guild guild;

        [SerializeField]
        private string emptyPlayerLocaKey = "guild_no_members";

        [SerializeField]
        private string emptyPlayerWithSearchLocaKey = "guild_no_members_found";

        #region overrides

        public List<GuildMemberSlotEntry> GetAllEntries()
        {
            return entries;
        }

        public void SetGuild(Guild g)
        {
            guild = g;
        }

        /// <summary>
        /// Each toggle change schedules an avatar check. The check does not use the toggled flag or
        /// the slot passed in.
        /// </summary>
        protected override void SetupSlot(GuildMemberSlotEntry slot)
        {
            base.SetupSlot(slot);

            slot.SetGuild(guild);

            if (slot.Toggle != null)
            {
                slot.Toggle.onValueChanged.AddListener((bool toggled) => OnShowAvatar(toggled, slot));
            }
           
        }

        protected override void SortEntries()
        {
            entries.Sort(new GuildListComparer());
        }

        public override void Clear()
        {
            base.Clear();
            if (requestsPanel != null)
            {
                requestsPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Being offline takes precedence over the search state. With the search "abc" the key
        /// guild_no_members_found is formatted with "abc". With no search the plain empty key is
        /// used.
        /// </summary>
        protected override string GetEmptyPanelText()
        {
            if (!Common.Net.CommonNetworking.Instance.IsConnected)
            {
                return new LString("offline_not_available");
            }

            if (string.IsNullOrEmpty(currentSearch))
            {
                return new LString(emptyPlayerLocaKey);
            }
            return new LString(emptyPlayerWithSearchLocaKey).Params(currentSearch);
        }
        #endregion

        /// <summary>
        /// Stopping the earlier coroutines merges several toggle changes in one frame into a single
        /// check.
        /// </summary>
        private void OnShowAvatar(bool arg0, GuildMemberSlotEntry slot)
        {
            StopAllCoroutines();
            StartCoroutine(CheckShowAvatar());
        }

        private IEnumerator CheckShowAvatar()
        {
            // Waiting until the end of the frame lets every toggle settle, so the check sees the
            // final state. The first entry that is on has its avatar shown; if none is on, the
            // avatar is hidden.
            yield return new WaitForEndOfFrame();
            GuildMemberSlotEntry avatar = entries.Find((GuildMemberSlotEntry e) => e.Toggle.isOn);

            if (avatar != null)
            {
                MonoBehaviourSingleton<MainMenu>.Instance.AvatarDisplay.ShowAvatar(avatar.DataObject, null);
            }
            else
            {
                MonoBehaviourSingleton<MainMenu>.Instance.AvatarDisplay.HideAvatar(false, null);
            }
        }
    }
}
