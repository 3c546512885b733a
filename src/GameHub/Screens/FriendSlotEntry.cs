/*
 * Row for the friends list whose context menu and styling depend on the friendship state with the
 * player.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Common.Net.Friends;
using Common.Unity.Utilities;
using Common.Net;
using System.Collections.Generic;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class FriendSlotEntry : BaseOnlinePlayerEntry
	{
		[SerializeField]
		Toggle toggle = null;

		public Toggle Toggle { get { return toggle; } }

		public override List<ContextMenuEntryVO> GetContextMenuEntries()
		{
			// Block and report always follow the base items, and the rest depend on friendship.
			// Friends get mail and end friendship, an outgoing request gets cancel, an incoming
			// one gets accept or decline, and no relation gets a request item.
			List<ContextMenuEntryVO> list = base.GetContextMenuEntries ();
			list.Add (new ContextMenuEntryVO ("contextmenu_block_player", OnBlockClicked)); 
			list.Add (new ContextMenuEntryVO ("contextmenu_report_player", OnReportClicked));

			switch(DataObject.Friendship)
			{
				case FriendshipState.FRIENDS:
					list.Add (new ContextMenuEntryVO ("contextmenu_mail_player", OnMailClicked));
					// Ending a friendship, cancelling an outgoing request and declining an
					// incoming one all go through the same OnCancelClicked handler.
					list.Add (new ContextMenuEntryVO ("contextmenu_decline_friendship", OnCancelClicked));
					break;
				case FriendshipState.I_REQUESTED_FRIENDSHIP_FROM:
					list.Add (new ContextMenuEntryVO ("contextmenu_cancel_friendship_request", OnCancelClicked));
					break;
				case FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME:
					list.Add (new ContextMenuEntryVO ("contextmenu_accept_friendship_request", OnConfirmClicked));
					list.Add (new ContextMenuEntryVO ("contextmenu_decline_friendship_request", OnCancelClicked));
					break;
				case FriendshipState.NONE:
					list.Add (new ContextMenuEntryVO ("contextmenu_request_friendship", OnAddClicked));
					break;
			}

			return list;
		}

		public override void UpdatePlayerData ()
		{
			base.UpdatePlayerData ();

			// An outgoing request shows the outstanding-request text and hides the background,
			// while an incoming one only hides the background.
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
