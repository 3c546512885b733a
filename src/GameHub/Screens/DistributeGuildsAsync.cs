/*
 * Presents a searchable, sortable list of guild slots on top of a generic entry distributor. The
 * base class supplies `entries` (the slots) and `dataList` (the guilds) and calls the overrides
 * here: it filters the guilds, builds slots, sorts them, and shows placeholder text when nothing
 * matches. `UpdateFilter` stores the search text and the toggle state, then rebuilds the slots
 * from `dataList`. Each slot's selection is forwarded through `OnEntryClick`.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity.DistributeEntries;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class DistributeGuildsAsync : DistributeEntriesAsync<GuildSlotEntry, Guild>
	{
		/// <summary>
		/// Search text used by filtering and by the empty-panel message. It starts empty, which
		/// means no filtering.
		/// </summary>
		private string currentSearch = string.Empty;
		public event Action<Guild, bool> OnEntryClick;
		public List<GuildSlotEntry> Entries
		{
			get { return entries; }
		}

		public GuildListPanel.ToggleState CurrentToggleState { get; private set; }

		protected override void SetupSlot(GuildSlotEntry slot)
		{
			// Subscribed here and removed in `DisposeSlot`, so a reused or discarded slot does not
			// keep raising clicks.
			slot.OnGuildSelected += OnEntryClicked;
		}

		protected override void DisposeSlot(GuildSlotEntry slot)
		{
			slot.OnGuildSelected -= OnEntryClicked;
			base.DisposeSlot(slot);
		}

		protected override void SortEntries()
		{
			// Only ELO and MEMBERCOUNT reorder the slots. Any other toggle state leaves them in
			// the order they already have.
			if (CurrentToggleState == GuildListPanel.ToggleState.ELO)
			{
				entries.Sort((first, second) =>
				{
					if (first.DataObject.Elo == second.DataObject.Elo)
					{
						return first.DataObject.Name.CompareTo(second.DataObject.Name);
					}
					// Arguments are swapped, so the order is descending. An Elo of 1500 sorts
					// above 1200, and equal Elo falls back to ascending name.
					return second.DataObject.Elo.CompareTo(first.DataObject.Elo);
				});
			}
			else if (CurrentToggleState == GuildListPanel.ToggleState.MEMBERCOUNT)
			{
				entries.Sort((first, second) =>
				{
					if (first.DataObject.MemberCount == second.DataObject.MemberCount)
					{
						return first.DataObject.Name.CompareTo(second.DataObject.Name);
					}
					return second.DataObject.MemberCount.CompareTo(first.DataObject.MemberCount);
				});
			}
		}

		protected override List<Guild> FilterDataObjects()
		{
			if (!string.IsNullOrEmpty(currentSearch))
			{
				// Both sides are lower-cased, so the match ignores case: "dra" finds "Red
				// Dragons".
				var search = currentSearch.ToLower();
				return dataList.FindAll(m => m.Name.ToLower().Contains(search));
			}
			// A copy is returned even when nothing is filtered, so callers never receive
			// `dataList` itself.
			return new List<Guild>(dataList);
		}

		public void SetupSorting(string search, GuildListPanel.ToggleState toggleState)
		{
			currentSearch = search;

			CurrentToggleState = toggleState;
		}

		private void OnEntryClicked(Guild guild, bool toggled)
		{
			if (OnEntryClick != null)
			{
				OnEntryClick(guild, toggled);
			}
		}

		protected override string GetEmptyPanelText()
		{
			if (string.IsNullOrEmpty(currentSearch))
			{
				return new LString("guild_no_guild_found");
			}
			// The key that takes a parameter is used only when a search is active, so the search
			// text can appear in the message.
			return new LString("guild_no_guild_found_with_name").Params(currentSearch);
		}

		/// <summary>
		/// Updates the slots currenly showing filtered with new criterias
		/// </summary>
		public void UpdateFilter(string search, GuildListPanel.ToggleState toggleState)
		{
			SetupSorting(search, toggleState);
			// Settings are stored first because filtering and sorting read them while the list is
			// rebuilt.
			UpdateListOfSlots(dataList, false, true, false);
		}
	}
}
