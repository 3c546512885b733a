/*
 * Lays out leaderboard rows through the DistributeEntriesAsync base and passes row and scroll
 * events on to the holders of its public callbacks. SetupFilter should run before entries are
 * distributed. SetupSlot reads the stored board type for each new slot, and the stored search text
 * picks the empty-list message.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Screens;
using System.Linq;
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
	public class LeaderboardsPanel : DistributeEntriesAsync<LeaderboardUiEntry, LeaderboardEntry>
	{
		public System.Action<BaseLeaderboardEntry, bool> LeaderboardEntryClick;
		public System.Action<BaseLeaderboardEntry> LeaderboardProfileClick;
		/// <summary>
		/// Passes on the bool from the scroll loader unchanged.
		/// </summary>
		public System.Action<bool> HasScrolledBeyondScrollRect;
		[SerializeField]
		private Common.Unity.UI.ScrollRectLoader scrollRectLoader;

        private BaseLeaderboardEntry.LeaderBoardType leaderboardType;
		private string currentSearch = string.Empty;

		protected override void Start () 
		{
			base.Start();
			scrollRectLoader.HasScrolledBeyondScrollRect += SendHasScrolledEvent;
		}

		private void SendHasScrolledEvent(bool bottom)
		{
			if (HasScrolledBeyondScrollRect != null)
			{
				HasScrolledBeyondScrollRect(bottom);
			}
		}

		protected override void ShowEmptyMessageAfterDistribution (bool dontShowEmptyPanel = false)
		{
			base.ShowEmptyMessageAfterDistribution (dontShowEmptyPanel);	
			// With no search text the generic message shows; otherwise the search text is
			// inserted, so a search for a name yields the no-players-with-name text containing
			// that name.
			if(string.IsNullOrEmpty(currentSearch)){
				emptyMessageText.text = new LString("leaderboards_no_players_found");
			}else{
				emptyMessageText.text = new LString("leaderboards_no_players_found_with_name").Params(currentSearch);
			}
		}

        /// <summary>
        /// Each slot takes the current board type and forwards its avatar and profile events to
        /// this panel's callbacks.
        /// </summary>
        protected override void SetupSlot(LeaderboardUiEntry slot)
        {
            slot.SetupFilter(leaderboardType);
            slot.ShowAvatarEvent += OnShowAvatar;
            slot.ShowElementProfileEvent += OnShowProfile;
        }

		protected override List<LeaderboardEntry> FilterDataObjects ()
		{
			return base.FilterDataObjects();
		}

		protected override void SortEntries()
        {
            // sorted from backend
        }

        public void SetupFilter(BaseLeaderboardEntry.LeaderBoardType lbType, string searchStr)
        {
            this.leaderboardType = lbType;
			this.currentSearch = searchStr;
        }


        /// <summary>
        /// Null-checked, so a click is ignored when nobody listens.
        /// </summary>
        private void OnShowProfile(BaseLeaderboardEntry entry)
        {
            if (this.LeaderboardProfileClick != null)
            {
                this.LeaderboardProfileClick(entry);
            }
        }


        /// <summary>
        /// Passes on the row and its toggle state; ignored when nobody listens.
        /// </summary>
        private void OnShowAvatar(BaseLeaderboardEntry entry, bool toggled)
        {
            if (this.LeaderboardEntryClick != null)
            {
                this.LeaderboardEntryClick(entry, toggled);
            }
        }


	}
}
