/*
 * Lists players who can be selected with per-row toggles and sent friend requests together. Show
 * swaps the desktop games panel for a small centred background, clears every toggle, registers the
 * add button and focuses search. Hide removes that listener and restores the games panel. The add
 * button is interactable only while at least one row is toggled on and the connection is up, and
 * CheckAddButton re-evaluates this after list updates, toggle changes and connection changes.
 */
using Common.Net.Friends;
using Common.Screens;
using Common.Unity.Utilities;
using Common.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using GameHub.Misc;

namespace GameHub.Screens
{
	public class AddFriendsPanel : BasePlayerListPanel<AddFriendsSlotEntry>
	{
		[SerializeField]
		UnityEngine.UI.Button addFriendButton = null;

		public override void Show ()
		{
			MainMenu.Instance.ShowGamesPanelOnDesktop (false, null);
			ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop (true);
			
			base.Show ();

			ResetToggles ();
			// Passing null shows the empty avatar tile and refreshes the add button after the
			// reset.
			OnPlayerToggled (null);

			// Hide removes this listener, so Show and Hide must stay paired or each click would be
			// handled more than once.
			addFriendButton.onClick.AddListener (OnAddFriendButtonClicked);
			searchInputField.ActivateInputField ();
			ShowLoader (false);
		}

		public override void Hide (bool instantly = false)
		{
			addFriendButton.onClick.RemoveListener (OnAddFriendButtonClicked);

			MainMenu.Instance.ShowGamesPanelOnDesktop (true, null);
			ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop (false);

			base.Hide (instantly);
		}

		protected override IEnumerator FinishUpdate ()
		{
			CheckAddButton ();
			return base.FinishUpdate ();
		}

		protected override void SetupSlot (AddFriendsSlotEntry slot)
		{
			base.SetupSlot (slot);
			slot.PlayerSelectedToggle.onValueChanged.AddListener ((bool toggled) => { OnPlayerToggled (slot); });
		}

		public override void SetInteractable (bool connected)
		{
			base.SetInteractable (connected);
			CheckAddButton ();
		}

		void ResetToggles ()
		{
			foreach(var e in entries)
			{
				e.PlayerSelectedToggle.SetToggleIsOn (false, true);
			}
		}

		void OnAddFriendButtonClicked ()
		{
			foreach (var e in entries )
			{
				if (e.PlayerSelectedToggle.isOn)
					OnAddFriendButtonClicked (e.DataObject);
			}
		}

		void OnPlayerToggled(AddFriendsSlotEntry slot)
		{
			if (slot != null && !slot.PlayerSelectedToggle.isOn)
				MainMenu.Instance.AvatarDisplay.ShowAvatar (slot.DataObject);
			else
				MainMenu.Instance.Animations.ShowEmptyTile();

			CheckAddButton ();
		}

		void CheckAddButton()
		{
			bool toggled = false;

			foreach (var e in entries)
			{
				if (e.PlayerSelectedToggle.isOn)
				{
					toggled = true;
					break;
				}
			}

			addFriendButton.interactable = toggled && CommonNetworking.Instance.Connection.IsConnected;
		}

		protected override string GetEmptyPanelText ()
		{
			if (string.IsNullOrEmpty (currentSearch))
				return new LString ("friends_friendlist_empty");
			else
				return new LString ("friends_search_not_found").Params (currentSearch);
		}
		protected override void SortEntries ()
		{
		}
	}
}
