/*
 * Lists friends and friendship requests sorted by FriendsScreenListComparer, and after each toggle
 * change shows the avatar of the first toggled row.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;
using Common.Screens;
using System.Collections.Generic;
using Common.Screens.Overlay;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class FriendsPanel : BasePlayerListPanel<FriendSlotEntry>
	{
		[SerializeField]
		FriendSlotEntry requestingFriendsEntry = null;

		protected override void Start ()
		{
			base.Start ();
			// requestingFriendsEntry serves as the template for non-friend rows, so its scene copy
			// is hidden at start.
			requestingFriendsEntry.gameObject.SetActive (false);
		}

		protected override void SetupSlot (FriendSlotEntry slot)
		{
			base.SetupSlot (slot);
			slot.Toggle.onValueChanged.AddListener((arg0) => OnPlayerToggled(slot));
		}

		protected override FriendSlotEntry GetSlotPrefab (PlayerDetails details)
		{
			// Only confirmed friends use the base prefab. Requests in either direction and players
			// with no relation get the requesting template.
			if (details.Friendship == Common.Net.Friends.FriendshipState.FRIENDS)
				return base.GetSlotPrefab (details);

			return requestingFriendsEntry;
		}

		protected override void SortEntries ()
		{
			entries.Sort (new FriendsScreenListComparer ());
		}

		public override void Clear ()
		{
			base.Clear ();
		}

		protected override string GetEmptyPanelText ()
		{
			if (string.IsNullOrEmpty (currentSearch))
				return new LString ("friends_search_for_new_friends");
			else
				return new LString ("friends_search_friend_not_found").Params (currentSearch);
		}

		void OnPlayerToggled(FriendSlotEntry entry)
		{
			// Restarting the check keeps a single pending avatar update, which runs at the end of
			// the frame once every toggle has its final value.
			StopAllCoroutines ();
			StartCoroutine (CheckShowAvatar());
		}

		IEnumerator CheckShowAvatar ()
		{
			yield return new WaitForEndOfFrame ();
			FriendSlotEntry enabled = entries.Find (e => e.Toggle.isOn);

			if (enabled != null)
				MainMenu.Instance.AvatarDisplay.ShowAvatar (enabled.DataObject);
			else
				MainMenu.Instance.AvatarDisplay.HideAvatar ();
		}
	}
}
