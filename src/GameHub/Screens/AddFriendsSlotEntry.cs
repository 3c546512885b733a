/*
 * Row for the add-friends list: a base online-player entry with a selection toggle, extra block
 * and report menu items, and styling for pending requests.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using Common.Screens.Overlay;
using System.Collections.Generic;
using UnityGameBase.Core.Globalization;
using Common.Unity;
using Common.Net.Friends;

namespace GameHub.Screens
{
	public class AddFriendsSlotEntry : BaseOnlinePlayerEntry
	{
		[SerializeField]
		Toggle playerSelectedToggle = null;

		public Toggle PlayerSelectedToggle { get { return playerSelectedToggle; } }

		public override List<ContextMenuEntryVO> GetContextMenuEntries()
		{
			List<ContextMenuEntryVO> list = base.GetContextMenuEntries();
			list.Add (new ContextMenuEntryVO ("contextmenu_block_player", OnBlockClicked));
			list.Add (new ContextMenuEntryVO ("contextmenu_report_player", OnReportClicked));
			return list;
		}

		public override void UpdatePlayerData ()
		{
			base.UpdatePlayerData ();

			// An outgoing request shows the outstanding-request text and hides the background,
			// while an incoming one only hides the background. FRIENDS and NONE keep whatever the
			// base update set.
			switch(DataObject.Friendship)
			{
				case FriendshipState.FRIENDS:
					break;
				case FriendshipState.I_REQUESTED_FRIENDSHIP_FROM:
					SetRequestOutstandingTextEnabled (true);
					SetBackgroundImageEnabled (false);
					break;
				case FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME:
					SetBackgroundImageEnabled (false);
					break;
				case FriendshipState.NONE:
					break;
			}
		}
	}
}
