/*
 * The shared player row used in lists. UpdateEntry binds a PlayerDetails object and subscribes to
 * its change event, so the row re-renders by itself, and binding null clears the row instead.
 * Subscriptions to the player and to the click handlers are dropped in OnDisable and restored in
 * OnEnable. Right clicks and mobile left-button releases open a context menu whose items raise the
 * row's events with the bound player. Subclasses extend UpdatePlayerData, ResetPlayerData and
 * GetContextMenuEntries.
 */
using Common;
using Common.GameLogic.Model;
using Common.Net;
using Common.Screens;
using Common.Unity.DistributeEntries;
using Common.Unity.UI;
using Common.Unity.Utilities;
using GameHub.Controllers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class BasePlayerEntry : MonoBehaviour, IEntry<PlayerDetails>
	{
		[SerializeField]
		protected LocalizedTextComponent playerName;

		[SerializeField]
		protected LocalizedTextComponent guildName;

		[SerializeField]
		protected GameObject backgroundForNormalFriendState;

		[SerializeField]
		private ClickHandler clickHandler;

		[SerializeField]
		private ClickHandler mobileContextClickHandler;

		[SerializeField]
		protected Color ingameColour = Color.yellow;

		public PlayerDetails DataObject { get; private set; }

		/// <summary>
		/// Requires a bound DataObject.
		/// </summary>
		public string EntryId
		{
			get
			{
				return DataObject.Id;
			}
		}

		public event Action<PlayerDetails> MailButtonContextEvent;

		public event Action<PlayerDetails> ConfirmButtonContextEvent;

		public event Action<PlayerDetails> CancelButtonContextEvent;

		public event Action<PlayerDetails> AddButtonContextEvent;

		public event Action<PlayerDetails> BlockButtonContextEvent;

		public event Action<PlayerDetails> ReportButtonContextEvent;

		public event Action<PlayerDetails> ShowPlayerContextEvent;

		public event Action<PlayerDetails> ShowGuildContextEvent;

		private void OnDestroy()
		{
			if (DataObject != null)
			{
				DataObject.PlayerDetailsChangedEvent -= UpdatePlayerData;
			}
		}

		protected virtual void OnDisable()
		{
			if (DataObject != null)
			{
				DataObject.PlayerDetailsChangedEvent -= UpdatePlayerData;
			}
			if (clickHandler != null)
			{
				clickHandler.OnRightButtonClick -= OnRightClick;
			}
			if (mobileContextClickHandler != null)
			{
				mobileContextClickHandler.OnLeftButtonEnd -= OnRightClick;
			}
		}

		protected virtual void OnEnable()
		{
			if (DataObject != null)
			{
				// Unsubscribing first keeps the handler attached once, even if UpdateEntry already
				// subscribed it while the row was enabled.
				DataObject.PlayerDetailsChangedEvent -= UpdatePlayerData;
				DataObject.PlayerDetailsChangedEvent += UpdatePlayerData;
			}
			if (clickHandler != null)
			{
				clickHandler.OnRightButtonClick += OnRightClick;
			}
			if (mobileContextClickHandler != null)
			{
				// On the mobile handler, a left-button release opens the same context menu as a
				// right click.
				mobileContextClickHandler.OnLeftButtonEnd += OnRightClick;
			}
		}

		private void OnRightClick()
		{
			MonoBehaviourSingleton<ContextMenuController>.Instance.ShowMenu(GetContextMenuEntries());
		}

		/// <summary>
		/// Items appear in a fixed order: view player, then show guild only for guild members, then
		/// whisper.
		/// </summary>
		public virtual List<ContextMenuEntryVO> GetContextMenuEntries()
		{
			List<ContextMenuEntryVO> list = new List<ContextMenuEntryVO>
			{
				new ContextMenuEntryVO("contextmenu_view_player", OnShowPlayerButtonClicked)
			};
			if (DataObject.IsInGuild())
			{
				list.Add(new ContextMenuEntryVO("guild_show_guild", OnShowGuildsClicked));
			}
			list.Add(new ContextMenuEntryVO("chat_whisper", OnWhisperPlayer));
			return list;
		}

		/// <summary>
		/// Moves the change subscription from the old player to the new one, so events from a
		/// replaced player no longer update this row.
		/// </summary>
		public virtual void UpdateEntry(PlayerDetails f)
		{
			if (DataObject != null)
			{
				DataObject.PlayerDetailsChangedEvent -= UpdatePlayerData;
			}
			DataObject = f;
			if (DataObject != null)
			{
				DataObject.PlayerDetailsChangedEvent += UpdatePlayerData;
				UpdatePlayerData();
			}
			else
			{
				ResetPlayerData();
			}
		}

		public virtual void ResetPlayerData()
		{
			playerName.text = string.Empty;
			guildName.text = string.Empty;
			SetBackgroundImageEnabled(true);
		}

		public void DestroyEntry()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// Requires a bound DataObject. It also renames the GameObject after the player. For AI
		/// players, the guild text is replaced by a localized difficulty key. A null difficulty
		/// counts as Normal, which gives "ai_difficulty_Normal".
		/// </summary>
		public virtual void UpdatePlayerData()
		{
			base.name = DataObject.Name;
			playerName.text = DataObject.Name;
			if (guildName != null)
			{
				guildName.text = DataObject.GuildName;
			}
			if (guildName != null && DataObject.IsAiPlayer())
			{
				LString lString = new LString("ai_difficulty_" + (DataObject.AiDifficulty ?? AIDifficulty.Normal));
				guildName.text = lString.ToString();
			}
			SetBackgroundImageEnabled(true);
		}

		public virtual void SetInteractable(bool connected)
		{
			if (clickHandler != null)
			{
				clickHandler.enabled = connected;
			}
			if (mobileContextClickHandler != null)
			{
				mobileContextClickHandler.enabled = connected;
			}
		}

		protected void SetBackgroundImageEnabled(bool enabled)
		{
			if (backgroundForNormalFriendState != null)
			{
				backgroundForNormalFriendState.SetActive(enabled);
			}
		}

		protected void OnWhisperPlayer()
		{
			MonoBehaviourSingleton<ChatMenuController>.Instance.BeginExternalWhisper(DataObject.Id, DataObject.Name, DataObject.IsOnline);
		}

		protected void OnShowPlayerButtonClicked()
		{
			TrySend(this.ShowPlayerContextEvent, DataObject);
		}

		protected void OnBlockClicked()
		{
			TrySend(this.BlockButtonContextEvent, DataObject);
		}

		protected void OnReportClicked()
		{
			TrySend(this.ReportButtonContextEvent, DataObject);
		}

		protected void OnMailClicked()
		{
			TrySend(this.MailButtonContextEvent, DataObject);
		}

		protected void OnConfirmClicked()
		{
			TrySend(this.ConfirmButtonContextEvent, DataObject);
		}

		protected void OnCancelClicked()
		{
			TrySend(this.CancelButtonContextEvent, DataObject);
		}

		protected void OnShowGuildsClicked()
		{
			TrySend(this.ShowGuildContextEvent, DataObject);
		}

		protected void OnAddClicked()
		{
			TrySend(this.AddButtonContextEvent, DataObject);
		}

		/// <summary>
		/// Skips events that have no subscribers.
		/// </summary>
		protected void TrySend(Action<PlayerDetails> action, PlayerDetails friend)
		{
			if (action != null)
			{
				action(friend);
			}
		}

		/// <summary>
		/// Compares the argument's name with this row's name, which reverses the usual sign.
		/// Example: this row is "Bob" and the argument is "Ann", so the call evaluates
		/// "Ann".CompareTo("Bob") and returns a negative value.
		/// </summary>
		public int CompareTo(PlayerDetails player)
		{
			return player.Name.CompareTo(DataObject.Name);
		}
	}
}
