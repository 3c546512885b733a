/*
 * Row for the blocked-players list, with a toggle that follows the connection state and a context
 * menu whose block item flips with the player's blacklist state.
 */
using Common.Screens;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Net;
using Common.Unity.Utilities;
using Common.Screens.Overlay;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class BlockedPlayerEntry : BasePlayerEntry
	{
		[SerializeField]
		Toggle toggle = null;

		public Toggle Toggle { get { return toggle; } }

		public override void SetInteractable (bool connected)
		{
			base.SetInteractable (connected);
			Toggle.interactable = connected;
		}

		public override List<ContextMenuEntryVO> GetContextMenuEntries ()
		{
			List<ContextMenuEntryVO> list = base.GetContextMenuEntries();
			list.Add (new ContextMenuEntryVO ("contextmenu_report_player", OnReportClicked)); 
			
			// This is checked each time the menu is built, so it offers unblock for a player who
			// is currently blocked and block otherwise.
			if (CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked (DataObject))
				list.Add (new ContextMenuEntryVO ("contextmenu_unblock_player", OnCancelClicked));
			else
				list.Add (new ContextMenuEntryVO ("contextmenu_block_player", OnBlockClicked));

			return list;
		}
	}
}
