/*
 * Base class for panels that list PlayerDetails entries in slots laid out by the generic base
 * class, with a search box, close buttons and context buttons on each slot. Show and Hide switch
 * the GameObject on and off, attach or detach the search listener, and run the optional element
 * animation. SetupSlot subscribes each slot's button events and DisposeSlot removes them. Each
 * button event is forwarded through SendAction to a matching public event for outside code to
 * handle. currentSearch holds the search text, and FilterDataObjects matches it against player
 * names as a case-insensitive substring. A change to a player's details starts a re-sort unless
 * one is already running.
 */
namespace GameHub.Screens
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Common.Net;
	using Common.Unity.UI;
	using GameHub.Misc;
	using GameHub.Misc.ScreenAnimation;
	using UnityEngine;
	using UnityGameBase.Core.XUI;
	public abstract class BasePlayerListPanel<T> : Common.Unity.DistributeEntries.DistributeEntriesAsync<T, PlayerDetails>
		where T : BasePlayerEntry
	{
		/// <summary>
		/// ClearSearchField turns this off while it resets the field text, so that reset does not
		/// raise SearchPlayerEditedEvent.
		/// </summary>
		private bool sendSearchEvents = true;
		[SerializeField]
		private bool autoStopOnCloseButton;
		[SerializeField]
		[Tooltip("If enabled, the search string is directly applied to the current entries. Otherwise, load players from GameSparks or shit, and then call UpdateBlabla() with that new list.")]
		private bool searchOnExistingList;
		[SerializeField]
		private Button[] cancelButtons;
		[SerializeField]
		protected InputField searchInputField;
		[SerializeField]
		protected ScrollRectHelper scrollRectHelper;
		[SerializeField]
		protected ScreenElementsAnimationController screenElementsController;

		public event System.Action CloseEvent;
		public event System.Action<PlayerDetails> MailToPlayerContextEvent;
		public event Action<PlayerDetails> ConfirmRequestContextEvent;
		public event Action<PlayerDetails> CancelRequestContextEvent;
		public event Action<PlayerDetails> AddPlayerContextEvent;
		public event Action<PlayerDetails> ShowPlayerProfileContextEvent;
		public event Action<PlayerDetails> BlockPlayerContextEvent;
		public event Action<PlayerDetails> ReportPlayerContextEvent;
		public event Action<PlayerDetails> ShowGuildContextEvent;
		public event Action<string> SearchPlayerEditedEvent;

		public PlayerSelectionSlotType CurrentSlotEntryType { get; set; }
		public bool IsShowing { get; private set; }

		protected string currentSearch = string.Empty;

		protected override void Start()
		{
			base.Start();
			foreach (var button in this.cancelButtons)
			{
				button.onClick.AddListener(this.OnCloseClicked);
			}
		}

		private void OnDisable()
		{
			// Handlers are removed while the panel is disabled so that a details change does not
			// try to start the sort coroutine on an inactive object, which Unity refuses; OnEnable
			// adds them back.
			foreach (var entry in this.entries)
			{
				entry.DataObject.PlayerDetailsChangedEvent -= this.OnPlayerDetailsChanged;
			}
		}

		private void OnEnable()
		{
			foreach (var entry in this.entries)
			{
				entry.DataObject.PlayerDetailsChangedEvent += this.OnPlayerDetailsChanged;
			}
		}

		public virtual void Show()
		{
			// Skips the setup on repeated calls while the panel is visible and active, so the
			// search listener is not added again.
			if (this.IsShowing == false || this.gameObject.activeSelf == false)
			{
				this.IsShowing = true;
				this.gameObject.SetActive(true);

				if (this.searchInputField != null)
				{
					this.searchInputField.text = string.Empty;
					this.currentSearch = string.Empty;

					// On desktop the list is filtered on every keystroke; on mobile it reacts only
					// once editing ends.
					if (Application.isMobilePlatform == false)
					{
						this.searchInputField.onValueChanged.AddListener(this.OnSearchFieldEdited);
					}
					else
					{
						this.searchInputField.onEndEdit.AddListener(this.OnSearchFieldEdited);
					}
				}

				if (this.screenElementsController != null)
				{
					this.screenElementsController.Show();
				}
			}
		}

		public virtual void Hide(bool instantly = false)
		{
			this.IsShowing = false;

			if (this.searchInputField != null)
			{
				// Both listeners are removed because Show attached only one of them, depending on
				// the platform; removing an absent listener does nothing.
				this.searchInputField.onEndEdit.RemoveListener(this.OnSearchFieldEdited);
				this.searchInputField.onValueChanged.RemoveListener(this.OnSearchFieldEdited);
			}

			// On the animated path, deactivation waits for the controller's completion callback.
			// Without an active hierarchy the animation could not run, so the panel is switched
			// off at once.
			if (instantly == false && this.gameObject.activeInHierarchy && this.screenElementsController != null)
			{
				this.screenElementsController.Hide(() => this.gameObject.SetActive(false));
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}

		public override void SetInteractable(bool connected)
		{
			base.SetInteractable(connected);

			if (this.searchInputField != null)
			{
				this.searchInputField.interactable = connected;
			}
		}

		public void RemoveAllConfirmRequestButtonEvents()
		{
			// Drops every subscriber of this event at once; assigning null is allowed because this
			// field-like event is declared in this class.
			this.ConfirmRequestContextEvent = null;
		}

		public void ClearSearchField()
		{
			this.sendSearchEvents = false;

			this.currentSearch = string.Empty;
			if (this.searchInputField != null)
			{
				this.searchInputField.text = string.Empty;
			}

			this.sendSearchEvents = true;

			// Runs the slot update again with the full list, so the now-empty search shows every
			// player.
			this.UpdateListOfSlots(this.dataList, false);
		}

		protected override void DisposeSlot(T slot)
		{
			slot.AddButtonContextEvent -= this.OnAddFriendButtonClicked;
			slot.CancelButtonContextEvent -= this.OnCancelButtonClicked;
			slot.ConfirmButtonContextEvent -= this.OnConfirmButtonClicked;
			slot.MailButtonContextEvent -= this.OnMailToFriendButtonClicked;
			slot.ShowPlayerContextEvent -= this.ShowPlayerProfileEvent;
			slot.BlockButtonContextEvent -= this.OnBlockButtonClicked;
			slot.ReportButtonContextEvent -= this.OnReportButtonClicked;
			slot.ShowGuildContextEvent -= this.OnShowGuildButtonClicked;
			slot.DataObject.PlayerDetailsChangedEvent -= this.OnPlayerDetailsChanged;

			base.DisposeSlot(slot);
		}
		
		protected override List<PlayerDetails> FilterDataObjects()
		{
			// Both sides are lowercased. For example, the search "Ann" keeps "joANNa" and "Anna".
			if (false == string.IsNullOrEmpty(this.currentSearch))
			{
				var searchLower = this.currentSearch.ToLower();
				return this.dataList.FindAll(m => m.Name.ToLower().Contains(searchLower));
			}
			else
			{
				// Returns a new list rather than dataList itself, so a caller that changes the
				// result leaves dataList intact.
				return new List<PlayerDetails>(this.dataList);
			}
		}

		protected override void SetupSlot(T slot)
		{
			slot.AddButtonContextEvent += this.OnAddFriendButtonClicked;
			slot.CancelButtonContextEvent += this.OnCancelButtonClicked;
			slot.ConfirmButtonContextEvent += this.OnConfirmButtonClicked;
			slot.MailButtonContextEvent += this.OnMailToFriendButtonClicked;
			slot.ShowPlayerContextEvent += this.ShowPlayerProfileEvent;
			slot.BlockButtonContextEvent += this.OnBlockButtonClicked;
			slot.ReportButtonContextEvent += this.OnReportButtonClicked;
			slot.ShowGuildContextEvent += this.OnShowGuildButtonClicked;
			slot.DataObject.PlayerDetailsChangedEvent += this.OnPlayerDetailsChanged;
		}

		private void OnSearchFieldEdited(string search)
		{
			this.currentSearch = search;
			if (this.searchOnExistingList)
			{
				this.UpdateListOfSlots(this.dataList, false);
			}

			// sendSearchEvents is false only inside ClearSearchField.
			if (this.sendSearchEvents && this.SearchPlayerEditedEvent != null)
			{
				this.SearchPlayerEditedEvent(search);
			}
		}

		protected virtual void OnCloseClicked()
		{
			// While the shared back-button handler is disabled, the click is ignored, so neither
			// CloseEvent nor the automatic hide fires.
			if (BackButtonHandler.IsBackButtonEnabled == false)
			{
				return;
			}

			if (this.CloseEvent != null)
			{
				this.CloseEvent();
			}

			if (this.autoStopOnCloseButton)
			{
				this.Hide();
			}
		}

		private void SendAction(Action<PlayerDetails> action, PlayerDetails details)
		{
			if (action != null)
			{
				action(details);
			}
		}

		private void OnPlayerDetailsChanged()
		{
			// Groups bursts of changes together: while a sort coroutine is running, further
			// changes start nothing.
			if (this.CoroutineRunning == false)
			{
				StartCoroutine(this.SortSlots());
			}
		}

		private void OnBlockButtonClicked(PlayerDetails details)
		{
			this.SendAction(this.BlockPlayerContextEvent, details);
		}

		private void OnShowGuildButtonClicked(PlayerDetails obj)
		{
			this.SendAction(this.ShowGuildContextEvent, obj);
		}

		private void OnReportButtonClicked(PlayerDetails details)
		{
			this.SendAction(this.ReportPlayerContextEvent, details);
		}
		
		private void ShowPlayerProfileEvent(PlayerDetails details)
		{
			this.SendAction(this.ShowPlayerProfileContextEvent, details);
		}

		protected void OnAddFriendButtonClicked(PlayerDetails details)
		{
			this.SendAction(this.AddPlayerContextEvent, details);
		}

		private void OnCancelButtonClicked(PlayerDetails details)
		{
			this.SendAction(this.CancelRequestContextEvent, details);
		}

		private void OnConfirmButtonClicked(PlayerDetails details)
		{
			this.SendAction(this.ConfirmRequestContextEvent, details);
		}

		private void OnMailToFriendButtonClicked(PlayerDetails details)
		{
			this.SendAction(this.MailToPlayerContextEvent, details);
		}
	}
}
