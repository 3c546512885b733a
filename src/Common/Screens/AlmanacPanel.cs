/*
 * Drives an almanac view in which a search box filters a table of contents built from categories,
 * and a text panel shows the chosen category or entry. SetCategories rebuilds the contents by
 * cloning a hidden template entry for each category, then reapplies the current search. Show and
 * Hide attach and detach the search input. On mobile they use the touch keyboard's finished event;
 * elsewhere they use the field's change and end-edit events. enableCategoryClick is lowered
 * whenever toggles are set from code, so those changes do not drive the text panel.
 */
using GameHub.Screens;
using Common.PlayerAccount.Almanac;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

namespace Common.Screens
{
	public class AlmanacPanel : MonoBehaviour
	{
		[SerializeField]
        private InputField searchInput;
		[SerializeField]
        private AlmanacTableOfContentsEntry almanacTocEntry;
		[SerializeField]
		private AlmanacTextPanel textPanel;
		[SerializeField]
        private GameObject emptyPanel;
		[SerializeField]
        private LocalizedTextComponent emptyText;
        [SerializeField]
        private bool showEmptySearchPanel = true;

        private bool isShowing;
        private List<AlmanacTableOfContentsEntry> tocEntries = new List<AlmanacTableOfContentsEntry>();
        private List<Category> allCategories = new List<Category>();
        /// <summary>
        /// Kept so SetCategories can reapply the active filter to newly built entries.
        /// </summary>
        private string currentSearch = string.Empty;
        private bool enableCategoryClick = true;


		public void Show()
		{
			isShowing = true;
			textPanel.Hide(null);
			textPanel.OnCancelledEvent += DisableAllTocToggles;
			// The template stays hidden; only its clones appear in the list.
			if (almanacTocEntry != null)
				almanacTocEntry.gameObject.SetActive(false);

			// Runs an empty search on each Show, which clears any earlier filter.
			OnSearch(string.Empty);
			
			// MOBILE <-
			if(GameRoot.UsesMobileInput() == true)
			{
				// Removed before being added so that repeated Show calls keep a single
				// subscription.
				searchInput.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
				searchInput.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished;
			}
			else 
			// MOBILE ->
			{
				searchInput.onValueChanged.AddListener(OnSearch);
				searchInput.onEndEdit.AddListener(OnSearch);	
			}		
			enableCategoryClick = false;		
			foreach (AlmanacTableOfContentsEntry entry in tocEntries)
			{
				entry.SetToggleIsOn(false);
			}
			enableCategoryClick = true;
		}

		public void Hide()
		{
			isShowing = false;
			textPanel.Hide(null);
			textPanel.OnCancelledEvent -= DisableAllTocToggles;

			// MOBILE <-
			if(GameRoot.UsesMobileInput() == true)
			{
				searchInput.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
			}
			else 
			// MOBILE ->
			{
				searchInput.onEndEdit.RemoveListener(OnSearch);
				searchInput.onValueChanged.RemoveListener(OnSearch);	
			}
		}

		public void SetCategories(List<Category> categories)
		{
			// Unsubscribes and destroys the previous entries first, so a rebuild does not
			// duplicate them.
			ClearLists();
			allCategories = categories;
			textPanel.Setup(allCategories);

			foreach (Category category in categories)
			{
				CreateTocEntry(category);
			}

			OnSearch(currentSearch);
		}

		public void ClearLists()
		{
			foreach (AlmanacTableOfContentsEntry entry in tocEntries)
			{
				entry.ButtonClicked -= OnCategoryClicked;
				entry.DestroyEntry();
			}
			tocEntries.Clear();
		}

		public void GotoEntry(string entryId)
		{
			if (isShowing == false)
				Show();

			// Picks the first contents entry whose category holds an entry with this id. If none
			// matches, no toggle changes, but the text panel is still asked to show the id.
			AlmanacTableOfContentsEntry entry = tocEntries.Find(e => e.Category.Entries.Find(en => en.Id == entryId) != null);
			if (entry != null)
			{
				enableCategoryClick = false;
				entry.SetToggleIsOn(true);
				enableCategoryClick = true;
			}

			textPanel.Show(null);
			textPanel.ShowEntry(entryId);
		}

		private void OnCategoryClicked(Category cat)
		{
			if (enableCategoryClick == false)
				return;

			if (textPanel.IsShowing == false)
				textPanel.Show(null);
			textPanel.CurrentCategory = cat;
		}

		private void DisableAllTocToggles()
		{
			foreach (AlmanacTableOfContentsEntry entry in tocEntries)
			{
				entry.SetToggleIsOn(false);
			}
		}

		private void OnSearch(string search)
		{ 
			// Cancelled input leaves the current filter untouched.
			if(searchInput.wasCanceled == true)
			{
				return;
			}

            DisableAllTocToggles();

			// Queries shorter than three characters count as empty; for example, "ab" is treated
			// like "", so short input does not filter.
			if (search.Length < 3)
				search = string.Empty;

			if(search.Length > 0 && textPanel.IsShowing == false)
			{
				textPanel.Show(null);
			}

			currentSearch = search;
			// Lower-cased only for matching against entries; the text panel receives the search as
			// typed.
			string searchLower = currentSearch.ToLower();

			int active = 0;
			foreach (AlmanacTableOfContentsEntry entry in tocEntries)
			{
				// Entries whose Contains accepts the query stay active, and active counts them for
				// the empty-result check.
				bool visible = entry.Contains(searchLower);
				entry.gameObject.SetActive(visible);
				if (visible)
					active++;
			}
			textPanel.CurrentSearch = search;
			// The no-entries message appears only when a real query matched nothing; for example,
			// "xyz" with no hits shows the panel with that text.
			emptyPanel.SetActive(showEmptySearchPanel && active == 0 && !string.IsNullOrEmpty(currentSearch));
			if (active == 0 && !string.IsNullOrEmpty(currentSearch))
				emptyText.text = new LString("almanac_no_entries_found").Params(currentSearch);
		}

		private void CreateTocEntry(Category cat)
		{
            AlmanacTableOfContentsEntry newObject = Instantiate<AlmanacTableOfContentsEntry>(almanacTocEntry);
			newObject.gameObject.SetActive(true);
			// Clones join the template's parent. Local scale is reset because SetParent keeps
			// world scale by default, which can leave a different local scale.
			newObject.transform.SetParent(almanacTocEntry.transform.parent);
			newObject.transform.localScale = Vector3.one;
			newObject.Setup(cat);
			newObject.ButtonClicked += OnCategoryClicked;

			tocEntries.Add(newObject);
		}
		
		
		// MOBILE <-
		private void OnTouchKeyboardInputFinished(string message, bool success)
		{
			// Only successful touch input triggers a search; cancelled keyboard sessions are
			// ignored.
			if(success == true)
			{
				OnSearch(message);
			}
		}
		// MOBILE ->


    }
}
