/*
 * Shows almanac entries grouped by category as rows cloned from a hidden template. The rows are
 * filtered either by a lowercase search string or by one chosen category. Setting CurrentSearch or
 * CurrentCategory triggers UpdateEntries. UpdateEntries restarts a coroutine that clears the rows
 * and rebuilds them one entry per frame, with each new row slotted into index order. ShowEntry and
 * Goto(Entry) can leave a pending target in gotoEntry. The coroutine scrolls to that target after
 * the rebuild finishes and then clears it, so a scroll request can outlive the rows that exist
 * when it is made.
 */
using Common.PlayerAccount;
using Common.PlayerAccount.Almanac;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using GameHub.Controllers;
using GameHub.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class AlmanacTextPanel : BasePanel
	{
		[SerializeField]
		private ScrollRectHelper almanacScrollHelper;

		[SerializeField]
		private AlmanacTextEntry almanacTextEntry;

		[SerializeField]
		private GameObject emptyPanel;

		[SerializeField]
		private LocalizedTextComponent emptyText;

		[SerializeField]
		private bool showMainMenuBackground = true;

		/// <summary>
		/// Rows currently shown. Header rows have a null Entry and represent only their Category.
		/// </summary>
		private List<AlmanacTextEntry> textEntries = new List<AlmanacTextEntry>();

		private List<Category> allCategories = new List<Category>();

		private string currentSearch = string.Empty;

		private Entry gotoEntry;

		private Category currentCategory;

		public string CurrentSearch
		{
			get
			{
				return currentSearch;
			}
			set
			{
				// Stored lowercase. A null value stays null, which the IsNullOrEmpty checks treat
				// the same as no search.
				currentSearch = ((value != null) ? value.ToLower() : null);
				UpdateEntries();
			}
		}

		public Category CurrentCategory
		{
			get
			{
				return currentCategory;
			}
			set
			{
				currentCategory = value;
				// While searching, the list already spans all categories, so picking a category
				// only scrolls to it instead of rebuilding.
				if (!string.IsNullOrEmpty(currentSearch))
				{
					Goto(value);
				}
				else
				{
					UpdateEntries();
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			almanacTextEntry.gameObject.SetActive(false);
		}

		public override void Show(Action onDone = null)
		{
			if (showMainMenuBackground)
			{
				ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(true);
				MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop(false, null);
			}
			base.Show(onDone);
		}

		public override void Hide(Action onDone = null, bool instantly = false)
		{
			if (showMainMenuBackground)
			{
				ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);
				MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop(true, null);
			}
			base.Hide(onDone, instantly);
		}

		/// <summary>
		/// Only stores the list reference and does not rebuild; rows appear on the next
		/// UpdateEntries.
		/// </summary>
		public void Setup(List<Category> list)
		{
			allCategories = list;
		}

		public void UpdateEntries()
		{
			// Nothing is rebuilt while the panel is inactive. StopAllCoroutines cancels a
			// half-finished build so two builds never add rows at once.
			if (base.gameObject.activeInHierarchy)
			{
				StopAllCoroutines();
				StartCoroutine(UpdateEntriesCoroutine());
			}
		}

		private IEnumerator UpdateEntriesCoroutine()
		{
			// Example: with no search and a category chosen, only that category is listed. With
			// any search text, all categories are listed even if a category is chosen.
			List<Category> list = (string.IsNullOrEmpty(currentSearch) && currentCategory != null) ? new List<Category> { currentCategory } : allCategories;
			// Iterates a copy because RemoveSlot removes items from textEntries.
			List<AlmanacTextEntry> list2 = new List<AlmanacTextEntry>(textEntries);
			foreach (AlmanacTextEntry item in list2)
			{
				RemoveSlot(item);
			}
			foreach (Category s in list)
			{
				// A header row is added only in search mode, and only when the category itself
				// matches the search.
				if (!string.IsNullOrEmpty(currentSearch) && s.Contains(currentSearch))
				{
					CreateHeaderEntry(s, "");
				}
				List<Entry> entries = s.Entries;
				foreach (Entry e in entries)
				{
					CreateTextEntry(s, e, currentSearch);
					// Yields after every entry, including ones the search filters out, so a long
					// almanac fills in over several frames.
					yield return null;
				}
			}
			ShowEmptyPanelIfNeeded();
			// The scroll happens only after every row exists, so the target row can be found.
			if (gotoEntry != null)
			{
				AlmanacTextEntry dest = textEntries.Find((AlmanacTextEntry t) => t.Entry != null && t.Entry.Id == gotoEntry.Id);
				if (dest != null)
				{
					almanacScrollHelper.SetRectToTopLeft(dest.gameObject.GetComponent<RectTransform>(), false);
				}
				gotoEntry = null;
			}
		}

		private void ShowEmptyPanelIfNeeded()
		{
			// An empty result is reported only for a search. An empty list with no search keeps
			// the panel hidden.
			bool flag = textEntries.Count == 0 && !string.IsNullOrEmpty(currentSearch);
			emptyPanel.SetActive(flag);
			if (flag)
			{
				emptyText.text = new LString("almanac_no_entries_found").Params(currentSearch);
			}
		}

		/// <summary>
		/// Setting CurrentCategory either starts a rebuild or, when searching, only scrolls. The
		/// explicit UpdateEntries covers the search case, because ClearTextPanel has already
		/// removed the rows. gotoEntry is read only at the end of the coroutine, after its
		/// per-entry yields, so assigning it after the setter still takes effect.
		/// </summary>
		public void ShowEntry(string entryId)
		{
			ClearTextPanel();
			Category category = allCategories.Find((Category c) => c.Entries.Find((Entry e) => e.Id == entryId) != null);
			if (category != null)
			{
				Entry entry = category.Entries.Find((Entry e) => e.Id == entryId);
				CurrentCategory = category;
				gotoEntry = entry;
				if (!string.IsNullOrEmpty(currentSearch))
				{
					UpdateEntries();
				}
			}
		}

		public void Goto(Category cat)
		{
			// Prefers the category's header row. Otherwise it falls back to the first row of that
			// category in list order.
			AlmanacTextEntry almanacTextEntry = textEntries.Find((AlmanacTextEntry e) => e.Category == cat && e.Entry == null);
			if (almanacTextEntry != null)
			{
				almanacScrollHelper.SetRectToTopLeft(almanacTextEntry.gameObject.GetComponent<RectTransform>(), false);
				return;
			}
			foreach (AlmanacTextEntry textEntry in textEntries)
			{
				if (textEntry.Category == cat)
				{
					almanacScrollHelper.SetRectToTopLeft(textEntry.gameObject.GetComponent<RectTransform>(), false);
					break;
				}
			}
		}

		public void Goto(Entry e)
		{
			// If the row is not built yet, the entry is remembered and scrolled to when the
			// current or next rebuild ends.
			AlmanacTextEntry dest = textEntries.Find((AlmanacTextEntry te) => te.Entry == e);
			if (dest != null)
			{
				almanacScrollHelper.SetRectToTopLeft(dest.gameObject.GetComponent<RectTransform>(), false);
			}
			else
			{
				gotoEntry = e;
			}
		}

		private void RemoveSlot(AlmanacTextEntry slot)
		{
			slot.DestroyEntry();
			textEntries.Remove(slot);
		}

		private void CreateHeaderEntry(Category cat, string searchString)
		{
			if (cat != null && cat.Contains(searchString))
			{
				AlmanacTextEntry exists = UnityEngine.Object.Instantiate(almanacTextEntry);
				exists.gameObject.SetActive(true);
				exists.transform.SetParent(almanacTextEntry.transform.parent);
				exists.transform.localScale = Vector3.one;
				exists.Setup(cat, null, searchString);
				SetEntryToCorrectPos(exists);
				textEntries.Add(exists);
			}
		}

		private void CreateTextEntry(Category c, Entry e, string searchString)
		{
			if (string.IsNullOrEmpty(searchString) || e.ContainsSearchString(searchString))
			{
				AlmanacTextEntry exists = UnityEngine.Object.Instantiate(almanacTextEntry);
				exists.gameObject.SetActive(true);
				exists.transform.SetParent(almanacTextEntry.transform.parent);
				exists.transform.localScale = Vector3.one;
				exists.Setup(c, e, searchString);
				SetEntryToCorrectPos(exists);
				textEntries.Add(exists);
			}
		}

		/// <summary>
		/// SetParent leaves a new row last. This picks the existing row with the smallest index
		/// above the new one, or an equal index on an entry row, and takes its sibling slot.
		/// Example: rows with indices 1, 3 and 5 plus a new 4 go before 5. Header rows use the
		/// category index and entry rows use the entry index.
		/// </summary>
		private void SetEntryToCorrectPos(AlmanacTextEntry entry)
		{
			AlmanacTextEntry almanacTextEntry = null;
			int num = (entry.Entry != null) ? entry.Entry.Index : entry.Category.Index;
			int num2 = int.MaxValue;
			foreach (AlmanacTextEntry textEntry in textEntries)
			{
				int num3 = (textEntry.Entry != null) ? textEntry.Entry.Index : textEntry.Category.Index;
				if (num3 <= num2 && (num3 > num || (textEntry.Entry != null && num3 == num)))
				{
					num2 = num3;
					almanacTextEntry = textEntry;
				}
			}
			if (almanacTextEntry != null)
			{
				int siblingIndex = almanacTextEntry.transform.GetSiblingIndex();
				entry.transform.SetSiblingIndex(siblingIndex);
			}
		}

		/// <summary>
		/// Destroys every row at once and then refreshes the empty-result panel against the now
		/// empty list.
		/// </summary>
		private void ClearTextPanel()
		{
			foreach (AlmanacTextEntry textEntry in textEntries)
			{
				textEntry.DestroyEntry();
			}
			textEntries.Clear();
			ShowEmptyPanelIfNeeded();
		}
	}
}
