/*
 * One leaderboard row, built on BaseLeaderboardEntry and reached by the list distributor through
 * IEntry. The distributor sets the data. SetupFilter then passes id, name, rank and Elo to the
 * base layout for the player or guild board. UpdateEntry swaps the data and sets a tooltip with
 * the number of games played. On guild boards the context menu offers a guild view; on player
 * boards it offers a profile view and a whisper.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Common.Net;
using System.Collections.Generic;
using Common.Screens.Overlay;
using Common.Unity.DistributeEntries;
using GameHub.Controllers;
using GameSparks.Api.Requests;
using GameHub.Misc;
using Common.Unity.Utilities;
using Common;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class LeaderboardUiEntry : BaseLeaderboardEntry, IEntry<LeaderboardEntry>
	{
		public string EntryId { 
			get {
				return DataObject.EntryId;
			}
		}

        /// <summary>
        /// Only stores the entry; the labels are filled later by SetupFilter.
        /// </summary>
        public void Setup(LeaderboardEntry e, LeaderBoardType leaderBoardType = LeaderBoardType.Player)
        {
            DataObject = e;
		}

        public void SetupFilter(LeaderBoardType lbType)
        {
            LeaderboardType = lbType;
            // Calls the base overload with the entry's fields, so DataObject must already be set.
            Setup(this.DataObject.Id, DataObject.Name, DataObject.Rank, DataObject.Elo, LeaderboardType);
        }

        public void UpdateEntry(LeaderboardEntry e)
        {
            this.DataObject = e;
			tooltipComponent.Text = new LString("tournament_player_has_played_x_games").Params(e.GamesPlayed.ToString());
        }

        public void DestroyEntry()
        {
            MonoBehaviour.Destroy(this.gameObject);
        }

		protected override List<Common.Screens.ContextMenuEntryVO> GetContextMenuEntries ()
		{
			List<Common.Screens.ContextMenuEntryVO> list = new List<Common.Screens.ContextMenuEntryVO>();
			if (LeaderboardType == BaseLeaderboardEntry.LeaderBoardType.Guild) {
				list.Add(new Common.Screens.ContextMenuEntryVO("guild_show_guild", OnShowElementProfile));
			} else {
				list.Add(new Common.Screens.ContextMenuEntryVO("contextmenu_view_player", OnShowElementProfile));
				list.Add(new Common.Screens.ContextMenuEntryVO("chat_whisper", this.OnWhisperPlayer));
			}
			return list;
		}

		protected void OnWhisperPlayer() 
		{
			// A whisper first asks the server for the player's id by name; the online flag in the
			// reply decides how the chat opens.
			Common.Net.CommonNetworking.Instance.GameSparksSender.SendChatGetPlayerId(this.DataObject.Name, this.HandleOnlineStatusForWhisper);
		}

		private void HandleOnlineStatusForWhisper(string playerId, string playerName, bool isOnline)
		{
			// Opens a whisper to this entry's player with the online status from the reply.
			MonoBehaviourSingleton<ChatMenuController>.Instance.BeginExternalWhisper(this.DataObject.Id, this.DataObject.Name, isOnline);
		}

		#region IEntry implementation

		/// <summary>
		/// These explicit interface members forward to the base class, so the distributor can reach
		/// them through IEntry.
		/// </summary>
		GameObject IEntry<LeaderboardEntry>.gameObject {
			get {
				return this.gameObject;
			}
		}

		void IEntry<LeaderboardEntry>.SetInteractable(bool connected)
		{
			this.SetInteractable(connected);
		}

		LeaderboardEntry IEntry<LeaderboardEntry>.DataObject {
			get {
				return this.DataObject;
			}
		}

		#endregion
	}

}
