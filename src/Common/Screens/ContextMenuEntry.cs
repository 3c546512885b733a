/*
 * Data and view for one context-menu item. ContextMenuEntryVO pairs a localization key, usually
 * one of its constants, with the action to run. ContextMenuEntry shows the localized label on a
 * button. Setup makes a click run the entry's own action first and then the menu-wide callback,
 * skipping either one if it is null. OnDestroy removes the button's runtime listeners.
 */
using System;
using Common.Net;
using UnityEngine;
using UnityEngine.Serialization;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
	#region VO

	public class ContextMenuEntryVO
	{
		public const string BLOCK_PLAYER = "contextmenu_block_player";
		public const string UNBLOCK_PLAYER = "contextmenu_unblock_player";
		public const string REPORT_PLAYER = "contextmenu_report_player";
		public const string ACCEPT_FRIENDSHIP = "contextmenu_accept_friendship_request";
		public const string DECLINE_FRIENDSHIP = "contextmenu_decline_friendship";
		public const string REQUEST_FRIENDSHIP = "contextmenu_request_friendship";
		public const string ACCEPT_FRIENDSHIP_REQUEST = "contextmenu_accept_friendship_request";
		public const string DECLINE_FRIENDSHIP_REQUEST = "contextmenu_decline_friendship_request";
		public const string CANCEL_FRIENDSHIP_REQUEST = "contextmenu_cancel_friendship_request";
		public const string MAIL_PLAYER = "contextmenu_mail_player";
		public const string REMOVE_MAIL = "common_remove";
		public const string REPLY_MAIL = "mainmenu_message_answer";
		public const string SHOW_GUILD = "guild_show_guild";
		public const string SHOW_PLAYER = "contextmenu_view_player";
		public const string REMOVE_GUILD_MEMBER = "guild_remove_member";
		public const string DECLINE_GUILD_REQUEST = "guild_decline_request";
		public const string WHISPER_PLAYER = "chat_whisper";
		public const string UNMUTE_PLAYER = "ingame_unmute";
		public const string MUTE_PLAYER = "ingame_mute";

		/// <summary>
		/// onClick may be null; TrySend then skips it on click.
		/// </summary>
		public ContextMenuEntryVO(string locaKey, Action onClick)
		{
			LocaKey = locaKey;
			OnClickAction = onClick;
		}

		public string LocaKey { get; private set; }
		public Action OnClickAction { get; private set; }
	}

	#endregion

	public class ContextMenuEntry : MonoBehaviour
	{
		/// <summary>
		/// FormerlySerializedAs keeps values that were saved under the field name "name".
		/// </summary>
		[FormerlySerializedAs("name")] [SerializeField]
		private LocalizedTextComponent nameComp;

		[SerializeField] private Button button;

		private ContextMenuEntryVO menuEntry;

		/// <summary>
		/// Call this once per instance: each call adds another listener, so a second call would run
		/// both actions twice per click.
		/// </summary>
		public void Setup(ContextMenuEntryVO entry, Action onClick)
		{
			menuEntry = entry;
			nameComp.text = new LString(menuEntry.LocaKey);

			// The entry's own action runs before the menu-wide onClick; in ContextMenuScreen that
			// is the shared any-click callback.
			button.onClick.AddListener(() =>
			{
				TrySend(menuEntry.OnClickAction);
				TrySend(onClick);
			});
		}

		/// <summary>
		/// Unity's Destroy removes the object at the end of the frame, not right away.
		/// </summary>
		public void DestroyEntry()
		{
			Destroy(gameObject);
		}

		void OnDestroy()
		{
			button.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Shortcutmethod to prevent nullreferenceexceptions
		/// </summary>
		private void TrySend(Action action)
		{
			if (action != null)
			{
				action();
			}
		}
	}
}
