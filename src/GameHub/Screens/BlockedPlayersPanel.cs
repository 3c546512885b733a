/*
 * Lists blocked players sorted by name and shows the avatar of the first row whose toggle is on,
 * or hides the avatar when no row is toggled.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Common.Screens;
using System.Collections;
using Common.Unity.Utilities;
using System.Collections.Generic;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Screens.Overlay;
using GameHub.Misc;

namespace GameHub.Screens
{
	public class BlockedPlayersPanel : BasePlayerListPanel<BlockedPlayerEntry>
	{
		protected override void SetupSlot (BlockedPlayerEntry slot)
		{
			base.SetupSlot (slot);
			slot.Toggle.onValueChanged.AddListener((arg0) => OnPlayerToggled(slot));
		}

		protected override void SortEntries ()
		{
			entries.Sort ((a, b) =>
				{
					// String CompareTo orders the names culture-sensitively.
					return a.DataObject.Name.CompareTo (b.DataObject.Name);
				});
		}

		protected override string GetEmptyPanelText ()
		{
			if (string.IsNullOrEmpty (currentSearch))
				return new LString ("block_empty");
			else
				return new LString ("block_not_found").Params (currentSearch);
		}

		void OnPlayerToggled(BlockedPlayerEntry entry)
		{
			// Stopping earlier checks means several toggle changes in one frame lead to a single
			// avatar update. That update waits until the frame ends so every toggle already holds
			// its final value.
			StopAllCoroutines ();
			StartCoroutine (CheckShowAvatar());
		}

		IEnumerator CheckShowAvatar ()
		{
			yield return new WaitForEndOfFrame ();
			BlockedPlayerEntry enabled = entries.Find (e => e.Toggle.isOn);

			if (enabled != null)
				MainMenu.Instance.AvatarDisplay.ShowAvatar (enabled.DataObject);
			else
				MainMenu.Instance.AvatarDisplay.HideAvatar ();
		}
	}
}
