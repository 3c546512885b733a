/*
 * Screen that shows a tournament's ranking as either a player list or a guild list, chosen by
 * tournament type, under a header with the tournament name. Clicks in the child lists are
 * re-raised as this screen's own events, so outside code only needs to subscribe here. Hiding the
 * screen also hides both lists, which destroys their slots.
 */
using System;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class RankListPanel : BasePanel
    {
        [SerializeField]
        private LocalizedTextComponent header;

        [SerializeField]
        private GuildRankListPanel guildRankList;

        [SerializeField]
        private PlayerRankListPanel playerRankList;

        public event Action<string> ShowPlayerProfileContextEvent;

        public event Action<string> ShowGuildContextEvent;

        public event Action<string, bool> ShowAvatarEvent;


        private void Start()
        {
            this.playerRankList.ShowElementContextEvent += this.OnShowPlayerProfile;
            this.guildRankList.ShowElementContextEvent += this.OnShowGuild;
            // Only the player list forwards avatar toggles; avatar toggles from guild slots are
            // not passed on.
            this.playerRankList.ShowAvatarEvent += this.OnShowAvatar;
        }
        
        public void Setup(TournamentInformation info)
        {
            this.header.text = info.Name;
            // The other list is hidden first, so its slots are destroyed. Show runs before Setup
            // so that the search is cleared and its listener is wired before the slots are built.
            // For any other tournament type neither list changes, and only the header is updated.
            if (info.TournamentType == TournamentType.OPEN)
            {
                this.guildRankList.Hide();
                this.playerRankList.Show();
                this.playerRankList.Setup(info);
            }
            else if (info.TournamentType == TournamentType.OPEN_GUILD)
            {
                this.playerRankList.Hide();
                this.guildRankList.Show();
                this.guildRankList.Setup(info);
            }
        }


        public override void Hide(Action onDone = null, bool instantly = false)
        {
            this.guildRankList.Hide();
            this.playerRankList.Hide();
            base.Hide(onDone, instantly);
        }

        private void OnShowAvatar(string arg1, bool arg2)
        {
            if (this.ShowAvatarEvent != null)
            {
                this.ShowAvatarEvent(arg1, arg2);
            }
        }

        private void OnShowPlayerProfile(string playerId)
        {
            if (this.ShowPlayerProfileContextEvent != null)
            {
                this.ShowPlayerProfileContextEvent(playerId);
            }
        }

        private void OnShowGuild(string guildId)
        {
            if (this.ShowGuildContextEvent != null)
            {
                this.ShowGuildContextEvent(guildId);
            }
        }
    }
}
